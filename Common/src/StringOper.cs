/*
 * Static string helpers for slicing, trimming, counting, converting objects to numbers or dates
 * with zero defaults, random digit strings and full-width to half-width conversion. The only
 * shared state is one Random instance, which InitRandNum locks on.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Common
{
    /**
     * 字符串操作类
     */
    public class StringOper
    {
        /// <summary>
        /// One shared generator, so calls in quick succession don't reuse a seed; Random is not
        /// thread-safe, hence the lock in InitRandNum.
        /// </summary>
        private static Random rand = new Random();

        /// <summary>
        /// 取右边固定长度,不足时左边补'0'
        /// </summary>
        public static string GetRightFixLength(string str, int length)
        {
            // Longer input keeps its rightmost characters: ("12345", 3) gives "345", and ("7", 3)
            // gives "007".
            if (str.Length >= length)
            {
                return str.Substring(str.Length - length);
            }
            return str.PadLeft(length, '0');
        }

        /** 子串出现的次数 */
        public static int AppearTimes(string str, string subStr)
        {
            int times = 0;
            int pos = str.IndexOf(subStr);
            while (pos >= 0)
            {
                times++;
                // The search resumes after the whole match, so overlaps are not counted: "aaaa"
                // with "aa" gives 2.
                pos = str.IndexOf(subStr, pos + subStr.Length);
            }
            return times;
        }

        /** 最后一个分隔符右边的字符串,没有分隔符时返回原串 */
        public static string GetRightStr(string str, string sep)
        {
            int pos = str.LastIndexOf(sep);
            if (pos < 0)
            {
                return str;
            }
            // Uses the last occurrence: ("a/b/c", "/") gives "c".
            return str.Substring(pos + sep.Length);
        }

        /** 右边n个字符 */
        public static string GetRightStr(string str, int n)
        {
            if (str.Length <= n)
            {
                return str;
            }
            return str.Substring(str.Length - n);
        }

        /** 按分隔符拆分为列表(调用处都传0) */
        public static List<string> StrToList(string str, int startNo, char sep)
        {
            List<string> list = new List<string>();
            string[] strs = str.Split(sep);
            // startNo skips leading parts; an empty string still gives one empty element.
            for (int i = startNo; i < strs.Length; i++)
            {
                list.Add(strs[i]);
            }
            return list;
        }

        /** 去掉右边的一个指定字符 */
        public static string DelRightChar(string str, char c)
        {
            // Removes at most one character: ("a,,", ',') gives "a,".
            if (str.Length > 0 && str[str.Length - 1] == c)
            {
                return str.Substring(0, str.Length - 1);
            }
            return str;
        }

        public static int ObjectToInt(object obj)
        {
            int result = 0;
            if (obj != null)
            {
                // Unparsable text leaves 0, since TryParse sets its out value to 0 on failure.
                int.TryParse(obj.ToString().Trim(), out result);
            }
            return result;
        }

        public static double ObjectToNum(object obj)
        {
            double result = 0;
            if (obj != null)
            {
                // With the invariant culture '.' is the decimal point and ',' a thousands
                // separator, so "1,234.5" gives 1234.5 on any system locale; failure gives 0.
                double.TryParse(obj.ToString().Trim(), System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out result);
            }
            return result;
        }

        public static DateTime ObjectToDateTime(object obj)
        {
            DateTime result = DateTime.MinValue;
            if (obj != null)
            {
                // Parses with the current culture; failure gives DateTime.MinValue, which TryParse
                // sets on failure.
                DateTime.TryParse(obj.ToString().Trim(), out result);
            }
            return result;
        }

        /** n位随机数字 */
        public static string InitRandNum(int n)
        {
            StringBuilder sb = new StringBuilder();
            lock (rand)
            {
                for (int i = 0; i < n; i++)
                {
                    // Each digit is drawn separately, so leading zeros stay: n = 3 can give "042";
                    // n = 0 gives "".
                    sb.Append(rand.Next(10));
                }
            }
            return sb.ToString();
        }

        /** 去掉首尾及中间的空白 */
        public static string GetSimpleString(string str)
        {
            StringBuilder sb = new StringBuilder();
            // Whitespace is removed everywhere, not only at the ends: " a b " gives "ab".
            foreach (char c in str.Trim())
            {
                if (!char.IsWhiteSpace(c))
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        /** 全角转半角 */
        public static string FullToHalf(string str)
        {
            char[] c = str.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // 12288 is the ideographic space U+3000, mapped to an ordinary space.
                if (c[i] == 12288)
                {
                    c[i] = (char)32;
                }
                else if (c[i] > 65280 && c[i] < 65375)
                {
                    // Full-width forms U+FF01 to U+FF5E shift down by 65248 to ASCII: 'Ａ' (65313)
                    // becomes 'A' (65).
                    c[i] = (char)(c[i] - 65248);
                }
            }
            return new string(c);
        }

        /** 两个标记之间的字符串,没有时返回"" */
        public static string GetMidStr(string str, string beginStr, string endStr)
        {
            int begin = str.IndexOf(beginStr);
            if (begin < 0)
            {
                return "";
            }
            begin = begin + beginStr.Length;
            // The end marker is searched only after the begin marker, so ("[a]b]", "[", "]") gives
            // "a".
            int end = str.IndexOf(endStr, begin);
            if (end < 0)
            {
                return "";
            }
            return str.Substring(begin, end - begin);
        }

        /** 去掉回车换行 */
        public static string DelEnterLine(string str)
        {
            return str.Replace("\r", "").Replace("\n", "");
        }
    }
}
