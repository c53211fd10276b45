/*
 * Reads and writes named string values under one current-user registry key, checks the letter
 * format of a registration code, and splits or regroups registration code strings. Each read or
 * write opens and disposes its own key handle, so the Write* methods can be called in any order.
 * ReadReg turns a missing key or value into "", so callers such as Program never get null.
 */
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace BLL.Reg
{
    /**
     * 注册信息:保存在注册表 HKEY_CURRENT_USER\Software\zxrd\reg (Mono 按用户保存)
     *
     * isRightYN 是替身(stand-in):字母注册码与机器码的校验算法不在本项目中,
     * 它拒绝所有注册码,所以任何机器都不会注册成功。
     */
    public class SysRegInfo
    {
        private const string regKey = @"Software\zxrd\reg";

        private void WriteReg(string name, string value)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(regKey))
            {
                // An existing value with the same name is overwritten.
                key.SetValue(name, value);
            }
        }

        /** 读取注册表中的值,没有时返回"" */
        public string ReadReg(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(regKey))
            {
                // A key never written and a missing value both give "", so callers never see null.
                if (key == null || key.GetValue(name) == null)
                {
                    return "";
                }
                return key.GetValue(name).ToString();
            }
        }

        /** 字母注册码格式:5组5个字母(A-Z),组间有'-'或者没有 */
        public bool isRightLetter(string zmzcm)
        {
            // Only capital letters pass, as five hyphen-joined groups of five (29 characters) or
            // as 25 letters run together; lowercase letters, spaces or other separators fail.
            return Regex.IsMatch(zmzcm, "^([A-Z]{5}-){4}[A-Z]{5}$|^[A-Z]{25}$");
        }

        /** 替身:拒绝所有字母注册码 */
        public bool isRightYN(string jqm, string zmzcm)
        {
            return false;
        }

        public void WriteRegCC(string zcm1, string zcm2)
        {
            WriteReg("CC1", zcm1);
            WriteReg("CC2", zcm2);
        }

        /** 数字注册码 */
        public void WriteRegNN(string numZcm)
        {
            WriteReg("NN", numZcm);
        }

        public void WriteRegElseInfo(string elseInfo)
        {
            WriteReg("ElseInfo", elseInfo);
        }

        // 数字注册码 = 客户号(前6位) + 授权码(其余各位)
        public string GetKhhByZcm(string numZcm)
        {
            if (numZcm.Length <= 6)
            {
                return numZcm;
            }
            // E.g. "12345678" gives "123456" here, and GetSqmByZcm gives "78".
            return numZcm.Substring(0, 6);
        }

        public string GetSqmByZcm(string numZcm)
        {
            // A code of six characters or fewer has nothing after the first six, so "" is
            // returned.
            if (numZcm.Length <= 6)
            {
                return "";
            }
            return numZcm.Substring(6);
        }

        /** 字母注册码的29位形式:前25个字母每5个一组,用'-'连接 */
        public string GetFullStrZcmBySource(string zmzcm)
        {
            // Hyphens and spaces are dropped and letters uppercased first, so "abcde fghij" and
            // "ABCDE-FGHIJ" give the same result.
            string letters = zmzcm.Replace("-", "").Replace(" ", "").ToUpper();
            if (letters.Length > 25)
            {
                letters = letters.Substring(0, 25);
            }
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < letters.Length; i++)
            {
                // A hyphen goes before every fifth index after the start, so 25 letters give 29
                // characters; shorter input ends in a partial group, e.g. 7 letters give
                // "ABCDE-FG".
                if (i > 0 && i % 5 == 0)
                {
                    sb.Append("-");
                }
                sb.Append(letters[i]);
            }
            return sb.ToString();
        }
    }
}
