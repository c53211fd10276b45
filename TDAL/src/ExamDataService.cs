/*
 * Bulk-loads examdata.xml into ExamData; rows whose examNo already exists are skipped.
 */
namespace TDAL
{
    /**
     * 模拟考场表
     */
    public class ExamDataService
    {
        public int Xml2Data()
        {
            return DbHelper.Xml2Table("examdata.xml",
                "INSERT OR IGNORE INTO ExamData (examNo, examName, quesNum) VALUES (@p0, @p1, @p2)", "examNo", "examName", "quesNum");
        }
    }
}
