/*
 * Startup sequence: load the XML data into the database, increment the usertimes counter, load
 * subject settings, derive this machine's number, machine code, saved numeric code and
 * registration state into CommonData.curPC, then run the online registration form. CommonData
 * holds these results for later use.
 */
using System;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using BLL;
using BLL.Reg;
using Models;

namespace Start
{
    static class Program
    {
        /// <summary>
        /// 程序入口:加载数据,使用次数加1,读取科目设置和本机信息,打开在线注册(未注册时注册,已注册时验证)
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            CommonData.appIcon = SystemIcons.Application;

            new XmlToData().Xml2AllData();
            // Read, then write back: a missing counter counts as 0, so the first run stores "1".
            new SysParaManager().SetJiaoSysValue("usertimes", (new StartData().getUserTimesNum() + 1).ToString());
            CommonData.curSubject = new SysSubjectManager().GetSysSubjectInfo();

            //本机编号:机器名的MD5(32位十六进制);机器码:前20位每5位一组
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                // MD5 gives 16 bytes, so pcNo is 32 uppercase hex characters and the four
                // 5-character slices below stay inside it.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)))
                {
                    sb.Append(b.ToString("X2"));
                }
            }
            CommonData.curPC.pcNo = sb.ToString();
            // E.g. a hash starting 0A1B2C3D4E5F6A7B8C9D gives pcJqm "0A1B2-C3D4E-5F6A7-B8C9D".
            CommonData.curPC.pcJqm = sb.ToString(0, 5) + "-" + sb.ToString(5, 5) + "-" + sb.ToString(10, 5) + "-" + sb.ToString(15, 5);
            CommonData.curPC.pcMemo = Application.ProductVersion;
            SysRegInfo sri = new SysRegInfo();
            // A missing value comes back as "", so pcNumZcm is never null.
            CommonData.curPC.pcNumZcm = sri.ReadReg("NN");
            //保存的字母注册码通过校验时为已注册:在线注册窗体验证,否则注册
            CommonData.curPC.pcIsReg = (sri.isRightYN(CommonData.curPC.pcJqm, sri.ReadReg("CC1")) || sri.isRightYN(CommonData.curPC.pcJqm, sri.ReadReg("CC2"))) ? 1 : 0;

            Application.Run(new FrmRegOnLine());
        }
    }
}
