/*
 * Runs the online licence step as a small dialog: the constructor builds a request URL from the
 * current PC record and loads it in an off-screen WebBrowser, and a one-second timer polls until
 * the page has loaded. The page text, upper-cased, goes to IsGetResultFromNet, which does one of
 * three things: returns it through CommonData.tmpString, verifies or registers through OnLineReg,
 * or falls back to the offline dialog. CommonData.curPC.pcIsReg is the shared state. It is read to
 * choose between register and verify, and the outcome sets it. The button stays disabled until a
 * result arrives or the countdown ends.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Models;
using Common;
using System.ComponentModel;

namespace BLL.Reg
{
    /// <summary>
    ///  在线注册窗体
    /// </summary>
    public class FrmRegOnLine : Form
    {
        /// <summary>
        /// URL built by GoURL and passed to the browser.
        /// </summary>
        private string strCode;
        private IContainer components;
        private Label lblInfo;
        private Timer timer1;
        private Button button1;
        private WebBrowser webBrowser1;

        /// <summary>
        ///  构建：开始注册或验证
        /// </summary>
        public FrmRegOnLine()
        {
            InitializeComponent();
            this.Icon = CommonData.appIcon;
            // The regClass field initializer has already run, so this only switches the wording
            // from register to verify for a PC that already has a registration state.
            if (CommonData.curPC.pcIsReg > 0)
            {
                regClass = "验证";
            }
            lblInfo.Text = "正在" + regClass + "，请稍候...";
            this.GoURL();

        }

        /// <summary>
        /// 注册地址
        /// </summary>
        private void GoURL()
        {
            string gallaroURL = "http://reg.licensing.example/";
            StartData sdata = new StartData();
            int tmpnum1 = 0;//检测使用次数
            tmpnum1 = sdata.getUserTimesNum();
            // The parity of the usage count picks the host, e.g. count 7 uses the second host and
            // count 8 the first.
            if ((tmpnum1) % 2 == 1)
            {
                gallaroURL = "http://reg2.licensing.example/";
            }
            if (CommonData.curPC.pcIsReg > 0)
            {
                // NTIMES mode applies only when tmpString begins with that marker. Substring(6)
                // drops the six-character marker and keeps the suffix that follows it.
                if (CommonData.tmpString.IndexOf("NTIMES") == 0)
                {
                    string tmpNTimesNo = CommonData.tmpString.Substring(6);
                    strCode = gallaroURL + "reg/GetTimes/" + CommonData.curPC.pcNumZcm + CommonData.curPC.pcJqm.Replace("-", "") + tmpNTimesNo;
                    strCode = strCode + "?rnd=" + StringOper.InitRandNum(8);
                }
                else
                {
                    // Requires pcNo to hold at least 10 characters, or Substring throws.
                    strCode = gallaroURL + "reg/check/?ms=" + CommonData.curPC.pcNumZcm + CommonData.curPC.pcJqm.Replace("-", "")
                        + CommonData.curPC.pcNo.Substring(0, 10);
                    //口袋精灵用户[7]打印机型号显示在 memo;
                    if (CommonData.curPC.pcNumZcm.Substring(0, 1) == "7")
                    {
                        strCode = strCode + CommonData.curPC.pcMemo;
                    }
                    strCode = strCode + "&rnd=" + StringOper.InitRandNum(8);
                }

            }
            else
            {
                // An unregistered PC sends its machine code, subject, number and memo as separate
                // query values.
                strCode = gallaroURL + "reg/Result?msjqm=" + CommonData.curPC.pcJqm + "&mskm=" + CommonData.curSubject.km
                    + "&mskh=" + CommonData.curPC.pcNumZcm + "&zxver=" + CommonData.curPC.pcMemo;
                strCode = strCode + "&rnd=" + StringOper.InitRandNum(8);
            }
            webBrowser1.Navigate(strCode);
            // Polling starts only after navigation is issued; timer1_Tick reads the page.
            timer1.Enabled = true;

        }

        /// <summary>
        /// 处理从网上获取的结果
        /// </summary>
        /// <param name="result"></param>
        private void IsGetResultFromNet(string result)
        {
            timer1.Enabled = false;
            button1.Enabled = true;
            // In NTIMES mode the whole page replaces tmpString for the caller to read, and no
            // registration logic runs.
            if (CommonData.tmpString.IndexOf("NTIMES") == 0)
            {
                CommonData.tmpString = result;
                this.Close();
                return;
            }
            //网络获取成功
            if (result.IndexOf(("zxrdsoftresult").ToUpper()) >= 0)
            {
                this.OnLineReg(result);
                // This caption makes button1_Click just close instead of opening the offline
                // dialog.
                button1.Text = "确定";
            }
            else
            {
                this.OffLineReg();
            }
        }

        /// <summary>
        ///  从网络获取授权码
        /// </summary>
        private void OnLineReg(string result0)
        {
            string result = result0.ToUpper();
            // Extracted before any branch so it can be appended to the label at the end of both
            // the verify and the register paths.
            string BKInfo = StringOper.GetMidStr(result, "[BKINFO]", "[ENDBKINFO]");

            if (CommonData.curPC.pcIsReg > 0)
            {
                // Only the text between [CODE] and [ENDCODE] is checked. The raw reply is passed
                // along so reCheckout can read [TIME] from it.
                result = StringOper.GetMidStr(result, "[CODE]", "[ENDCODE]");
                RegFromCom regC = new RegFromCom();
                if (regC.reCheckout(result, result0) == 0) //自动反验证
                {
                    CommonData.curPC.pcIsReg = 0;
                    lblInfo.Text = "没有自动验证通过！请重新注册！";
                    string tmpKhh = new SysRegInfo().GetKhhByZcm(CommonData.curPC.pcNumZcm);
                    // The test is greater than zero, so the marker is not matched when it opens
                    // the code.
                    if (result.IndexOf("FENGHAO") > 0)
                    {
                        new SysRegInfo().WriteRegCC("FENGHAO", "FENGHAO");
                        lblInfo.Text = "没有验证通过！码已注销！";
                    }else if (tmpKhh.IndexOf(CommonData.freeKhhPre) == 0)
                    {
                        new SysRegInfo().WriteRegCC("试用到期", "试用到期");
                        lblInfo.Text = "软件试用已到期！\r\n请联系客服或者自行扫码购买正式授权码！";
                    }
                    CommonData.curPC.pcIsReg = 0;
                }
                else
                {
                    lblInfo.Text = "result已验证成功！";
                    CommonData.curPC.pcIsReg = 2;
                }
                lblInfo.Text = lblInfo.Text + BKInfo;
                return;
            }
            if (result.IndexOf("SUCCESS") >= 0)
            {
                SysRegInfo sri = new SysRegInfo();
                string cona = StringOper.GetMidStr(result, "[ZCM1]", "[ENDZCM1]");
                string conb = StringOper.GetMidStr(result, "[ZCM2]", "[ENDZCM2]");
                // Each code is trimmed, padded with the fixed suffix and cut to 29 characters, so
                // a short or empty code still yields a 29-character source.
                cona = (cona.Trim() + "TIMEH-ASBEE-NMORE-THANA-YEARA").Substring(0, 29);
                conb = (conb.Trim() + "TIMEH-ASBEE-NMORE-THANA-YEARA").Substring(0, 29);
                string tmpcona = sri.GetFullStrZcmBySource(cona);
                string tmpconb = sri.GetFullStrZcmBySource(conb);
                // Either expanded code that matches the machine code is enough.
                if (sri.isRightYN(CommonData.curPC.pcJqm, tmpcona) || sri.isRightYN(CommonData.curPC.pcJqm, tmpconb))
                {
                    // For a [BK] value of NTIMES, only reg2 is set and nothing is written to the
                    // registration store.
                    if (StringOper.GetMidStr(result.ToUpper(), "[BK]", "[ENDBK]") == "NTIMES")
                    {
                        CommonData.curSubject.reg2 = "863666";
                        lblInfo.Text = ("注册成功！\r\n请注意使用次数限制，不要浪费。");
                    }
                    else
                    {
                        sri.WriteRegCC(tmpcona, tmpconb);
                        sri.WriteRegNN(CommonData.curPC.pcNumZcm);
                        sri.WriteRegElseInfo(result);
                        string tmpstr = "注册成功！\r\n\r\n";
                        tmpstr += "丢失客户号授权码需要【重新购买】，建议【拍照保存】！\r\n\r\n";
                        tmpstr = tmpstr + "客户号：" + new SysRegInfo().GetKhhByZcm(CommonData.curPC.pcNumZcm);
                        tmpstr = tmpstr + " 授权码：" + new SysRegInfo().GetSqmByZcm(CommonData.curPC.pcNumZcm);
                        tmpstr = tmpstr + "\r\n本软件下载地址：" + SysParaManager.GetSysValue("sURL1T");
                        // The label is moved up-left to make room for the longer multi-line text.
                        lblInfo.Location = new Point(10, 12);
                        lblInfo.Text = tmpstr;
                    }
                    CommonData.curPC.pcIsReg = 2;
                }
                else
                {
                    CommonData.curPC.pcIsReg = 0;
                    lblInfo.Text = ("注册失败！" + CommonData.curPC.pcJqm + "," + tmpcona);
                }
            }
            else if (result.IndexOf("ERROR") >= 0)
            {
                CommonData.curPC.pcIsReg = 0;
                lblInfo.Text = ("注册失败！\r\n原因是：\r\n" + result);
            }
            else
            {
                this.OffLineReg();
            }
            lblInfo.Text = lblInfo.Text + BKInfo;
        }

        private void OffLineReg()
        {
            FrmRegOffLine regOffLine = new FrmRegOffLine();
            // Modal, so this form closes only after the offline dialog is dismissed.
            regOffLine.ShowDialog();
            this.Close();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (button1.Text == "确定")
            {
                this.Close();
            }
            else
            {
                this.OffLineReg();
            }
            this.Close();
        }

        private int times = 20;
        private string regClass = "注册";
        private void timer1_Tick(object sender, EventArgs e)
        {
            // times starts at 20, so the countdown shown goes 19, 18, … each second.
            times--;
            lblInfo.Text = times + " 正在" + regClass + "，请稍候...";
            if (webBrowser1.ReadyState == WebBrowserReadyState.Complete)
            {
                timer1.Enabled = false;
                //评判结束
                string result = webBrowser1.DocumentText;
                result = StringOper.DelEnterLine(result.Trim()).ToUpper();
                IsGetResultFromNet(result);
            }
            // After 21 ticks (times reaches -1) polling stops and the button is enabled, letting
            // the user fall back to offline registration.
            if (times < 0)
            {
                button1.Enabled = true;
                timer1.Enabled = false;
            }
        }

        private void FrmRegOnLine_FormClosing(object sender, FormClosingEventArgs e)
        {

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblInfo = new Label();
            this.timer1 = new Timer(this.components);
            this.button1 = new Button();
            this.webBrowser1 = new WebBrowser();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new Point(24, 22);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(302, 148);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "正在激活，请稍候....";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Location = new Point(85, 173);
            this.button1.Name = "button1";
            this.button1.Size = new Size(175, 27);
            this.button1.TabIndex = 1;
            this.button1.Text = "稍候请点此按钮";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new Point(629, 430);
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new Size(315, 197);
            this.webBrowser1.TabIndex = 3;
            // 
            // FrmRegOnLine
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(336, 226);
            this.ControlBox = false;
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "FrmRegOnLine";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "软件激活注册";
            this.FormClosing += new FormClosingEventHandler(this.FrmRegOnLine_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
