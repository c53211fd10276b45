/*
 * Counts the rows in Question; COUNT(*) returns one row, so Rows[0][0] exists.
 */
using System;

namespace TDAL
{
    /**
     * 数据库状态
     */
    public class DataFileService
    {
        /** 题库中的题数,大于0表示数据库已初始化 */
        public int isInitDataBase()
        {
            return Convert.ToInt32(DbHelper.Query("SELECT COUNT(*) FROM Question").Rows[0][0]);
        }
    }
}
