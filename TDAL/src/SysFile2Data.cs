/*
 * Moves fileName and fileText pairs between sysfile.xml and the SysFile table in both directions.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Common;

namespace TDAL
{
    /**
     * 系统自带文件(文件名及内容)
     */
    public class SysFile2Data
    {
        /** 加载 sysfile.xml,fileType 为0:启动时加载 */
        public int Xml2Data(int fileType)
        {
            // File names already in the database keep their stored text.
            return DbHelper.Xml2Table("sysfile.xml",
                "INSERT OR IGNORE INTO SysFile (fileName, fileText) VALUES (@p0, @p1)", "fileName", "fileText");
        }

        /** 把库中的系统文件写回 zxrditdata\sysfile.xml (在单独的线程中运行) */
        public void Data2Xml()
        {
            try
            {
                DataTable dt = DbHelper.Query("SELECT fileName, fileText FROM SysFile ORDER BY fileName");
                // These names become the XML element names: a NewDataSet root with one SysFile
                // element per row.
                dt.TableName = "SysFile";
                DataSet ds = new DataSet("NewDataSet");
                ds.Tables.Add(dt);
                ds.WriteXml(DbHelper.DataFile("sysfile.xml"));
            }
            catch (Exception ex)
            {
                // Failures are only logged to errlog.txt, so the caller gets no exception.
                FileSystemOperation.WriteLog(Application.StartupPath + @"\errlog.txt", "data2xml", ex.Message);
            }
        }
    }
}
