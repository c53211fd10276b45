/*
 * Key-value access to the SysPara table, seeded from syspara.xml.
 */
using System.Data;

namespace TDAL
{
    /**
     * 系统参数表
     */
    public class SysParaDataService
    {
        /** 加载 syspara.xml,已有的参数不覆盖 */
        public int Xml2Data()
        {
            // OR IGNORE keeps values already stored, such as a changed usertimes, when the XML is
            // loaded again.
            return DbHelper.Xml2Table("syspara.xml",
                "INSERT OR IGNORE INTO SysPara (paraName, paraValue) VALUES (@p0, @p1)", "paraName", "paraValue");
        }

        /** 参数值,没有时返回null */
        public string GetSysValue(string paraName)
        {
            DataTable dt = DbHelper.Query("SELECT paraValue FROM SysPara WHERE paraName = @p0", paraName);
            // No row and a NULL value both give null.
            if (dt.Rows.Count == 0 || dt.Rows[0][0] == System.DBNull.Value)
            {
                return null;
            }
            return dt.Rows[0][0].ToString();
        }

        public int SetSysValue(string paraName, string paraValue)
        {
            // OR REPLACE inserts a new parameter or overwrites an existing one in one statement,
            // and returns 1 in both cases.
            return DbHelper.Execute("INSERT OR REPLACE INTO SysPara (paraName, paraValue) VALUES (@p0, @p1)", paraName, paraValue);
        }
    }
}
