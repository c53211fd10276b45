/*
 * Moves tabular data between Excel files, DataTable objects and lists of comma-joined strings,
 * with a DataTable always in between: a list becomes a table before saving, and a loaded table
 * becomes a list. Reading checks the file's leading bytes, hands anything that is not an xls
 * workbook to ExcelXLSX, and reads xls sheets with NPOI's HSSF classes. Saving goes to ExcelXLSX
 * for a .xlsx name and to HSSF otherwise. The xls reader and writer catch their exceptions and
 * report failure as null or false, and the two formats differ on edge cases such as an unknown
 * sheet or a table with no rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using NPOI.HSSF.UserModel; //读取2003版excel
using NPOI.SS.UserModel;   //支持多版本excel

namespace Common
{
    /// <summary>
    /// Excel相关的操作类-2016.10.27
    /// </summary>
    public class ExcelUtility
    {
        /**存储为EXCEL文件*/
        public bool StringListToExcel(List<string> excelList, string fileName)
        {
            // A null or empty list gives a null table, which both writers turn into false without
            // writing a file. A list holding only the header line gives a table with no rows,
            // which the xls writer rejects but the xlsx writer saves as a header-only sheet.
            DataTable dt = StrList2DataTable(excelList);
            return DataTableToExcel(dt, fileName);
        }
        public List<string> ExcelToStrList(string filePath, bool isColumnName = true, string sheetNameorNo="1")
        {
            DataTable dt = ExcelToDataTable(filePath,isColumnName,sheetNameorNo);
            // A null table from a failed read passes through as a null list.
            return DataTable2StrList(dt);
        }
        public DataTable ExcelToDataTable(string filePath, bool isColumnName = true, string sheetNameorNo = "1")
        {
            return ExcelFile2DataTable(filePath, isColumnName, sheetNameorNo);
        }

        public bool DataTableToExcel(DataTable dt, string fileName)
        {
            return DataTable2ExcelFile(dt,fileName);
        }


        /** 字符串列表转换为DataTable*/
        public DataTable StrList2DataTable(List<string> excelList)
        {
            // Null and empty input both return null rather than an empty table.
            if (excelList == null || excelList.Count < 1)
            {
                return null;
            }
            DataTable dt = new DataTable();
            // The first entry holds the column titles, and its element count sets the starting
            // column count.
            List<string> colTitList = StringOper.StrToList(excelList[0], 0, ',');
            int colNum = colTitList.Count;
            for (int i = 0; i < colNum; i++)
            {
                DataColumn dc = new DataColumn(colTitList[i]);
                dt.Columns.Add(dc);
            }
            // Data starts at the second entry, so a header-only list gives a table with columns
            // but no rows.
            for (int i = 1; i < excelList.Count; i++)
            {
                colTitList = StringOper.StrToList(excelList[i], 0, ',');
                DataRow dr = dt.NewRow();
                for (int j = 0; j < colTitList.Count; j++)
                {
                    // A row longer than the header adds columns as it goes. For example, with
                    // three titles, a five-value row grows colNum to 5, and earlier rows keep
                    // DBNull in the new columns. A shorter row leaves its trailing cells as
                    // DBNull.
                    if (j >= colNum)
                    {
                        colNum = j + 1;
                        DataColumn dc = new DataColumn(); //多出的字段用默认列名
                        dt.Columns.Add(dc);
                    }
                    dr[j] = colTitList[j];
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
        public List<string> DataTable2StrList(DataTable dt)
        {
            // Only null is rejected; a table with no rows still yields its header line.
            if (dt == null  )
            {
                return null;
            }
            List<string> excelList = new List<string>();
            int rowNum = dt.Rows.Count;
            int colNum = dt.Columns.Count;
            StringBuilder colStr = new StringBuilder();
            for (int j = 0; j < colNum; j++)
            {
                // Column names form the first entry, matching the layout StrList2DataTable reads
                // back.
                colStr.Append(dt.Columns[j].ColumnName);
                colStr.Append(",");
            }
            excelList.Add(StringOper.DelRightChar(colStr.ToString(), ','));
            for (int i = 0; i < rowNum; i++)
            {
                colStr = new StringBuilder();
                for (int j = 0; j < colNum; j++)
                {
                    // DBNull values become empty strings here, so missing cells show up as
                    // adjacent commas.
                    colStr.Append(dt.Rows[i][j].ToString());
                    colStr.Append(",");
                }
                excelList.Add(StringOper.DelRightChar(colStr.ToString(), ','));
            }
            return excelList;
        }
        /// <summary>
        /// 读取Excel文件(NPOI支持xls和xlsx)
        /// </summary>
        /// <param name="filePath">xls路径</param>
        /// <param name="isColumnName">是否包括字段名</param>
        /// <param name="sheetNameorNo">sheet名字或者编号(1....)</param>
        private DataTable ExcelFile2DataTable(string filePath,bool isColumnName= true, string sheetNameorNo = "1")
        {
            // The file is sniffed by its leading bytes rather than its extension; anything without
            // this signature goes to the xlsx reader.
            string fileHex = FileSystemOperation.GetFileHexCode(filePath);
            if (fileHex.IndexOf("D0CF11E0A1B11AE1") != 0)
            {
                //读取xlsx格式
                ExcelXLSX excelXLSX0 = new ExcelXLSX();
                return excelXLSX0.ExcelFile2DataTable(filePath, isColumnName, sheetNameorNo);
            }


            // These locals are declared outside the try so the catch can still reach the stream
            // and close it.
            DataTable dt = null;
            FileStream fileStream = null;
            DataColumn dc = null;
            DataRow dr = null;
            IWorkbook workbook=null;
            ISheet sheet = null;
            IRow row = null;
            ICell cell= null;
            int j = 0;
            try
            {
                using (fileStream = File.OpenRead(filePath))
                {
                    workbook = new HSSFWorkbook(fileStream);   //把xls文件读入workbook变量，里面就有了XLS文件的所有内容

                    if (workbook != null) {
                        // Integer text is taken as a 1-based sheet number, so "1" is the first
                        // sheet; other text is a sheet name.
                        if (DataValidate.IsInteger(sheetNameorNo))
                        {
                            // GetSheetAt is zero-based, hence the minus one: "2" reads the second
                            // sheet.
                            sheet = workbook.GetSheetAt(StringOper.ObjectToInt(sheetNameorNo) - 1);
                        }
                        else
                        {
                            sheet = workbook.GetSheet(sheetNameorNo);
                        }
           
                        dt = new DataTable();
                        // When no sheet matches, an empty table is returned rather than null,
                        // unlike the xlsx reader, which returns null for an unknown sheet name.
                        if (sheet != null) {
                            // LastRowNum is zero-based, so a sheet with only a header row gives 0
                            // and yields an empty table with no columns; without a header row its
                            // one row is data.
                            int rowCount = sheet.LastRowNum; //行数
                            if (rowCount > 0 || (!isColumnName && sheet.GetRow(0) != null)) {
                                IRow firstRow = sheet.GetRow(0);//定义第一行单元格数组列名
                                // LastCellNum is one past the last cell, so it works as an
                                // exclusive bound.
                                int cellCount = firstRow.LastCellNum; //列数
                                // If the first row spans B to D, FirstCellNum is 1 and LastCellNum
                                // is 4, so three columns are made and a cell at index r lands in
                                // dr[r - 1]. Cells of later rows outside that span are not read.
                                int cellFirst = firstRow.FirstCellNum; //第一行的开始列
                                if (isColumnName)
                                {
                                    // With a header row, data starts at row index 1; otherwise j
                                    // stays 0 and row 0 is read as data.
                                    j = 1;
                                    for (int i = firstRow.FirstCellNum; i < cellCount; i++)
                                    {
                                        cell = firstRow.GetCell(i);
                                        // An empty header cell still adds a column, with a default
                                        // name, so every cell keeps its place.
                                        dc = new DataColumn();
                                        if (cell != null && cell.StringCellValue != null)
                                        {
                                            dc = new DataColumn(cell.StringCellValue);
                                        }
                                        dt.Columns.Add(dc);
                                    }
                                }
                                else
                                {
                                    for (int i = firstRow.FirstCellNum; i < cellCount; i++)
                                    {
                                        // Generated names use the sheet column index plus one, so
                                        // in the B to D example the columns are column2 to
                                        // column4.
                                        dc = new DataColumn("column" + (i+1));
                                        dt.Columns.Add(dc);
                                    }
                                }
                           
                                //行遍历
                                for (int i = j; i <= rowCount; i++)
                                {
                                    // The loop bound is inclusive because LastRowNum is the index
                                    // of the last row. Rows that were never created come back null
                                    // and are skipped, so the table has no entry for them.
                                    row = sheet.GetRow(i);
                                    if (row != null) {
                                        dr = dt.NewRow();
                                        // Cells are read from the first row's start column and
                                        // stored by their place after it.
                                        for (int r = cellFirst; r < cellCount; r++)
                                        {
                                            cell = row.GetCell(r);
                                            if (cell == null)
                                            {
                                                dr[r - cellFirst] = "";
                                            }
                                            else
                                            {
                                                CellType celltype = cell.CellType;
                                                switch (celltype)
                                                {
                                                    case CellType.Numeric:
                                                        // The number format decides between date and number,
                                                        // since Excel stores both as numeric cells.
                                                        short format = cell.CellStyle.DataFormat;
                                                        // These format ids are read as dates; other date
                                                        // formats come back as plain numbers.
                                                        if (format == 14 || format == 31 || format == 57 || format == 58)
                                                        {   //日期类型
                                                            dr[r - cellFirst] = cell.DateCellValue;
                                                        }
                                                        else
                                                        {   //其他数字
                                                            dr[r - cellFirst] = cell.NumericCellValue;
                                                        }
                                                        break;
                                                    case CellType.String:
                                                        dr[r - cellFirst] = cell.StringCellValue;
                                                        break;
                                                    case CellType.Blank:
                                                        dr[r - cellFirst] = "";
                                                        break;
                                                    // Formula, boolean and error cells are skipped and
                                                    // left empty in the row.
                                                    default: continue;
                                                }
                                                
                                            }
                                        }
                                        dt.Rows.Add(dr);

                                    }

                                }

                            }
                        
                        
                        }


                    
                    }
                                             

                }
                // dt is null here only if the workbook was null; otherwise it is a table, possibly
                // with no columns.
                return dt;
            }
            catch (Exception)
            {
                // The using block already closes the stream on the normal path; this handles a
                // failure inside it.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                // An exception while opening or parsing the workbook ends here and gives null.
                return null;
            }
        }
        /**存储为xls格式(NPOI支持xls和xlsx)*/
        public bool DataTable2ExcelFile(DataTable dt, string fileName)
        {
            // Only the .xlsx extension goes to the xlsx writer; any other name is written as xls.
            if (Path.GetExtension(fileName.ToLower()).Equals(".xlsx")) {
                // The name is lowercased first, so "Report.XLSX" also takes this path.
                ExcelXLSX excelXLSX0 = new ExcelXLSX();
                return excelXLSX0.DataTable2ExcelFile(dt, fileName);
            }


            bool isOk = false;
            IWorkbook workbook = null;
            IRow row = null;
            ISheet sheet = null;
            ICell cell = null;
            FileStream fileStream = null;
            // The workbook is built in memory, and nothing touches the disk until the final Write.
            workbook = new HSSFWorkbook();
            try
            {
                // An empty or null table writes no file and returns false.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Everything goes to one sheet, with the column names in row 0 and table row i
                    // in sheet row i + 1.
                    sheet = workbook.CreateSheet("Sheet0");

                    int rowCount = dt.Rows.Count;
                    int columnCount = dt.Columns.Count;

                    //create Column head
                    row = sheet.CreateRow(0);
                    for (int i = 0; i < columnCount; i++)
                    {
                        cell = row.CreateCell(i);
                        cell.SetCellValue(dt.Columns[i].ColumnName);
                    }

                    //write date
                    for (int i = 0; i < rowCount; i++)
                    {
                        row = sheet.CreateRow(i + 1);
                        for (int j = 0; j < columnCount; j++)
                        {
                            cell = row.CreateCell(j);

                            // DBNull values become empty strings, which then fail the number test
                            // and are stored as text.
                            string dataValue = dt.Rows[i][j].ToString(); //存储值
                            double dataNum = -100;   //-100+ 
                            if (DataValidate.IsNumber(dataValue)) {
                                // Numeric text outside 0 to 200, such as "250" or "-5", parses
                                // here but is still stored as text by the range check below; "150"
                                // is stored as the number 150.
                                dataNum = StringOper.ObjectToNum(dataValue); //存储数值:NPOI需要用双精度
                            }
                            // Only numeric text in 0 to 200 is stored as a number; anything else,
                            // including the -100 default for non-numbers, is stored as text.
                            if (dataNum >= 0 && dataNum <= 200)
                            {
                                cell.SetCellValue(dataNum);
                            }
                            else {
                                cell.SetCellValue(dataValue);
                            }
                        }
                    }

                    //写入

                    using (fileStream = File.Create(fileName))
                    {
                        // File.Create replaces any existing file. isOk is set only after Write
                        // returns, so an exception during Write leads to the catch and a false
                        // result.
                        workbook.Write(fileStream);
                        isOk = true;
                    }
                }
                return isOk;
            }
            catch (Exception)
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                // Any exception while building or writing the workbook gives false.
                return false;
            }
        }

    }
}
