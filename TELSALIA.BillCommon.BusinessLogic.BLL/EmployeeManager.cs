/*
 * Business-logic layer for employee records that mostly passes each call straight to an
 * IEmployeeService data-access object and hands back its result and its out strReturn message. A
 * few methods do their own work before reaching the data layer. Adds turns a list of extension
 * numbers into new Employee objects, skipping extensions already in use. InsertModel creates any
 * missing departments named by '@'-separated paths before a bulk table insert. Sync walks a
 * directory search and adds or updates departments and employees. GetModelList reads rows through
 * the same data layer and feeds them to DataTableToList, and several methods load every employee
 * or department into memory first and match against those lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.Models.DataModel;
using System.DirectoryServices;
using TELSALIA.BillCommon.Models.CustomModel;
using NPinyin;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 业务逻辑类:Employee
    /// </summary>
    public class EmployeeManager
    {
        /// <summary>
        /// Data-access object created by name through the factory, and every database operation in
        /// this class goes through it. If the factory returns an object that does not implement
        /// IEmployeeService, the cast throws InvalidCastException when an EmployeeManager is
        /// constructed.
        /// </summary>
        private readonly IEmployeeService dal = (IEmployeeService)FactoryClass.CreateDataAccess("EmployeeService");
        public EmployeeManager()
        { }
        #region  BasicMethod

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="EmployeeID"></param>
        /// <returns></returns>
        public bool Exists(int EmployeeID)
        {
            // Existence check by primary key, answered entirely by the data layer.
            return dal.Exists(EmployeeID);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="EmployeeNumber"></param>
        /// <returns></returns>
        public bool ExistByNumber(string EmployeeNumber)
        {
            // Looks up by employee number rather than by ID; how the match is made is decided in
            // the data layer.
            return dal.ExistByNumber(EmployeeNumber);
        }

        /// <summary>
        /// 是否存在该记录
        /// </summary>
        /// <param name="CarryPassword"></param>
        /// <returns></returns>
        public bool ExistByPassWord(string CarryPassword)
        {
            // The data-layer method is spelled ExistByPassword, with a lower-case w, unlike this
            // wrapper.
            return dal.ExistByPassword(CarryPassword);
        }

        public bool ExistByExtensionNum(string ExtensionNum)
        {
            // Answers whether some employee already has this extension number; the matching rule
            // lives in the data layer.
            return dal.ExistByExtensionNum(ExtensionNum);
        }

        public bool ExistByExtensionList(string ExtensionList)
        {
            // Takes a single string rather than a list, and the data layer decides how to read it.
            return dal.ExistByExtensionList(ExtensionList);
        }

        /// <summary>
        /// 增加一条数据
        /// </summary>
        public int Add(Employee model, out string strReturn)
        {
            // An out parameter must be assigned before the method returns; the data-layer call
            // below assigns it again through its own out parameter.
            strReturn = string.Empty;
            return dal.Add(model, out strReturn);
        }

        /// <summary>
        /// Batch overload that sends the whole list to the data layer's Add_Sync in one call
        /// instead of inserting one model at a time.
        /// </summary>
        public int Add(List<Employee> Models, out string strReturn)
        {
            strReturn = string.Empty;
            return dal.Add_Sync(Models, out strReturn);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int UpdateOne(Employee model, out string strReturn)
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.UpdateOne(model, out strReturn);
        }

        /// <summary>
        /// Creates one Employee for each extension that no existing employee uses as ExtensionNum,
        /// and sends all of them to the data layer in a single Adds call. For example, if
        /// extensions 8001 and 8002 exist and extensionList holds 8002 and 8003, only 8003 is sent.
        /// The check compares only against employees loaded before the loop, so a value repeated
        /// inside extensionList produces two new employees.
        /// </summary>
        public int Adds(List<string> extensionList, int deptID, out string strReturn, string PBXNAME = "", string ExtensionType = "办公", string ISSIP = "", string strSType = "", bool isAuto = false, string QueueWeight = "3")
        {
            // An empty where string loads every employee, so the duplicate check runs in memory
            // against the full table; this list is read once and is not updated as new employees
            // are built.
            List<Employee> employees = this.GetModelList("");
            //实例化strReturn
            strReturn = string.Empty;

            List<Employee> newEmployees = new List<Employee>();
            foreach (string extension in extensionList)
            {
                // Find returns null when no loaded employee has this extension, which marks it as
                // new.
                if (employees == null || employees.Find(em => em.ExtensionNum == extension) == null)
                {
                    Employee employee = new Employee();
                    // Employee number, name, extension and both passwords all start out as the
                    // extension string itself.
                    employee.EmployeeNumber = extension;
                    employee.EmployeeName = extension;
                    employee.ExtensionNum = extension;
                    employee.DepartmentID = deptID;
                    employee.VoicemailPassWord = extension;
                    employee.EmployeePassWord = extension;
                    // The PBX name is stored in ReservedFile, and the extension type and queue
                    // weight come from the optional arguments.
                    employee.ReservedFile = PBXNAME;
                    employee.ExtensionType = ExtensionType;
                    employee.QueueWeight = QueueWeight;

                    // Recording settings are set only when ISSIP is non-empty; otherwise
                    // IsRecording, QueryType and RecordingType keep whatever defaults Employee
                    // gives them.
                    if (ISSIP != "")
                    {
                        employee.IsRecording = ISSIP;
                        // QueryType is 0 only for the exact string 查询全部录音 and 1 for any other
                        // value, including the empty default. RecordingType is 10 when isAuto is
                        // true and 11 otherwise.
                        employee.QueryType = strSType == "查询全部录音" ? 0 : 1;
                        employee.RecordingType = isAuto ? 10 : 11;//录音类型
                    }

                    newEmployees.Add(employee);
                }
            }

            //返回dal层函数返回受影响的行数
            return dal.Adds(newEmployees, out strReturn);
        }

        /// <summary>
        /// Overload for models the caller has already built. It does no extension check and does
        /// not pre-assign strReturn, leaving both to the data layer's Adds_BS.
        /// </summary>
        public int Adds(List<Employee> models, out string strReturn)
        {
            //返回dal层函数返回受影响的行数
            return dal.Adds_BS(models, out strReturn);
        }

        public int UpdatePBXNAME(string PBXNAME, string where, out string strReturn)
        {
            // The PBX name and the filter string are passed through unchanged; which rows match is
            // decided in the data layer.
            return dal.UpdatePBXNAME(PBXNAME, where, out strReturn);
        }

        /// <summary>
        /// 增加一条数据 返回ID
        /// </summary>
        public int Add_GetEmployeeID(Employee model, out string strReturn)
        {
            // strReturn is not pre-assigned here because the data layer's out parameter sets it.
            return dal.Add_GetEmployeeID(model, out strReturn);
        }

        /// <summary>
        /// 更新一条数据
        /// </summary>
        public int Update(Employee model, out string strReturn,string TeamNumber="")
        {
            //实例化strReturn
            strReturn = string.Empty;
            
            //返回dal层函数返回受影响的行数
            return dal.Update(model, out strReturn, TeamNumber);
        }

        /// <summary>
        /// 更新一条数据的首拼音
        /// </summary>
        public int UpdatePinYin(string pinYin,string QueueWeight, int EmployeeID, out string strReturn)
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.UpdatePinYin(pinYin,QueueWeight, EmployeeID, out strReturn);
        }

        /// <summary>
        /// 批量修改内容
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strWhere"></param>
        /// <param name="strReturn"></param>
        /// <returns></returns>
        public int Updates(Employee model, string strWhere, out string strReturn)
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.Updates(model, strWhere, out strReturn);
        }

        /// <summary>
        /// 批量更新线路
        /// </summary>
        /// <param name="Models"></param>
        /// <param name="strReturn"></param>
        /// <returns></returns>
        public int Update_Sync(List<Employee> Models, out string strReturn)
        {
            strReturn = string.Empty;
            // Whole-list update handed to the data layer's Update_Sync in one call.
            return dal.Update_Sync(Models, out strReturn);
        }

        /// <summary>
        /// 批量更新线路
        /// </summary>
        /// <param name="Models"></param>
        /// <param name="strReturn"></param>
        /// <returns></returns>
        public int Update_Aisle(List<Employee> Models, out string strReturn)
        {
            strReturn = string.Empty;
            // Whole-list update handed to the data layer's Update_Aisle in one call.
            return dal.Update_Aisle(Models, out strReturn);
        }

        /// <summary>
        /// 更新分机
        /// </summary>
        public int UpdateExtensionNum(string ExtensionNum, int ISHandleCDR, string ExtensionGrade, string strWhere, out string strReturn, string strSType = "", bool isAuto = false, string QueueWeight = "")
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.UpdateExtensionNum(ExtensionNum, ISHandleCDR, ExtensionGrade, strWhere, out strReturn,strSType, isAuto,QueueWeight);
        }

        /// <summary>
        /// Overload without ExtensionNum or the recording options. It goes to a separate data-layer
        /// overload that takes only the CDR flag, grade and filter.
        /// </summary>
        public int UpdateExtensionNum(int ISHandleCDR, string ExtensionGrade, string strWhere, out string strReturn)
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.UpdateExtensionNum(ISHandleCDR, ExtensionGrade, strWhere, out strReturn);
        }

        /// <summary>
        /// 只更新分机
        /// </summary>
        public int UpdateExtensionNum(string ExtensionNum, string strWhere, out string strReturn)
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.UpdateExtensionNum(ExtensionNum, strWhere, out strReturn);
        }

        /// <summary>
        /// 批量更新员工归属部门
        /// </summary>
        public int UpdateDepartmentID(int DepartmentID, string strWhere, out string strReturn)
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.UpdateDepartmentID(DepartmentID, strWhere, out strReturn);
        }

        /// <summary>
        /// 只更新分机前缀
        /// </summary>
        public int UpdateExtensionNum_NEW(string ExtensionGrade, string ExtensionNum, string FTRZ, string FTTF, bool isManual, int ISHandleCDR, out string strReturn)
        {
            // 实例化strReturn
            strReturn = string.Empty;
            // All arguments reach the data layer unchanged; isManual, FTRZ and FTTF are
            // interpreted there.
            return dal.UpdateExtensionNum_NEW(ExtensionGrade, ExtensionNum, FTRZ, FTTF, isManual, ISHandleCDR, out strReturn);
        }

        /// <summary>
        /// 更新一条数据从上至下修改走折拍
        /// </summary>
        public int Update_NEWS(Employee model, out string strReturn)
        {
            // 实例化strReturn
            strReturn = string.Empty;

            // 返回dal层函数返回受影响的行数
            return dal.Update_NEWS(model, out strReturn);
        }

        /// <summary>
        /// 插入数据
        /// </summary>
        /// <param name="dtEmployee"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="rowResult"></param>
        /// <returns></returns>
        public bool InsertModel(DataTable dtEmployee, out string ErrorMessage, out Dictionary<DataRow, Dictionary<string, string>> rowResult)
        {
            // Makes sure every department path named in the rows exists before the bulk insert.
            // dicDepartment maps DepartmentID to a full path of names joined by '@', for example
            // Sales@North. It is built from the stored department tree, grows as departments are
            // created, and is then handed to the data layer together with the table.
            DepartmentManager depMana = new DepartmentManager();
            Dictionary<int, string> dicDepartment = new Dictionary<int, string>();
            //得到全部所有部门
            List<Department> Departments = depMana.GetModelList("");
            //构建部门字典
            this.GetdicDepartment(Departments, dicDepartment, 0);

            // ParentDepName holds the part of the current row's path built so far and is reset at
            // the start of each row, while subName is that path extended by the current segment.
            string ParentDepName = "";
            string subName = "";
            string strReturn = "";
            foreach (DataRow row in dtEmployee.Rows)
            {
                //部门名称
                ParentDepName = "";

                // The path is trimmed as a whole but its segments are not. An empty value yields
                // one empty segment after Split, so a department with an empty name is looked up
                // and, if absent, created.
                string departmentPath = row["部门名称"].ToString().Trim();

                //根节点ID
                int ParentDepId = this.GetDepartmentID(dicDepartment, departmentPath);
                // When the full path is unknown, its segments are walked from the root and each
                // missing level is created under the one before. For example, A@B@C checks A, then
                // A@B, then A@B@C, and creates only the levels that are absent.
                if (ParentDepId == 0)
                {
                    foreach (string sub in departmentPath.Split('@'))
                    {
                        subName = "";

                        if (ParentDepName == "")
                        { subName = sub; } else { subName = ParentDepName + "@" + sub; }

                        ParentDepId = this.GetDepartmentID(dicDepartment, subName);
                        if (ParentDepId == 0)
                        {
                            Department newDepartment = new Department();
                            newDepartment.DepartmentName = sub;
                            newDepartment.MonthChargeLimit = 0M;
                            newDepartment.OperationWarning = 0;
                            newDepartment.PercentWarning = 0;
                            newDepartment.LimitPercent = 0M;
                            newDepartment.MonthBalance = 0M;
                            newDepartment.MonthChargeUse = 0M;
                            // For the first segment ParentDepName is empty, so this looks up the
                            // empty path, which gives 0 (a root parent) unless some stored
                            // department's path is itself empty.
                            newDepartment.ParentDepartmentID = GetDepartmentID(dicDepartment, ParentDepName);
                            // New departments start with zero limits and balances. If Add_GetID
                            // returns 0 or less, the path is not recorded, so deeper segments look
                            // up a parent path that is not in the dictionary and are created with
                            // parent 0.
                            ParentDepId = depMana.Add_GetID(newDepartment, out strReturn);
                            // Recording the new ID under its full path lets later rows with the
                            // same path find it instead of creating it again.
                            if (ParentDepId > 0 && !dicDepartment.ContainsKey(ParentDepId))
                            { dicDepartment.Add(ParentDepId, subName); }
                        }

                        ParentDepName = subName;
                    }
                }
            }

            //插入数据，保证部门存在
            return dal.InsertModel(dtEmployee, out ErrorMessage, out rowResult, dicDepartment);
        }

        /// <summary>
        /// 获取字典表
        /// </summary>
        /// <param name="Departments"></param>
        /// <param name="dicDepartment"></param>
        /// <param name="DepartmentID"></param>
        private void GetdicDepartment(List<Department> Departments, Dictionary<int, string> dicDepartment, int DepartmentID)
        {
            // Depth-first walk that starts from the departments whose parent is DepartmentID (0
            // for roots). Each department gets its parent's path plus '@' plus its own name. A
            // parent is added before its children are visited, so its path is present when a child
            // is reached. Departments whose chain of parents never reaches 0 are not visited and
            // get no entry.
            List<Department> children = Departments.FindAll(d => d.ParentDepartmentID == DepartmentID);
            foreach (Department dep in children)
            {
                if (!dicDepartment.ContainsKey(dep.DepartmentID))
                {
                    string path = "";
                    // A child of a recorded parent gets the joined path, and any other department
                    // gets its bare name. For example, root Sales gives Sales and its child North
                    // gives Sales@North.
                    if (dicDepartment.ContainsKey(dep.ParentDepartmentID))
                    {
                        path = dicDepartment[dep.ParentDepartmentID] + "@" + dep.DepartmentName;
                    }
                    else
                    { path = dep.DepartmentName; }
                    // The ContainsKey check above means that if a department is reached a second
                    // time, it keeps the path it was first given.
                    dicDepartment.Add(dep.DepartmentID, path);
                }
                GetdicDepartment(Departments, dicDepartment, dep.DepartmentID);
            }
        }

        /// <summary>
        /// 获取部门ID
        /// </summary>
        /// <param name="dicDepartment"></param>
        /// <param name="names"></param>
        /// <returns></returns>
        private int GetDepartmentID(Dictionary<int, string> dicDepartment, string names)
        {
            // Linear scan that returns an ID whose path equals names exactly, case-sensitive and
            // with no trimming, or 0 when none does. 0 therefore means both 'not found' and 'root
            // parent'. If two IDs share a path, which one is returned depends on the dictionary's
            // enumeration order.
            foreach (int ID in dicDepartment.Keys)
            {
                if (dicDepartment[ID] == names)
                {
                    return ID;
                }
            }
            return 0;
        }

        /// <summary>
        /// 批量删除某个部门下的人员
        /// </summary>
        public int Delete(string condition, out string strReturn)
        {
            //实例化strReturn
            strReturn = string.Empty;

            //返回dal层函数返回受影响的行数
            return dal.Delete(condition, out strReturn);
        }

        /// <summary>
        /// 得到一个对象实体
        /// </summary>
        public Employee GetModel(int EmployeeID)
        {
            // Single-record fetch by primary key; what comes back for an unknown ID is decided by
            // the data layer.
            return dal.GetModel(EmployeeID);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetDataTable(string strWhere)
        {
            // Returns the raw table for the filter; GetModelList runs this same query and converts
            // the result.
            return dal.GetDataTable(strWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public DataTable GetDataTable_NEW(string strWhere)
        {
            // Separate data-layer query; its columns may differ from GetDataTable, so
            // DataTableToList is not applied to it here.
            return dal.GetDataTable_NEW(strWhere);
        }

        /// <summary>
        /// 获得数据列表
        /// </summary>
        public List<Employee> GetModelList(string strWhere)
        {
            // An empty strWhere loads every employee, which is how Adds and Sync take their
            // in-memory snapshot.
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList(dt);
        }
        /// <summary>
        /// 将数据表转换为实体列表
        /// </summary>
        public List<Employee> DataTableToList(DataTable dt)
        {
            // Always returns a list and never null; a null table or one with no rows gives an
            // empty list.
            List<Employee> modelList = new List<Employee>();
            if (dt != null)
            {
                int rowsCount = dt.Rows.Count;
                if (rowsCount > 0)
                {
                    #region         
                    Employee model;
                    for (int n = 0; n < rowsCount; n++)
                    {
                        model = new Employee();
                        // Numeric and date columns are parsed only when their text is non-empty,
                        // so DBNull, whose ToString is empty, leaves the model's default. Text
                        // that is present but not a valid number or date makes Parse throw
                        // FormatException, and DateTime.Parse reads dates using the current
                        // culture.
                        if (dt.Rows[n]["EmployeeID"].ToString() != "")
                        {
                            model.EmployeeID = int.Parse(dt.Rows[n]["EmployeeID"].ToString());
                        }
                        if (dt.Rows[n]["MonthLimitPercent"].ToString() != "")
                        {
                            model.MonthLimitPercent = decimal.Parse(dt.Rows[n]["MonthLimitPercent"].ToString());
                        }
                        if (dt.Rows[n]["SingleChargeLimit"].ToString() != "")
                        {
                            model.SingleChargeLimit = decimal.Parse(dt.Rows[n]["SingleChargeLimit"].ToString());
                        }
                        if (dt.Rows[n]["MonthBalance"].ToString() != "")
                        {
                            model.MonthBalance = decimal.Parse(dt.Rows[n]["MonthBalance"].ToString());
                        }
                        if (dt.Rows[n]["SingleCallOutHour"].ToString() != "")
                        {
                            model.SingleCallOutHour = DateTime.Parse(dt.Rows[n]["SingleCallOutHour"].ToString());
                        }
                        if (dt.Rows[n]["SingleCallInHour"].ToString() != "")
                        {
                            model.SingleCallInHour = DateTime.Parse(dt.Rows[n]["SingleCallInHour"].ToString());
                        }
                        if (dt.Rows[n]["MonthPercentWarning"].ToString() != "")
                        {
                            model.MonthPercentWarning = int.Parse(dt.Rows[n]["MonthPercentWarning"].ToString());
                        }
                        if (dt.Rows[n]["MonthLimitWarning"].ToString() != "")
                        {
                            model.MonthLimitWarning = int.Parse(dt.Rows[n]["MonthLimitWarning"].ToString());
                        }
                        if (dt.Rows[n]["SingleLimitWarning"].ToString() != "")
                        {
                            model.SingleLimitWarning = int.Parse(dt.Rows[n]["SingleLimitWarning"].ToString());
                        }
                        if (dt.Rows[n]["CallOutHourWarning"].ToString() != "")
                        {
                            model.CallOutHourWarning = int.Parse(dt.Rows[n]["CallOutHourWarning"].ToString());
                        }
                        if (dt.Rows[n]["CallInHourWarning"].ToString() != "")
                        {
                            model.CallInHourWarning = int.Parse(dt.Rows[n]["CallInHourWarning"].ToString());
                        }
                        if (dt.Rows[n]["DepartmentID"].ToString() != "")
                        {
                            model.DepartmentID = int.Parse(dt.Rows[n]["DepartmentID"].ToString());
                        }
                        if (dt.Rows[n]["MonthChargeUse"].ToString() != "")
                        {
                            model.MonthChargeUse = decimal.Parse(dt.Rows[n]["MonthChargeUse"].ToString());
                        }

                        // Plain string columns are copied without a check, so DBNull becomes an
                        // empty string.
                        model.ExtensionNum = dt.Rows[n]["ExtensionNum"].ToString();
                        model.EmployeeNumber = dt.Rows[n]["EmployeeNumber"].ToString();
                        model.EmployeeName = dt.Rows[n]["EmployeeName"].ToString();
                        if (dt.Rows[n]["Sex"].ToString() != "")
                        {
                            model.Sex = int.Parse(dt.Rows[n]["Sex"].ToString());
                        }
                        model.Email = dt.Rows[n]["Email"].ToString();
                        model.CarryPassword = dt.Rows[n]["CarryPassword"].ToString();
                        if (dt.Rows[n]["MonthChargeLimit"].ToString() != "")
                        {
                            model.MonthChargeLimit = decimal.Parse(dt.Rows[n]["MonthChargeLimit"].ToString());
                        }
                        // A database NULL arrives as DBNull rather than null, so it is the
                        // empty-string test that skips it.
                        if (dt.Rows[n]["ISHandleCDR"] != null && dt.Rows[n]["ISHandleCDR"].ToString() != "")
                        {
                            model.ISHandleCDR = int.Parse(dt.Rows[n]["ISHandleCDR"].ToString());
                        }
                        if (dt.Rows[n]["ISDowngrade"] != null && dt.Rows[n]["ISDowngrade"].ToString() != "")
                        {
                            model.ISDowngrade = int.Parse(dt.Rows[n]["ISDowngrade"].ToString());
                        }
                        if (dt.Rows[n]["ExtensionGrade"] != null && dt.Rows[n]["ExtensionGrade"].ToString() != "")
                        {
                            model.ExtensionGrade = dt.Rows[n]["ExtensionGrade"].ToString();
                        }
                        if (dt.Rows[n]["ExtensionAisle"] != null && dt.Rows[n]["ExtensionAisle"].ToString() != "")
                        {
                            model.ExtensionAisle = dt.Rows[n]["ExtensionAisle"].ToString();
                        }
                        if (dt.Rows[n]["RoomState"] != null && dt.Rows[n]["RoomState"].ToString() != "")
                        {
                            model.RoomState = dt.Rows[n]["RoomState"].ToString();
                        }
                        if (dt.Rows[n]["CheckInDate"] != null && dt.Rows[n]["CheckInDate"].ToString() != "")
                        {
                            model.CheckInDate = DateTime.Parse(dt.Rows[n]["CheckInDate"].ToString());
                        }
                        if (dt.Rows[n]["Charge"] != null && dt.Rows[n]["Charge"].ToString() != "")
                        {
                            model.Charge = decimal.Parse(dt.Rows[n]["Charge"].ToString());
                        }
                        if (dt.Rows[n]["CheckOutDate"] != null && dt.Rows[n]["CheckOutDate"].ToString() != "")
                        {
                            model.CheckOutDate = DateTime.Parse(dt.Rows[n]["CheckOutDate"].ToString());
                        }
                        if (dt.Rows[n]["WakeDate"] != null && dt.Rows[n]["WakeDate"].ToString() != "")
                        {
                            model.WakeDate = DateTime.Parse(dt.Rows[n]["WakeDate"].ToString());
                        }
                        if (dt.Rows[n]["ReservedFile"] != null && dt.Rows[n]["ReservedFile"].ToString() != "")
                        {
                            model.ReservedFile = dt.Rows[n]["ReservedFile"].ToString();
                        }
                        if (dt.Rows[n]["PaymentMode"] != null && dt.Rows[n]["PaymentMode"].ToString() != "")
                        {
                            model.PaymentMode = int.Parse(dt.Rows[n]["PaymentMode"].ToString());
                        }
                        if (dt.Rows[n]["MonthlyRent"] != null && dt.Rows[n]["MonthlyRent"].ToString() != "")
                        {
                            model.MonthlyRent = decimal.Parse(dt.Rows[n]["MonthlyRent"].ToString());
                        }
                        if (dt.Rows[n]["LOCALHour"] != null && dt.Rows[n]["LOCALHour"].ToString() != "")
                        {
                            model.LOCALHour = int.Parse(dt.Rows[n]["LOCALHour"].ToString());
                        }
                        if (dt.Rows[n]["INTERNALHour"] != null && dt.Rows[n]["INTERNALHour"].ToString() != "")
                        {
                            model.INTERNALHour = int.Parse(dt.Rows[n]["INTERNALHour"].ToString());
                        }
                        if (dt.Rows[n]["INTERNATIONALHour"] != null && dt.Rows[n]["INTERNATIONALHour"].ToString() != "")
                        {
                            model.INTERNATIONALHour = int.Parse(dt.Rows[n]["INTERNATIONALHour"].ToString());
                        }
                        if (dt.Rows[n]["BalanceWarning"] != null && dt.Rows[n]["BalanceWarning"].ToString() != "")
                        {
                            model.BalanceWarning = decimal.Parse(dt.Rows[n]["BalanceWarning"].ToString());
                        }
                        // Passwords are copied even when empty, so a NULL password becomes an
                        // empty string.
                        if (dt.Rows[n]["VoicemailPassWord"] != null)
                        {
                            model.VoicemailPassWord = dt.Rows[n]["VoicemailPassWord"].ToString();
                        }
                        if (dt.Rows[n]["EmployeePassWord"] != null)
                        {
                            model.EmployeePassWord = dt.Rows[n]["EmployeePassWord"].ToString();
                        }

                        // 是否显示英文界面
                        if (dt.Columns.Contains("LanguageType")
                          && dt.Rows[n]["LanguageType"] != null)
                        {
                            model.LanguageType = dt.Rows[n]["LanguageType"].ToString();
                        }

                        // These columns are optional: Columns.Contains skips them when the query
                        // did not return them. Every column read above without that check must
                        // exist, or the DataRow indexer throws ArgumentException.
                        if (dt.Columns.Contains("ExtensionType")
                            && dt.Rows[n]["ExtensionType"] != null)
                        {
                            model.ExtensionType = dt.Rows[n]["ExtensionType"].ToString();
                        }

                        if (dt.Columns.Contains("TeamNumber")
                            && dt.Rows[n]["TeamNumber"] != null)
                        {
                            model.TeamNumber = dt.Rows[n]["TeamNumber"].ToString();
                        }


                        if (dt.Columns.Contains("CallNumber")
                             && dt.Rows[n]["CallNumber"] != null)
                        {
                            model.CallNumber = dt.Rows[n]["CallNumber"].ToString();
                        }

                        if (dt.Columns.Contains("IsRecording")
                             && dt.Rows[n]["IsRecording"] != null)
                        {
                            model.IsRecording = dt.Rows[n]["IsRecording"].ToString();
                        }
                       

                        if (dt.Columns.Contains("QueryType")
                             && dt.Rows[n]["QueryType"] != null && dt.Rows[n]["QueryType"].ToString()!="")
                        {
                            // After the empty-string check, Convert.ToInt32 on the text parses it
                            // just as int.Parse would.
                            model.QueryType = Convert.ToInt32(dt.Rows[n]["QueryType"].ToString());
                        }

                        if (dt.Columns.Contains("RecordingType")
                             && dt.Rows[n]["RecordingType"] != null && dt.Rows[n]["RecordingType"].ToString() != "")
                        {
                            model.RecordingType = Convert.ToInt32(dt.Rows[n]["RecordingType"].ToString());
                        }

                        if (dt.Columns.Contains("QueueWeight")
                             && dt.Rows[n]["QueueWeight"] != null && dt.Rows[n]["QueueWeight"].ToString() != "")
                        {
                            model.QueueWeight = dt.Rows[n]["QueueWeight"].ToString();
                        }

                        // MessageCharge has no Columns.Contains guard, so any table passed in must
                        // include it.
                        if (dt.Rows[n]["MessageCharge"] != null && dt.Rows[n]["MessageCharge"].ToString() != "")
                        {
                            model.MessageCharge = decimal.Parse(dt.Rows[n]["MessageCharge"].ToString());
                        }


                        modelList.Add(model);
                    }
                    #endregion
                }
            }
            return modelList;
        }
        #region 查找满足条件的上一条、下一条EmployeeID
        /// <summary>
        /// 查找满足条件的上一条是EmployeeID
        /// </summary>
        /// <param name="EmployeeID"></param>
        /// <param name="strWhere"></param>
        /// <param name="orderField"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetPrevDataDepartmentID(string EmployeeID, string strWhere, string orderField, Enums.UpDownType type)
        {
            // Always asks the data layer for the PREV key in d_Employee, keyed by EmployeeID,
            // filtered by strWhere and ordered by orderField.
            return dal.GetPrevOrNextPrimaryKey("d_Employee", "EmployeeID", EmployeeID, strWhere, orderField, Enums.UpDownType.PREV);
        }

        /// <summary>
        /// 查找满足条件的下一条是EmployeeID
        /// </summary>
        /// <param name="EmployeeID"></param>
        /// <param name="strWhere"></param>
        /// <param name="orderField"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public string GetNextDataDepartmentID(string EmployeeID, string strWhere, string orderField, Enums.UpDownType type)
        {
            // Always asks for the NEXT key, with the same table, key column and ordering as the
            // previous-record lookup.
            return dal.GetPrevOrNextPrimaryKey("d_Employee", "EmployeeID", EmployeeID, strWhere, orderField, Enums.UpDownType.NEXT);
        }
        #endregion
        /// <summary>
        /// 获得最大的EmployeeID
        /// </summary>
        public string GetMaxId(string telephoneAreaId, string orderField)
        {
            // The aggregate runs with an empty where string, so it covers all employees. A null
            // result becomes an empty string, and any other object, DBNull included, is turned
            // into text with ToString.
            object id = dal.GetObject("MAX(EmployeeID)", "", orderField);
            if (id == null)
            {
                return string.Empty;
            }
            else
            {
                return id.ToString();
            }
        }

        /// <summary>
        /// 获得最小的EmployeeID
        /// </summary>
        public string GetMinId(string telephoneAreaId, string orderField)
        {
            // Same pattern as GetMaxId with MIN: a null result gives an empty string and anything
            // else gives its ToString text.
            object id = dal.GetObject("MIN(EmployeeID)", "", orderField);
            if (id == null)
            {
                return string.Empty;
            }
            else
            {
                return id.ToString();
            }
        }

        #region 同步用户
        /// <summary>
        /// 同步用户
        /// </summary>
        /// <param name="de"></param>
        /// <param name="strReturn"></param>
        /// <returns></returns>
        public bool Sync(DirectoryEntry de, out string strReturn)
        {
            // Adds or updates departments and employees from every entry found under de, one entry
            // at a time. It stops with false at the first employee insert or update whose result
            // is not 0.
            AppConfigManager appManager = new AppConfigManager();
            DepartmentManager depManager = new DepartmentManager();
            string fieldSetting = appManager.GetModel("ADFieldParameter");
            string[] fieldNames;
            // The ADFieldParameter setting is a comma-separated list of directory attribute names,
            // with built-in defaults when it is empty. Positions 0, 1, 3 and 4 are read as
            // employee number, name, telephone and mail, and position 2 is not read. A list with
            // fewer than five entries makes the indexing below throw inside its try block.
            if (!string.IsNullOrEmpty(fieldSetting)) { fieldNames = fieldSetting.Split(','); } else { fieldNames = new string[] { "employeenumber", "name", "ou", "telephonenumber", "mail" }; }

            strReturn = "";
            DirectorySearcher searcher = new DirectorySearcher(de);
            // All results are fetched before the loop. Both results and searcher are disposed on
            // every return path below.
            SearchResultCollection results = searcher.FindAll();
            searcher.SearchScope = SearchScope.Subtree;

            string employeenumber = "";//唯一编号
            string name = "";//中文名字账号
            string email = ""; //英文名字账号，邮箱
            string displayname = ""; //显示名字
            string telephonenumber = "";//电话
            string departmentname = "";
            Department dep;
            //获取所有的部门
            List<Department> Departments = depManager.GetModelList("");
            Department departmentModel;//部门
            Employee employeeModel = null; //人款
            // Existing departments and employees are loaded once and matched in memory. Newly
            // created departments are appended to Departments so later entries reuse them, but new
            // employees are not appended to Employees.
            List<Employee> Employees = this.GetModelList("");//数据库的所有员工，
            int DepID = 0;





            //保存的部门
            List<Department> addedDepartments = new List<Department>();
            //保存的插入人员
            List<Employee> addedEmployees = new List<Employee>();
            //保存的更新人员
            List<Employee> updatedEmployees = new List<Employee>();



            foreach (SearchResult result in results)
            {
                if (result != null)
                {
                    //判断节点是否为容器
                    string distinguishedName = "";
                    // Any failure reading distinguishedName is swallowed and leaves an empty
                    // string, so the next check skips that entry.
                    try { distinguishedName = result.GetDirectoryEntry().Properties["distinguishedName"].Value == null ? string.Empty : result.GetDirectoryEntry().Properties["distinguishedName"].Value.ToString(); }
                    catch { }
                    // Only entries whose distinguished name contains the text OU are processed.
                    if (distinguishedName.IndexOf("OU") != -1)
                    {
                        dep = new Department();
                        //获取节点可辨名，查找位置来判断是否为容器
                        if (distinguishedName.Contains(","))
                        {
                            // The department is the first comma-separated part containing both '='
                            // and OU, with OU= removed; for example CN=user,OU=Sales,DC=corp gives
                            // Sales. If no part matches, departmentname keeps the value from the
                            // previous entry.
                            foreach (string part in distinguishedName.Split(','))
                            {
                                if (part.Contains("=") && part.Contains("OU"))
                                {
                                    departmentname = part.Replace("OU=", "");
                                    break;
                                }
                            }
                        }

                        //获取各个字段
                        try
                        {
                            // If any attribute read throws, only employeenumber and
                            // telephonenumber are cleared in the catch; name, email and
                            // displayname keep whatever they held before, which may come from the
                            // previous entry.
                            employeenumber = result.GetDirectoryEntry().Properties[fieldNames[0]].Value == null ? string.Empty : result.GetDirectoryEntry().Properties[fieldNames[0]].Value.ToString();
                            name = result.GetDirectoryEntry().Properties[fieldNames[1]].Value == null ? string.Empty : result.GetDirectoryEntry().Properties[fieldNames[1]].Value.ToString();
                            email = result.GetDirectoryEntry().Properties[fieldNames[4]].Value == null ? string.Empty : result.GetDirectoryEntry().Properties[fieldNames[4]].Value.ToString();
                            displayname = result.GetDirectoryEntry().Properties["displayName"].Value == null ? string.Empty : result.GetDirectoryEntry().Properties["displayName"].Value.ToString();
                            telephonenumber = result.GetDirectoryEntry().Properties[fieldNames[3]].Value == null ? string.Empty : result.GetDirectoryEntry().Properties[fieldNames[3]].Value.ToString();
                        }
                        catch
                        {
                            employeenumber = "";
                            telephonenumber = "";
                        }
                        //名字为空，则用显示的名字
                        if (string.IsNullOrEmpty(name) || name.Trim() == "") { name = displayname; }
                        //唯一编号为空，则用电话分机为编号
                        if (string.IsNullOrEmpty(employeenumber) || employeenumber.Trim() == "") { employeenumber = telephonenumber; }

                        //从数据库搜索此部门，若不存在则添加一个新的部门
                        departmentModel = Departments.Find(d => d.DepartmentName == departmentname);
                        // Departments are matched by name alone, not by path, so equal names in
                        // different branches map to the same department. A new one is created with
                        // zero limits and without setting ParentDepartmentID.
                        if (departmentModel == null)
                        {
                            dep.DepartmentName = departmentname;
                            dep.MonthChargeLimit = 0M;
                            dep.OperationWarning = 0;
                            dep.PercentWarning = 0;
                            dep.LimitPercent = 0M;
                            dep.MonthBalance = 0M;
                            dep.MonthChargeUse = 0M;
                            DepID = depManager.Add_GetID(dep, out strReturn);
                            dep.DepartmentID = DepID;
                            // Only a positive ID is cached in Departments. On failure DepID stays
                            // at 0 or below, so the employee step is skipped for this entry.
                            if (DepID > 0)
                            { Departments.Add(dep); }
                            addedDepartments.Add(dep);
                        }
                        else { DepID = departmentModel.DepartmentID; }

                        //添加或者更新此部门下的人员
                        if (DepID > 0 && employeenumber.Trim().Length > 0)
                        {
                            //从数据库搜索此员工，若不存在则添加一个新的员工,部门ID不变
                            employeeModel = Employees.Find(e => e.EmployeeNumber == employeenumber);
                            //添加
                            if (employeeModel == null)
                            {
                                // New employees get zero limits, balances and warning flags, and
                                // 1900-1-1 00:00:00 for both hour fields.
                                employeeModel = new Employee();
                                employeeModel.EmployeeNumber = employeenumber;
                                employeeModel.DepartmentID = DepID;
                                employeeModel.ExtensionNum = telephonenumber;
                                employeeModel.EmployeeName = name;
                                employeeModel.Email = email;
                                employeeModel.Sex = 0;
                                employeeModel.MonthChargeLimit = 0M;
                                employeeModel.MonthLimitPercent = 0M;
                                employeeModel.SingleChargeLimit = 0M;
                                employeeModel.MonthBalance = 0M;
                                employeeModel.SingleCallOutHour = Convert.ToDateTime("1900-1-1 00:00:00");
                                employeeModel.SingleCallInHour = Convert.ToDateTime("1900-1-1 00:00:00");
                                employeeModel.MonthPercentWarning = 0;
                                employeeModel.MonthLimitWarning = 0;
                                employeeModel.SingleLimitWarning = 0;
                                employeeModel.CallOutHourWarning = 0;
                                employeeModel.CallInHourWarning = 0;
                                employeeModel.MonthChargeUse = 0M;
                                employeeModel.ISHandleCDR = 0;
                                employeeModel.ISDowngrade = 0;
                                employeeModel.MessageCharge = 0M;
                                addedEmployees.Add(employeeModel);
                                // A result of 0 from Add counts as success and moves on to the
                                // next entry. Any other value disposes the search objects and
                                // returns false with the data layer's message, and inserts made
                                // for earlier entries stay in place.
                                if (this.Add(employeeModel, out strReturn) == 0) { continue; }//添加成功后执行下一条记录的插入，否则插入失败结束插入
                                else { results.Dispose(); searcher.Dispose(); return false; }//添加失败则直接返回错误
                            }//更新
                            else
                            {
                                // An existing employee, matched by employee number, has its
                                // extension, name and email overwritten with the directory values
                                // and is moved to the department found here.
                                employeeModel.EmployeeNumber = employeenumber;
                                employeeModel.DepartmentID = DepID;
                                employeeModel.ExtensionNum = telephonenumber;
                                employeeModel.EmployeeName = name;
                                employeeModel.Email = email;
                                updatedEmployees.Add(employeeModel);
                                // For updates, too, only 0 counts as success, and any other result
                                // stops the whole sync.
                                if (this.Update(employeeModel, out strReturn, "") != 0) { results.Dispose(); searcher.Dispose(); return false; }
                            }
                        }

                    }
                }
            }
            results.Dispose();
            searcher.Dispose();
            // true means every processed entry was added or updated. strReturn then holds the
            // message from the last call that set it, or an empty string if none ran.
            return true;
        }
        #endregion


        /// <summary>
        /// 更新一条数据从上至下修改走折拍
        /// </summary>
        public int Update_Wineshop(Employee model, out string strReturn)
        {
            // 返回dal层函数返回受影响的行数
            return dal.Update_Wineshop(model, out strReturn);
        }

        // 分页3参
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // Paging and filtering happen in the data layer, and Where is passed through as given.
            return dal.PageSelect(PageIndex, PageSize, Where);

        }

        // 分页4参
        public DataTable PageSelect(int PageIndex, int PageSize, string File, string Where)
        {
            // Same paging call with an extra File argument that the data layer interprets.
            return dal.PageSelect(PageIndex, PageSize, File, Where);
        }

        // 查询总条数
        public int SelectCount(string Where)
        {
            // Count for the same kind of filter string, usually paired with PageSelect to work out
            // the number of pages.
            return dal.SelectCount(Where);
        }

        // 更改部门
        public int DepartmentUpdate(string Set, string Where)
        {
            // Set and Where go to the data layer as raw strings.
            return dal.DepartmentUpdate(Set, Where);
        }

        #endregion  BasicMethod
    }
}
