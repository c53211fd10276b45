/*
 * Tests the BLL layer. Each test runs against a fresh copy of the zxrditdata folder, made by
 * LoadData in a new temp directory. Before loading, LoadData sets the static CommonData.dataPath
 * and tmpString, so every test changes state that the other tests share. This is why the assembly
 * attribute turns off parallel test runs. The tests cover the one-time data load, the subject
 * settings, importing and backing up users, and writing the system files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BLL;
using Common;
using Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class BLLTests
    {
        /** 新的数据文件夹(含 zxrditdata),并像启动时一样加载数据 */
        public static string LoadData()
        {
            string dir = CommonTests.TempDir();
            FileSystemOperation.CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "zxrditdata"), Path.Combine(dir, "zxrditdata"));
            // dataPath must point at the copy before the load runs. tmpString is cleared because,
            // as the test below checks, Xml2AllData returns at once while it is non-empty.
            CommonData.dataPath = dir;
            CommonData.tmpString = "";
            new XmlToData().Xml2AllData();
            return dir;
        }

        [Fact]
        public void Xml2AllData_LoadsEveryStepOnce()
        {
            string logFile = Path.Combine(Application.StartupPath, "uplog9.rar");
            // Deleting the log first means the counts below come only from this test's load.
            File.Delete(logFile);
            LoadData();
            string log = File.ReadAllText(logFile);
            Assert.Contains("添加配置参数: 27条", log);
            Assert.Contains("添加题目类型: 2条", log);
            Assert.Contains("添加模拟考场: 2条", log);
            Assert.Contains("添加单元练习: 3条", log);
            Assert.Contains("添加系统所用文件: 2条", log);
            Assert.Contains("添加选择类: xz01_2条", log);
            Assert.Contains("添加操作题: cz01_2条", log);
            // The choice-question step must appear exactly once in the log, so the load ran a
            // single time.
            Assert.Equal(1, StringOper.AppearTimes(log, "添加选择类"));
            Assert.Equal("success_serData", SysParaManager.GetSysValue("connstate"));
            // After a full load isInitDataBase gives 4. On an empty data folder it gives 0, as
            // checked at the end of this test.
            Assert.Equal(4, new XmlToData().isInitDataBase());
            Assert.Equal("quesstartInitDataCompleted[datafull]", CommonData.tmpString);

            // 同一次运行中再调用,直接返回;下次启动再加载:行有主键,数据不变
            new XmlToData().Xml2AllData();
            Assert.Equal(1, StringOper.AppearTimes(File.ReadAllText(logFile), "添加配置参数"));
            // Clearing tmpString is like a new start. The load runs again, but every row already
            // exists, so the log reports 0 rows added.
            CommonData.tmpString = "";
            new XmlToData().Xml2AllData();
            Assert.Equal(4, new XmlToData().isInitDataBase());
            Assert.Contains("添加配置参数: 0条", File.ReadAllText(logFile));

            // 正在加载时再调用,直接返回
            CommonData.dataPath = CommonTests.TempDir();
            // A new empty folder plus the starting marker means a load is under way. The call must
            // leave both the marker and the folder untouched.
            CommonData.tmpString = "quesstart";
            new XmlToData().Xml2AllData();
            Assert.Equal("quesstart", CommonData.tmpString);
            Assert.Equal(0, new XmlToData().isInitDataBase());
        }

        [Fact]
        public void GetSysSubjectInfo_FillsDefaultsAndVersion()
        {
            string dir = LoadData();
            // kmdm is cleared to check that GetSysSubjectInfo fills it in from the subject
            // settings.
            CommonData.kmdm = "";
            SysSubject sub = new SysSubjectManager().GetSysSubjectInfo();
            Assert.Equal("ZXKSJS01", sub.km);
            Assert.Equal("js01", CommonData.kmdm);
            Assert.Equal("01", sub.openStyle);
            Assert.Equal("0123456789", sub.reg1);
            Assert.Equal("0123456789", sub.reg13);
            Assert.Equal("0123456789", sub.reg6);
            Assert.Equal("100000001", sub.sJQQQun);
            // Loading wrote this version file with the version from the data.
            string verFile = Path.Combine(dir, "zxrditdata", "288895.rar");
            Assert.Equal("2024.06.01", File.ReadAllText(verFile));

            // 文件中的版本较新时采用文件中的版本
            File.WriteAllText(verFile, "2025.01.01");
            Assert.Equal("2025.01.01", new SysSubjectManager().GetSysSubjectInfo().verQues);
        }

        [Fact]
        public void SysUserManager_ImportsListsDeletesAndBacksUp()
        {
            string dir = LoadData();
            string xls = Path.Combine(dir, "users.xls");
            ExcelUtility excel = new ExcelUtility();
            // Builds an .xls file from comma-separated lines, then reads it back as CRLF-joined
            // text, the form that AddUserFromExcel takes.
            excel.StringListToExcel(new List<string> { "考号,姓名,班级,性别", "20160001,张三,1,男", "20160002,李四,1,女", "20160003,王五,2,男" }, xls);
            string userdata = string.Join("\r\n", excel.ExcelToStrList(xls));
            SysUserManager manager = new SysUserManager();

            Assert.Equal(3, manager.AddUserFromExcel(userdata));
            // A second import of the same numbers adds nothing.
            Assert.Equal(0, manager.AddUserFromExcel(userdata));
            SysUser user = manager.GetUserByNo("20160002");
            Assert.Equal("李四", user.userName);
            Assert.Equal("1", user.userClass);
            Assert.Equal("女", user.userSex);
            Assert.Null(manager.GetUserByNo("99999999"));
            Assert.Equal(3, manager.GetUserList().Count);

            // The list is an array where the second number is unquoted; both users are still
            // deleted, giving 2.
            Assert.Equal(2, manager.DelUserByNoList("[\"20160001\",20160003]"));
            Assert.Equal("20160002", manager.GetUserList()[0].userNo);

            // Backups go to zxrdbk under the Personal folder. Sorting by name and taking the last
            // file picks the newest usr*.csv. The start time is one second early to allow for
            // timestamp resolution.
            string bkDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "zxrdbk");
            DateTime start = DateTime.Now.AddSeconds(-1);
            manager.BackUPUser();
            string[] files = Directory.GetFiles(bkDir, "usr*.csv");
            Array.Sort(files);
            Assert.True(File.GetLastWriteTime(files[files.Length - 1]) >= start);
            // The backup text is read as GB2312 to match the Chinese names.
            Assert.Contains("20160002,李四,1,女", File.ReadAllText(files[files.Length - 1], System.Text.Encoding.GetEncoding("GB2312")));

            // With one user left, DelUserALL is expected to return 1.
            Assert.Equal(1, manager.DelUserALL());
            Assert.Empty(manager.GetUserList());
        }

        [Fact]
        public void Data2Xml_WritesSysFilesOnlyOnServerTeacher()
        {
            string dir = LoadData();
            string sysFile = Path.Combine(dir, "zxrditdata", "sysfile.xml");
            File.Delete(sysFile);

            CommonData.isSerTeacher = false;
            new XmlToData().Data2Xml();
            // Data2Xml may finish writing after it returns, so the test waits before checking that
            // no file appeared.
            Thread.Sleep(300);
            Assert.False(File.Exists(sysFile));

            CommonData.isSerTeacher = true;
            new XmlToData().Data2Xml();
            // The flag is reset at once so that later tests see a non-teacher again. The loop then
            // polls for up to 50 × 100 ms = 5 s.
            CommonData.isSerTeacher = false;
            for (int i = 0; i < 50 && !File.Exists(sysFile); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(300);
            Assert.Contains("<fileName>help.txt</fileName>", File.ReadAllText(sysFile));
        }
    }
}
