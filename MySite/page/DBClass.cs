/*
 * Wraps OLE DB access for pages: most methods take a connection built by the caller, open it, run
 * SQL through the shared DBCmd or an adapter, and close it again before returning. Because Open on
 * an already open connection throws, the connection should be closed when it is passed in. The
 * batch methods run their statements one after another on DBCmd inside a single transaction, so
 * parameters a caller adds to DBCmd beforehand apply to every statement. Query helpers return a
 * DataSet, a DataView, a scalar or the last row's first column. InputText is a static helper that
 * trims, truncates and HTML-encodes form input.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Text;
using System.Collections;

namespace MySite.page
{

    /// <summary>
    /// An instance holds one command and one adapter that its methods reuse, so a caller can
    /// prepare DBCmd, for example its Parameters, before calling a method that executes it.
    /// </summary>
    public class DBClass
    {
        /// <summary>
        /// Fixed message texts for callers to display; the methods below report results as bool
        /// values, lists or data rather than as these strings.
        /// </summary>
        public const string strNoConnection = "数据库不可用";		//0	没有连接
        public const string strInsertError = "数据添加错误";		//0	插入错误
        public const string strInsertSuccess = "数据添加成功";		//0	插入成功
        public const string strErrorSp = "存储过程执行错误";		//0	存储过程错误
        public const string strUpdateSuccess = "数据更新成功";		//0	修改成功
        public const string strUpdateError = "数据更新失败";		// 更新错误


        /// <summary>
        /// Shared by every executing method except GetOleDbDataView and GetDataSet, so CommandText,
        /// Connection, Transaction and Parameters carry over from one call to the next.
        /// </summary>
        public OleDbCommand DBCmd = new OleDbCommand();				// 执行数据库命令	
        /// <summary>
        /// Only GetDataSet uses this, giving it a new SelectCommand on each call.
        /// </summary>
        public OleDbDataAdapter DBDA = new OleDbDataAdapter();		// 执行数据库查询
        public DataSet DS = new DataSet();							// 使用数据集保存查询结果


        /// <summary>
        /// 	构造函数
        /// </summary>
        public DBClass()
        {
        }

        /// <summary>
        ///  	析构函数
        /// </summary>
        ~DBClass()
        {
            // Disposes the members at finalization; any exception from disposing is swallowed so
            // the finalizer does not throw.
            try
            {
                DS.Dispose();
                DBDA.Dispose();
                DBCmd.Dispose();
            }
            catch { }
        }
        /// <summary>
        ///  	执行字符串数组中的语句。
        /// </summary>
        /// <returns>成功返回真，否则返回假</returns>
        public bool ExcuteSQL(string[] strInfo, OleDbConnection DBConn)
        {
            bool flag = false;
            // Open is outside the try, so a connection that cannot be opened throws to the caller
            // instead of returning false.
            DBConn.Open();
            // OLE DB requires a command on a connection with a pending transaction to carry that
            // transaction, so it is attached to DBCmd before any statement runs.
            OleDbTransaction oleTra = DBConn.BeginTransaction();
            DBCmd.Transaction = oleTra;

            try
            {
                DBCmd.Connection = DBConn;
                // Statements run in array order, and the first one that throws skips the rest and
                // rolls back the earlier ones: with three statements failing at index 1, nothing
                // is stored and false is returned. An empty array commits nothing and returns
                // true.
                for (int i = 0; i < strInfo.Length; i++)
                {
                    DBCmd.CommandText = strInfo[i];
                    DBCmd.ExecuteNonQuery();
                }
                oleTra.Commit();
                flag = true;
            }
            catch (Exception ex)
            {
                string exMes = ex.ToString();
                oleTra.Rollback();
                flag = false;
            }
            finally
            {
                DBConn.Close();
            }
            return flag;
        }

        /// <summary>
        ///  	执行数组列表中的语句。
        /// </summary>
        /// <returns>成功返回真，否则返回假</returns>
        public bool ExcuteSQL(ArrayList strInfo, OleDbConnection DBConn)
        {
            bool flag = false;
            DBConn.Open();
            string Loca = "";
            OleDbTransaction oleTra = DBConn.BeginTransaction();
            DBCmd.Transaction = oleTra;
            try
            {
                DBCmd.Connection = DBConn;
                // Uses the same all-or-nothing rule as the array overload, turning each item into
                // SQL text with ToString.
                for (int i = 0; i < strInfo.Count; i++)
                {
                    DBCmd.CommandText = strInfo[i].ToString();
                    DBCmd.ExecuteNonQuery();
                    Loca = i.ToString();
                }
                oleTra.Commit();
                flag = true;
            }
            catch (Exception ex)
            {
                Loca = Loca + ":" + ex.ToString();
                string exMes = ex.ToString();
                oleTra.Rollback();
                flag = false;
            }
            finally
            {
                DBConn.Close();
            }
            return flag;
        }
        /// <summary>
        /// 	用于插入语句，返回没有成功插入语句的标号。
        ///        全部成功时返回"true"
        /// </summary>
        /// <returns>失败语句的标号列表，或"true"/"false"</returns>
        public ArrayList ExcuteSQL(ArrayList strInfo, bool ErrorExist, OleDbConnection DBConn)
        {
            ArrayList resultList = new ArrayList();//返回未成功执行语句的标号

            DBConn.Open();
            string Loca = "";
            int errorNum = 0;
            resultList.Clear();
            OleDbTransaction oleTra = DBConn.BeginTransaction();
            DBCmd.Transaction = oleTra;
            try
            {
                DBCmd.Connection = DBConn;
                // Each statement has its own try, so a failure does not stop the loop and later
                // statements still run in the same transaction.
                for (int i = 0; i < strInfo.Count; i++)
                {
                    try
                    {
                        DBCmd.CommandText = strInfo[i].ToString();
                        DBCmd.ExecuteNonQuery();
                    }
                    catch
                    {
                        // With ErrorExist false, a failing statement is neither counted nor
                        // listed, so the batch commits with only the statements that succeeded.
                        if (ErrorExist == true)
                        {
                            errorNum++;
                            resultList.Add(i.ToString());
                        }
                    }
                }
                // For example, four statements where indexes 1 and 3 fail with ErrorExist true
                // give ["1", "3"] and a rollback, while no failures give ["true"] and a commit.
                if (errorNum != 0)
                    oleTra.Rollback();
                else
                {
                    resultList.Add("true");
                    oleTra.Commit();

                }
            }

            catch (Exception ex)
            {
                // Reached when something outside the per-statement try throws, such as Commit;
                // "false" is appended after any indexes already listed.
                Loca = Loca + ":" + ex.ToString();
                string exMes = ex.ToString();
                oleTra.Rollback();
                resultList.Add("false");
            }
            finally
            {
                DBConn.Close();
            }
            return resultList;
        }


        /// <summary>
        ///  	执行单条语句
        /// </summary>
        /// <returns>成功返回真，否则返回假</returns>

        public bool execute_SQL(string SQLstring, OleDbConnection DBConn)
        {
            bool flag = false;

            try
            {
                // Open is inside the try here, so a failure to open or to execute returns false
                // rather than throwing, and the connection is closed on both paths.
                DBCmd.CommandText = SQLstring;
                DBCmd.Connection = DBConn;
                DBConn.Open();
                DBCmd.ExecuteNonQuery();
                DBConn.Close();
                return flag = true;
            }

            catch (Exception ex)
            {
                string exMes = ex.ToString();
                DBConn.Close();
                return flag;
            }
        }
        /// <summary>
        ///  执行查询，返回最大ID值加一，
        /// </summary>
        /// <returns>成功返回“值”加一，读取失败返回1</returns>
        private int ReturnMaxID(string Sql, OleDbConnection DBConn)
        {
            try
            {
                DBConn.Open();
                DBCmd.CommandText = Sql;
                DBCmd.Connection = DBConn;
                OleDbDataReader reader = DBCmd.ExecuteReader();
                int MID = 0;
                try
                {
                    // Keeps the MaxID column of the last row read. A database null becomes an
                    // empty string, which Convert.ToInt32 rejects, so the value falls back to 0.
                    while (reader.Read())
                    {
                        MID = Convert.ToInt32(reader["MaxID"].ToString());
                    }
                }
                catch
                {
                    MID = 0;
                }
                // Example: MaxID 41 returns 42, while no rows, a null or a non-numeric value
                // returns 1.
                MID = MID + 1;
                return MID;
            }
            finally
            { DBConn.Close(); }
        }

        /// <summary>
        /// 	构造连接字符串
        /// </summary>
        /// <returns>成功返回连接字符串</returns>

        public string connstring1(string inputstr)
        {
            // Returns the input unchanged; nothing is added to it.
            return inputstr;

        }
        /// <summary>
        /// 	打开连接
        /// </summary>
        public void OpenConn(string strConn, OleDbConnection DBConn)
        {
            DBConn.Open();
        }
        /// <summary>
        /// 	关闭连接
        /// </summary>
        public void CloseConn(OleDbConnection DBConn)
        {
            DBConn.Close();
        }

        /// <summary>
        /// 	根据条件获得数据视图
        /// </summary>
        public DataView GetOleDbDataView(string Sql, OleDbConnection DBConn)
        {
            DataSet ds = new DataSet();

            OleDbDataAdapter adapter;
            // Fill opens the connection if it is closed and closes it again afterwards, so this
            // method needs no Open or Close of its own.
            adapter = new OleDbDataAdapter(Sql, DBConn);

            // The rows go into a table named "test", which the returned view wraps.
            adapter.Fill(ds, "test");

            return new DataView(ds.Tables["test"]);
        }
        /// <summary>
        /// 	执行查询，返回第一行第一列。
        /// </summary>
        public string ReturnString(string Sql, OleDbConnection DBConn)
        {
            try
            {
                DBConn.Open();
                DBCmd.CommandText = Sql;
                DBCmd.Connection = DBConn;
                string result = "";
                OleDbDataReader reader = DBCmd.ExecuteReader();
                try
                {
                    // The value kept is the first column of the last row; no rows, a null cell or
                    // a read error all give an empty string. Errors from Open or ExecuteReader
                    // reach the caller, and the finally block still closes the connection.
                    while (reader.Read())
                    {
                        result = reader[0].ToString();
                    }
                }
                catch
                {
                    result = "";
                }
                return result;
            }
            finally
            {
                DBConn.Close();
            }
        }

        /// <summary>
        /// 	返回查询数据结果集
        /// </summary>

        public DataSet GetDataSet(string Sql, OleDbConnection DBConn)
        {
            DataSet DStemp = new DataSet();

            try
            {
                DBConn.Open();

                // The trimmed SQL gets a fresh command bound to DBConn, leaving DBCmd untouched,
                // and Fill puts the rows in a table named "Table".
                DBDA.SelectCommand = new OleDbCommand(Sql.Trim(), DBConn);

                DBDA.Fill(DStemp);
                DBConn.Close();
            }
            catch (Exception ex)
            {

                string exMes = ex.ToString();
                DBConn.Close();
                // The connection is closed before the original exception is rethrown with its
                // stack intact.
                throw;
            }
            return DStemp;
        }
        /// <summary>
        /// 	执行查询语句 
        ///	特点：只获取第一个单元格的内容
        /// </summary>
        public object execute_SQLrv(string SQLstring, OleDbConnection DBConn)
        {
            // A query that throws is thrown on to the caller; with no rows ExecuteScalar gives null.
            object MyObject = new object();

            try
            {
                DBCmd.CommandText = SQLstring;
                DBCmd.Connection = DBConn;
                DBConn.Open();
                // When the first cell exists but holds a database null, the result is DBNull.Value
                // rather than null.
                MyObject = DBCmd.ExecuteScalar();
                DBConn.Close();
            }

            catch
            {
                DBConn.Close();
                throw;
            }
            return MyObject;
        }

        /// <summary>
        /// 	根据数据库名称获取标识表的ID信息
        /// </summary>
        public int GetIDInfo(string Sql, OleDbConnection DBConn)
        {
            // Starts at 1, the value returned when the query yields no rows or when the first
            // column does not convert to an int.
            int MID = 1;
            DBCmd.CommandText = Sql;
            DBCmd.Connection = DBConn;
            DBConn.Open();

            try
            {
                OleDbDataReader reader = DBCmd.ExecuteReader();
                bool HavData = false;
                // Each row overwrites MID, so rows holding 5 and then 7 give 7; HavData records
                // whether any row came back.
                while (reader.Read())
                {
                    HavData = true;
                    try
                    {
                        MID = Convert.ToInt32(reader[0].ToString());
                    }
                    catch
                    {
                        MID = 1;
                    }
                }
                if (HavData == false)
                {
                    MID = 1;
                }
            }
            finally
            {
                DBCmd.Dispose();
                DBConn.Close();
            }

            return MID;
        }
        /// <summary>
        /// 	处理输入信息的函数
        /// </summary>
        /// <param name="inputString">输入的文字</param>
        /// <param name="maxLength">输入允许的最大长度</param>
        public static string InputText(string inputString, int maxLength)
        {

            // Null or empty input skips all processing and returns an empty string.
            StringBuilder retVal = new StringBuilder();

            // 检查是否有输入标识                       

            if ((inputString != null) && (inputString != string.Empty))
            {

                // Trim runs before the length check, so maxLength counts characters after the
                // outer whitespace is removed; a negative maxLength makes Substring throw.
                inputString = inputString.Trim();

                //检查字符串长度是否超过指定长度                        

                if (inputString.Length > maxLength)

                    inputString = inputString.Substring(0, maxLength);


                // Encoding happens after truncation, so the result can be longer than maxLength:
                // with maxLength 3, the input "ab (three characters) comes out as &quot;ab, which
                // is eight characters.
                for (int i = 0; i < inputString.Length; i++)
                {

                    switch (inputString[i])
                    {

                        // Only ", < and > are encoded; '&' passes through unchanged, so an input
                        // of "&lt;" comes out the same as an input of "<".
                        case '\"':

                            retVal.Append("&quot;");

                            break;
                        case '<':

                            retVal.Append("&lt;");

                            break;
                        case '>':
                            retVal.Append("&gt;");

                            break;

                        default:

                            retVal.Append(inputString[i]);

                            break;
                    }
                }
                // 将单引号换成空格
                retVal.Replace("'", " ");

            }

            return retVal.ToString();

        }
    }
}
