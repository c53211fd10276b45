/*
 * Tests the registration forms and checks on a machine that is not registered. UnregisteredPC
 * loads data and sets the shared CommonData.curSubject and curPC to fixed values, so the expected
 * QR content can be predicted. CloseDialogs runs an action, such as a button click, that may open
 * modal windows, and closes them from a timer. It returns what was shown so that the tests can
 * assert on error codes and on which form opened.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using BLL;
using BLL.Reg;
using Models;
using Xunit;
using ZXing;

namespace Tests
{
    public class RegTests
    {
        /** 未注册的本机,加载数据后读入科目设置 */
        private static void UnregisteredPC()
        {
            BLLTests.LoadData();
            // The subject settings must be loaded before the forms read km from curSubject.
            CommonData.curSubject = new SysSubjectManager().GetSysSubjectInfo();
            CommonData.curPC.pcIsReg = 0;
            CommonData.curPC.pcNo = "ABCDE12345FGHIJ67890ABCDE12345FG";
            CommonData.curPC.pcJqm = "ABCDE-12345-FGHIJ-67890";
            CommonData.curPC.pcNumZcm = "";
            CommonData.curPC.pcMemo = "1.0.0";
        }

        /** 运行 action,期间用定时器关闭弹出的消息框和对话框;返回消息框的文字及对话框的类名 */
        private static List<string> CloseDialogs(System.Action action)
        {
            List<string> shown = new List<string>();
            // A WinForms Timer ticks on the UI thread. It keeps ticking inside a modal dialog's
            // message loop, so it can close a dialog that would otherwise block action forever.
            Timer timer = new Timer();
            timer.Interval = 200;
            timer.Tick += delegate
            {
                // OpenForms is copied first, because closing a form during the loop would change
                // the collection being enumerated.
                List<Form> forms = new List<Form>();
                foreach (Form f in Application.OpenForms)
                {
                    forms.Add(f);
                }
                foreach (Form f in forms)
                {
                    if (f.Modal)
                    {
                        // Message boxes are recognised by their private msgbox_text field, and
                        // their text is recorded. For any other modal form, the class name is
                        // recorded.
                        FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        shown.Add(text != null ? (string)text.GetValue(f) : f.GetType().Name);
                        f.Close();
                    }
                }
            };
            timer.Start();
            action();
            timer.Stop();
            return shown;
        }

        [Fact]
        public void FrmRegOffLine_ShowsQrCodeAndRefusesCodes()
        {
            UnregisteredPC();
            FrmRegOffLine form = new FrmRegOffLine();
            form.Show();
            // DoEvents lets the form's load handlers run before the picture is read.
            Application.DoEvents();
            PictureBox pic = (PictureBox)form.Controls.Find("picWeiXin", true)[0];
            // The expected text joins ABCDE12345FGHIJ67890, pcMemo "1.0.0" and the subject's km.
            string qr = new BarcodeReader().Decode((System.Drawing.Bitmap)pic.Image).Text;
            Assert.Contains("reg/meg?ms=ABCDE12345FGHIJ67890" + "1.0.0" + "ZXKSJS01&r=", qr);
            Assert.Equal("输入29位字母码：", form.Controls.Find("lblZmZcmInfo", true)[0].Text);

            TextBox txt = (TextBox)form.Controls.Find("txtZmZcm", true)[0];
            Button btn = (Button)form.Controls.Find("btnZmReg", true)[0];
            List<string> shown = new List<string>();
            // The codes tried are empty, two groups, and five groups of 5 letters with 4 dashes,
            // which makes 29 characters. The first two fail with ERR13. The 29-character code has
            // the right length but is wrong, and fails with ERR12.
            foreach (string code in new string[] { "", "ABCDE-FGHIJ", "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY" })
            {
                txt.Text = code;
                shown.AddRange(CloseDialogs(btn.PerformClick));
            }
            Assert.Equal(3, shown.Count);
            Assert.StartsWith("ERR13", shown[0]);
            Assert.StartsWith("ERR13", shown[1]);
            Assert.StartsWith("ERR12", shown[2]);
            // No registration value is stored, and the machine stays unregistered.
            Assert.Equal("", new SysRegInfo().ReadReg("CC1"));
            Assert.Equal(0, CommonData.curPC.pcIsReg);
            form.Close();
        }

        [Fact]
        public void FrmRegOnLine_CountsDownThenOpensOffLineForm()
        {
            UnregisteredPC();
            FrmRegOnLine form = new FrmRegOnLine();
            // Setting the private countdown field to 2 shortens the wait for the button.
            typeof(FrmRegOnLine).GetField("times", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, 2);
            form.Show();
            Button btn = (Button)form.Controls.Find("button1", true)[0];
            Assert.False(btn.Enabled);
            // Polls for up to 100 × 100 ms = 10 s. DoEvents lets the form's timer tick while the
            // test thread sleeps.
            for (int i = 0; i < 100 && !btn.Enabled; i++)
            {
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
            }
            Assert.True(btn.Enabled);
            // The click opens FrmRegOffLine as a modal window, and the online form is disposed
            // afterwards.
            Assert.Equal(new List<string> { "FrmRegOffLine" }, CloseDialogs(btn.PerformClick));
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void RegFromCom_WrongCodesUnregister()
        {
            UnregisteredPC();
            // The machine starts as registered with state 2. A wrong code of 5 or 6 letters makes
            // reCheckout return 0 and sets pcIsReg back to 0.
            CommonData.curPC.pcIsReg = 2;
            Assert.Equal(0, new RegFromCom().reCheckout("ABCDE"));
            Assert.Equal(0, CommonData.curPC.pcIsReg);
            CommonData.curPC.pcIsReg = 2;
            Assert.Equal(0, new RegFromCom().reCheckout("QQQQQQ"));
            Assert.Equal(0, CommonData.curPC.pcIsReg);
        }
    }
}
