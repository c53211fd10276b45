/*
 * Checks a six-character server code against a code built locally from the PC number and today's
 * day of month, and records the outcome in CommonData.curPC.pcIsReg: 5 on a match, 0 otherwise. On
 * a match it also stores the full server reply and warns when its [TIME] expiry is 30 days away or
 * less.
 */
using Models;
using Common;
using System;
using System.Text;

namespace BLL.Reg
{
    /// <summary>
    /// 从数字验证
    /// </summary>
    public class RegFromCom
    {
        public int reCheckout( string backstr,string resAreaTime="")
        {
            string result = backstr.Trim().ToUpper();
            //初始化授权码
            SysRegInfo sri0 = new SysRegInfo();
            if (result.Length != 6)
            {
                CommonData.curPC.pcIsReg = 0;
                return 0;
            }
            StringBuilder sb = new StringBuilder();
            string tmpn;
            int tmpi; 
            int i;
            // Takes pcNo characters 0, 2, 4, 6 and 8, so pcNo needs at least 9 characters. Digits
            // are mapped through NtoC and other characters are kept. For example, "1x3x5x7x9"
            // gives "WRYUO".
            for (i = 0; i < 9; i = i + 2)
            {
                tmpn = CommonData.curPC.pcNo.Substring(i, 1);
                if("0123456789".IndexOf(tmpn)>=0)
                {
                    sb.Append(this.NtoC(Convert.ToInt32(tmpn)));
                }
                else
                {
                    sb.Append(tmpn);
                }
            }
            DateTime now = DateTime.Now;
            tmpi = now.Day;
            // The sixth character is the day, e.g. day 5 gives "Y". The expected code therefore
            // changes at midnight.
            sb.Append(NtoC(tmpi));
            
            if (sb.ToString() == result.ToString())
            {
                CommonData.curPC.pcIsReg = 5;
                sri0.WriteRegElseInfo(resAreaTime);
                //判断是否本注册码的到期时间，如果30天内，则提示
                if (resAreaTime != "")
                {
                    string tmpburn = StringOper.GetMidStr(resAreaTime.ToUpper(), "[TIME]", "[ENDTIME]");
                    // Only a value longer than 10 characters is parsed as a date.
                    if (tmpburn.Length > 10)
                    {
                        DateTime regendtime = StringOper.ObjectToDateTime(tmpburn);
                        TimeSpan ts = regendtime.Subtract(DateTime.Now);
                        if (ts.Days <= 30)
                        {
                            System.Windows.Forms.MessageBox.Show("本注册码还有" + ts.Days + "天到期，请尽快续费！");
                        }
                    }

                }
                return 1;
            }
            else
            {
                CommonData.curPC.pcIsReg = 0;
                return 0;
            }

        }

        private string NtoC(int n)
        {
            int xy = n;
            // Values outside 0–25 map to index 1, so days 26–31 all give "W". Index 3 gives "R"
            // and index 25 gives "Z".
            if (xy > 25 || xy < 0)
            {
                xy = 1;
            }
            return "QWERTYUIOPASDFGHJKLMNBVCXZ".Substring(xy, 1);
        }
    }
}
