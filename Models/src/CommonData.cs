using System.Drawing;
using System.Windows.Forms;
using Common;

namespace Models
{
    /**
     * 全局公共数据
     */
    public class CommonData
    {
        /**程序图标*/
        public static Icon appIcon;
        /**本机信息*/
        public static PCInfo curPC = new PCInfo();
        /**当前科目设置*/
        public static SysSubject curSubject = new SysSubject();
        /**运行状态标记(quesstart、InitDataCompleted 等)*/
        public static string tmpString = "";
        /**试用客户号的前缀*/
        public static string freeKhhPre = "000";
        /**科目代码(km 右4位小写)*/
        public static string kmdm = "";
        /**zxrditdata 所在的文件夹*/
        public static string dataPath = Application.StartupPath;
        /**是否为服务器教师端*/
        public static bool isSerTeacher = false;
    }
}
