/*
 * Renders a text as a square QR code image with ZXing.
 */
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace Common
{
    /**
     * 界面设计辅助类
     */
    public class FrmUIDesign
    {
        /** 生成文本的二维码图片 */
        public Image intQrCode(string text, int size)
        {
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            writer.Options = new EncodingOptions() { Width = size, Height = size, Margin = 1 };
            //复制为32位图片:Mono 在窗体上画不出 ZXing 生成的24位图片
            using (Bitmap qr = writer.Write(text))
            {
                // The ZXing bitmap is disposed once copied; the returned copy belongs to the
                // caller, who must dispose it.
                return new Bitmap(qr);
            }
        }
    }
}
