/*
 * Plain bag of string settings for the current subject; Program assigns one from
 * SysSubjectManager.GetSysSubjectInfo to CommonData.curSubject at startup. Every property is null
 * until set, so readers must allow for null.
 */
namespace Models
{
    /**
     * 科目设置(来自系统参数)
     */
    public class SysSubject
    {
        public string grade { get; set; }
        public string area { get; set; }
        public string km { get; set; }
        public string product { get; set; }
        public string subject { get; set; }
        public string verQues { get; set; }
        public string jbdn { get; set; }
        public string reg1 { get; set; }
        public string reg13 { get; set; }
        public string reg6 { get; set; }
        public string reg2 { get; set; }
        public string verOff { get; set; }
        public string specialPar { get; set; }
        public string openStyle { get; set; }
        public string mainhome { get; set; }
        public string sQQQun { get; set; }
        public string sJQQQun { get; set; }
        public string sQQQunValue { get; set; }
        public string sWeiXin1 { get; set; }
        public string sWeiXin1Qdr { get; set; }
        public string wxpay { get; set; }
        public string tbpay { get; set; }
        public string notice { get; set; }
        public string yuanping { get; set; }
        public string mainQQ { get; set; }
    }
}
