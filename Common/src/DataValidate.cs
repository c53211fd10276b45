/*
 * Validates text input and IP addresses. Static checks cover integers, plain and scientific
 * numbers, e-mail, identity-card digit patterns and ASCII character classes. Instance methods test
 * IPv4 syntax, private or link-local ranges via IP2Long, and whether an address belongs to this
 * machine; IsSerIP builds on IsLocalAddr, which calls IsIPV4 before converting the address to a
 * number.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Common
{
    /**
     * 输入及IP值校验类
     **/
    public class DataValidate
    {
        /// <summary>
        /// 验证是否为纯整数(首位可字符'-')
        /// </summary>
        public static bool IsInteger(string txt0)
        {
            string txt = txt0;
            // A single leading minus is stripped only when more text follows, so "-" alone fails
            // while "-12" is checked as "12"; leading zeros such as "007" pass.
            if (txt0.Length > 1 && txt0.Substring(0, 1) == "-")
            {
                txt = txt0.Substring(1);
            }
            Regex regex = new Regex("^[0-9]\\d*$");
            return regex.IsMatch(txt);
        }

        /** 判断字符串是否为数字 */
        public static bool IsNumber(string strNumber)
        {
            // 办法1：
            Regex notNumberReg = new Regex(@"[^0-9.-]");
            // The first test rejects any character other than digits, dot and minus, and any text
            // with two dots or two minus signs.
            Regex twoDot = new Regex(@"[0-9]*[.][0-9]*[.][0-9]*");
            Regex twoMinus = new Regex(@"[0-9]*[-][0-9]*[-][0-9]*");

            // Trace "-1.5": it passes the three rejections, and the first pattern takes '-' as the
            // lead, "1" as digits, then "." and "5" as the required final digits.
            string postivefloat = @"^([-]|[.]|[-.]|[0-9])[0-9]*[.]*[0-9]+$"; //浮点数
            string negativefloat = @"^[-]?[0-9]+$"; //整数
            Regex floatnum = new Regex("(" + postivefloat + ")|(" + negativefloat + ")");
            bool flag = (!notNumberReg.IsMatch(strNumber) && !twoDot.IsMatch(strNumber) && !twoMinus.IsMatch(strNumber) && floatnum.IsMatch(strNumber));

            // 办法2：判断是否为科学计数法表示的数值
            if (flag == false)
            {
                // The scientific fallback needs more than five characters with the dot as the
                // second one, so a leading sign is not accepted here.
                if ((strNumber.Length > 5) && (strNumber.Substring(1, 1) == "."))
                {
                    int e = StringOper.AppearTimes(strNumber.ToUpper(), "E+")
                        + StringOper.AppearTimes(strNumber.ToUpper(), "E-");
                    int n = StringOper.AppearTimes(strNumber, @".");
                    if (e == 1 && n == 1)
                    {
                        // Example "1.5E+10": one exponent marker and one dot; stripping leaves
                        // "1510", every character is a digit, so it counts as a number.
                        string tempstr = strNumber.ToUpper().Replace(".", "").Replace("E+", "").Replace("E-", "");
                        for (int i = 0; i < tempstr.Length; i++)
                        {
                            if (IsNumber(tempstr[i]) == false)
                            {
                                return false;
                            }
                        }
                        flag = true;
                    }
                }
            }
            return flag;
        }

        /**字符串是否为数字字符*/
        public static bool IsNumber(char c)
        {
            // Only ASCII '0' to '9' (48 to 57) count; other Unicode digits do not.
            int asciiCode = c;
            if (asciiCode >= 48 && asciiCode <= 57)
            {
                return true;
            }
            return false;
        }


        /**电子邮件校验*/
        public static bool IsEmail(string txt)
        {
            Regex myReg = new Regex(@"^\w+([-+.]\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
            return myReg.IsMatch(txt);
        }

        /// <summary>
        /// 校验身份证
        /// </summary>
        public static bool IsIdentityCard(string txt) {
            // Accepts 15 or 18 digits, or 17 digits ending in X or x; no check digit is computed.
            Regex reg = new Regex(@"^(\d{15}$|^\d{18}$|^\d{17}(\d|X|x))$");
            return reg.IsMatch(txt);
        }
        /// <summary>
        /// 判断字符串中的字符是否都是数字或则字母
        /// </summary>
        public static bool IsNumAndEnCh(string input)
        {
            Regex reg = new Regex("^[A-Za-z0-9]+$");
            return reg.IsMatch(input);
        }
        /**字符是否为英文字母*/
        public static bool IsLetter(char c)
        {
            int asciiCode = c;
            if ((asciiCode >= 65 && asciiCode <= 90) || (asciiCode >= 97 && asciiCode <= 122))
            {
                return true;
            }
            return false;
        }
        /**字符是否为符号 !"#$%&'()*+,-./ :;<=>?@ [\]^_` {|}~*/
        public static bool IsSymbol(char c)
        {
            int asciiCode = c;
            // The ranges cover the printable ASCII punctuation and also code 127.
            if ((asciiCode >= 33 && asciiCode <= 47) || (asciiCode >= 58 && asciiCode <= 64)
                || (asciiCode >= 91 && asciiCode <= 96) || (asciiCode >= 123 && asciiCode <= 127))
            {
                return true;
            }
            return false;
        }

        /**前端IP值校验类 */
        /// <summary>
        /// 是否合法的IP
        /// </summary>
        public bool IsIPV4(string ipStr0)
        {
            IPAddress IP;
            // IPAddress.TryParse also accepts IPv6 text, so the address family is checked too; short
            // forms such as "10.1" still pass.
            if (IPAddress.TryParse(ipStr0.Trim(), out IP) && IP.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否为本地IP
        /// </summary>
        public bool IsLocalAddr(string ipStr0)
        {
            string ipStr = ipStr0.Trim();
            // The suffix test runs on what StringOper.GetRightStr returns for a comma; IndexOf > 0
            // requires the suffix not to start the text.
            string strCombin = StringOper.GetRightStr(ipStr, ",");

            if (strCombin.ToUpper().IndexOf(".GALLARO.COM") > 0
                || strCombin.ToUpper().IndexOf(".OBRETO.COM") > 0)
            {
                return true;
            }
            // The range checks below need IP2Long to split dotted parts, so only IPv4 addresses
            // reach them.
            if (!IsIPV4(ipStr)) {
                return false;
            }
            // Only this exact text counts as loopback.
            if (ipStr.Trim() == "127.0.0.1") {
                return true;
            }

            long val = IP2Long(ipStr);

            // The private blocks 192.168.x, 10.x, 172.16-31.x and the link-local 169.254.x count as
            // local.
            long valMin = IP2Long("192.168.0.0");
            long valMax = IP2Long("192.168.255.255");
            if (val >= valMin && val <= valMax)
            {
                return true;
            }
            valMin = IP2Long("10.0.0.0");
            valMax = IP2Long("10.255.255.255");
            if (val >= valMin && val <= valMax)
            {
                return true;
            }
            valMin = IP2Long("172.16.0.0");
            valMax = IP2Long("172.31.255.255");
            if (val >= valMin && val <= valMax)
            {
                return true;
            }
            valMin = IP2Long("169.254.0.0");
            valMax = IP2Long("169.254.255.255");
            if (val >= valMin && val <= valMax)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 是否为所在服务器的IP
        /// </summary>
        public bool IsSerIP(string ipStr0)
        {
            if (this.IsLocalAddr(ipStr0)) {
                return true;
            }
            PCInfo pcInfo0 = new PCInfo();
            // The machine's addresses come from PCInfo.GetLocalIPList for this host name, split on
            // commas.
            System.Collections.Generic.List<string> ipList = StringOper.StrToList(pcInfo0.GetLocalIPList(System.Net.Dns.GetHostName()), 0, ',');
            // The whole address is compared with each address of this machine.
            string checkstr = ipStr0.Trim();
            foreach (string localIpStr in ipList)
            {
                if (localIpStr.Trim() == checkstr)
                {
                    return true;
                }
            }
            return false;
        }  

        /// <summary>
        /// IP点分十进制得到long
        /// </summary>
        private long IP2Long(string ip)
        {
            string[] ips;
            // The sum is kept in a double because Math.Pow returns double; empty or null text
            // gives 0.
            double retVal = 0;
            if (!string.IsNullOrEmpty(ip))
            {
                ips = ip.Split('.');
                for (int i = ips.Length - 1; i >= 0; i--)
                {
                    // Part i is weighted by 256 to the power 3 - i, so the first dotted part is
                    // the highest byte; % 256 keeps each part within 0 to 255.
                    retVal += int.Parse(ips[i]) % 256 * Math.Pow(256, 3 - i);
                }
            }
            return (long)retVal;
        }

    }
}
