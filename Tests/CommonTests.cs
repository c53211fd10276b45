/*
 * Tests the Common helpers: base conversion, input and address checks, sorting a grid by clicking
 * a column header, and reading and writing Excel files as .xls and .xlsx. TempDir and
 * CopyXlsxSource are internal helpers, and the other test classes use them to get an isolated
 * folder and the xlsx source files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Common;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void BinConversion_ConvertsBases()
        {
            // 255 is FF in hex, padded to a width of 4, which gives 00FF.
            Assert.Equal("00FF", BinConversion.Dec2Hex(255, 4));
            // The 0x prefix is accepted: 1F = 16 + 15 = 31.
            Assert.Equal(31, BinConversion.Hex2Dec("0x1F"));
            Assert.Equal("FF", BinConversion.Bin2Hex("11111111"));
            // 2 is not a binary digit, and the test expects -100 for it.
            Assert.Equal(-100, BinConversion.Bin2Dec("2"));
        }

        [Fact]
        public void DataValidate_ChecksInput()
        {
            Assert.True(DataValidate.IsInteger("-12"));
            Assert.False(DataValidate.IsInteger("1.2"));
            Assert.True(DataValidate.IsNumber("3") && DataValidate.IsNumber("-3") && DataValidate.IsNumber("3.25"));
            // A single exponent is accepted; a second exponent makes the string invalid.
            Assert.True(DataValidate.IsNumber("1.5E+10"));
            Assert.False(DataValidate.IsNumber("1.2E+3E-4"));
            Assert.True(DataValidate.IsEmail("a.b@example.com"));
            Assert.False(DataValidate.IsEmail("a.example.com"));
            // 15 or 18 characters pass, and the 18th may be X. A length of 16 fails.
            Assert.True(DataValidate.IsIdentityCard("123456789012345") && DataValidate.IsIdentityCard("123456789012345678"));
            Assert.True(DataValidate.IsIdentityCard("12345678901234567X"));
            Assert.False(DataValidate.IsIdentityCard("1234567890123456"));
            Assert.True(DataValidate.IsNumAndEnCh("abc123"));
            // The space alone is enough to fail the check.
            Assert.False(DataValidate.IsNumAndEnCh("abc 123"));
            Assert.True(DataValidate.IsLetter('z'));
            Assert.False(DataValidate.IsLetter('1'));
            Assert.True(DataValidate.IsSymbol('~'));
            Assert.False(DataValidate.IsSymbol('a'));
        }

        [Fact]
        public void DataValidate_ChecksAddresses()
        {
            DataValidate dv = new DataValidate();
            // Spaces around the address are tolerated.
            Assert.True(dv.IsIPV4(" 10.1.2.3 "));
            Assert.False(dv.IsIPV4("10.1.2.x"));
            Assert.True(dv.IsLocalAddr("127.0.0.1"));
            // Each of the ranges 192.168, 10, 172.16 and 169.254 counts as local.
            Assert.True(dv.IsLocalAddr("192.168.1.1") && dv.IsLocalAddr("10.0.0.1") && dv.IsLocalAddr("172.16.0.1") && dv.IsLocalAddr("169.254.1.1"));
            // A public address followed by a comma and a host name with this suffix counts as
            // local, although the same address alone does not.
            Assert.True(dv.IsLocalAddr("8.8.8.8,host.GALLARO.COM"));
            Assert.False(dv.IsLocalAddr("8.8.8.8"));
            // 172.32 lies just past the 172.16–172.31 block, and 169.1 is not 169.254, so neither
            // counts as local.
            Assert.False(dv.IsLocalAddr("172.32.0.1") || dv.IsLocalAddr("192.0.2.1") || dv.IsLocalAddr("169.1.1.1"));
            Assert.False(dv.IsLocalAddr("2001:db8::1"));
            // Every IPv4 address of this machine must count as a server IP; an outside address
            // must not.
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    Assert.True(dv.IsSerIP(ip.ToString()));
                }
            }
            Assert.False(dv.IsSerIP("8.8.4.4"));
        }

        [Fact]
        public void DataGridViewSort_HeaderClickSortsBothWays()
        {
            DataGridView dgv = new DataGridView();
            dgv.BindingContext = new BindingContext();
            dgv.AutoGenerateColumns = false;
            string[] names = { "userNo", "userName", "score" };
            foreach (string name in names)
            {
                DataGridViewTextBoxColumn col = new DataGridViewTextBoxColumn();
                col.DataPropertyName = name;
                col.Tag = name;
                col.HeaderText = "列" + name;
                // With Programmatic, the grid does not sort itself when a header is clicked. The
                // handler has to sort the rows and set the glyph.
                col.SortMode = DataGridViewColumnSortMode.Programmatic;
                dgv.Columns.Add(col);
            }
            // Only score is typed as int, so only that column should sort by value.
            dgv.Columns[2].ValueType = typeof(int);
            dgv.Rows.Add("2", "乙", 10);
            dgv.Rows.Add("3", "丙", 9);
            dgv.Rows.Add("1", "甲", 100);
            // Column 0 with row index -1 is a click on the header cell.
            DataGridViewCellMouseEventArgs e = new DataGridViewCellMouseEventArgs(0, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));

            DataGridViewSort.dgv_Users_ColumnHeaderMouseClick(dgv, e);
            Assert.Equal(SortOrder.Ascending, dgv.Columns[0].HeaderCell.SortGlyphDirection);
            Assert.Equal("1", dgv.Rows[0].Cells[0].Value.ToString());
            Assert.Equal("甲", dgv.Rows[0].Cells[1].Value.ToString());

            // A second click on the same header reverses the order.
            DataGridViewSort.dgv_Users_ColumnHeaderMouseClick(dgv, e);
            Assert.Equal(SortOrder.Descending, dgv.Columns[0].HeaderCell.SortGlyphDirection);
            Assert.Equal("3", dgv.Rows[0].Cells[0].Value.ToString());
            Assert.Equal(4, dgv.Rows.Count); //3行数据和新行占位

            // 数值列按数值排序
            DataGridViewSort.dgv_Users_ColumnHeaderMouseClick(dgv, new DataGridViewCellMouseEventArgs(2, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)));
            Assert.Equal("9", dgv.Rows[0].Cells[2].Value.ToString());
            Assert.Equal("100", dgv.Rows[2].Cells[2].Value.ToString());
        }

        /** 测试宿主程序所在目录即 Application.StartupPath:程序旁的 xlsxsource 也放到那里 */
        internal static void CopyXlsxSource()
        {
            string dest = Path.Combine(Application.StartupPath, "xlsxsource");
            // The folder is copied only if it is missing, so later calls reuse the first copy.
            if (!Directory.Exists(dest))
            {
                FileSystemOperation.CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "xlsxsource"), dest);
            }
        }

        internal static string TempDir()
        {
            // The N format gives 32 hex digits with no dashes, so each call gets its own folder.
            // Nothing here deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "zxrdtest" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        private static DataTable Students()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("userNo");
            dt.Columns.Add("userName");
            dt.Columns.Add("score");
            // The space, < and & check that special characters survive a round trip unchanged.
            dt.Rows.Add("20160001", "张三 <A&B>", "95");
            dt.Rows.Add("20160002", "李四", "88.5");
            return dt;
        }

        [Fact]
        public void ExcelUtility_XlsRoundTrip()
        {
            string dir = TempDir();
            ExcelUtility excel = new ExcelUtility();
            string file = Path.Combine(dir, "users.xls");
            Assert.True(excel.DataTableToExcel(Students(), file));
            DataTable back = excel.ExcelToDataTable(file);
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("userName", back.Columns[1].ColumnName);
            Assert.Equal("张三 <A&B>", back.Rows[0][1]);
            Assert.Equal("88.5", back.Rows[1][2].ToString());
            // For .xls the default sheet name is Sheet0. An unknown sheet name gives an empty
            // table instead of an exception.
            Assert.Equal(2, excel.ExcelToDataTable(file, true, "Sheet0").Rows.Count);
            Assert.Equal(0, excel.ExcelToDataTable(file, true, "NoSuchSheet").Rows.Count);

            List<string> lines = new List<string> { "a,b", "x1,y1", "x2,y2" };
            string listFile = Path.Combine(dir, "list.xls");
            Assert.True(excel.StringListToExcel(lines, listFile));
            // The string list must come back line for line as it was written.
            Assert.Equal(lines, excel.ExcelToStrList(listFile, true, "1"));

            // 表头从B列开始且中间有空单元格
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("Sheet0");
            sheet.CreateRow(0).CreateCell(1).SetCellValue("userNo");
            sheet.GetRow(0).CreateCell(3).SetCellValue("userName");
            sheet.CreateRow(1).CreateCell(1).SetCellValue("20160001");
            sheet.GetRow(1).CreateCell(3).SetCellValue("张三");
            string gapFile = Path.Combine(dir, "gap.xls");
            using (FileStream fs = File.Create(gapFile))
            {
                book.Write(fs);
            }
            DataTable gap = excel.ExcelToDataTable(gapFile);
            Assert.Equal(3, gap.Columns.Count);
            Assert.Equal("userName", gap.Columns[2].ColumnName);
            Assert.Equal("张三", gap.Rows[0][2]);

            string emptyFile = Path.Combine(dir, "empty.xls");
            // Clone copies only the schema. A table with no rows makes the write return false, and
            // no file is created.
            Assert.False(excel.DataTableToExcel(Students().Clone(), emptyFile));
            Assert.False(File.Exists(emptyFile));
        }

        [Fact]
        public void ExcelUtility_XlsxRoundTrip()
        {
            // The xlsx source folder is placed next to the test host before any xlsx file is
            // written.
            CopyXlsxSource();
            string dir = TempDir();
            ExcelUtility excel = new ExcelUtility();
            string file = Path.Combine(dir, "users.xlsx");
            Assert.True(excel.DataTableToExcel(Students(), file));
            // Writing must leave no working directories in the target folder.
            Assert.Empty(Directory.GetDirectories(dir));

            using (FileStream fs = File.OpenRead(file))
            {
                IWorkbook book = new XSSFWorkbook(fs);
                ISheet sheet = book.GetSheet("Sheet1");
                Assert.Equal("userName", sheet.GetRow(0).GetCell(1).StringCellValue);
                Assert.Equal("张三 <A&B>", sheet.GetRow(1).GetCell(1).StringCellValue);
                // The text "88.5" is expected back as the number 88.5.
                Assert.Equal(88.5, sheet.GetRow(2).GetCell(2).NumericCellValue);
            }

            string[] before = Directory.GetDirectories(dir);
            DataTable back = excel.ExcelToDataTable(file, true, "Sheet1");
            Assert.Equal(2, back.Rows.Count);
            Assert.Equal("张三 <A&B>", back.Rows[0][1]);
            Assert.Equal("20160002", back.Rows[1][0]);
            // Reading must not leave any new directories behind either.
            Assert.Equal(before, Directory.GetDirectories(dir));
            // Each row comes back as one comma-joined line, with the header first.
            Assert.Equal(new List<string> { "userNo,userName,score", "20160001,张三 <A&B>,95", "20160002,李四,88.5" },
                excel.ExcelToStrList(file));

            // 同一个对象再读另一个文件:用新文件的表单
            XSSFWorkbook other = new XSSFWorkbook();
            other.CreateSheet("名单").CreateRow(0).CreateCell(0).SetCellValue("userNo");
            other.GetSheet("名单").CreateRow(1).CreateCell(0).SetCellValue("20160003");
            string otherFile = Path.Combine(dir, "other.xlsx");
            using (FileStream fs = File.Create(otherFile))
            {
                other.Write(fs);
            }
            ExcelXLSX reader = new ExcelXLSX();
            Assert.Equal(2, reader.ExcelFile2DataTable(file).Rows.Count);
            Assert.Equal("20160003", reader.ExcelFile2DataTable(otherFile, true, "名单").Rows[0][0]);
        }
    }
}
