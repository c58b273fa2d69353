/*
 * Shared MariaDB access for every service class. Each call opens its own connection from
 * connectionString and disposes it before returning, so the connection string is the only shared
 * state and must be set before the first query. The raw executors (ExecuteSql, ExecuteInsert,
 * GetSingle, Query) let exceptions propagate, while Execute, Insert_GetID and ExecuteBatch catch
 * them and return -1 with the message. Table names, columns and conditions are joined in as SQL
 * text, and values travel as parameters named @ plus a property name. Parameters,
 * InsertSql/UpdateSql and ToList therefore all depend on model property names matching column
 * names.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using MySqlConnector;
using TELSALIA.BillCommon.Models.CustomModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// MariaDB 数据库访问基础类。连接串取宿主配置文件的 connectionStrings["ConnectionString"]。
    /// </summary>
    public static class DbHelperMySQL
    {
        /// <summary>
        /// 连接串;宿主(网页程序、调用方)在配置文件中给出,也可在启动时直接赋值
        /// </summary>
        public static string connectionString = ConfigurationManager.ConnectionStrings["ConnectionString"] == null
            ? "" : ConfigurationManager.ConnectionStrings["ConnectionString"].ConnectionString;

        #region 执行SQL
        /// <summary>
        /// 打开连接，带参数执行命令
        /// </summary>
        private static T Run<T>(string SQLString, MySqlParameter[] cmdParms, Func<MySqlCommand, T> execute)
        {
            // A fresh connection for every call. Both the connection and the command are disposed
            // when execute returns or throws.
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(SQLString, connection))
            {
                connection.Open();
                cmd.Parameters.AddRange(cmdParms);
                // The delegate runs while the connection is still open, and its result is returned
                // before disposal.
                return execute(cmd);
            }
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString, params MySqlParameter[] cmdParms)
        {
            // Returns the number of affected rows.
            return Run(SQLString, cmdParms, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// 执行插入语句，返回新记录的自增ID
        /// </summary>
        public static int ExecuteInsert(string SQLString, params MySqlParameter[] cmdParms)
        {
            return Run(SQLString, cmdParms, cmd =>
            {
                cmd.ExecuteNonQuery();
                // LastInsertedId is a long narrowed to int.
                return (int)cmd.LastInsertedId;
            });
        }

        /// <summary>
        /// 执行查询，返回第一行第一列;没有记录时返回 null
        /// </summary>
        public static object GetSingle(string SQLString, params MySqlParameter[] cmdParms)
        {
            // Returns null when there are no rows and DBNull when the first value is NULL.
            return Run(SQLString, cmdParms, cmd => cmd.ExecuteScalar());
        }

        /// <summary>
        /// 执行查询语句，返回DataTable(没有记录时为空表)
        /// </summary>
        public static DataTable Query(string SQLString, params MySqlParameter[] cmdParms)
        {
            // The connection is not opened here; DataAdapter.Fill opens and closes it itself.
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            using (MySqlCommand cmd = new MySqlCommand(SQLString, connection))
            using (MySqlDataAdapter da = new MySqlDataAdapter(cmd))
            {
                cmd.Parameters.AddRange(cmdParms);
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// 多条语句在一个事务中执行，成功返回0,失败回滚并返回-1
        /// </summary>
        public static int ExecuteBatch(out string strReturn, IEnumerable<(string Sql, MySqlParameter[] Parms)> commands)
        {
            // Set first so the out parameter is assigned on every path.
            strReturn = "";
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                // All statements share one connection and transaction. If the third of five fails,
                // the first two are rolled back too.
                using (MySqlTransaction tran = connection.BeginTransaction())
                {
                    try
                    {
                        // Callers pass lazy Select sequences, so building each statement's
                        // parameters also happens inside the try. A failure there also rolls back.
                        // An empty sequence commits nothing and returns 0.
                        foreach (var command in commands)
                        {
                            using (MySqlCommand cmd = new MySqlCommand(command.Sql, connection, tran))
                            {
                                cmd.Parameters.AddRange(command.Parms);
                                cmd.ExecuteNonQuery();
                            }
                        }
                        tran.Commit();
                        return 0;
                    }
                    catch (Exception ex)
                    {
                        tran.Rollback();
                        strReturn = ex.Message;
                        return -1;
                    }
                }
            }
        }
        #endregion

        #region 按实体属性(即列名)拼写语句
        /// <summary>
        /// 实体类的属性名(即列名)，except 中的除外
        /// </summary>
        public static string[] Columns(Type modelType, params string[] except)
        {
            // Property names are compared case-sensitively against the exclusions.
            return modelType.GetProperties().Select(p => p.Name).Where(n => !except.Contains(n)).ToArray();
        }

        /// <summary>
        /// INSERT INTO table(a,b) VALUES(@a,@b)
        /// </summary>
        public static string InsertSql(string table, string[] columns)
        {
            // Placeholders are @ plus the column name, which is the same naming Parameters uses,
            // so the two match without mapping.
            return "INSERT INTO " + table + "(" + string.Join(",", columns) + ") VALUES(@" + string.Join(",@", columns) + ")";
        }

        /// <summary>
        /// UPDATE table SET a=@a,b=@b (条件由调用方接上)
        /// </summary>
        public static string UpdateSql(string table, string[] columns)
        {
            // No WHERE is added. Without one from the caller, the statement updates every row.
            return "UPDATE " + table + " SET " + string.Join(",", columns.Select(c => c + "=@" + c));
        }
        #endregion

        #region 通用方法(表名、条件由调用方给出，条件不带 WHERE，空串表示全部)
        /// <summary>
        /// 拼接条件
        /// </summary>
        public static string Where(string strWhere)
        {
            // Null or whitespace gives an empty string, which means the whole table. Otherwise the
            // result starts with a space so it can be appended directly.
            return string.IsNullOrWhiteSpace(strWhere) ? "" : " WHERE " + strWhere;
        }

        /// <summary>
        /// 执行增删改，成功返回0，失败返回-1并在 strReturn 中给出原因
        /// </summary>
        public static int Execute(out string strReturn, string SQLString, params MySqlParameter[] cmdParms)
        {
            strReturn = "";
            try
            {
                // The affected-row count is discarded, so an UPDATE or DELETE that matched no rows
                // still returns 0.
                ExecuteSql(SQLString, cmdParms);
                return 0;
            }
            catch (Exception ex)
            {
                // Any exception becomes -1 plus its message; nothing is rethrown.
                strReturn = ex.Message;
                return -1;
            }
        }

        /// <summary>
        /// 插入一条记录，返回新ID;失败返回-1并在 strReturn 中给出原因
        /// </summary>
        public static int Insert_GetID(out string strReturn, string SQLString, params MySqlParameter[] cmdParms)
        {
            strReturn = "";
            try
            {
                // Returns the new ID on success.
                return ExecuteInsert(SQLString, cmdParms);
            }
            catch (Exception ex)
            {
                strReturn = ex.Message;
                return -1;
            }
        }

        public static int Delete(string table, string condition, out string strReturn)
        {
            // A blank condition deletes every row of the table.
            return Execute(out strReturn, "DELETE FROM " + table + Where(condition));
        }

        public static bool Exists(string table, string key, object id)
        {
            // key is column text and id is a parameter. The result is true when COUNT is greater
            // than 0.
            return Convert.ToInt32(GetSingle("SELECT COUNT(1) FROM " + table + " WHERE " + key + "=@id", new MySqlParameter("@id", id))) > 0;
        }

        /// <summary>
        /// 查询 fields 列(默认全部)，orderby 非空时排序
        /// </summary>
        public static DataTable GetDataTable(string table, string strWhere, string fields = "*", string orderby = "")
        {
            // Example: ("d_Employee", "DepartmentID=2", "EmployeeName", "EmployeeID") gives SELECT
            // EmployeeName FROM d_Employee WHERE DepartmentID=2 ORDER BY EmployeeID.
            return Query("SELECT " + fields + " FROM " + table + Where(strWhere) + (string.IsNullOrWhiteSpace(orderby) ? "" : " ORDER BY " + orderby));
        }

        /// <summary>
        /// 取一个字段值(第一行);没有记录时返回 null
        /// </summary>
        public static object GetObject(string table, string filedName, string condition, string orderField = "")
        {
            string sql = "SELECT " + filedName + " FROM " + table + Where(condition);
            // Field expressions containing "(", such as MAX(Charge), are run without ORDER BY even
            // when orderField is given.
            if (!string.IsNullOrWhiteSpace(orderField) && !filedName.Contains("("))
            {
                sql += " ORDER BY " + orderField;
            }
            // LIMIT 1 is always added, so only the first row's value is read.
            return GetSingle(sql + " LIMIT 1");
        }

        /// <summary>
        /// 分页查询，pageIndex 从1开始
        /// </summary>
        public static DataTable PageSelect(string table, string key, int pageSize, int pageIndex, string strWhere, string fields = "*")
        {
            // The offset is (pageIndex - 1) * pageSize. Example: page 3 of size 20 skips 40 rows.
            // A pageIndex of 0 or below is treated as 1.
            return Query("SELECT " + fields + " FROM " + table + Where(strWhere) + " ORDER BY " + key + " LIMIT @size OFFSET @offset",
                new MySqlParameter("@size", pageSize), new MySqlParameter("@offset", Math.Max(pageIndex - 1, 0) * pageSize));
        }

        public static int SelectCount(string table, string strWhere)
        {
            // Returns the count of matching rows; a blank condition counts the whole table.
            return Convert.ToInt32(GetSingle("SELECT COUNT(1) FROM " + table + Where(strWhere)));
        }
        /// <summary>
        /// 按 orderField(空时按主键)顺序取当前记录的上一条/下一条的主键;没有时返回空串
        /// </summary>
        public static string GetPrevOrNextPrimaryKey(string table, string key, string id, string strWhere, string orderField, Enums.UpDownType type)
        {
            string order = string.IsNullOrWhiteSpace(orderField) ? key : orderField;
            bool prev = type == Enums.UpDownType.Prev;
            // Finds the nearest row strictly before or after the current row's order value. Prev
            // sorts DESC so the closest lower value comes first. Rows with the same order value
            // are skipped. An unknown id makes the subquery NULL, so nothing matches. The extra
            // filter is wrapped in parentheses so an OR inside it cannot escape the AND.
            object result = GetSingle("SELECT " + key + " FROM " + table + " WHERE " + order + (prev ? "<" : ">")
                + "(SELECT " + order + " FROM " + table + " WHERE " + key + "=@id)"
                + (string.IsNullOrWhiteSpace(strWhere) ? "" : " AND (" + strWhere + ")")
                + " ORDER BY " + order + (prev ? " DESC" : "") + " LIMIT 1", new MySqlParameter("@id", id));
            // No neighbour gives an empty string.
            return result == null ? "" : result.ToString();
        }

        /// <summary>
        /// 逗号分隔的值列表转为参数 @p0,@p1…,返回 IN ( ) 中的参数名列表
        /// </summary>
        public static string InList(string values, out MySqlParameter[] parms)
        {
            // Values are trimmed, so "3, 5" gives @p0="3" and @p1="5". An empty input yields a
            // single @p0 with an empty value, not an empty list.
            parms = values.Split(',').Select((v, i) => new MySqlParameter("@p" + i, v.Trim())).ToArray();
            return string.Join(",", parms.Select(p => p.ParameterName));
        }

        /// <summary>
        /// 由实体的每个公共属性生成参数 @属性名(null 为 DBNull)
        /// </summary>
        public static MySqlParameter[] Parameters(object model)
        {
            // Every public property becomes a parameter, including ones the SQL never references.
            // Null values are sent as DBNull.
            return model.GetType().GetProperties()
                .Select(p => new MySqlParameter("@" + p.Name, p.GetValue(model, null) ?? DBNull.Value)).ToArray();
        }

        /// <summary>
        /// DataTable 转实体列表：与列同名的属性取该列的值(NULL 保留默认值)
        /// </summary>
        public static List<T> ToList<T>(DataTable dt) where T : new()
        {
            // Only writable properties with a same-named column are filled. The list is worked out
            // once per table, not once per row.
            var properties = typeof(T).GetProperties().Where(p => p.CanWrite && dt.Columns.Contains(p.Name)).ToArray();
            return dt.Rows.Cast<DataRow>().Select(row =>
            {
                T model = new T();
                // NULL cells are skipped, so the property keeps whatever default the model's
                // constructor gives it.
                foreach (var p in properties.Where(p => row[p.Name] != DBNull.Value))
                {
                    // ChangeType converts the cell to the property's type, for example a long
                    // column into an int property.
                    p.SetValue(model, Convert.ChangeType(row[p.Name], p.PropertyType));
                }
                return model;
            }).ToList();
        }

        /// <summary>
        /// 查询第一行并按同名列填充实体;没有记录时返回 null
        /// </summary>
        public static T GetModel<T>(string SQLString, params MySqlParameter[] cmdParms) where T : class, new()
        {
            // Loads every row the SQL returns and keeps the first, so callers add LIMIT or key
            // conditions themselves.
            return ToList<T>(Query(SQLString, cmdParms)).FirstOrDefault();
        }
        #endregion
    }
}
