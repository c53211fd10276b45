/*
 * Reads, bulk-adds and deletes rows of the SysUser table. Imports arrive as comma-separated text
 * lines and deletions as a JSON array; both go through DbHelper.ExecuteRows, so each batch uses
 * one connection. ToUser builds each SysUser, and NULL columns become "".
 */
using System.Collections.Generic;
using System.Data;
using System.Web.Script.Serialization;
using Common;
using Models;

namespace TDAL
{
    /**
     * 考生表
     */
    public class SysUserService
    {
        private static SysUser ToUser(DataRow dr)
        {
            return new SysUser()
            {
                userNo = dr["userNo"].ToString(),
                userName = dr["userName"].ToString(),
                userClass = dr["userClass"].ToString(),
                userSex = dr["userSex"].ToString(),
            };
        }

        public SysUser GetUserByNo(string userNo)
        {
            DataTable dt = DbHelper.Query("SELECT userNo, userName, userClass, userSex FROM SysUser WHERE userNo = @p0", userNo);
            if (dt.Rows.Count == 0)
            {
                // An unknown number gives null, not an empty user.
                return null;
            }
            return ToUser(dt.Rows[0]);
        }

        public List<SysUser> GetUserList()
        {
            List<SysUser> users = new List<SysUser>();
            foreach (DataRow dr in DbHelper.Query("SELECT userNo, userName, userClass, userSex FROM SysUser ORDER BY userNo").Rows)
            {
                users.Add(ToUser(dr));
            }
            return users;
        }

        /** Excel 的行(第一行为列名,之后为 考号,姓名,班级,性别),用"\r\n"连接;返回添加的人数 */
        public int AddUserFromExcel(string userdata)
        {
            string[] lines = userdata.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
            List<object[]> rows = new List<object[]>();
            // Starts at 1 to skip the header line.
            for (int i = 1; i < lines.Length; i++)
            {
                List<string> cols = StringOper.StrToList(lines[i], 0, ',');
                // Lines with a blank first column, such as a trailing empty line, are skipped.
                if (cols[0].Trim() == "")
                {
                    continue;
                }
                // Short lines are padded to four columns and extra columns are ignored, so
                // "1001,A" stores userClass and userSex as "".
                while (cols.Count < 4)
                {
                    cols.Add("");
                }
                rows.Add(new object[] { cols[0].Trim(), cols[1].Trim(), cols[2].Trim(), cols[3].Trim() });
            }
            // OR IGNORE keeps existing users, so the returned count leaves out numbers already
            // stored or repeated in the input.
            return DbHelper.ExecuteRows("INSERT OR IGNORE INTO SysUser (userNo, userName, userClass, userSex) VALUES (@p0, @p1, @p2, @p3)", rows);
        }

        public int DelUserALL()
        {
            return DbHelper.Execute("DELETE FROM SysUser");
        }

        /** 按考号列表删除,noJson 为JSON数组,如 ["20160001","20160002"] */
        public int DelUserByNoList(string noJson)
        {
            List<object[]> rows = new List<object[]>();
            // Items come back as object, so strings and numbers are both accepted and turned into
            // text: [1001] deletes user "1001".
            foreach (object no in new JavaScriptSerializer().Deserialize<List<object>>(noJson))
            {
                rows.Add(new object[] { no.ToString() });
            }
            // Returns the total deleted; numbers not found add 0.
            return DbHelper.ExecuteRows("DELETE FROM SysUser WHERE userNo = @p0", rows);
        }
    }
}
