/*
 * Holds this machine's registration fields, filled in at startup, and looks up the host's IPv4
 * addresses and the type of the drive the program runs from.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace Common
{
    /**
     * 本机信息类
     */
    public class PCInfo
    {
        /**注册状态:0未注册*/
        public int pcIsReg = 0;
        /**机器码(分组用'-'连接)*/
        public string pcJqm = "";
        /**数字注册码(客户号+授权码)*/
        public string pcNumZcm = "";
        /**备注(软件版本)*/
        public string pcMemo = "";
        /**本机编号*/
        public string pcNo = "";

        /** 主机名对应的全部IPv4地址,用','连接 */
        public string GetLocalIPList(string hostName)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // A host name that cannot be resolved throws SocketException, which is caught,
                // giving "".
                foreach (IPAddress ip in Dns.GetHostAddresses(hostName))
                {
                    if (ip.AddressFamily == AddressFamily.InterNetwork)
                    {
                        // Only IPv4 addresses are kept, each followed by a comma; the last comma
                        // is removed on return, so two addresses give "a,b".
                        sb.Append(ip.ToString());
                        sb.Append(",");
                    }
                }
            }
            catch (SocketException)
            {
            }
            return StringOper.DelRightChar(sb.ToString(), ',');
        }

        /** 程序所在磁盘的类型 */
        public static string GetHardDiskType()
        {
            // The root of the startup folder selects the drive, and the DriveType name (e.g.
            // Fixed, Removable, Network) is returned.
            DriveInfo drive = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(Application.StartupPath)));
            return drive.DriveType.ToString();
        }
    }
}
