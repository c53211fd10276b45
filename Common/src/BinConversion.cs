/*
 * Converts integers to and from hexadecimal and binary text. The two parsing methods return -100
 * on any failure, and Hex2Bin and Bin2Hex chain a parse into a format, so a failed parse is passed
 * on as -100.
 */
using System;

namespace Common
{
    /**
     * 进制转换 类 2016.10.27
     */
    public class BinConversion
    {
        /// <summary>
        /// 十进制转换为十六进制
        /// </summary>
        /// <param name="dec">十进制数</param>
        /// <param name="length">固定长度,0为不固定长度</param>
        public static string Dec2Hex(int dec, int length=0) {
            // The X format gives uppercase digits without a prefix, and a negative value comes out
            // as its 32-bit two's complement, e.g. 255 gives "FF" and -1 gives "FFFFFFFF".
            string hexStr = string.Format("{0:X}", dec);
            if (length > 0) {
                hexStr = StringOper.GetRightFixLength(hexStr, length);
            }
            return hexStr;
        }
        
        /// <summary>
        /// 十六进制转换为十进制
        /// </summary>
        /// <param name="hex">数字字符</param>
        public static int Hex2Dec(string hex)
        {
            // -100 is the result whenever parsing throws, including for null or non-hex text.
            int decs = -100;
            try
            {
                // Convert.ToInt32 with base 16 accepts a leading 0x, which int.Parse with
                // HexNumber rejects; e.g. "0x1A" and "1A" both give 26.
                if (hex.ToLower().IndexOf("0x")==0)
                {
                    decs = Convert.ToInt32(hex,16);
                }
                else
                {
                    decs = int.Parse(hex, System.Globalization.NumberStyles.HexNumber);
                }
                
            }
            catch (System.Exception )
            {

            }
            return decs;
        }
        /// <summary>
        /// 十进制转换为二进制
        /// </summary>
        public static string Dec2Bin(int dec, int length = 0)
        {
            string bin = Convert.ToString(dec, 2); //十进制转二进制
            if (length > 0) {
                bin = StringOper.GetRightFixLength(bin, length);
            }
            return bin;
        }
        /// <summary>
        /// 二进制转换为十进制
        /// </summary>
        public static int Bin2Dec(string bin)
        {
            int dec = -100;
            try
            {
                dec = Convert.ToInt32(bin, 2);  //二进制转十进制
            }
            catch (System.Exception)
            {

            }
            return dec;
        }
        /// <summary>
        /// 十六进制转换为二进制
        /// </summary>
        public static string Hex2Bin(string hex, int length = 0)
        {
            return Dec2Bin(Hex2Dec(hex), length);
        }
        /// <summary>
        /// 二进制转换为十六进制
        /// </summary>
        public static string Bin2Hex(string bin, int length = 0)
        {
            return Dec2Hex(Bin2Dec(bin),length);
        }
    }
}
