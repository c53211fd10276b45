/*
 * Returns the usertimes system parameter as an int; a missing or non-numeric value reads as 0.
 */
using Common;

namespace BLL
{
    /**
     * 启动数据
     */
    public class StartData
    {
        /** 软件使用次数(系统参数 usertimes,每次启动加1) */
        public int getUserTimesNum()
        {
            return StringOper.ObjectToInt(SysParaManager.GetSysValue("usertimes"));
        }
    }
}
