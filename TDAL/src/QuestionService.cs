/*
 * Loads one class's questions from its ques_<class>.xml file into Question through SaveQues; the
 * two public methods differ only in the conflict mode they pass.
 */
using System.Collections.Generic;
using System.Data;

namespace TDAL
{
    /**
     * 题库表:每类题目一个文件 ques_类型.xml
     */
    public class QuestionService
    {
        /** 添加选择题,已有的题目不覆盖,返回添加的题数 */
        public int addDataChoiceFile(string qClass)
        {
            // OR IGNORE keeps existing (qClass, qNo) rows, while addUpdataXml2Data uses OR REPLACE
            // to overwrite them.
            return SaveQues(qClass, -1, "INSERT OR IGNORE");
        }

        /** 添加或更新操作题,quesNo 为-1时全部,否则只处理该题号 */
        public int addUpdataXml2Data(string qClass, int quesNo)
        {
            return SaveQues(qClass, quesNo, "INSERT OR REPLACE");
        }

        private int SaveQues(string qClass, int quesNo, string insertSql)
        {
            List<object[]> rows = new List<object[]>();
            foreach (DataRow dr in DbHelper.ReadXml("ques_" + qClass + ".xml").Rows)
            {
                // Numbers are compared as text, so "07" in the XML does not match quesNo 7.
                if (quesNo >= 0 && dr["qNo"].ToString() != quesNo.ToString())
                {
                    continue;
                }
                // qClass comes from the argument, not the XML, so every row is filed under the
                // requested class.
                rows.Add(new object[] { qClass, dr["qNo"], dr["qText"], dr["qAnswer"] });
            }
            return DbHelper.ExecuteRows(insertSql + " INTO Question (qClass, qNo, qText, qAnswer) VALUES (@p0, @p1, @p2, @p3)", rows);
        }
    }
}
