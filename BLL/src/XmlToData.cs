/*
 * Loads the XML data into the local tables once per process, using text markers in
 * CommonData.tmpString that FrmRegOffLine also reads. Xml2AllData loads, in a fixed order,
 * parameters, question classes, exam rooms, units and system files, then questions for each
 * distinct unit class, and logs each row count to uplog9.rar. Data2Xml starts
 * SysFile2Data.Data2Xml on a background thread, at most once per process.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Common;
using TDAL;
using Models;

namespace BLL
{
    public class XmlToData
    {
        /// <summary>
        /// 启动系统时加载xml数据
        /// </summary>
        public void Xml2AllData()
        {
            // "quesstart" is added before any work starts, so a second call returns at once even
            // while the first is still loading.
            if (CommonData.tmpString.IndexOf("quesstart") >= 0) { return; }
            CommonData.tmpString = CommonData.tmpString + "quesstart";

            int rows = 0;
            string logFile = Application.StartupPath + @"\uplog9.rar";
            try
            {
                //< 201 参数表添加
                rows = new TDAL.SysParaDataService().Xml2Data(); 
                FileSystemOperation.WriteLog(logFile, "添加配置参数:", rows + "条");
                //< 202   类型表添加
                rows = new TDAL.QuesClassService().Xml2Data();
                FileSystemOperation.WriteLog(logFile, "添加题目类型:", rows + "条");
                //< 203 模拟考场
                rows = new TDAL.ExamDataService().Xml2Data();
                FileSystemOperation.WriteLog(logFile, "添加模拟考场:", rows + "条");
                //< 204 单元练习
                rows = new TDAL.UnitInfoService().Xml2Data();
                FileSystemOperation.WriteLog(logFile, "添加单元练习:", rows + "条");
                //< 205 系统自带文件
                rows = new TDAL.SysFile2Data().Xml2Data(0);
                FileSystemOperation.WriteLog(logFile, "添加系统所用文件:", rows + "条");

                //< 206 题库表添加
                List<UnitInfo> unitInfo = new TDAL.UnitInfoService().GetUnitXmlList();
                // kskmSet removes duplicates by substring search on a joined string. After "AB"
                // and "CD" it holds "ABCD", so a later class "BC" would also be found and skipped.
                string kskmSet = "";
                foreach (UnitInfo info in unitInfo)
                {
                    if (kskmSet.IndexOf(info.uClass) < 0)
                    {
                        // Choice-question classes load through addDataChoiceFile, and all other
                        // classes through addUpdataXml2Data with -1.
                        if (TDAL.QuesClassService.IsChoiceQues(info.uClass)) //选择题
                        {
                            rows = new QuestionService().addDataChoiceFile(info.uClass);
                            FileSystemOperation.WriteLog(logFile, "添加选择类:", info.uClass + "_" + rows + "条");
                        }
                        else
                        {
                            rows = new QuestionService().addUpdataXml2Data(info.uClass, -1);
                            FileSystemOperation.WriteLog(logFile, "添加操作题:", info.uClass + "_" + rows + "条");
                        }
                    }
                    kskmSet = kskmSet + info.uClass;
                }
                // These success markers are reached only when every step above ran without an
                // exception. "[datafull]" is added only when isInitDataBase returns more than 0.
                new SysParaManager().SetJiaoSysValue("connstate", "success_serData");
                CommonData.tmpString = CommonData.tmpString + "InitDataCompleted";
                if (isInitDataBase() > 0) { CommonData.tmpString = CommonData.tmpString + "[datafull]"; }
            }
            catch (Exception ex)
            {
                // An exception stops all remaining steps. Tables loaded before it keep their rows,
                // and connstate is not set.
                FileSystemOperation.WriteLog(Application.StartupPath + @"\errlog.txt", "xml2Alldata", ex.Message,
                    CommonData.curPC.pcNumZcm, CommonData.kmdm);
            }
            // The load has ended, even after a failure, so "InitDataCompleted" is added when the
            // steps above did not add it. The other markers stay, so a later call returns at once.
            if (CommonData.tmpString.IndexOf("InitDataCompleted") < 0) { CommonData.tmpString = CommonData.tmpString + "InitDataCompleted"; }
        }
        public void Data2Xml()
        {
            #region 
            // Returns early when 教师端.exe sits in the startup folder, when isSerTeacher is false,
            // or when "loadsysfile" shows the thread already started.
            if (File.Exists(Application.StartupPath + "\\教师端.exe")) { return; }//第二次启动，不处理
            if (!CommonData.isSerTeacher) { return; }
            if (CommonData.tmpString.IndexOf("loadsysfile") >= 0) { return; }
            Thread threadData = new Thread(new SysFile2Data().Data2Xml);
            threadData.Start();
            // The marker is appended after Start, so the background thread is already running when
            // later calls see it.
            CommonData.tmpString = CommonData.tmpString + "loadsysfile";
            #endregion
        }
        public int isInitDataBase() { return new DataFileService().isInitDataBase(); }
    }
}
