/*
 * Builds a QR code that carries this PC's registration data, then checks the letter code the user
 * reads off a phone and types back. The constructor runs OffLineReg once: it picks one of two
 * hosts and either a registration URL or a check URL, and sizes the input box to match.
 * btnZmReg_Click handles the typed code. An already registered PC gets a re-check that either
 * exits the process or sets pcIsReg to 2. Otherwise SysRegInfo validates the code and stores it,
 * and the app exits unless the question load in CommonData.tmpString is still running.
 */
using Common;
using Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BLL.Reg
{
    public partial class FrmRegOffLine : Form
    {
        public FrmRegOffLine()
        {
            InitializeComponent();
            // These multi-line texts replace the designer texts, so they must be set after
            // InitializeComponent, which would otherwise overwrite them.
            this.label2.Text = "这是正常情况，不要害怕，不是付款，\r\n\r\n手机扫上面的二维码后输入就行";
            this.label5.Text = "例如 浏览器、爱奇艺、微信、QQ等，大部分APP\r\n\r\n都有扫码功能，扫码并不是付款。";
            this.Icon = CommonData.appIcon;
            OffLineReg();
        }

        /// <summary>
        /// Builds the QR URL from CommonData.curPC fields and shows it in picWeiXin, so
        /// CommonData.curPC must be filled before the form is created.
        /// </summary>
        private void OffLineReg()
        {
            string url;
            string sReg = "http://reg.primary.example/";
            // The parity of getUserTimesNum picks the host: a count of 5 gives 5 % 2 == 1 and the
            // second host, and a count of 4 keeps the first.
            if (new StartData().getUserTimesNum() % 2 == 1)
            {
                sReg = "http://reg.backup.example/";
            }
            // An unregistered PC (pcIsReg of 0 or less) sends pcJqm with its dashes removed,
            // followed by pcNumZcm, pcMemo and the subject km, all joined into one ms value.
            if (CommonData.curPC.pcIsReg<=0)
            {
                url = sReg + "reg/meg?ms="
                     + CommonData.curPC.pcJqm.Replace("-", "")
                     + CommonData.curPC.pcNumZcm + CommonData.curPC.pcMemo
                     + CommonData.curSubject.km;
                url = url + "&r=" + StringOper.InitRandNum(8);
                lblZmZcmInfo.Text = "输入29位字母码：";
                btnZmReg.Text = "注册";
                // The box width follows the expected code length: 340 wide for the 29-letter code
                // here, 110 for the 6-letter code in the check branch.
                txtZmZcm.Size = new Size(340, 23);
            }
            else      //激活验证
            {
                // The check URL puts pcNumZcm before the dash-free pcJqm, then the first 10
                // characters of pcNo, so pcNo must be at least 10 characters long or Substring
                // throws.
                url = sReg + "reg/chck?ms="
                    + CommonData.curPC.pcNumZcm + CommonData.curPC.pcJqm.Replace("-", "")
                    + CommonData.curPC.pcNo.Substring(0, 10);
                url = url + "&r=" + StringOper.InitRandNum(8);
                // pcMemo is appended after the r parameter and only when pcNumZcm starts with "7",
                // so it becomes the tail of the r value; pcNumZcm must not be empty here.
                if (CommonData.curPC.pcNumZcm.Substring(0,1)=="7")
                {
                    url = url + CommonData.curPC.pcMemo;
                }
                lblZmZcmInfo.Text = "输入6位字母(随机)：";
                btnZmReg.Text = "验证";
                txtZmZcm.Size = new Size(110, 23);
            }
            this.picWeiXin.Image = new FrmUIDesign().intQrCode(url, 150);
            this.Text = "请用手机扫码进行注册";
            txtZmZcm.Focus();
        }

        private void btnZmReg_Click(object sender, EventArgs e)
        {
            string message = "字母注册码注册";
            // The typed text goes through GetSimpleString and then FullToHalf before either check
            // sees it.
            string sZmzcm = StringOper.GetSimpleString(txtZmZcm.Text);
            sZmzcm = StringOper.FullToHalf(sZmzcm);
            // On a registered PC, a reCheckout result of 0 ends the whole process. Any other
            // result sets pcIsReg to 2 and returns before the registration path below.
            if (CommonData.curPC.pcIsReg>0)
            {
                if (new RegFromCom().reCheckout(sZmzcm, "") == 0)
                {
                    MessageBox.Show("没有手动验证通过！请重新注册！", message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Environment.Exit(0);
                }
                else
                {
                    MessageBox.Show("zmzcm已验证成功！", message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    CommonData.curPC.pcIsReg=2;
                    Close();
                    return;
                }
            }
            SysRegInfo regObj = new SysRegInfo();
            // There are two checks in order: isRightLetter on the code alone, which shows ERR13
            // when it fails, then isRightYN against pcJqm, which shows ERR12. Either failure
            // leaves the form open for another try.
            if (regObj.isRightLetter(sZmzcm))
            {
                if (regObj.isRightYN(CommonData.curPC.pcJqm, sZmzcm))
                {
                    string strLetterReg = StringOper.GetSimpleString(sZmzcm);
                    regObj.WriteRegCC(strLetterReg, strLetterReg);
                    regObj.WriteRegNN(CommonData.curPC.pcNumZcm);
                    FileSystemOperation.WriteLog(@"d:\字母注册码.txt", "", strLetterReg);
                    MessageBox.Show("字母注册码成功写入，请重启本软件后生效。", message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    // "quesstart" without "InitDataCompleted" means Xml2AllData has started and
                    // not finished, so the process is not killed. pcIsReg becomes 1 and only the
                    // form closes.
                    if (CommonData.tmpString.IndexOf("quesstart")>=0 && CommonData.tmpString.IndexOf("InitDataCompleted")<0){
                        MessageBox.Show("正在结束服务，请20秒后再试。或者直接结束进程。", message, MessageBoxButtons.OK);
                        CommonData.curPC.pcIsReg=1; //部分题目已经加载成功，已经接受了一些服务器的信息，不能退出。
                        Close();
                    }
                    else { Environment.Exit(0); }
                }
                else
                {
                    MessageBox.Show("ERR12,字母注册码不正确，请仔细输入本次扫码生成的注册码。或者看一下灰字部分", message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("ERR13,字母注册码不正确，请仔细认真、仔细认真、仔细认真检查后重新输入。", message, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Only space, backspace and Char.IsLetter characters get through. That includes non-ASCII
        /// letters, which pass unchanged. a–z is shifted by 32 to upper case, e.g. 'q' (113)
        /// becomes 'Q' (81).
        /// </summary>
        private void txtZmZcm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar != ' ' && e.KeyChar != '\b' && !Char.IsLetter(e.KeyChar))
            {
                e.Handled = true;
                return;
            }
            if (e.KeyChar >= 'a' && e.KeyChar <= 'z') { e.KeyChar = (char)(e.KeyChar - 32); }
        }

        /// <summary>
        /// The form has no control box, so this button is its way to close without registering.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
