/*
 * Reads one worksheet of an .xlsx file into a DataTable and writes a DataTable out as an .xlsx
 * package. FileOpen unzips the file into a folder beside it named from the time and a random
 * number, and loads the sheet list and shared-string table into fields; getCellValue needs both,
 * so it runs only after FileOpen, and FileClose deletes the folder. Reading looks cells up one A1
 * reference at a time until a blank cell ends the header row or the data. Writing copies a
 * template folder, generates sheet1.xml while collecting text in sharedList, writes
 * sharedStrings.xml from that list, zips the folder to the target and deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace Common
{
    /**
     * XLSX 格式的处理类
     */
    public class ExcelXLSX
    {

        /**
         * 读取xlsx格式
         */

        //定义存储解压后文件公共路径
        private string zipFilePath = "";

        //当前操作的sheet编号
        private int curSheetNo = 1;

        /**工作表结构*/
        private class Sheet
        {
            /**表单名*/
            public string sheetName { get; set; }

            /// <summary>
            /// Path inside the unzipped package, built by GetSheets as "xl/" plus the relationship
            /// target, e.g. "xl/worksheets/sheet2.xml".
            /// </summary>
            public string fileName { get; set; }

            public string sheetId { get; set; }
        }

        //命名空间常量
        private const string xmlNsDef = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";

        /// <summary>
        /// Each instance keeps the strings of the file it reads.
        /// </summary>
        private string[] sharedStrings; //第一层存储字符串地方

        //第二层存储表单
        private Sheet[] sheets;

        //写入时的共享字符串列表
        private List<string> sharedList;
        /// <summary>
        /// 读取Excel文件(NPOI支持xls和xlsx)
        /// </summary>
        /// <param name="filePath">xls路径</param>
        /// <param name="isColumnName">是否包括字段名</param>
        /// <param name="sheetNameorNo">sheet名字或者编号(1....)</param>
        public DataTable ExcelFile2DataTable(string filePath, bool isColumnName = true, string sheetNameorNo = "1")
        {
            if (!FileOpen(filePath)) {
                return null;
            }
            // A sheet argument that is all digits is taken as a 1-based position in workbook
            // order, not as a sheetId.
            if (DataValidate.IsNumber(sheetNameorNo))
            {
                curSheetNo = StringOper.ObjectToInt(sheetNameorNo);
            }
            else {
                // A name that is not found yields sheets.Length + 5, which the next check rejects.
                curSheetNo = GetSheetNoByName(sheetNameorNo);
            }
            if (curSheetNo > this.sheets.Length) {
                FileClose();
                return null; //非法EXCEL sheetNo
            }
            // Zero or negative positions fall back to the first sheet.
            if (curSheetNo < 1) { curSheetNo = 1; }

            Sheet sheet = this.sheets[curSheetNo - 1];//按顺序
            DataTable dt = new DataTable();
            DataColumn dc = null;
            DataRow dr = null;
            string sheetFile = zipFilePath + sheet.fileName;
            int curRowNo = 1;
            int curColNo = 1;
            int dataStartRowNo = 1;//数据的开始行号(1 or 2)
            int curColNum = 1; //当前一共的列数
            // The column count is the run of non-blank cells in row 1 starting at column A; the
            // first blank cell ends it, so columns after a gap are not read.
            string curCellValue = getCellValue(sheetFile, curRowNo, curColNo);
            while (!XMLHelper.ResultIsNULLOrSpace(curCellValue))
            {
                string curColName = curCellValue;
                // Without header names, columns are named "列" plus the column letter, and row 1 is
                // read again as data because the start row stays 1.
                if (!isColumnName) {
                    curColName = "列" + colNum2Alph(curColNo);
                }
                dc = new DataColumn(curColName);
                dt.Columns.Add(dc);
                curColNo += 1;
                curCellValue = getCellValue(sheetFile, curRowNo, curColNo);
            }
            curColNum = curColNo - 1;

            if (isColumnName) {
                dataStartRowNo = 2;
            }


            curRowNo = dataStartRowNo;
            curCellValue = getCellValue(sheetFile, curRowNo, 1);

            // Rows are read until column A is blank; every column of a read row is fetched, and
            // all values are stored as strings.
            while (!XMLHelper.ResultIsNULLOrSpace(curCellValue))
            {
                dr = dt.NewRow();
                dr[0] = curCellValue;
                for (int i = 1; i < curColNum; i++)
                {
                    curCellValue = getCellValue(sheetFile, curRowNo, i + 1);
                    dr[i] = curCellValue;
                }
                dt.Rows.Add(dr);
                curRowNo += 1;
                curCellValue = getCellValue(sheetFile, curRowNo, 1);
            }
            FileClose();
            return dt;
        }

        /**DataTable 转存 为XLSX 文件*/
        public bool DataTable2ExcelFile(DataTable dt,string fileName) {
            if (dt == null  ) {
                return false; //非法数据格式
            }
         
            string tempPath = Path.GetDirectoryName(fileName);
              // The temporary folder sits beside the target file and is named XLSX plus the
              // current minutes and seconds and StringOper.InitRandNum(15), ending in a backslash.
              tempPath = tempPath.Replace("/", "\\") + "\\XLSX" + System.DateTime.Now.ToString("mmss") + StringOper.InitRandNum(15) + "\\";
            //拷贝xlsxsource文件夹到目标文件夹(temp)
            FileSystemOperation.CopyFolder(System.Windows.Forms.Application.StartupPath + "\\xlsxsource", tempPath);
            // Only sheet1.xml and sharedStrings.xml are generated below; every other part of the
            // package comes from the xlsxsource template folder.
            StringBuilder sb = new StringBuilder();
            // The shared-string list is reset per call and filled by setCellValue while the sheet
            // XML is built, so the sheet must be generated before sharedStrings.xml.
            sharedList = new List<string>(); 
            string enterStr = "\r\n";
            int rowNum = dt.Rows.Count;
            int colNum = dt.Columns.Count;
            string dataValueStr = "";
            //拼接xl/worksheets/sheet1.xml
            sb.Append(@"<?xml version=""1.0""?>");
            sb.Append(enterStr);
            sb.Append(@"<worksheet xmlns:r=""http://schemas.openxmlformats.org/officeDocument/2006/relationships"" xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main"">");
            sb.Append(enterStr);
            sb.Append(@"  <dimension ref=""A1"" />");
            sb.Append(enterStr);
            sb.Append(@"  <sheetViews>");
            sb.Append(enterStr);
            sb.Append(@"    <sheetView tabSelected=""true"" workbookViewId=""0"" />");
            sb.Append(enterStr);
            sb.Append(@"  </sheetViews>");
            sb.Append(enterStr);
            sb.Append(@"  <sheetFormatPr defaultRowHeight=""15"" />");
            sb.Append(enterStr);
            sb.Append(@"  <sheetData>");
            sb.Append(enterStr);
            sb.Append(@"    <row r=""1"">");
            sb.Append(enterStr);
            //表头
            for (int i = 0; i < colNum; i++)
            {
                dataValueStr = dt.Columns[i].ColumnName;
                // Column names go into row 1 and each DataRow i into row i + 2, all through
                // setCellValue.
                sb.Append(setCellValue(dataValueStr, 1,i+1));
                sb.Append(enterStr);
            }
            sb.Append(@"    </row>");
            sb.Append(enterStr);
            for (int i = 0; i < rowNum; i++)
            {
                sb.Append(@"    <row r="""+(i+2)+@""">");
                sb.Append(enterStr);
                for (int j = 0; j < colNum; j++)
                {
                    // A DBNull cell gives an empty string, which is not numeric and so is stored
                    // as a shared string.
                    dataValueStr = dt.Rows[i][j].ToString(); //存储值
                    sb.Append(setCellValue(dataValueStr, i+2, j + 1));
                    sb.Append(enterStr);
                }
                sb.Append(@"    </row>");
                sb.Append(enterStr);
            }
            sb.Append(@"  </sheetData>");
            sb.Append(enterStr);
            sb.Append(@"  <pageMargins left=""0.7"" right=""0.7"" top=""0.75"" bottom=""0.75"" header=""0.3"" footer=""0.3"" />");
            sb.Append(enterStr);
            sb.Append(@"</worksheet>");
            sb.Append(enterStr);
            FileSystemOperation.WriteFile(tempPath + @"xl\worksheets\sheet1.xml", sb.ToString(),"UTF-8");

            //拼接temp/xl/sharedStrings.xml文件
            sb = new StringBuilder();
            sb.Append(@"<?xml version=""1.0""?>");
            sb.Append(enterStr);
            sb.Append(@"<sst xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"" count=""28"" uniqueCount=""27"" xmlns=""http://schemas.openxmlformats.org/spreadsheetml/2006/main"">");
            sb.Append(enterStr);
            for (int i = 0; i < sharedList.Count; i++)
            {
                sb.Append(@"  <si><t>");
                // SecurityElement.Escape replaces <, >, &, quotes and apostrophes so the text
                // stays valid XML.
                sb.Append(System.Security.SecurityElement.Escape(sharedList[i]));
                sb.Append(@"</t></si>");
                sb.Append(enterStr);
            }
            sb.Append(@"</sst>");
            FileSystemOperation.WriteFile(tempPath + @"xl\sharedStrings.xml", sb.ToString(),"UTF-8");

            //压缩文件到xlsx
            FileSystemOperation.ZipPath(tempPath, fileName);
            FileSystemOperation.DeleteFile(tempPath);

            return true;
        }
        //对文件的处理
        private bool FileOpen(string xlsFileName)
        {
            //解压文件到一个临时目录
            zipFilePath = Path.GetDirectoryName(xlsFileName);
            // Forward slashes are used here, so package paths such as "xl/workbook.xml" can be
            // appended directly.
            zipFilePath = zipFilePath.Replace("\\", "/") + "/XLSX" + System.DateTime.Now.ToString("mmss") + StringOper.InitRandNum(15) + "/";
            FileSystemOperation fs0 = new FileSystemOperation();
            fs0.UnZipFile(xlsFileName, zipFilePath);

            //获取2个列表
            // GetSheets only loads when the list is empty, so the last file's list is dropped first.
            sheets = null;
            // A null sheet list means the workbook's sheet list could not be read, and the caller
            // returns null.
            sheets = GetSheets(); //先获取 可实现按表单取数据
            if (sheets == null) {
                return false; //文件非法
            }
     
            sharedStrings = GetSharedStrings();  //获取sharedStrings.xml
            return true;
        }

        private void FileClose() {
            //删除文件夹
            FileSystemOperation.DeleteFile(zipFilePath);
        }
        //获取共享字符
        private string[] GetSharedStrings()
        {
            string strXmlFile =zipFilePath+ "xl/sharedStrings.xml";
            string strXpath = "//e:si";
            // The "e" prefix maps to the spreadsheetml namespace, since the elements sit in a
            // default namespace that XPath cannot address without a prefix.
            XmlNodeList sharedStringNodeList = XMLHelper.GetXmlNodeListByXpath(strXmlFile, strXpath, "e", xmlNsDef);
            // With no shared-string list, a one-element placeholder array is stored so the field
            // is never left null.
            if (sharedStringNodeList == null) {
                sharedStrings = new string[1];
                sharedStrings[0] = "****NoStr";
                return sharedStrings;
            }
            sharedStrings = new string[sharedStringNodeList.Count];
            XmlNode textNode = null;
            for(int i=0;i< sharedStringNodeList.Count;i++){
                 // A plain entry holds its text in one t child; a rich-text entry has no direct t,
                 // so the t of each run child is concatenated, e.g. runs "ab" and "cd" give
                 // "abcd".
                 textNode= XMLHelper.GetChildNodeByName(sharedStringNodeList[i], "t");
                if (textNode != null)
                {
                    sharedStrings[i] = XMLHelper.GetXmlStringByNode(textNode);
                }
                else {
                    sharedStrings[i] = "";
                    foreach (XmlNode runNode in sharedStringNodeList[i].ChildNodes)
                    {
                        textNode = XMLHelper.GetChildNodeByName(runNode, "t");
                        if (textNode != null)
                        {
                            sharedStrings[i] = sharedStrings[i] + XMLHelper.GetXmlStringByNode(textNode);
                        }
                    }
                }
            }

            return sharedStrings;
        }
        /**如果存在返回序列号，否则返回0*/
        private int GetIndexShareByString(string shareStr){
           
            // Comparison trims both sides; the result is 0 both for the first entry and when
            // nothing matches.
            for (int i = 0; i < sharedStrings.Length; i++)
            {
                if (shareStr.Trim() == sharedStrings[i].Trim())
                {
                    return i;
                }
            }
            return 0;
        }
        //获取所有工作表及对应的xml文件(Sheeti.xml)
        private Sheet[] GetSheets()
        {
            //获取并存储
            if (sheets == null)
            {
                //1、读取所有SheetName
                string sWorkbookXmlFile = zipFilePath + "xl/workbook.xml";
                XmlDocument sWorkbookDoc = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                sWorkbookDoc.XmlResolver = null;
                sWorkbookDoc.Load(sWorkbookXmlFile);
                // Sheets keep the order of the sheets element, which is the numbering used when a
                // sheet is chosen by position.
                System.Xml.XmlNodeList sheetNodeList = sWorkbookDoc.DocumentElement["sheets"].ChildNodes;
                if (sheetNodeList == null) {
                    return null;
                }
                List<Sheet> sheetList = new List<Sheet>();

                for (int i = 0; i < sheetNodeList.Count; i++)
                {
                    sheetList.Add(new Sheet());
                    System.Xml.XmlAttributeCollection sheetNodeAttr = sheetNodeList[i].Attributes;
                    sheetList[i].sheetName = sheetNodeAttr["name"].Value;
                    sheetList[i].sheetId = sheetNodeAttr["sheetId"].Value;
                    // The r:id attribute links the sheet to its worksheet file through
                    // workbook.xml.rels.
                    sheetList[i].fileName = "xl/" + GetXmlFileName(sheetNodeAttr["r:id"].Value);
                }
                sheets = sheetList.ToArray();             
            }
            return sheets;
        }
        /** 根据表名(从1开始)获取sheet 序列号编号 */
        private int GetSheetNoByName(string sheetName) {
            for (int i = 0; i < sheets.Length; i++)
            {
                // Names match after trimming and upper-casing, so "Sheet1" finds " SHEET1 ".
                if (sheets[i].sheetName.Trim().ToUpper() == sheetName.Trim().ToUpper()) {
                    return i + 1;
                }
            }
            return sheets.Length+5; //表单名为找到(文件sheets为数组从0开始)
        }
        private string GetXmlFileName(string id)
        {
            //解析/xl/_rels/workbook.xml.rels
            string xmlFile = zipFilePath + "xl/_rels/workbook.xml.rels";
            XmlDocument xmlDoc0 = new XmlDocument();
            xmlDoc0.XmlResolver = null;
            xmlDoc0.Load(xmlFile);
            // The relationships file is loaded again for each sheet; a target given as
            // "xl/worksheets/..." is shortened to "worksheets/..." because GetSheets adds the
            // "xl/" prefix.
            return XMLHelper.GetElementById(xmlDoc0, id).Attributes["Target"].Value.Replace("xl/worksheets/", "worksheets/");
        }
        //列编号转为列名
        private static string colNum2Alph(int colNo) {
            if (colNo <= 0)
            {
                return "A";
            }
            string colName = "";
            while (colNo > 0)
            {
                // Bijective base 26: 28 gives (27 % 26) = 1 → "B", then 27 / 26 = 1 gives "A", so
                // "AB"; 26 gives "Z" in one step.
                colName = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Substring((colNo - 1) % 26, 1) + colName;
                colNo = (colNo - 1) / 26;
            }
            return colName;
        }
        //列名转换为列编号
        private static int colAlph2Num(string colName)
        {
            if (colName == null || colName.Length < 1)
            {
                return 1;
            }
            else if (DataValidate.IsInteger(colName))
            {
                // Digit-only text is taken as the column number itself.
                return Convert.ToInt32(colName);
            }
            else
            {
                // Letters are looked up as a substring of the alphabet, so a single letter maps to
                // its 1-based position, e.g. "c" gives 3.
                return "ABCDEFGHIJKLMNOPQRSTUVWXYZ".IndexOf(colName.ToUpper()) + 1;
            }
        }
        /**获取指定表单具体行列单元格值*/
        private string getCellValue(string xmlFile, int rowNo, int colNo)
        {
            // The XPath finds the cell by its A1 reference, e.g. row 3 column 2 gives c[@r='B3'].
            string strXpath = "//e:c[@r='"+colNum2Alph(colNo) +rowNo+ "']";
            XmlNode dataNode = XMLHelper.GetXmlNodeByXpath(xmlFile, strXpath, "e", xmlNsDef);
            string dataStr = XMLHelper.GetXmlStringByNode(XMLHelper.GetChildNodeByName(dataNode, "v"));
            // t="s" marks a shared-string cell whose v holds an index into sharedStrings; other
            // cells return the v text itself.
            if (XMLHelper.GetTextAttrByNameAndNode(dataNode, "t") == "s")
            {
                dataStr = sharedStrings[Convert.ToInt32(dataStr)];
            }
            return dataStr.Trim();
        }
        /**Xml文件拼接 **/
        private string setCellValue(string dataValue, int rowNo, int colNo) 
        {
            string textStr = "      <c r=\"" + colNum2Alph(colNo) + rowNo+"\"";
            // -10000 lies below the numeric range, so non-numeric input falls through to the
            // shared-string branch.
            double dataNum = -10000;  //-10000~
            if (DataValidate.IsNumber(dataValue)) {
                dataNum = StringOper.ObjectToNum(dataValue);
            } 
            // Only numbers from -9999 to 100000 are written as numeric values, using invariant
            // culture so the decimal point is a dot; text, and numbers outside that range, become
            // shared strings. Example: "123.5" stays numeric, while "250000" and "abc" are stored
            // as text.
            if (dataNum >= -9999 && dataNum <= 100000)
            {
                textStr =textStr+ "><v>"+dataNum.ToString(System.Globalization.CultureInfo.InvariantCulture)+"</v></c>";
            }
            else
            {
                textStr = textStr + " t=\"s\"><v>" + lookIndexInList(dataValue) + "</v></c>";
            }
            return textStr;
        }
        /** 根据字符串顺序添加或者 返回已有索引**/
        private int lookIndexInList(string dataValue) {
            // Equal strings share one index: with the list ["a", "b"], "b" returns 1, and a new
            // "c" is appended and returns 2.
            int existed = -1;
            for (int i = 0; i < sharedList.Count; i++)
            {
                if (dataValue == sharedList[i]) {
                    existed = i;
                    // Setting i past Count ends the loop at the first match.
                    i = sharedList.Count+3;
                }
            }
            if (existed >= 0) {
                return existed;
            }
            sharedList.Add(dataValue);
                return sharedList.Count-1;

        }
    }
}
