/*
 * Reads and writes call records in d_CallRecord through the shared DbHelperMySQL builders, and
 * keeps the three coded columns as integers in the table while the CallRecord model carries names.
 * Every write goes through Parameters: it starts from one parameter per public property, replaces
 * the direction, call-type and traffic-type values with codes, and adds @CarryPassword.
 * Single-record reads go through ToModel, which turns the codes back into names and maps
 * CarryPassword onto Password via a column alias. Methods that take a condition expect SQL text
 * without the WHERE keyword, and a blank condition covers the whole table. A few members work on
 * the d_OrkTape table instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySqlConnector;
using TELSALIA.BillCommon.BusinessLogic.Common;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.BillCommon.Models.DataModel;

namespace TELSALIA.BillCommon.DataAccess.MariaDB
{
    /// <summary>
    /// 数据访问类:d_CallRecord(通话记录)。呼叫方向、呼叫类型、话务类型在库中保存代码:
    /// CallDirection 0 来电、1 去电、2 内线;CallType 0 普通、1 转接、2 会议、3 未接;
    /// TelephoneTrafficType 为 Enums.TELEPHONETRAFFICTYPE_CHINESE 的数值(0 未知)。
    /// </summary>
    public class CallrecordService : ICallrecordService
    {
        private const string Table = "d_CallRecord";
        /// <summary>
        /// Insert and update column list: every CallRecord property except the five named, plus
        /// CarryPassword, so the Password property is stored under CarryPassword. The key
        /// CallRecordID is left out, so an insert leaves it to the database.
        /// </summary>
        private static readonly string[] Columns = DbHelperMySQL.Columns(typeof(CallRecord), "CallRecordID", "Duration", "Count", "Charge_1", "Password")
            .Concat(new[] { "CarryPassword" }).ToArray();
        /// <summary>
        /// Code and ToModel both use the array index as the stored code. Reordering these entries
        /// changes how existing rows decode.
        /// </summary>
        private static readonly string[] Directions = { "来电", "去电", "内线" };
        /// <summary>
        /// ToModel caps codes above 3 at the last entry, 未接.
        /// </summary>
        private static readonly string[] CallTypes = { "普通", "转接", "会议", "未接" };

        #region  成员方法
        public bool Exists(int CallRecordID)
        {
            // Counts rows with this key value; true when there is at least one.
            return DbHelperMySQL.Exists(Table, "CallRecordID", CallRecordID);
        }

        public int Add(CallRecord model, out string strReturn)
        {
            // Returns 0 on success, or -1 with the error message in strReturn.
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.InsertSql(Table, Columns), Parameters(model));
        }

        public int Update(CallRecord model, out string strReturn)
        {
            // @CallRecordID is among the parameters even though the key is not in Columns, because
            // Parameters emits one for every property.
            return DbHelperMySQL.Execute(out strReturn, DbHelperMySQL.UpdateSql(Table, Columns) + " WHERE CallRecordID=@CallRecordID", Parameters(model));
        }

        public int Update(Employee employee, string DepartmentName, out string strReturn)
        {
            // Copies the employee's current name and department onto every call record with that
            // EmployeeID. The department name comes from the caller, not from the Employee model.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_CallRecord SET EmployeeName=@EmployeeName,DepartmentID=@DepartmentID,DepartmentName=@DepartmentName WHERE EmployeeID=@EmployeeID",
                new MySqlParameter("@EmployeeName", employee.EmployeeName), new MySqlParameter("@DepartmentID", employee.DepartmentID),
                new MySqlParameter("@DepartmentName", DepartmentName), new MySqlParameter("@EmployeeID", employee.EmployeeID));
        }

        public int Delete(string condition, out string strReturn)
        {
            // A blank condition deletes every call record.
            return DbHelperMySQL.Delete(Table, condition, out strReturn);
        }

        public CallRecord GetModel(int CallRecordID)
        {
            // The alias lets ToList fill the Password property from the CarryPassword column,
            // since it matches properties to columns by name.
            return ToModel(DbHelperMySQL.GetModel<CallRecord>("SELECT *,CarryPassword AS Password FROM d_CallRecord WHERE CallRecordID=@id", new MySqlParameter("@id", CallRecordID)));
        }

        public CallRecord GetModel(string ExtensionNum, string CallNumber)
        {
            // Latest record for the extension, newest CallDate first, with ties broken by the
            // highest ID. A null or empty CallNumber becomes '', which makes the @num='' test
            // true, so any number matches.
            return ToModel(DbHelperMySQL.GetModel<CallRecord>("SELECT *,CarryPassword AS Password FROM d_CallRecord WHERE ExtensionNum=@ext AND (@num='' OR CallNumber=@num) ORDER BY CallDate DESC,CallRecordID DESC LIMIT 1",
                new MySqlParameter("@ext", ExtensionNum), new MySqlParameter("@num", CallNumber ?? "")));
        }

        public object GetObject(string filedName, string condition)
        {
            return DbHelperMySQL.GetObject(Table, filedName, condition);
        }

        public object GetObject(string filedName, string condition, string orderField)
        {
            // orderField is dropped when filedName contains "(", for example MAX(Charge).
            return DbHelperMySQL.GetObject(Table, filedName, condition, orderField);
        }

        public DataTable GetDataTable(string strWhere)
        {
            return DbHelperMySQL.GetDataTable(Table, strWhere);
        }

        public DataTable GetDataTable(string fields, string strWhere)
        {
            // Returns only the listed fields for the d_CallRecord rows matching strWhere.
            return DbHelperMySQL.GetDataTable("d_CallRecord", strWhere, fields);
        }

        public DataTable GetDataTable(string Table, string ShowField, string where, string orderby)
        {
            // Table here is the parameter, not the class constant, so this overload can query any
            // table.
            return DbHelperMySQL.GetDataTable(Table, where, ShowField, orderby);
        }

        public string GetMaxCallTime(string fields, string condition)
        {
            // Wraps the field in MAX over the matching rows. When nothing matches, MAX yields NULL
            // and Convert.ToString turns it into an empty string.
            return Convert.ToString(DbHelperMySQL.GetObject(Table, "MAX(" + fields + ")", condition));
        }

        public string GetMaxCharge(string fields, string condition)
        {
            // Runs the same SQL as GetMaxCallTime; only the field passed in differs.
            return Convert.ToString(DbHelperMySQL.GetObject(Table, "MAX(" + fields + ")", condition));
        }

        public int TruncateTableData(string sql, out string strReturn)
        {
            // Executes the given statement exactly as passed, with no parameters.
            return DbHelperMySQL.Execute(out strReturn, sql);
        }

        public DataTable GetDataTable_OrkTape(string condition)
        {
            return DbHelperMySQL.GetDataTable("d_OrkTape", condition);
        }

        public int Update_OrkTape(OrkTape model, out string strReturn)
        {
            // The placeholders rely on OrkTape property names matching them exactly (Direction,
            // Duration, ..., ID), because DbHelperMySQL.Parameters names each parameter @ plus the
            // property name.
            return DbHelperMySQL.Execute(out strReturn,
                "UPDATE d_OrkTape SET direction=@Direction,duration=@Duration,expiryTimestamp=@ExpiryTimestamp,filename=@Filename,localEntryPoint=@LocalEntryPoint,"
                + "localParty=@LocalParty,portName=@PortName,remoteParty=@RemoteParty,timestamp=@Timestamp,port_id=@Port_id,service_id=@Service_id WHERE id=@ID",
                DbHelperMySQL.Parameters(model));
        }

        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // PageIndex starts at 1, and rows are ordered by CallRecordID.
            return DbHelperMySQL.PageSelect(Table, "CallRecordID", PageSize, PageIndex, Where);
        }

        public int SelectCount(string Where)
        {
            return DbHelperMySQL.SelectCount(Table, Where);
        }

        public int UpdateContent(string Set, string Where)
        {
            // Set is raw SQL such as "Charge=0". The return value is the affected-row count, and
            // failures surface as exceptions instead of the -1 return used by the other writes.
            return DbHelperMySQL.ExecuteSql("UPDATE d_CallRecord SET " + Set + DbHelperMySQL.Where(Where));
        }
        #endregion  成员方法

        #region 代码转换
        /// <summary>
        /// 实体的参数，名称转为库中代码，话费密码写入 CarryPassword
        /// </summary>
        private static MySqlParameter[] Parameters(CallRecord model)
        {
            // Each Find below replaces the value of a parameter already built from the property of
            // the same name, so CallRecord must expose those properties.
            List<MySqlParameter> list = DbHelperMySQL.Parameters(model).ToList();
            // Example: "去电" becomes 1, "1" stays 1, and null or an unknown name becomes 0.
            list.Find(p => p.ParameterName == "@CallDirection").Value = Code(Directions, model.CallDirection);
            list.Find(p => p.ParameterName == "@CallType").Value = Code(CallTypes, model.CallType);
            list.Find(p => p.ParameterName == "@TelephoneTrafficType").Value = TrafficTypeCode(model.TelephoneTrafficType);
            // A null password is sent as DBNull so the column is stored as NULL.
            list.Add(new MySqlParameter("@CarryPassword", (object)model.Password ?? DBNull.Value));
            return list.ToArray();
        }

        /// <summary>
        /// 名称在列表中的下标即代码;已是代码时原样保存，空值为0
        /// </summary>
        private static int Code(string[] names, string value)
        {
            int code;
            // Numeric text is stored unchanged, even when out of range: "7" stays 7.
            if (int.TryParse(value, out code))
            {
                return code;
            }
            // IndexOf returns -1 for null or unknown names, and Math.Max turns that into 0.
            return Math.Max(Array.IndexOf(names, value), 0);
        }

        /// <summary>
        /// 话务类型名称(本地、市话、本地400/800……)或代码转为代码;未知为0
        /// </summary>
        private static int TrafficTypeCode(string value)
        {
            int code;
            Enums.TELEPHONETRAFFICTYPE_CHINESE type;
            if (string.IsNullOrEmpty(value))
            {
                // Null or empty becomes 0, the unknown code.
                return 0;
            }
            if (int.TryParse(value, out code))
            {
                return code;
            }
            // Tested before the exact-name parse, so any longer label that contains 本地400 still
            // maps to that member.
            if (value.Contains("本地400"))
            {
                return (int)Enums.TELEPHONETRAFFICTYPE_CHINESE.本地400;
            }
            // Any other text must exactly name an enum member; otherwise the code is 0.
            return Enum.TryParse(value, out type) ? (int)type : 0;
        }

        /// <summary>
        /// 代码转回名称(与 CallrecordManager.DataTableToList 一致)
        /// </summary>
        private static CallRecord ToModel(CallRecord model)
        {
            // A missing row passes through as null.
            if (model != null)
            {
                // The stored code must be numeric or int.Parse throws. Example: 2 gives 内线, while
                // 3 or more gives null.
                int direction = int.Parse(model.CallDirection);
                model.CallDirection = direction < Directions.Length ? Directions[direction] : null;
                // Math.Min caps the index, so any code above 3 (for example 7) reads back as 未接.
                model.CallType = CallTypes[Math.Min(int.Parse(model.CallType), 3)];
                // The stored traffic-type code is turned back into a name by CommMethod.
                model.TelephoneTrafficType = CommMethod.GetTelephoneTrafficType_String(model.TelephoneTrafficType);
            }
            return model;
        }
        #endregion
    }
}
