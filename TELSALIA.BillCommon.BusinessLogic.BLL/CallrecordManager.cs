/*
 * Converts call records into stored call rows and into per-day statistics rows, and converts query
 * results back into CallRecord objects. Add fills in the department name and passes one record to
 * the data-access object. Add_Count writes up to three statistics rows for a single call: a daily
 * traffic row, an in/out row and an area row. Add_Count_Repeat takes a list of calls and a list of
 * date strings, groups the calls of each date and writes one aggregated row per group, logging
 * each failed insert and carrying on. The remaining methods pass filter strings or models straight
 * to the data-access object, or turn the DataTables it returns into typed lists. All of them share
 * the instance's data-access object and the manager instances created in its field initializers.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TELSALIA.BillCommon.DataAccess.IDAL;
using TELSALIA.BillCommon.DataAccess.DALFactory;
using TELSALIA.BillCommon.Models.DataModel;
using TELSALIA.BillCommon.BusinessLogic.Common;
using System.Linq;
using TELSALIA.BillCommon.Models.CustomModel;
using TELSALIA.LogLib;

namespace TELSALIA.BillCommon.BusinessLogic.BLL
{
    /// <summary>
    /// 通话记录管理
    /// </summary> 
    public class CallrecordManager
    {
        /// <summary>
        /// Built by the factory from the name "CallrecordService" and cast to ICallrecordService,
        /// so an object of any other type makes construction of this manager throw
        /// InvalidCastException. Every storage and query method below goes through this one
        /// instance.
        /// </summary>
        private readonly ICallrecordService dal = (ICallrecordService)DataAccess.DALFactory.FactoryClass.CreateDataAccess("CallrecordService");
        /// <summary>
        /// The three area and charge-scheme managers are used only by the charge-scheme lookup. The
        /// daily, area and in/out managers are the targets of the statistics writes in Add_Count
        /// and Add_Count_Repeat; callnumdayrecordManager is not called anywhere in this class.
        /// </summary>
        TelephoneareaManager telephoneareaManager = new TelephoneareaManager();
        ChargecontainareaManager chargecontainareaManager = new ChargecontainareaManager();
        ChargeschemeManager chargeschemeManager = new ChargeschemeManager();
        CalldayrecordManager calldayrecordManager = new CalldayrecordManager();
        CallnumdayrecordManager callnumdayrecordManager = new CallnumdayrecordManager();
        AreadayrecordManager areadayrecordManager = new AreadayrecordManager();
        CallInOutRecordManager callInOutRecordManager = new CallInOutRecordManager();
        #region  BasicMethod
        #region 话务量计算
        /// <summary>
        /// The constructor body is empty, but the field initializers run before it, so each new
        /// CallrecordManager creates its own data-access object and seven manager instances.
        /// </summary>
        public CallrecordManager()
        { }

        #region ExistsMethod
        /// <summary>
        /// 是否存在该记录
        /// <summary>
        /// <param name="CallRecordID">通话记录ID</param>
        /// <result>是否存在</result>
        public bool Exists(int CallRecordID)
        {
            // The existence check is answered entirely by the data-access object; this layer adds
            // no caching or validation.
            return dal.Exists(CallRecordID);
        }
        #endregion

        #region  插入数据
        /// <summary>
        ///插入数据
        /// <param name="model">CallRecord Model</param>
        /// <param name="staticDepartments">部门列表</param>
        /// <return>插入数据的ID</return>
        public int Add(CallRecord model, List<Department> staticDepartments, out string strReturn)
        {
            // The department name is filled in only when the list is non-empty and holds a
            // department whose ID equals the model's DepartmentID. Find returns the first match,
            // so with duplicate IDs the earliest entry wins. Otherwise DepartmentName keeps
            // whatever the caller set.
            if (staticDepartments != null && staticDepartments.Count > 0)
            {
                Department department = staticDepartments.Find(d => d.DepartmentID == model.DepartmentID);
                if (department != null)
                {
                    model.DepartmentName = department.DepartmentName;
                }
            }

            // dal.Add assigns strReturn again through its own out parameter, so the caller
            // receives whatever message the data-access layer sets, not this empty string.
            strReturn = string.Empty;

            // Returns dal.Add's result unchanged; per the doc comment this is the ID of the
            // inserted row.
            return dal.Add(model, out strReturn);
        }

        #region 批量插入数据
        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="model"></param>
        public void Add_Count(CallRecord model, List<Department> staticDepartments, out string strReturn)
        {
            // Same department-name lookup as Add, done first so the name is copied onto the daily
            // and in/out rows built below.
            if (staticDepartments != null && staticDepartments.Count > 0)
            {
                Department department = staticDepartments.Find(d => d.DepartmentID == model.DepartmentID);
                if (department != null)
                {
                    model.DepartmentName = department.DepartmentName;
                }
            }

            #region 处理统计
            // The flag is "true" only when the record's UploadState is -1. In that case only the
            // daily row is written, and the in/out and area rows further down are skipped.
            string isCallCount = "false";
            if (model.UploadState == -1)
            {
                isCallCount = "true";
            }
            // strReturn starts empty. The daily-row Add assigns it first, and the later Adds
            // append their messages to it.
            strReturn = "";
            string strAdd;
            // CallDate is formatted down to whole seconds and parsed back later with
            // Convert.ToDateTime. The daily and area rows therefore keep the call's time of day,
            // with any fraction of a second dropped.
            string recorddate = model.CallDate.ToString("yyyy-MM-dd HH:mm:ss");
            string str_TrafficType = "";
            decimal charge = model.Charge;
            // The duration is converted once and reused for every row written. For example,
            // "00:02:05" gives 125 seconds, and an empty or unparsable value gives 0.
            int callduration = CallTimeToSeconds(model);
            #region 基本信息统计
            // A call whose type is exactly "未知" gets no daily row, though its in/out and area rows
            // may still be written below. A null type passes this test and then throws
            // NullReferenceException in the Contains call.
            if (model.TelephoneTrafficType != "未知")
            {
                // dayRecord is always null at this point, so the block below always runs and always
                // creates a fresh row for this single call.
                Calldayrecord dayRecord = null;
                if (dayRecord == null)
                {
                    dayRecord = new Calldayrecord();
                    // Any type label that contains "本地400" is reduced to exactly "本地400", so
                    // Enum.Parse finds that member and the call is counted in the 400800 fields.
                    if (model.TelephoneTrafficType.Contains("本地400"))
                    {
                        str_TrafficType = "本地400";
                    }
                    else
                    {
                        str_TrafficType = model.TelephoneTrafficType;
                    }
                    // Enum.Parse is case-sensitive here and throws ArgumentException for a label
                    // that names no member, which ends the method before anything is written. A
                    // member with no case below leaves every category counter at zero.
                    switch ((Enums.TELEPHONETRAFFICTYPE_CHINESE)Enum.Parse(typeof(Enums.TELEPHONETRAFFICTYPE_CHINESE), str_TrafficType))
                    {
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地:
                            dayRecord.LocalCount = 1;
                            dayRecord.LocalDuration = callduration;
                            dayRecord.LocalCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.国内长途:
                            dayRecord.InternalCount = 1;
                            dayRecord.InternalDuration = callduration;
                            dayRecord.InternalCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.港澳台长途:
                            dayRecord.HMTCount = 1;
                            dayRecord.HMTDuration = callduration;
                            dayRecord.HMTCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.国际长途:
                            dayRecord.InternationalCount = 1;
                            dayRecord.InternationalDuration = callduration;
                            dayRecord.InternationalCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.IP直拨长途:
                            dayRecord.IPCount = 1;
                            dayRecord.IPDuration = callduration;
                            dayRecord.IPCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地网内手机:
                            dayRecord.LocalVoiceCount = 1;
                            dayRecord.LocalVoiceDuration = callduration;
                            dayRecord.LocalVoiceCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地网内互联网及特服电话:
                            dayRecord.LocalInternetCount = 1;
                            dayRecord.LocalInternetDuration = callduration;
                            dayRecord.LocalInternetCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地400:
                            dayRecord.Count400800 = 1;
                            dayRecord.Duration400800 = callduration;
                            dayRecord.Charge400800 = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.其他:
                            dayRecord.OtherCount = 1;
                            dayRecord.OtherDuration = callduration;
                            dayRecord.OtherCharge = charge;
                            break;
                        case Enums.TELEPHONETRAFFICTYPE_CHINESE.内部分机:
                            dayRecord.InsideCount = 1;
                            dayRecord.InsideDuration = callduration;
                            dayRecord.InsideCharge = charge;
                            break;
                    }

                    // The totals add up the same ten categories the switch can set. Because at
                    // most one category was filled, TotalCount is 1 and TotalDuration and
                    // TotalCharge equal this call's values. When no case matched, all three totals
                    // are 0.
                    dayRecord.TotalCount = dayRecord.LocalCount + dayRecord.InternalCount +
                        dayRecord.HMTCount + dayRecord.InternationalCount + dayRecord.IPCount +
                        dayRecord.LocalVoiceCount + dayRecord.LocalInternetCount + dayRecord.OtherCount + dayRecord.InsideCount + dayRecord.Count400800;
                    dayRecord.TotalDuration = dayRecord.LocalDuration + dayRecord.InternalDuration +
                        dayRecord.HMTDuration + dayRecord.InternationalDuration + dayRecord.IPDuration +
                        dayRecord.LocalVoiceDuration + dayRecord.LocalInternetDuration + dayRecord.OtherDuration + dayRecord.InsideDuration + dayRecord.Duration400800;
                    dayRecord.TotalCharge = dayRecord.LocalCharge + dayRecord.InternalCharge +
                        dayRecord.HMTCharge + dayRecord.InternationalCharge + dayRecord.IPCharge +
                        dayRecord.LocalVoiceCharge + dayRecord.LocalInternetCharge + dayRecord.OtherCharge + dayRecord.InsideCharge + dayRecord.Charge400800;
                    // Year and month come from CallDate, while the hour bucket below comes from
                    // the separate StartTime text.
                    dayRecord.RecordYear = model.CallDate.Year;
                    dayRecord.RecordMonth = model.CallDate.Month;
                    DateTime time;
                    // The hourly counters are numbered one above the hour, so a start hour of 0
                    // sets One and a start hour of 13 sets Fourteen. When StartTime does not
                    // parse, no hour counter is set, but the row is still written.
                    if (DateTime.TryParse(model.StartTime, out time))
                    {
                        switch (time.Hour)
                        {
                            case 0:
                                dayRecord.One = 1;
                                break;
                            case 1:
                                dayRecord.Two = 1;
                                break;
                            case 2:
                                dayRecord.Three = 1;
                                break;
                            case 3:
                                dayRecord.Four = 1;
                                break;
                            case 4:
                                dayRecord.Five = 1;
                                break;
                            case 5:
                                dayRecord.Six = 1;
                                break;
                            case 6:
                                dayRecord.Seven = 1;
                                break;
                            case 7:
                                dayRecord.Eight = 1;
                                break;
                            case 8:
                                dayRecord.Nine = 1;
                                break;
                            case 9:
                                dayRecord.Ten = 1;
                                break;
                            case 10:
                                dayRecord.Eleven = 1;
                                break;
                            case 11:
                                dayRecord.Twelve = 1;
                                break;
                            case 12:
                                dayRecord.Thirteen = 1;
                                break;
                            case 13:
                                dayRecord.Fourteen = 1;
                                break;
                            case 14:
                                dayRecord.Fifteen = 1;
                                break;
                            case 15:
                                dayRecord.Sixteen = 1;
                                break;
                            case 16:
                                dayRecord.Seventeen = 1;
                                break;
                            case 17:
                                dayRecord.Eighteen = 1;
                                break;
                            case 18:
                                dayRecord.Nineteen = 1;
                                break;
                            case 19:
                                dayRecord.Twenty = 1;
                                break;
                            case 20:
                                dayRecord.TwentyOne = 1;
                                break;
                            case 21:
                                dayRecord.TwentyTwo = 1;
                                break;
                            case 22:
                                dayRecord.TwentyThree = 1;
                                break;
                            case 23:
                                dayRecord.TwentyFour = 1;
                                break;
                        }

                    }
                    // The daily row's UploadState receives the call's CallRecordID, not the call's
                    // own UploadState value.
                    dayRecord.UploadState = model.CallRecordID;
                    dayRecord.SubfieldID = model.SubfieldID;
                    dayRecord.PBXBrand = model.PBXBrand;
                    dayRecord.PBXModel = model.PBXModel;
                    dayRecord.EmployeeID = model.EmployeeID;
                    dayRecord.DepartmentID = model.DepartmentID;
                    dayRecord.ExtensionNum = model.ExtensionNum;
                    dayRecord.EmployeeName = model.EmployeeName;
                    dayRecord.DepartmentName = model.DepartmentName;
                    dayRecord.CarryPassword = model.Password;
                    dayRecord.RecordDate = Convert.ToDateTime(recorddate);
                    // The direction is stored as a code: "去电" becomes "1", "内线" becomes "2", and
                    // everything else, including "来电", empty and null, becomes "0".
                    // DataTableToList maps the codes 0, 1 and 2 back to these same labels.
                    string directionCode = "0";
                    if (model.CallDirection == "去电")
                    {
                        directionCode = "1";
                    }
                    else if (model.CallDirection == "内线")
                    {
                        directionCode = "2";
                    }
                    dayRecord.CallDirection = directionCode;
                    // The later Adds append their messages to this one, so a failed daily row is
                    // still reported after them.
                    calldayrecordManager.Add(dayRecord, out strReturn);
                }
            }
            #endregion

            #region 去电，区域统计
            // This branch runs only for calls whose UploadState is not -1, as decided by the flag
            // set above.
            if (isCallCount == "false")
            {
                #region 来去电统计
                // Calls marked "内线" get no in/out row. Every other direction, including empty or
                // unrecognised ones, gets exactly one.
                if (model.CallDirection != "内线")
                {
                    CallInOutRecord inOutRecord = new CallInOutRecord();
                    inOutRecord.CallRecordID = model.CallRecordID.ToString();
                    inOutRecord.EmployeeID = model.EmployeeID;
                    inOutRecord.DepartmentID = model.DepartmentID;
                    inOutRecord.EmployeeName = model.EmployeeName;
                    inOutRecord.DepartmentName = model.DepartmentName;

                    // Exactly one set of counters is filled. "去电" records count, duration and
                    // charge. "来电" with a CallType containing "未" records only a missed count,
                    // with no duration or charge. Any other case, including answered "来电" calls
                    // and unrecognised directions, records a picked-up count and duration, without
                    // charge.
                    if (model.CallDirection == "去电")
                    {
                        inOutRecord.CallOutCount = 1;
                        inOutRecord.CallOutDuration = callduration;
                        inOutRecord.CallOutCharge = charge;
                    }
                    else if (model.CallDirection == "来电" && model.CallType.Contains("未"))
                    {
                        inOutRecord.CallInMissedCount = 1;
                    }
                    else
                    {
                        inOutRecord.CallInPickedUpCount = 1;
                        inOutRecord.CallInPickedUpDuration = callduration;
                    }

                    // Unlike the daily and area rows, RecordDate here takes CallDate directly,
                    // without the round trip through the formatted string.
                    inOutRecord.RecordDate = model.CallDate;
                    inOutRecord.UploadState = model.CallRecordID;
                    inOutRecord.SubfieldID = model.SubfieldID;
                    inOutRecord.PBXBrand = model.PBXBrand;
                    inOutRecord.PBXModel = model.PBXModel;
                    // The in/out manager reports into strAdd, which is appended to strReturn. An
                    // empty strReturn at the end means every Add returned an empty message.
                    callInOutRecordManager.Add(inOutRecord, out strAdd);
                    strReturn += strAdd;
                }
                #endregion

                #region 区域统计
                // An area row is written only when AreaName is non-empty; a missing area skips it
                // silently.
                if (!string.IsNullOrEmpty(model.AreaName))
                {

                    Areadayrecord areaDay = new Areadayrecord();
                    // Each figure is this call's value minus the Count, Duration and Charge_1
                    // already on the model, added to the new object's starting value. For example,
                    // starting from 0 with model.Count 0, CallCount becomes 1. A 125-second call
                    // with model.Duration 0 gives CallDuration 125.
                    areaDay.CallCount = areaDay.CallCount + 1 - model.Count;
                    areaDay.CallDuration = areaDay.CallDuration + callduration - model.Duration;
                    areaDay.CallCharge = areaDay.CallCharge + charge - model.Charge_1;
                    areaDay.UploadState = model.CallRecordID;

                    areaDay.CallDirection = model.CallDirection;
                    areaDay.SubfieldID = model.SubfieldID;
                    areaDay.PBXBrand = model.PBXBrand;
                    areaDay.PBXModel = model.PBXModel;
                    // The text form is derived after the duration is set, so it shows the adjusted
                    // seconds; 125 becomes "00:02:05".
                    areaDay.CallDurationFormat = GetTime(areaDay.CallDuration);
                    areaDay.AreaName = model.AreaName;
                    areaDay.Area = model.Area;
                    areaDay.RecordDate = Convert.ToDateTime(recorddate);
                    // Called after the in/out Add, so any message from it comes last in strReturn.
                    areadayrecordManager.Add(areaDay, out strAdd);
                    strReturn += strAdd;

                }
                #endregion

            }
            #endregion

            #endregion
        }
        #endregion

        #region 批量插入数据(去重统计)
        /// <summary>
        /// 批量插入数据(去重统计)
        /// </summary>
        /// <param name="Models"></param>
        public void Add_Count_Repeat(List<CallRecord> Models, List<string> listDate, out string strReturn)
        {
            // Each Add below overwrites strReturn instead of appending. At return it holds only
            // the last insert's message; earlier failures are visible only in the error log.
            strReturn = "";
            #region 话务统计
            #region 基本信息统计

            // Each date string is compared with CallDate formatted as "yyyy-MM-dd", so entries
            // must use that exact form. A date with no calls produces no rows. A date listed twice
            // is processed twice, and its rows are written twice.
            foreach (string date in listDate)
            {
                #region 基本信息统计
                // The calls are filtered once per date and reused for the daily grouping below.
                var dayCalls = Models.FindAll(c => c.CallDate.ToString("yyyy-MM-dd") == date);

                // Calls are grouped by employee ID, department ID, extension and password
                // together. A difference in any one of them, including a different password on the
                // same extension, produces a separate group and a separate daily row.
                var employeeGroups = from c in dayCalls
                                     group c by new { c.EmployeeID, c.DepartmentID, c.ExtensionNum, c.Password } into g
                                     select new { g.Key.EmployeeID, g.Key.DepartmentID, g.Key.ExtensionNum, g.Key.Password };
                // These working values are shared by all three sections and are reassigned for
                // each call before use, so no value carries over from one call to the next.
                int callduration = 0; decimal charge = 0;
                Calldayrecord dayRecord;
                foreach (var employeeGroup in employeeGroups)
                {
                    // A fresh record per group means every counter incremented below starts from
                    // that object's initial value, not from an earlier group's totals.
                    dayRecord = new Calldayrecord();
                    // Re-filtering dayCalls with the group's key returns that group's calls. Since
                    // every key was taken from dayCalls, the list holds at least the call the key
                    // came from.
                    List<CallRecord> groupCalls = dayCalls.FindAll(c => c.DepartmentID == employeeGroup.DepartmentID &&
                        c.EmployeeID == employeeGroup.EmployeeID && c.ExtensionNum == employeeGroup.ExtensionNum && c.Password == employeeGroup.Password);
                    if (groupCalls.Count > 0)
                    {
                        foreach (CallRecord model in groupCalls)
                        {
                            callduration = CallTimeToSeconds(model);
                            charge = model.Charge;

                            string str_TrafficType = "";
                            // A "未知" call still belongs to its group but adds nothing to any
                            // category or hour counter. A group made up only of such calls is
                            // still written, with all totals at zero.
                            if (model.TelephoneTrafficType != "未知")
                            {
                                if (model.TelephoneTrafficType.Contains("本地400"))
                                {
                                    str_TrafficType = "本地400";
                                }
                                else
                                {
                                    str_TrafficType = model.TelephoneTrafficType;
                                }
                                // The same parse as in Add_Count. Here an unrecognised label
                                // throws out of the whole batch, after the rows for earlier groups
                                // and dates have already been inserted.
                                switch ((Enums.TELEPHONETRAFFICTYPE_CHINESE)Enum.Parse(typeof(Enums.TELEPHONETRAFFICTYPE_CHINESE), str_TrafficType))
                                {
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地:
                                        dayRecord.LocalCount += 1;
                                        dayRecord.LocalDuration += callduration;
                                        dayRecord.LocalCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.国内长途:
                                        dayRecord.InternalCount += 1;
                                        dayRecord.InternalDuration += callduration;
                                        dayRecord.InternalCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.港澳台长途:
                                        dayRecord.HMTCount += 1;
                                        dayRecord.HMTDuration += callduration;
                                        dayRecord.HMTCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.国际长途:
                                        dayRecord.InternationalCount += 1;
                                        dayRecord.InternationalDuration += callduration;
                                        dayRecord.InternationalCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.IP直拨长途:
                                        dayRecord.IPCount += 1;
                                        dayRecord.IPDuration += callduration;
                                        dayRecord.IPCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地网内手机:
                                        dayRecord.LocalVoiceCount += 1;
                                        dayRecord.LocalVoiceDuration += callduration;
                                        dayRecord.LocalVoiceCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地网内互联网及特服电话:
                                        dayRecord.LocalInternetCount += 1;
                                        dayRecord.LocalInternetDuration += callduration;
                                        dayRecord.LocalInternetCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.本地400:
                                        dayRecord.Count400800 += 1;
                                        dayRecord.Duration400800 += callduration;
                                        dayRecord.Charge400800 += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.其他:
                                        dayRecord.OtherCount += 1;
                                        dayRecord.OtherDuration += callduration;
                                        dayRecord.OtherCharge += charge;
                                        break;
                                    case Enums.TELEPHONETRAFFICTYPE_CHINESE.内部分机:
                                        dayRecord.InsideCount += 1;
                                        dayRecord.InsideDuration += callduration;
                                        dayRecord.InsideCharge += charge;
                                        break;
                                }

                                DateTime time;
                                // The hour counters add up across the group. For example, two
                                // calls starting in hour 9 leave Ten at 2, following the same
                                // one-above-the-hour numbering as Add_Count.
                                if (DateTime.TryParse(model.StartTime, out time))
                                {
                                    switch (time.Hour)
                                    {
                                        case 0:
                                            dayRecord.One += 1;
                                            break;
                                        case 1:
                                            dayRecord.Two += 1;
                                            break;
                                        case 2:
                                            dayRecord.Three += 1;
                                            break;
                                        case 3:
                                            dayRecord.Four += 1;
                                            break;
                                        case 4:
                                            dayRecord.Five += 1;
                                            break;
                                        case 5:
                                            dayRecord.Six += 1;
                                            break;
                                        case 6:
                                            dayRecord.Seven += 1;
                                            break;
                                        case 7:
                                            dayRecord.Eight += 1;
                                            break;
                                        case 8:
                                            dayRecord.Nine += 1;
                                            break;
                                        case 9:
                                            dayRecord.Ten += 1;
                                            break;
                                        case 10:
                                            dayRecord.Eleven += 1;
                                            break;
                                        case 11:
                                            dayRecord.Twelve += 1;
                                            break;
                                        case 12:
                                            dayRecord.Thirteen += 1;
                                            break;
                                        case 13:
                                            dayRecord.Fourteen += 1;
                                            break;
                                        case 14:
                                            dayRecord.Fifteen += 1;
                                            break;
                                        case 15:
                                            dayRecord.Sixteen += 1;
                                            break;
                                        case 16:
                                            dayRecord.Seventeen += 1;
                                            break;
                                        case 17:
                                            dayRecord.Eighteen += 1;
                                            break;
                                        case 18:
                                            dayRecord.Nineteen += 1;
                                            break;
                                        case 19:
                                            dayRecord.Twenty += 1;
                                            break;
                                        case 20:
                                            dayRecord.TwentyOne += 1;
                                            break;
                                        case 21:
                                            dayRecord.TwentyTwo += 1;
                                            break;
                                        case 22:
                                            dayRecord.TwentyThree += 1;
                                            break;
                                        case 23:
                                            dayRecord.TwentyFour += 1;
                                            break;
                                    }
                                }
                            }

                        }
                        // dayRecord is new for each group, so "+=" here adds to zero. The totals are
                        // the sum of the category counters. For example, 3 本地 calls plus 2 国内长途
                        // calls give TotalCount 5.
                        dayRecord.TotalCount += dayRecord.LocalCount + dayRecord.InternalCount +
                        dayRecord.HMTCount + dayRecord.InternationalCount + dayRecord.IPCount +
                        dayRecord.LocalVoiceCount + dayRecord.LocalInternetCount + dayRecord.OtherCount + dayRecord.InsideCount + dayRecord.Count400800;
                        dayRecord.TotalDuration += dayRecord.LocalDuration + dayRecord.InternalDuration +
                            dayRecord.HMTDuration + dayRecord.InternationalDuration + dayRecord.IPDuration +
                            dayRecord.LocalVoiceDuration + dayRecord.LocalInternetDuration + dayRecord.OtherDuration + dayRecord.InsideDuration + dayRecord.Duration400800;
                        dayRecord.TotalCharge += dayRecord.LocalCharge + dayRecord.InternalCharge +
                            dayRecord.HMTCharge + dayRecord.InternationalCharge + dayRecord.IPCharge +
                            dayRecord.LocalVoiceCharge + dayRecord.LocalInternetCharge + dayRecord.OtherCharge + dayRecord.InsideCharge + dayRecord.Charge400800;
                        // The year, month and all descriptive fields are copied from the group's
                        // first call, so names or PBX details on the other calls are ignored.
                        // UploadState receives that first call's CallRecordID.
                        dayRecord.RecordYear = groupCalls[0].CallDate.Year;
                        dayRecord.RecordMonth = groupCalls[0].CallDate.Month;
                        dayRecord.UploadState = groupCalls[0].CallRecordID;
                        dayRecord.SubfieldID = groupCalls[0].SubfieldID;
                        dayRecord.PBXBrand = groupCalls[0].PBXBrand;
                        dayRecord.PBXModel = groupCalls[0].PBXModel;
                        dayRecord.EmployeeID = groupCalls[0].EmployeeID;
                        dayRecord.DepartmentID = groupCalls[0].DepartmentID;
                        dayRecord.ExtensionNum = groupCalls[0].ExtensionNum;
                        dayRecord.CarryPassword = groupCalls[0].Password;
                        dayRecord.EmployeeName = groupCalls[0].EmployeeName;
                        dayRecord.DepartmentName = groupCalls[0].DepartmentName;
                        // RecordDate is the parsed date string, so it is midnight of that day,
                        // whereas Add_Count keeps the call's time of day.
                        dayRecord.RecordDate = Convert.ToDateTime(date);
                        // A non-empty message is logged and the loop moves on to the next group,
                        // so one failed insert does not stop the batch.
                        calldayrecordManager.Add(dayRecord, out strReturn);
                        if (strReturn.Length > 0)
                        {
                            LogWriter.Log.Error(string.Format("插入话务日统计表失败:{0}", strReturn));
                        }
                    }
                }

                #endregion

                #region 来去电统计信息统计
                // The same date filter is applied again. In/out rows are not aggregated: every
                // non-"内线" call of the date gets its own row.
                var callrecordData = Models.FindAll(c => c.CallDate.ToString("yyyy-MM-dd") == date);
                foreach (CallRecord model in callrecordData)
                {
                    if (model.CallDirection != "内线")
                    {
                        CallInOutRecord inOutRecord = new CallInOutRecord();
                        callduration = CallTimeToSeconds(model);
                        charge = model.Charge;
                        inOutRecord.CallRecordID = model.CallRecordID.ToString();
                        inOutRecord.EmployeeID = model.EmployeeID;
                        inOutRecord.DepartmentID = model.DepartmentID;
                        inOutRecord.EmployeeName = model.EmployeeName;
                        inOutRecord.DepartmentName = model.DepartmentName;

                        // Same three-way split as in Add_Count: outgoing calls carry a charge,
                        // missed incoming calls carry only a count, and all others carry a
                        // picked-up count and duration.
                        if (model.CallDirection == "去电")
                        {
                            inOutRecord.CallOutCount = 1;
                            inOutRecord.CallOutDuration = callduration;
                            inOutRecord.CallOutCharge = charge;
                        }
                        else if (model.CallDirection == "来电" && model.CallType.Contains("未"))
                        {
                            inOutRecord.CallInMissedCount = 1;
                        }
                        else
                        {
                            inOutRecord.CallInPickedUpCount = 1;
                            inOutRecord.CallInPickedUpDuration = callduration;
                        }

                        inOutRecord.RecordDate = model.CallDate;
                        inOutRecord.UploadState = model.CallRecordID;
                        inOutRecord.SubfieldID = model.SubfieldID;
                        inOutRecord.PBXBrand = model.PBXBrand;
                        inOutRecord.PBXModel = model.PBXModel;
                        // Failures are logged one by one and processing continues with the next
                        // call.
                        callInOutRecordManager.Add(inOutRecord, out strReturn);
                        if (strReturn.Length > 0)
                        {
                            LogWriter.Log.Error(string.Format("插入来去电话务统计失败:{0}", strReturn));
                        }
                    }
                }
                #endregion

                #region 区域统计信息统计
                // Only calls with both a direction and an area name take part. Unlike Add_Count,
                // "内线" calls and calls with UploadState -1 are included here.
                var callrecordAreaData = Models.FindAll(c => !string.IsNullOrEmpty(c.CallDirection) && !string.IsNullOrEmpty(c.AreaName) && c.CallDate.ToString("yyyy-MM-dd") == date);

                // One area row is written per distinct area name and direction. For example, three
                // "去电" calls and one "来电" call to the same area give two rows, with CallCount 3
                // and 1.
                var queryAreaData = from c in callrecordAreaData
                                    group c by new { c.AreaName, c.CallDirection } into g
                                    select new { g.Key.AreaName, g.Key.CallDirection };
                Areadayrecord areaDay;
                foreach (var callrecord_AreaDay in queryAreaData)
                {
                    var queryAreaCallRecord = callrecordAreaData.FindAll(c => c.AreaName == callrecord_AreaDay.AreaName && c.CallDirection == callrecord_AreaDay.CallDirection);
                    if (queryAreaCallRecord.Count > 0)
                    {
                        areaDay = new Areadayrecord();
                        foreach (CallRecord model in queryAreaCallRecord)
                        {
                            callduration = CallTimeToSeconds(model);
                            charge = model.Charge;
                            // Counts, seconds and charges are plain sums over the group; nothing
                            // is subtracted from them as in the single-call path.
                            areaDay.CallCount += 1;
                            areaDay.CallDuration += callduration;
                            areaDay.CallCharge += charge;
                        }

                        areaDay.CallDirection = queryAreaCallRecord[0].CallDirection;
                        areaDay.UploadState = queryAreaCallRecord[0].CallRecordID;
                        areaDay.SubfieldID = queryAreaCallRecord[0].SubfieldID;
                        areaDay.PBXBrand = queryAreaCallRecord[0].PBXBrand;
                        areaDay.PBXModel = queryAreaCallRecord[0].PBXModel;
                        areaDay.AreaName = queryAreaCallRecord[0].AreaName;
                        areaDay.Area = queryAreaCallRecord[0].Area;
                        areaDay.RecordDate = Convert.ToDateTime(date);
                        // The text form is computed from the summed seconds, so 3 calls of 60
                        // seconds each give "00:03:00".
                        areaDay.CallDurationFormat = GetTime(areaDay.CallDuration);
                        areadayrecordManager.Add(areaDay, out strReturn);
                        if (strReturn.Length > 0)
                        {
                            LogWriter.Log.Error(string.Format("插入区域日统计表失败:{0}", strReturn));
                        }
                    }
                }
                #endregion
            }

            #endregion
            #endregion
        }
        #endregion

        #region 通话时长转秒数
        /// <summary>
        /// 通话时长转秒数
        /// </summary>
        /// <returns></returns>
        private int CallTimeToSeconds(CallRecord model)
        {
            // Null or empty durations count as "00:00:00". With fewer than three colon-separated
            // parts, or any part that is not an integer, the result is 0, and parts after the
            // third are ignored. TimeSpan carries overflowing minutes and seconds, so "00:90:00"
            // gives 5400. An hour value large enough to exceed the int range in seconds throws
            // OverflowException in Convert.ToInt32.
            string calldurationTime = string.IsNullOrEmpty(model.CallDuration) ? "00:00:00" : model.CallDuration;
            string[] parts = calldurationTime.Split(':');
            if (parts.Length >= 3)
            {
                if (int.TryParse(parts[0], out int hour) && int.TryParse(parts[1], out int minute) && int.TryParse(parts[2], out int second))
                {
                    return Convert.ToInt32(new TimeSpan(hour, minute, second).TotalSeconds);
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region 
        /// <summary>
        /// 秒数转换成时间格式
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        private string GetTime(int seconds)
        {
            // Each part is padded to at least two digits, and hours are not wrapped at 24. For
            // example, 90061 seconds is 25 hours with 61 seconds left over, so the result is
            // "25:01:01".
            string hour = seconds / 3600 >= 10 ? (seconds / 3600).ToString() : "0" + (seconds / 3600).ToString();
            int remainder = seconds % 3600;
            string minute = remainder / 60 >= 10 ? (remainder / 60).ToString() : "0" + (remainder / 60).ToString();
            string second = remainder % 60 >= 10 ? (remainder % 60).ToString() : "0" + (remainder % 60).ToString();
            return hour + ":" + minute + ":" + second;
        }
        #endregion
        #endregion

        #region 更新一条数据
        /// <param name="model">CallRecord Model</param>
        /// <returns>更新记录的ID</returns>
        public int Update(CallRecord model, out string strReturn)
        {
            strReturn = string.Empty;
            // The ID in the doc comment is whatever dal.Update returns; strReturn is likewise
            // reassigned by the data-access call.
            return dal.Update(model, out strReturn);
        }

        /// <param name="employee">员工</param>
        /// <param name="DepartmentName">部门名称</param>
        /// <returns>更新记录的ID</returns>
        public int Update(Employee employee, string DepartmentName, out string strReturn)
        {
            strReturn = string.Empty;
            // The employee and the department name are passed through unchanged. Which call rows
            // are touched is decided entirely in the data-access layer.
            return dal.Update(employee, DepartmentName, out strReturn);
        }

        #endregion

        #region 批量删除数据
        /// <summary>
        ///删除数据
        /// <param name="condition">条件</param>
        /// <return>删除数据的记录ID</return>
        public int Delete(string condition, out string strReturn)
        {
            strReturn = string.Empty;
            // The condition string is handed to the data-access layer as given, so the caller is
            // responsible for its syntax and for quoting any values in it.
            return dal.Delete(condition, out strReturn);
        }

        #endregion

        #region  得到数据实体
        /// <summary>
        ///得到数据实体
        /// <param name="CallRecordID">id</param>
        /// <return>CallRecord Model</return>
        public CallRecord GetModel(int CallRecordID)
        {
            // Lookup by primary key is forwarded directly; whatever the data-access layer returns
            // for an unknown ID is returned as is.
            return dal.GetModel(CallRecordID);
        }

        /// <summary>
        ///得到数据实体
        /// <param name="ExtensionNum">分机号</param>
        /// <return>CallRecord Model</return>
        public CallRecord GetModel(string ExtensionNum, string CallNumber = "")
        {
            // When CallNumber is omitted, an empty string is passed on, not null.
            return dal.GetModel(ExtensionNum, CallNumber);
        }

        #endregion

        #region 获取最大
        /// <summary>
        ///获取最大值
        /// <param name="filedName">字段</param>
        /// <param name="condition">筛选条件</param>
        /// <return>object</return>
        public object GetObject(string filedName, string condition)
        {
            // The field name and condition are forwarded as raw text, and the single value comes
            // back untyped as object.
            return dal.GetObject(filedName, condition);
        }

        /// <summary>
        ///获取某个字段
        /// <param name="filedName">字段</param>
        /// <param name="condition">筛选条件</param>
        /// <return>object</return>
        public object GetObject(string filedName, string condition, string orderField)
        {
            // Same as the two-argument overload, with an extra ordering field passed through to
            // the data-access layer.
            return dal.GetObject(filedName, condition, orderField);
        }
        #endregion

        #region  获取话单数据列表
        /// <summary>
        ///获取数据列表
        /// <param name="strWhere">筛选条件</param>
        /// <return>DataTable</return>
        public DataTable GetDataTable(string strWhere)
        {
            // Returns the raw table; GetModelList below wraps this same call in DataTableToList.
            return dal.GetDataTable(strWhere);
        }

        /// <summary>
        ///获取数据列表
        /// <param name="fields">字段</param>
        /// <param name="strWhere">筛选条件</param>
        /// <return>DataTable</return>
        public DataTable GetDataTable(string fields, string strWhere)
        {
            // The fields argument selects the columns, which is how GetModelList_New requests its
            // count column.
            return dal.GetDataTable(fields, strWhere);
        }


        #endregion

        #region  获取录音列表
        /// <summary>
        ///获取数据列表
        /// <param name="Table">表名</param>
        /// <param name="ShowField">显示的字段</param>
        /// <param name="where">条件</param>
        /// <param name="orderby">排序</param>
        /// <return>DataTable</return>
        public DataTable GetDataTable(string Table, string ShowField, string where, string orderby)
        {
            // Table, column list, condition and ordering are all passed through as raw text.
            return dal.GetDataTable(Table, ShowField, where, orderby);
        }
        #endregion

        #region  List
        /// <summary>
        /// 获得数据列表
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public List<CallRecord> GetModelList(string strWhere)
        {
            // The row order of the returned table is kept, and every row is converted by
            // DataTableToList, which also reads ContactName.
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList(dt);
        }

        /// <summary>
        /// 获得数据列表（降序）
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public List<CallRecord> GetModelList_Two(string strWhere)
        {
            // Uses the same query as GetModelList, but converts with DataTableToList_Two, which
            // also fills Duration in seconds and does not read ContactName.
            DataTable dt = dal.GetDataTable(strWhere);
            return DataTableToList_Two(dt);
        }

        /// <summary>
        /// 获取分机在线数量
        /// </summary>
        /// <param name="strWhere"></param>
        /// <returns></returns>
        public List<CallRecord> GetModelList_New(string strWhere)
        {
            // Only ExtensionNum and a count aliased ExtensionNums are requested. The count is
            // stored in each result's CallRecordID, so a row with ExtensionNums 7 becomes a
            // CallRecord whose CallRecordID is 7. int.Parse throws if the count is not integer
            // text.
            DataTable dt = dal.GetDataTable(" ExtensionNum,count(ExtensionNum) as ExtensionNums ", strWhere);
            List<CallRecord> modelList = new List<CallRecord>();
            if (dt != null)
            {
                CallRecord model;
                int rows = dt.Rows.Count;
                if (rows > 0)
                {
                    for (int n = 0; n < rows; n++)
                    {
                        model = new CallRecord();

                        model.ExtensionNum = dt.Rows[n]["ExtensionNum"].ToString();
                        if (dt.Rows[n]["ExtensionNums"].ToString() != "")
                        {
                            model.CallRecordID = int.Parse(dt.Rows[n]["ExtensionNums"].ToString());
                        }

                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }
        #endregion

        #region 封装方法
        /// <summary>
        /// 封装
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<CallRecord> DataTableToList(DataTable dt)
        {
            // A null table or one with no rows gives an empty list. Columns are read by name, and
            // the DataRow indexer throws ArgumentException for any missing column, so the table
            // must contain every column named here. The exception is the five columns in the
            // UploadState block, which are read only when an UploadState column exists. Database
            // NULLs convert to "" and leave the model's default.
            List<CallRecord> modelList = new List<CallRecord>();
            if (dt != null)
            {
                CallRecord model;
                int rows = dt.Rows.Count;
                if (rows > 0)
                {
                    for (int n = 0; n < rows; n++)
                    {
                        model = new CallRecord();
                        // Non-empty ID text must be a valid integer, otherwise int.Parse throws
                        // FormatException and no list is returned.
                        if (dt.Rows[n]["CallRecordID"].ToString() != "")
                        {
                            model.CallRecordID = int.Parse(dt.Rows[n]["CallRecordID"].ToString());
                        }
                        if (dt.Rows[n]["CallDuration"].ToString() != "")
                        {
                            model.CallDuration = dt.Rows[n]["CallDuration"].ToString();
                        }

                        model.TrunkNum = dt.Rows[n]["TrunkNum"].ToString();
                        if (dt.Rows[n]["CallDirection"].ToString() != "")
                        {
                            // Only the codes "0", "1" and "2" are mapped to the direction labels.
                            // Any other non-empty code leaves CallDirection unset, and Add_Count
                            // then treats it as an answered call.
                            if (dt.Rows[n]["CallDirection"].ToString() == "0")
                            {
                                model.CallDirection = "来电";
                            }
                            else if (dt.Rows[n]["CallDirection"].ToString() == "1")
                            {
                                model.CallDirection = "去电";
                            }
                            else if (dt.Rows[n]["CallDirection"].ToString() == "2")
                            {
                                model.CallDirection = "内线";
                            }
                        }
                        model.CallNumber = dt.Rows[n]["CallNumber"].ToString();
                        if (dt.Rows[n]["CallType"].ToString() != "")
                        {
                            // Codes "0" to "2" map to named types, and any other non-empty code
                            // becomes "未接". That label contains "未", which is the character the
                            // in/out statistics check for when counting missed incoming calls.
                            if (dt.Rows[n]["CallType"].ToString() == "0")
                            {
                                model.CallType = "普通";
                            }
                            else if (dt.Rows[n]["CallType"].ToString() == "1")
                            {
                                model.CallType = "转接";
                            }
                            else if (dt.Rows[n]["CallType"].ToString() == "2")
                            {
                                model.CallType = "会议";
                            }
                            else
                            {
                                model.CallType = "未接";
                            }
                        }

                        model.Area = dt.Rows[n]["Area"].ToString();
                        model.AreaName = dt.Rows[n]["AreaName"].ToString();
                        if (dt.Rows[n]["TelephoneTrafficType"].ToString() != "")
                        {
                            // The stored code is turned into its label by CommMethod; Add_Count
                            // relies on these labels matching the enum member names.
                            model.TelephoneTrafficType = CommMethod.GetTelephoneTrafficType_String(dt.Rows[n]["TelephoneTrafficType"].ToString());
                        }
                        if (dt.Rows[n]["Charge"].ToString() != "")
                        {
                            // decimal.Parse follows the current culture and throws on text it
                            // cannot read.
                            model.Charge = decimal.Parse(dt.Rows[n]["Charge"].ToString());
                        }
                        model.ExamineUser = dt.Rows[n]["ExamineUser"].ToString();
                        if (dt.Rows[n]["DepartmentID"].ToString() != "")
                        {
                            model.DepartmentID = int.Parse(dt.Rows[n]["DepartmentID"].ToString());
                        }

                        model.ExamineContent = dt.Rows[n]["ExamineContent"].ToString();
                        if (dt.Rows[n]["EmployeeID"].ToString() != "")
                        {
                            model.EmployeeID = int.Parse(dt.Rows[n]["EmployeeID"].ToString());
                        }
                        model.ExtensionNum = dt.Rows[n]["ExtensionNum"].ToString();
                        model.EmployeeName = dt.Rows[n]["EmployeeName"].ToString();
                        model.DepartmentName = dt.Rows[n]["DepartmentName"].ToString();

                        DateTime time;
                        // CallDate is set only when the text parses; otherwise the model keeps its
                        // default date.
                        if (dt.Rows[n]["CallDate"].ToString() != "" && DateTime.TryParse(dt.Rows[n]["CallDate"].ToString(), out time))
                        {
                            model.CallDate = time;
                        }

                        if (dt.Rows[n]["StartTime"].ToString() != "")
                        {
                            model.StartTime = dt.Rows[n]["StartTime"].ToString();
                        }
                        if (dt.Rows[n]["EndTime"].ToString() != "")
                        {
                            model.EndTime = dt.Rows[n]["EndTime"].ToString();
                        }
                        if (dt.Rows[n]["RecordID"].ToString() != "")
                        {
                            model.RecordID = dt.Rows[n]["RecordID"].ToString();
                        }
                        if (dt.Rows[n]["CarryPassword"].ToString() != "")
                        {
                            model.Password = dt.Rows[n]["CarryPassword"].ToString();
                        }

                        // The UploadState column decides whether all five of these columns are
                        // read. If UploadState exists but one of the other four is missing, the
                        // indexer throws.
                        if (dt.Columns.Contains("UploadState"))
                        {
                            if (dt.Rows[n]["UploadState"] != null && dt.Rows[n]["UploadState"].ToString() != "")
                            {
                                model.UploadState = int.Parse(dt.Rows[n]["UploadState"].ToString());
                            }
                            if (dt.Rows[n]["SubfieldID"] != null && dt.Rows[n]["SubfieldID"].ToString() != "")
                            {
                                model.SubfieldID = dt.Rows[n]["SubfieldID"].ToString();
                            }
                            if (dt.Rows[n]["SubfieldName"] != null && dt.Rows[n]["SubfieldName"].ToString() != "")
                            {
                                model.SubfieldName = dt.Rows[n]["SubfieldName"].ToString();
                            }
                            if (dt.Rows[n]["PBXBrand"] != null && dt.Rows[n]["PBXBrand"].ToString() != "")
                            {
                                model.PBXBrand = dt.Rows[n]["PBXBrand"].ToString();
                            }
                            if (dt.Rows[n]["PBXModel"] != null && dt.Rows[n]["PBXModel"].ToString() != "")
                            {
                                model.PBXModel = dt.Rows[n]["PBXModel"].ToString();
                            }
                        }

                        if (dt.Rows[n]["ContactName"].ToString() != "")
                        {
                            model.ContactName = dt.Rows[n]["ContactName"].ToString();
                        }

                        if (dt.Rows[n]["NumberType"].ToString() != "")
                        {
                            model.NumberType = dt.Rows[n]["NumberType"].ToString();
                        }

                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        /// <summary>
        /// 封装(降序)
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public List<CallRecord> DataTableToList_Two(DataTable dt)
        {
            // Same empty and null handling as DataTableToList, but it also needs no ContactName
            // column, since that column is not read.
            List<CallRecord> modelList = new List<CallRecord>();
            if (dt != null)
            {
                CallRecord model;
                int rows = dt.Rows.Count;
                if (rows > 0)
                {
                    for (int n = 0; n < rows; n++)
                    {
                        model = new CallRecord();
                        if (dt.Rows[n]["CallRecordID"].ToString() != "")
                        {
                            model.CallRecordID = int.Parse(dt.Rows[n]["CallRecordID"].ToString());
                        }
                        if (dt.Rows[n]["CallDuration"].ToString() != "")
                        {
                            model.CallDuration = dt.Rows[n]["CallDuration"].ToString();
                            // Duration holds the call length in seconds, computed by CommMethod.
                            // It is only set when CallDuration is non-empty, so empty durations
                            // leave Duration at its default.
                            model.Duration = CommMethod.CallTimeToSeconds(model.CallDuration);
                        }

                        model.TrunkNum = dt.Rows[n]["TrunkNum"].ToString();
                        if (dt.Rows[n]["CallDirection"].ToString() != "")
                        {
                            if (dt.Rows[n]["CallDirection"].ToString() == "0")
                            {
                                model.CallDirection = "来电";
                            }
                            else if (dt.Rows[n]["CallDirection"].ToString() == "1")
                            {
                                model.CallDirection = "去电";
                            }
                            else if (dt.Rows[n]["CallDirection"].ToString() == "2")
                            {
                                model.CallDirection = "内线";
                            }
                        }
                        model.CallNumber = dt.Rows[n]["CallNumber"].ToString();
                        if (dt.Rows[n]["CallType"].ToString() != "")
                        {
                            if (dt.Rows[n]["CallType"].ToString() == "0")
                            {
                                model.CallType = "普通";
                            }
                            else if (dt.Rows[n]["CallType"].ToString() == "1")
                            {
                                model.CallType = "转接";
                            }
                            else if (dt.Rows[n]["CallType"].ToString() == "2")
                            {
                                model.CallType = "会议";
                            }
                            else
                            {
                                model.CallType = "未接";
                            }
                        }

                        model.Area = dt.Rows[n]["Area"].ToString();
                        model.AreaName = dt.Rows[n]["AreaName"].ToString();
                        if (dt.Rows[n]["TelephoneTrafficType"].ToString() != "")
                        {
                            model.TelephoneTrafficType = CommMethod.GetTelephoneTrafficType_String(dt.Rows[n]["TelephoneTrafficType"].ToString());
                        }
                        if (dt.Rows[n]["Charge"].ToString() != "")
                        {
                            model.Charge = decimal.Parse(dt.Rows[n]["Charge"].ToString());
                        }
                        model.ExamineUser = dt.Rows[n]["ExamineUser"].ToString();
                        if (dt.Rows[n]["DepartmentID"].ToString() != "")
                        {
                            model.DepartmentID = int.Parse(dt.Rows[n]["DepartmentID"].ToString());
                        }

                        model.ExamineContent = dt.Rows[n]["ExamineContent"].ToString();
                        if (dt.Rows[n]["EmployeeID"].ToString() != "")
                        {
                            model.EmployeeID = int.Parse(dt.Rows[n]["EmployeeID"].ToString());
                        }
                        model.ExtensionNum = dt.Rows[n]["ExtensionNum"].ToString();
                        model.EmployeeName = dt.Rows[n]["EmployeeName"].ToString();
                        model.DepartmentName = dt.Rows[n]["DepartmentName"].ToString();

                        DateTime time;
                        if (dt.Rows[n]["CallDate"].ToString() != "" && DateTime.TryParse(dt.Rows[n]["CallDate"].ToString(), out time))
                        {
                            model.CallDate = time;
                        }

                        if (dt.Rows[n]["StartTime"].ToString() != "")
                        {
                            model.StartTime = dt.Rows[n]["StartTime"].ToString();
                        }
                        if (dt.Rows[n]["EndTime"].ToString() != "")
                        {
                            model.EndTime = dt.Rows[n]["EndTime"].ToString();
                        }
                        if (dt.Rows[n]["RecordID"].ToString() != "")
                        {
                            model.RecordID = dt.Rows[n]["RecordID"].ToString();
                        }
                        if (dt.Rows[n]["CarryPassword"].ToString() != "")
                        {
                            model.Password = dt.Rows[n]["CarryPassword"].ToString();
                        }

                        if (dt.Columns.Contains("UploadState"))
                        {
                            if (dt.Rows[n]["UploadState"] != null && dt.Rows[n]["UploadState"].ToString() != "")
                            {
                                model.UploadState = int.Parse(dt.Rows[n]["UploadState"].ToString());
                            }
                            if (dt.Rows[n]["SubfieldID"] != null && dt.Rows[n]["SubfieldID"].ToString() != "")
                            {
                                model.SubfieldID = dt.Rows[n]["SubfieldID"].ToString();
                            }
                            if (dt.Rows[n]["SubfieldName"] != null && dt.Rows[n]["SubfieldName"].ToString() != "")
                            {
                                model.SubfieldName = dt.Rows[n]["SubfieldName"].ToString();
                            }
                            if (dt.Rows[n]["PBXBrand"] != null && dt.Rows[n]["PBXBrand"].ToString() != "")
                            {
                                model.PBXBrand = dt.Rows[n]["PBXBrand"].ToString();
                            }
                            if (dt.Rows[n]["PBXModel"] != null && dt.Rows[n]["PBXModel"].ToString() != "")
                            {
                                model.PBXModel = dt.Rows[n]["PBXModel"].ToString();
                            }
                        }

                        if (dt.Rows[n]["NumberType"].ToString() != "")
                        {
                            model.NumberType = dt.Rows[n]["NumberType"].ToString();
                        }

                        modelList.Add(model);
                    }
                }
            }
            return modelList;
        }

        #endregion

        #region 获取最大通话时长
        public string GetMaxCallTime(string fields, string condition)
        {
            // The fields and condition are forwarded unchanged, and the result comes back as text
            // exactly as the data-access layer produces it.
            return dal.GetMaxCallTime(fields, condition);
        }
        #endregion

        #region 获取最高费用
        public string GetMaxCharge(string fields, string condition)
        {
            // Like GetMaxCallTime, this forwards both strings and returns the data-access layer's
            // text unchanged.
            return dal.GetMaxCharge(fields, condition);
        }
        #endregion


        #region 获取电信费用列表
        /// <summary>
        /// 获取数据列表
        /// <param name="model">条件</param>
        /// <return>List</return>
        public List<Chargescheme> GetModelList(Chargescheme model)
        {
            // No query runs, and an empty list is returned, when the model is null or has no Area.
            // Otherwise the area text is resolved through telephone areas and charge-container
            // areas to scheme IDs. Each filter that is present is then ANDed into one WHERE
            // clause.
            if (model != null && !string.IsNullOrEmpty(model.Area))
            {
                // The area text has every "市" removed and single quotes doubled before it goes
                // into a LIKE pattern. Column 0 of each matching telephone-area row is collected
                // as an ID. If nothing matches, the array is empty and the next condition becomes
                // "TelephoneAreaID in (NULL)", which matches no row.
                string[] strTelephoneareaID = DataTableToArray(telephoneareaManager.GetDataTable($"AreaName LIKE '%{model.Area.Replace("市", "").Replace("'", "''")}%'"), 0);
                // Column 0 of each charge-container row is taken as a ChargeSchemeID. The extra
                // "NULL" keeps the IN list from being empty: IDs 3 and 8 give "TelephoneAreaID in
                // (3,8,NULL)".
                string[] strChargecontainareaID = DataTableToArray(chargecontainareaManager.GetDataTable($"TelephoneAreaID in ({string.Join(",", strTelephoneareaID.Append("NULL"))})"), 0);
                List<string> strConditionList = new List<string>();
                // When no container rows match, no scheme-ID condition is added, and the result is
                // then not limited by area at all.
                if (strChargecontainareaID.Length > 0)
                {
                    strConditionList.Add($" ChargeSchemeID in ({string.Join(",", strChargecontainareaID)})");
                }
                // OperatorID 0 means no operator filter.
                if (model.OperatorID != 0)
                {
                    strConditionList.Add($" OperatorID={model.OperatorID}");
                }
                if (!string.IsNullOrEmpty(model.CallDirection))
                {
                    strConditionList.Add($" CallDirection='{model.CallDirection.Replace("'", "''")}'");
                }
                if (!string.IsNullOrEmpty(model.HeadCode))
                {
                    // HeadCode is a prefix match that also excludes schemes with an empty
                    // HeadCode; "010" matches every HeadCode beginning with "010".
                    strConditionList.Add($" HeadCode <> '' AND HeadCode like '{model.HeadCode.Replace("'", "''")}%'");
                }
                if (!string.IsNullOrEmpty(model.TargetNum))
                {
                    strConditionList.Add($" TargetNum='{model.TargetNum.Replace("'", "''")}'");
                }
                // The traffic-type condition is added on every call. The list is therefore never
                // empty at the check below, and a WHERE clause is always produced.
                strConditionList.Add($" TelephoneTrafficType='{model.TelephoneTrafficType.ToString().Replace("'", "''")}'");               
            
                if (!string.IsNullOrEmpty(model.Remark))
                {
                    strConditionList.Add($" Remark='{model.Remark.Replace("'", "''")}'");
                }
                string strWhere = "";
                if (strConditionList.Count > 0)
                {
                    // The finished string begins with " WHERE", so the charge-scheme manager
                    // receives the keyword along with the conditions.
                    strWhere =$" WHERE {string.Join(" AND ", strConditionList.ToArray())}";
                }
                List<Chargescheme> resList = chargeschemeManager.GetModelList(strWhere);
                // The returned list is exactly the one the charge-scheme manager produced.
                return NewChargeSchemeList(resList);
            }

            return new List<Chargescheme>();
        }

        private List<Chargescheme> NewChargeSchemeList(List<Chargescheme> list)
        {
          // The same list instance is returned, with no filtering or copying.
          return   list;
        }

        private string[] DataTableToArray(DataTable source, int index)
        {
            // Select with no filter returns every row in the table's current order. A null table
            // throws NullReferenceException here.
            DataRow[] rows = source.Select();
            // DBNull values become "", and all values are later placed unquoted into IN lists, so
            // column index must hold numeric text.
            return Array.ConvertAll(rows, row => row.ItemArray[index].ToString());
        }

        #endregion
        #region 清除表记录
        public int TruncateTableData(string sql, out string strReturn)
        {
            // The SQL text is passed straight through. The return value and strReturn both come
            // from the data-access layer.
            return dal.TruncateTableData(sql, out strReturn);
        }
        #endregion

        #region OrkTape列表
        /// <summary>
        /// 获得OrkTape列表
        /// </summary>
        /// <param name="condition">筛选条件</param>
        /// <returns></returns>
        public List<OrkTape> GetListOrkTape(string condition)
        {
            // An empty or null table gives an empty list. Unlike the other columns, "id" is parsed
            // with no emptiness check, so a NULL or blank id throws FormatException. DataRow's
            // indexer returns DBNull rather than null, so the empty-string test is what actually
            // skips NULL columns.
            List<OrkTape> listModel = new List<OrkTape>();
            DataTable dt = dal.GetDataTable_OrkTape(condition);
            if (dt != null)
            {
                OrkTape model;
                int rows = dt.Rows.Count;
                if (rows > 0)
                {
                    for (int n = 0; n < rows; n++)
                    {
                        model = new OrkTape();
                        model.ID = int.Parse(dt.Rows[n]["id"].ToString());
                        if (dt.Rows[n]["direction"] != null && dt.Rows[n]["direction"].ToString() != "")
                        {
                            model.Direction = int.Parse(dt.Rows[n]["direction"].ToString());
                        }
                        if (dt.Rows[n]["duration"] != null && dt.Rows[n]["duration"].ToString() != "")
                        {
                            model.Duration = long.Parse(dt.Rows[n]["duration"].ToString());
                        }
                        if (dt.Rows[n]["expiryTimestamp"] != null && dt.Rows[n]["expiryTimestamp"].ToString() != "")
                        {
                            // Convert.ToDateTime uses the current culture, so timestamp text must
                            // be in a form that culture can read.
                            model.ExpiryTimestamp = Convert.ToDateTime(dt.Rows[n]["expiryTimestamp"].ToString());
                        }
                        model.Filename = dt.Rows[n]["filename"].ToString();
                        model.LocalEntryPoint = dt.Rows[n]["localEntryPoint"].ToString();
                        model.LocalParty = dt.Rows[n]["localParty"].ToString();
                        model.PortName = dt.Rows[n]["portName"].ToString();
                        model.RemoteParty = dt.Rows[n]["remoteParty"].ToString();
                        if (dt.Rows[n]["timestamp"] != null && dt.Rows[n]["timestamp"].ToString() != "")
                        {
                            model.Timestamp = Convert.ToDateTime(dt.Rows[n]["timestamp"].ToString());
                        }
                        if (dt.Rows[n]["port_id"] != null && dt.Rows[n]["port_id"].ToString() != "")
                        {
                            model.Port_id = int.Parse(dt.Rows[n]["port_id"].ToString());
                        }
                        if (dt.Rows[n]["service_id"] != null && dt.Rows[n]["service_id"].ToString() != "")
                        {
                            model.Service_id = int.Parse(dt.Rows[n]["service_id"].ToString());
                        }


                        listModel.Add(model);
                    }
                }
            }
            return listModel;
        }
        #endregion

        #region 更新OrkTape
        public int Update_OrkTape(OrkTape model, out string strReturn)
        {
            // The tape model goes to the data-access layer as given, and its message comes back
            // through strReturn.
            return dal.Update_OrkTape(model, out strReturn);
        }
        #endregion

        /// <summary>
        /// 分页查询【3.2格式】
        /// </summary>
        /// <param name="PageIndex"></param>
        /// <param name="PageSize"></param>
        /// <param name="Where"></param>
        /// <returns></returns>
        public DataTable PageSelect(int PageIndex, int PageSize, string Where)
        {
            // Page index, page size and the Where text are forwarded unchanged; what counts as the
            // first page is decided in the data-access layer.
            return dal.PageSelect(PageIndex, PageSize, Where);
        }


        /// <summary>
        /// 查询数据量
        /// </summary>
        /// <param name="Where"></param>
        /// <returns></returns>
        public int SelectCount(string Where)
        {
            // Counts rows for the same kind of Where text that PageSelect accepts, which makes the
            // pair usable for paging totals.
            return dal.SelectCount(Where);
        }

        /// <summary>
        /// 更新指定信息
        /// </summary>
        /// <param name="Set">需要更新的结果</param>
        /// <param name="Where">条件</param>
        /// <returns></returns>
        public int UpdateContent(string Set, string Where)
        {
            // Both the Set and Where fragments are passed through as raw text, and the int result
            // is returned unchanged.
            return dal.UpdateContent(Set, Where);
        }
        #endregion
        #endregion
    }
}
