/*
 * Opens a new SQLite connection on one database file under CommonData.dataPath for each call, runs
 * the table-creation script on every open, and executes parameterized SQL whose placeholders are
 * @p0, @p1 and so on in argument order. Xml2Table reads a DataSet-format XML file from the
 * zxrditdata folder and sends its rows through ExecuteRows, so a bulk load shares one connection.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using Models;
using Mono.Data.Sqlite;

namespace TDAL
{
    /**
     * SQLite 数据库访问:CommonData.dataPath 下的一个数据库文件,第一次使用时建表
     */
    internal class DbHelper
    {
        /// <summary>
        /// IF NOT EXISTS leaves existing tables and data untouched, so running this on every open
        /// is repeatable, and a new database file gets all tables on first use.
        /// </summary>
        private const string createSql =
            "CREATE TABLE IF NOT EXISTS SysPara (paraName TEXT PRIMARY KEY, paraValue TEXT);" +
            "CREATE TABLE IF NOT EXISTS QuesClass (qClass TEXT PRIMARY KEY, qClassName TEXT, isChoice INTEGER);" +
            "CREATE TABLE IF NOT EXISTS ExamData (examNo TEXT PRIMARY KEY, examName TEXT, quesNum INTEGER);" +
            "CREATE TABLE IF NOT EXISTS UnitInfo (unitNo TEXT PRIMARY KEY, unitName TEXT, uClass TEXT);" +
            "CREATE TABLE IF NOT EXISTS SysFile (fileName TEXT PRIMARY KEY, fileText TEXT);" +
            "CREATE TABLE IF NOT EXISTS Question (qClass TEXT, qNo INTEGER, qText TEXT, qAnswer TEXT, PRIMARY KEY (qClass, qNo));" +
            "CREATE TABLE IF NOT EXISTS SysUser (userNo TEXT PRIMARY KEY, userName TEXT, userClass TEXT, userSex TEXT);";

        /** zxrditdata 下的文件路径 */
        public static string DataFile(string fileName)
        {
            return Path.Combine(CommonData.dataPath, "zxrditdata", fileName);
        }

        private static SqliteConnection Open()
        {
            // dataPath is read on every call, so changing it redirects later calls.
            SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(CommonData.dataPath, "zxrddata.db") + ";Version=3;");
            conn.Open();
            using (SqliteCommand cmd = new SqliteCommand(createSql, conn))
            {
                cmd.ExecuteNonQuery();
            }
            return conn;
        }

        private static SqliteCommand NewCommand(SqliteConnection conn, string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
            {
                // values[i] binds to @p{i}, so the SQL must number its placeholders in the order
                // of the arguments.
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            return cmd;
        }

        /** 执行SQL(参数为 @p0、@p1...),返回影响的行数 */
        public static int Execute(string sql, params object[] values)
        {
            // The single parameter set is wrapped in a list, so one connection and one command are
            // used.
            return ExecuteRows(sql, new List<object[]> { values });
        }

        /** 在一个连接中按每组参数各执行一次SQL,返回影响的行数 */
        public static int ExecuteRows(string sql, List<object[]> rows)
        {
            int count = 0;
            using (SqliteConnection conn = Open())
            {
                // No transaction is opened, so each statement commits on its own, and an exception
                // stops the loop with earlier rows already written; an empty list still opens the
                // database and returns 0.
                foreach (object[] values in rows)
                {
                    using (SqliteCommand cmd = NewCommand(conn, sql, values))
                    {
                        count += cmd.ExecuteNonQuery();
                    }
                }
            }
            return count;
        }

        public static DataTable Query(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = NewCommand(conn, sql, values))
            {
                DataTable dt = new DataTable();
                // Load reads every row before the connection is disposed, so the returned table
                // stays usable.
                dt.Load(cmd.ExecuteReader());
                return dt;
            }
        }

        /** 读取 zxrditdata 下的XML数据文件(DataSet格式)的第一个表 */
        public static DataTable ReadXml(string fileName)
        {
            DataSet ds = new DataSet();
            using (FileStream fs = File.OpenRead(DataFile(fileName)))
            {
                ds.ReadXml(fs);
            }
            // A file with no table gives an empty DataTable instead of failing on Tables[0].
            if (ds.Tables.Count == 0)
            {
                return new DataTable();
            }
            return ds.Tables[0];
        }

        /** XML数据文件逐行插入表,返回添加的行数 */
        public static int Xml2Table(string fileName, string insertSql, params string[] cols)
        {
            List<object[]> rows = new List<object[]>();
            foreach (DataRow dr in ReadXml(fileName).Rows)
            {
                object[] values = new object[cols.Length];
                for (int i = 0; i < cols.Length; i++)
                {
                    // Columns are looked up by name; a column missing from the XML throws
                    // ArgumentException.
                    values[i] = dr[cols[i]];
                }
                rows.Add(values);
            }
            // Values keep the order of cols, so cols[i] feeds @p{i} in insertSql.
            return ExecuteRows(insertSql, rows);
        }
    }
}
