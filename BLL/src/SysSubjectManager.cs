/*
 * Builds the SysSubject settings object from named system parameters read through SysParaManager,
 * then adjusts several of its fields. The question version is reconciled with a side file so that
 * the greater of the two values wins. It also fills defaults for empty fields, sets the global
 * CommonData.kmdm from km, and falls back from one QQ group value to another.
 */
using System;
using Common;
using Models;

namespace BLL
{
    public class SysSubjectManager
    {
        public SysSubject GetSysSubjectInfo() 
        {
            // Trim is called on km, jbdn, reg1, reg13, reg6, reg2 and verOff, so GetSysValue must
            // not return null for those keys or Trim throws.
            SysSubject sub = new SysSubject()
            {
                grade=SysParaManager.GetSysValue("grade"),
                area=SysParaManager.GetSysValue("area"),
                km=SysParaManager.GetSysValue("km").Trim(),
                product=SysParaManager.GetSysValue("product"),
                subject = SysParaManager.GetSysValue("subject"),
                verQues = SysParaManager.GetSysValue("verQues"),
                jbdn =SysParaManager.GetSysValue("jbdn").Trim(),
                reg1 = SysParaManager.GetSysValue("reg1").Trim(),
                reg13=SysParaManager.GetSysValue("reg13").Trim(),
                reg6 = SysParaManager.GetSysValue("reg6").Trim(),
                reg2 = SysParaManager.GetSysValue("reg2").Trim(),
                verOff = SysParaManager.GetSysValue("verOff").Trim(),
                specialPar=SysParaManager.GetSysValue("specialPar"),
                openStyle = SysParaManager.GetSysValue("openstyle"),
                mainhome=SysParaManager.GetSysValue("mainhome"),
                sQQQun=SysParaManager.GetSysValue("sQQQun"),
                sJQQQun=SysParaManager.GetSysValue("sJQQQun"),
                sQQQunValue=SysParaManager.GetSysValue("sQQQunValue"),
                sWeiXin1 = SysParaManager.GetSysValue("sWeiXin1"),
                sWeiXin1Qdr=SysParaManager.GetSysValue("sWeiXin1Qdr"),
                wxpay=SysParaManager.GetSysValue("wxpay"),
                tbpay = SysParaManager.GetSysValue("tbpay"),
                notice=SysParaManager.GetSysValue("notice"),
                yuanping=SysParaManager.GetSysValue("yuanping"),
                mainQQ=SysParaManager.GetSysValue("mainQQ"),
            };
            // Whichever version string sorts higher under string.Compare wins. A file value of
            // "20" against a parameter of "19" replaces verQues. If the parameter is higher, it is
            // written back to the file. The second test reads the already updated verQues, so the
            // file is never rewritten right after being adopted.
            string sVerQuesAddFile = CommonData.dataPath + @"\zxrditdata\288895.rar";
            string sVerQuesAdd = FileSystemOperation.ReadSingleFile(sVerQuesAddFile, "GB2312");
            if (string.Compare(sVerQuesAdd, sub.verQues) > 0)  
            {
                sub.verQues = sVerQuesAdd;
            }
            if (string.Compare(sVerQuesAdd, sub.verQues) < 0)
            {
                FileSystemOperation.WriteFile(sVerQuesAddFile, sub.verQues, "GB2312");
            }
            // reg2 is replaced by this value whenever the visual126 parameter equals it.
            if (SysParaManager.GetSysValue("visual126") == "863666") 
            {
                sub.reg2 = "863666";
            }
            PCInfo.GetHardDiskType();
            // An openStyle of zero or one character becomes "01".
            if (sub.openStyle.Length<=1) 
            {
                sub.openStyle = "01";
            }
            // Empty reg1, reg13 and reg6 each default to the digit string "0123456789".
            if (sub.reg1 == "") 
            {
                sub.reg1 = "0123456789";
            }
            if (sub.reg13 == "") 
            {
                sub.reg13 = "0123456789";
            }
            if (sub.reg6 == "") 
            {
                sub.reg6 = "0123456789";
            }
            // kmdm becomes the last four characters of km in lower case, e.g. km "KM01WORD" gives
            // "word". A km shorter than four characters leaves kmdm as it was.
            if (sub.km.Length >= 4) 
            {
                CommonData.kmdm = StringOper.GetRightStr(sub.km, 4).ToLower();
            }
            // sJQQQun falls back to sQQQun when it is null, empty, or contains "null" in any
            // letter case.
            if (sub.sJQQQun == null || sub.sJQQQun == "" || sub.sJQQQun.ToUpper().IndexOf("NULL")>=0) 
            {
                sub.sJQQQun = sub.sQQQun;
            }
            return sub;
        }
    }
}
