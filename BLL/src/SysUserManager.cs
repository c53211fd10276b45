/*
 * Passes user queries, imports and deletions straight to a new TDAL.SysUserService created for
 * each call. BackUPUser also writes a CSV snapshot of the user list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Common;
using Models;
using System.Windows.Forms;

namespace BLL
{
    public  class SysUserManager
    {
        public SysUser GetUserByNo(string userNo)
        {
            return new TDAL.SysUserService().GetUserByNo(userNo);
        }
        public List<SysUser> GetUserList() 
        {
            return new TDAL.SysUserService().GetUserList();
        }
        public int AddUserFromExcel(string userdata)
        {
            return new TDAL.SysUserService().AddUserFromExcel(userdata);
        }
        public int DelUserALL() 
        {
            return new TDAL.SysUserService().DelUserALL();
        }
        public int DelUserByNoList(string noJson)
        {
            return new TDAL.SysUserService().DelUserByNoList(noJson);
        }
        /// <summary>
        /// Writes at most 2000 users: with 2500 users the first 2000 are written, and with 300 all
        /// 300 are. The file starts with a timestamped header line.
        /// </summary>
        public void BackUPUser()
        {
            try
            {
                List<SysUser> users = new TDAL.SysUserService().GetUserList();   
                int userCount = 2000;
                if (userCount > users.Count) { userCount = users.Count; }
                StringBuilder sb = new StringBuilder();
                sb.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "考生信息备份\r\n");
                for (int i = 0; i < userCount; i++)
                {
                    sb.Append(users[i].userNo);  sb.Append(",");
                    // Commas are stripped only from the name. Commas in the number, class or sex
                    // fields would shift the CSV columns.
                    sb.Append(users[i].userName.Replace(",", "")); sb.Append(",");
                    sb.Append(users[i].userClass); sb.Append(",");
                    sb.Append(users[i].userSex); sb.Append("\r\n");
                }
                // Each run writes a new file named with the time down to the second, under zxrdbk
                // in the user's Personal folder, in GB2312.
                FileSystemOperation.WriteFile(Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                    "\\zxrdbk\\" + "usr" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv", sb.ToString(), "GB2312");
            }
            catch (Exception ex)
            {
                // Any failure, including a null userName, is only logged to errlog.txt, and no
                // backup file is written.
                FileSystemOperation.WriteLog(Application.StartupPath + @"\errlog.txt", "bkuser", ex.Message,
                    CommonData.curPC.pcNumZcm, CommonData.kmdm); return;
            }
        }
    }
}
