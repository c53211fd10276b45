/*
 * Passes system parameter reads and writes through to a new TDAL.SysParaDataService on each call.
 */
namespace BLL
{
    /**
     * 系统参数
     */
    public class SysParaManager
    {
        /** 参数值,没有时返回"" */
        public static string GetSysValue(string paraName)
        {
            string value = new TDAL.SysParaDataService().GetSysValue(paraName);
            // The data service gives null for a missing row or a NULL value; both become "".
            if (value == null)
            {
                return "";
            }
            return value;
        }

        public int SetJiaoSysValue(string paraName, string paraValue)
        {
            return new TDAL.SysParaDataService().SetSysValue(paraName, paraValue);
        }
    }
}
