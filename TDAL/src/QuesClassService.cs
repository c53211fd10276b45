/*
 * Loads question classes from quesclass.xml and tells whether a class is a choice type.
 */
using System.Data;

namespace TDAL
{
    /**
     * 题目类型表
     */
    public class QuesClassService
    {
        public int Xml2Data()
        {
            return DbHelper.Xml2Table("quesclass.xml",
                "INSERT OR IGNORE INTO QuesClass (qClass, qClassName, isChoice) VALUES (@p0, @p1, @p2)", "qClass", "qClassName", "isChoice");
        }

        /** 是否为选择题类型 */
        public static bool IsChoiceQues(string qClass)
        {
            DataTable dt = DbHelper.Query("SELECT isChoice FROM QuesClass WHERE qClass = @p0", qClass);
            // An unknown class is not a choice type; only the stored text "1" counts, so "true"
            // reads as false.
            return dt.Rows.Count > 0 && dt.Rows[0][0].ToString() == "1";
        }
    }
}
