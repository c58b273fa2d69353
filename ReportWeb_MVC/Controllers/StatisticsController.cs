/*
 * Serves call-statistics reports. Each load action turns request filters and the session's
 * authority text into a SQL condition, gets a DataTable from a manager, adds row and grand totals,
 * stores the table in session and returns it as JSON. export_Method maps an eMethod name to that
 * session key, relabels and trims the columns, may add department subtotal rows, and writes an
 * Excel file that excelDownLoad streams and then deletes. The bill-classify action fills its own
 * session table for the Excel, PDF and Word exports. Each export therefore needs its load action
 * to have run first in the same session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Text;
using System.Data;
using System.IO;
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.Models.DataModel;
using System.Configuration;
using System.Drawing;
using TELSALIA.BillCommon.BusinessLogic.Common;
using ReportWeb_MVC.Models;

namespace ReportWeb_MVC.Controllers
{
    /// <summary>
    /// Every action reads its inputs from Request and keeps results in HttpContext.Session under a
    /// key for each report. The shared _dtrange key holds the date-range text of the report loaded
    /// last. The Excel exporter prints that text as the sheet's range heading.
    /// </summary>
    public class StatisticsController : Controller
    {
        /// <summary>
        /// Nearly every load action calls one of this manager's query methods. Each passes the
        /// condition string, the isShow app setting and the separate department condition.
        /// </summary>
        CalldayrecordManager calldayrecordManager = new CalldayrecordManager();
        /// <summary>
        /// Used for the in/out number report. Through DataTableToInOutList it also supplies the
        /// picked-up incoming counts for the bill-classify totals.
        /// </summary>
        CallnumdayrecordManager callnumdayrecordManager = new CallnumdayrecordManager();
        /// <summary>
        /// Reads settings by name. LanguageSet equal to "EN" switches every label to English, and
        /// Surcharge_Wineshop supplies the nine surcharge rates for the bill totals.
        /// </summary>
        AppConfigManager appConfigManager = new AppConfigManager();
        /// <summary>
        /// GetDepartmentID uses it to walk child departments by ParentDepartmentID. The
        /// bill-classify action uses it to list every department.
        /// </summary>
        DepartmentManager departmentManager = new DepartmentManager();
        /// <summary>
        /// 员工话务数量统计
        /// </summary>
        /// <returns></returns>
        public ActionResult Index()
        {
            // The default action opens the employee call-count page by its explicit view name,
            // since there is no view named Index for it.
            return View("EmployeeCallNumCountForm");
        }
        public ActionResult EmployeeCallNumCountFormEN()
        {
            // Returns the view named after the action. The EN page actions serve English forms,
            // while the data actions below pick their labels from the LanguageSet setting instead.
            return View();
        }
        /// <summary>
        /// 加载话务数量统计数据
        /// </summary>
        /// <returns></returns>
        public ActionResult LoadData()
        {
            // TypeWhere "1" means the page submitted its filter fields. Any other value, including
            // a missing one, falls through to the else branch, which limits the query to today.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            // The authority text is appended right after " 1=1", so it must be empty or begin with
            // its own connective such as " and".
            string authorityWhere = getAuthority();

            // The constant " 1=1" gives every later clause a fixed head, so each one can start
            // with " and" without checking whether it comes first.
            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            // Kept apart from strSb so that the manager receives the department filter alone as
            // its third argument. It stays empty unless a department id survives SqlIdList.
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // SqlSafe doubles single quotes, so a name such as O'Brien becomes O''Brien inside
                // the quoted literal. A missing field stays null, and the IsNullOrEmpty test below
                // then skips the key filter.
                string key = SqlSafe(Request["Content"]);
                // Type is compared with the literal "全部" (all). Any other value, even a missing
                // one, applies the date range.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                // SqlIdList keeps only digits and commas, so "12, 15x" becomes "12,15" before it
                // is placed inside the IN list.
                string departmentID = SqlIdList(Request["DepartmentName"]);
                string CallDirection = SqlSafe(Request["CallDirection"]);
                if (type != "全部")
                {
                    // Both bounds are widened to whole days. The start gets " 00:00:00" and the
                    // end gets " 23:59:59", so records on the end date itself are included.
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    // Range text for the Excel heading, such as the two dates joined by a dash.
                    // With Type "全部" it becomes the word for all.
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                // Both "0" and an empty id list mean that no department was chosen, so no
                // department clause is added.
                if (departmentID != "0" && departmentID.Length > 0)
                {
                    StringBuilder departmentIDs = new StringBuilder();
                    departmentIDs.Append(departmentID);
                    // The chosen id goes in first, then GetDepartmentID appends every descendant.
                    // Picking a parent therefore also covers all of its sub-departments.
                    GetDepartmentID(departmentID, departmentIDs);
                    strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                    // The same IN list is repeated in departmentWhere, which the manager receives
                    // as a separate argument.
                    departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                }
                // A CallDirection of "全部" adds no direction filter. Any other value is compared as
                // text with the stored CallDirection.
                if (CallDirection != "全部")
                {
                    strSb.AppendFormat(" and CallDirection='{0}'", CallDirection);
                }
                if (!string.IsNullOrEmpty(key))
                {
                    // One search key is matched exactly against either the extension number or the
                    // employee name. There is no partial match.
                    strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                }
                #endregion
            }
            else
            {
                // Without submitted filters, the report covers only the current day, from midnight
                // to 23:59:59.
                strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'",
                      System.DateTime.Now.ToString("yyyy-MM-dd"),
                      System.DateTime.Now.ToString("yyyy-MM-dd"));
                // Both halves of the range text show today's date.
                HttpContext.Session["_dtrange"] = System.DateTime.Now.ToString("yyyy-MM-dd") + "—" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            // Read once and used only to choose the label of the total row.
            string language = appConfigManager.GetModel("LanguageSet");
            // The isShow app setting is passed to the manager unchanged, together with the
            // condition and the department clause.
            DataTable dt = calldayrecordManager.GetEmployeeCallCountDataTable(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            // Totals are added only when rows came back. An empty result is returned without a
            // total row, and its count is 0.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    double sum = 0;
                    for (int n = 7; n < dt.Columns.Count; n++)
                    {
                        if (dt.Columns[n].ColumnName != "ExtensionNum" && dt.Columns[n].ColumnName != "RecordDate")
                        {
                            sum += Convert.ToDouble(dt.Rows[i][n]);
                        }
                    }
                    // Each row's TotalCount becomes the sum of its own count columns from index 7
                    // on.
                    dt.Rows[i]["TotalCount"] = sum;
                }
                // The total row is built after every row has its TotalCount, so its TotalCount
                // cell adds up the row totals and yields the grand total.
                DataRow totalRow = dt.NewRow();
                // The label goes in EmployeeName. The Excel export leaves this last row
                // unnumbered, and it uses an empty number cell to tell this row apart from
                // department subtotal rows.
                totalRow["EmployeeName"] = language == "EN" ? "Total" : "合计";

                for (int i = 7; i < dt.Columns.Count; i++)
                {
                    if (dt.Columns[i].ColumnName != "ExtensionNum" && dt.Columns[i].ColumnName != "RecordDate")
                    {
                        // Column totals are summed as int, so Convert.ToInt32 rounds any
                        // fractional cell to the nearest whole number before it is added.
                        int sum = 0;
                        for (int n = 0; n < dt.Rows.Count; n++)
                        {
                            sum += Convert.ToInt32(dt.Rows[n][i]);
                        }
                        totalRow[i] = sum;
                    }
                }
                // The row is added only after both loops have finished, so its own values are
                // never counted into the sums.
                dt.Rows.Add(totalRow);
            }
            // The table, with its total row, is kept for export_Method under the key that eMethod
            // "ECallCount" selects.
            HttpContext.Session["_ECallCountData"] = dt;
            // Json.NET writes a DataTable as an array of objects, one per row, keyed by column
            // name.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            // The count includes the total row, so a result with one employee reports a count of
            // 2.
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                // Used when the manager returned no table. Serializing null produces the text
                // "null", which is not empty, so the dt != null test is what sends execution here.
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            // The JSON is sent as string content built by hand, not through a JsonResult.
            return Content(json);
        }
        #region 员工话务时长统计
        /// <summary>
        /// 员工话务时长统计
        /// </summary>
        /// <returns></returns>
        public ActionResult EmployeeCallLongCountForm()
        {
            // Page for call durations. Its grid data comes from LoadDataLong.
            return View();
        }
        public ActionResult EmployeeCallLongCountFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载话务时长统计数据
        /// </summary>
        /// <returns></returns>
        public ActionResult LoadDataLong()
        {
            // Takes the same request fields as LoadData. The difference is in what happens when
            // TypeWhere is not "1".
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            // With TypeWhere "1", all four filters apply: date range, department tree, call
            // direction and search key.
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                string departmentID = SqlIdList(Request["DepartmentName"]);
                string CallDirection = SqlSafe(Request["CallDirection"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                if (departmentID != "0" && departmentID.Length > 0)
                {
                    StringBuilder departmentIDs = new StringBuilder();
                    departmentIDs.Append(departmentID);
                    GetDepartmentID(departmentID, departmentIDs);
                    strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                    departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                }
                if (CallDirection != "全部")
                {
                    strSb.AppendFormat(" and CallDirection='{0}'", CallDirection);
                }
                if (!string.IsNullOrEmpty(key))
                {
                    strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // TypeWhere "0" applies only the date range. A value that is neither "0" nor "1"
                // adds no date condition at all and leaves _dtrange as the previous report set it.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            string language = appConfigManager.GetModel("LanguageSet");
            // Each duration appears as a raw seconds column immediately followed by a formatted
            // text column whose name contains DurationF, or 400800F for the 400/800 pair. The
            // loops below rely on that order.
            DataTable dt = calldayrecordManager.GetEmployeeCallLongDataTable(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int sum = 0;
                    // Raw columns are summed as seconds. Each formatted column is filled from the
                    // column just before it (n - 1), so reordering the pairs would put the wrong
                    // values into the text columns.
                    for (int n = 7; n < dt.Columns.Count; n++)
                    {
                        if (dt.Columns[n].ColumnName != "ExtensionNum" && dt.Columns[n].ColumnName != "RecordDate")
                        {
                            if (!dt.Columns[n].ColumnName.Contains("DurationF") && !dt.Columns[n].ColumnName.Contains("400800F"))
                            {
                                sum += Convert.ToInt32(dt.Rows[i][n]);
                            }
                            else
                            {
                                // The cell is typed object, so this call binds to
                                // ConvertTime(object). A DBNull or empty cell gives "00:00:00".
                                dt.Rows[i][n] = ConvertTime(dt.Rows[i][n - 1]);
                            }

                        }
                    }
                    // TotalDuration keeps the seconds. For example, 3725 seconds is written as
                    // 3725 here and as "01:02:05" in TotalDurationF.
                    dt.Rows[i]["TotalDuration"] = sum;
                    // sum is an int, so this call binds to the private ConvertTime(int) overload
                    // rather than the public object one.
                    dt.Rows[i]["TotalDurationF"] = ConvertTime(sum);
                }
                DataRow totalRow = dt.NewRow();
                totalRow["EmployeeName"] = language == "EN" ? "Total" : "合计";
                for (int i = 7; i < dt.Columns.Count; i++)
                {
                    // Only the raw seconds columns are summed for the total row. Formatted
                    // columns, ExtensionNum and RecordDate are skipped.
                    if (dt.Columns[i].ColumnName != "ExtensionNum" && dt.Columns[i].ColumnName != "RecordDate" && !dt.Columns[i].ColumnName.Contains("DurationF") && !dt.Columns[i].ColumnName.Contains("400800F"))
                    {
                        int sum = 0;
                        for (int n = 0; n < dt.Rows.Count; n++)
                        {
                            // The cell is turned into text before Convert.ToInt32, so string and
                            // numeric cells parse the same way.
                            sum += Convert.ToInt32(dt.Rows[n][i].ToString());
                        }
                        // The total row leaves its seconds columns empty. It writes the formatted
                        // grand total into the next column (i + 1), which is the matching
                        // DurationF column.
                        totalRow[i + 1] = ConvertTime(sum);
                    }
                }
                dt.Rows.Add(totalRow);
            }
            // Stored for export under the key that eMethod "ECallLong" selects.
            HttpContext.Session["_ECallLongData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }

        /// <summary>
        /// 秒数转换时间格式
        /// </summary>
        /// <param name="Seconds"></param>
        /// <returns></returns>
        public string ConvertTime(object Seconds)
        {
            // Null and empty text both return "00:00:00". DBNull counts as empty because its
            // ToString gives the empty string.
            if (Seconds != null && Seconds.ToString() != "")
            {
                // Convert.ToInt32 accepts a number or numeric text. The TimeSpan then splits the
                // seconds into days, hours, minutes and seconds.
                TimeSpan ts = new TimeSpan(0, 0, Convert.ToInt32(Seconds));
                int hour = 0;
                // Days are folded back into the hours so that long totals keep counting: 90061
                // seconds is 1 day 1:01:01 and prints as "25:01:01".
                if (ts.Days > 0) hour = ts.Days * 24 + ts.Hours;
                else hour = ts.Hours;
                // Each part is padded to at least two digits. Hours can run past two digits for
                // very long totals.
                return hour.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            }
            else
            {
                return "00:00:00";
            }
        }
        #endregion
        #region
        /// <summary>
        /// 员工话务费用统计
        /// </summary>
        /// <returns></returns>
        public ActionResult EmployeeCallChargeCountForm()
        {
            // Page for call charges. Its grid data comes from LoadDataCharge.
            return View();
        }
        public ActionResult EmployeeCallChargeCountFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载话务费用统计数据
        /// </summary>
        /// <returns></returns>
        public ActionResult LoadDataCharge()
        {
            // Same filter handling as LoadDataLong: "1" applies all filters, "0" applies dates
            // only, and any other value applies none.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                string departmentID = SqlIdList(Request["DepartmentName"]);
                string CallDirection = SqlSafe(Request["CallDirection"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                if (departmentID != "0" && departmentID.Length > 0)
                {
                    StringBuilder departmentIDs = new StringBuilder();
                    departmentIDs.Append(departmentID);
                    GetDepartmentID(departmentID, departmentIDs);
                    strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                    departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                }
                if (CallDirection != "全部")
                {
                    strSb.AppendFormat(" and CallDirection='{0}'", CallDirection);
                }
                if (!string.IsNullOrEmpty(key))
                {
                    strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch reads only Type and the two dates. Department, direction and key
                // are ignored.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            string language = appConfigManager.GetModel("LanguageSet");
            // This loader uses the _New charge query. Unlike the others, it keeps the table in
            // session only when the query returned one.
            DataTable dt = calldayrecordManager.GetEmployeeCallChargeDataTable_New(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);

            if (dt!=null)
            {
                // Email, CallNumber and CarryPassword are dropped before the totals, so they are
                // neither summed from index 7 on nor sent to the page.
                if (dt.Columns.Contains("Email")) dt.Columns.Remove("Email");
                if (dt.Columns.Contains("CallNumber")) dt.Columns.Remove("CallNumber");
                if (dt.Columns.Contains("CarryPassword")) dt.Columns.Remove("CarryPassword");
                if (dt != null && dt.Rows.Count > 0)
                {
                    
                    // Row totals use decimal, so charge fractions are added without binary
                    // rounding.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        decimal sum = 0;
                        // Every column from index 7, except ExtensionNum and RecordDate, is read
                        // as a charge. A non-numeric cell there would make Convert.ToDecimal
                        // throw.
                        for (int n = 7; n < dt.Columns.Count; n++)
                        {
                            if (dt.Columns[n].ColumnName != "ExtensionNum" && dt.Columns[n].ColumnName != "RecordDate")
                            {
                                sum +=Convert.ToDecimal ( dt.Rows[i][n]);
                            }
                        }
                        // Each row's own charge sum becomes its TotalCharge.
                        dt.Rows[i]["TotalCharge"] = sum;
                    }
                    DataRow totalRow = dt.NewRow();
                    totalRow["EmployeeName"] = language == "EN" ? "Total" : "合计";
                    for (int i = 7; i < dt.Columns.Count; i++)
                    {
                        if (dt.Columns[i].ColumnName != "ExtensionNum" && dt.Columns[i].ColumnName != "RecordDate")
                        {
                            // Column totals are summed as double and stored as text with three
                            // decimals, so 12.5 is written as "12.500".
                            double sum = 0;
                            for (int n = 0; n < dt.Rows.Count; n++)
                            {
                                sum += Convert.ToDouble(dt.Rows[n][i]);
                            }
                            totalRow[i] = sum.ToString("0.000");
                        }
                    }
                    dt.Rows.Add(totalRow);
                }
                // Inside the null check: a null result leaves any earlier _ECallChargeData in
                // session, so a later export would use that older table.
                HttpContext.Session["_ECallChargeData"] = dt;
            }
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            
            return Content(json);
        }
        #endregion
        #region
        /// <summary>
        /// 员工话务时段统计
        /// </summary>
        /// <returns></returns>
        public ActionResult EmployeeCallTimeCountForm()
        {
            // Page for hourly call counts. Its grid data comes from LoadDataTimeCount.
            return View();
        }
        public ActionResult EmployeeCallTimeCountFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载话务时段统计数据
        /// </summary>
        /// <returns></returns>
        public ActionResult LoadDataTimeCount()
        {
            // The "1" branch applies the department and key filters whether or not a date range is
            // chosen. It has no call-direction filter.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                string departmentID = SqlIdList(Request["DepartmentName"]);

                if (type != "全部")
                {
                    // Date bounds are set first, then department and key. Both of those are
                    // written out again in the else branch for the undated case.
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);

                    // The department tree is expanded as in LoadData, and the key then narrows the
                    // query to one extension or employee inside it.
                    if (departmentID != "0" && departmentID.Length > 0)
                    {
                        StringBuilder departmentIDs = new StringBuilder();
                        departmentIDs.Append(departmentID);
                        GetDepartmentID(departmentID, departmentIDs);
                        strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                        departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }
                    else
                    {
                        // With no department chosen, only the key filter is applied.
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }
                    // The range text is set after the filters, but its value depends only on the
                    // two dates.
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                {
                    // Undated case: the same department and key handling, with no RecordDate
                    // bounds.
                    if (departmentID != "0" && departmentID.Length > 0)
                    {
                        StringBuilder departmentIDs = new StringBuilder();
                        departmentIDs.Append(departmentID);
                        GetDepartmentID(departmentID, departmentIDs);
                        strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                        departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }
                    // Range text for the undated case.
                    HttpContext.Session["_dtrange"] = "全部";
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the date range.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            string language = appConfigManager.GetModel("LanguageSet");
            // One column per hour of the day. The export later renames them from One to TwentyFour
            // into labels from "00-01" to "23-24".
            DataTable dt = calldayrecordManager.GetEmployeeCallTimeDataTable(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Only a grand total row is added here. The hourly rows carry no per-row sum.
                int Count = dt.Rows.Count;
                if (Count > 0)
                {
                    DataRow totalRow = dt.NewRow();
                    totalRow["EmployeeName"] = language == "EN" ? "Total" : "合计";
                    // Every column from index 7, except ExtensionNum and RecordDate, is taken as
                    // an hourly count.
                    for (int i = 7; i < dt.Columns.Count; i++)
                    {
                        if (dt.Columns[i].ColumnName != "ExtensionNum" && dt.Columns[i].ColumnName != "RecordDate")
                        {
                            int sum = 0;
                            for (int n = 0; n < Count; n++)
                            {
                                // Convert.ToInt32 throws on a cell it cannot read, such as DBNull,
                                // so every hourly cell must hold a number.
                                sum += Convert.ToInt32(dt.Rows[n][i]);
                            }
                            totalRow[i] = sum;
                        }
                    }
                    dt.Rows.Add(totalRow);
                }
            }
            // Stored for export under the key that eMethod "ECallTime" selects.
            HttpContext.Session["_ECallTimeData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion
        #region 部门统计
        #region 部门话务统计
        /// <summary>
        /// 部门话务统计
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchCallNumCountForm()
        {
            // Page for department call counts. Its grid data comes from BranchLoadDataNumCount.
            return View();
        }
        public ActionResult BranchCallNumCountFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载部门通话数量数据
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchLoadDataNumCount()
        {
            // The department reports take the department name from the Content field, not an id
            // list, so no sub-department expansion happens.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // The key is the exact department name typed or picked on the page, with its
                // quotes doubled.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                string CallDirection = SqlSafe(Request["CallDirection"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                // The name filter goes into both strSb and departmentWhere, so the manager sees it
                // in both arguments.
                if (!string.IsNullOrEmpty(key))
                {
                    strSb.AppendFormat(" and DepartmentName='{0}' ", key);
                    departmentWhere = " DepartmentName='" + key + "'";
                }

                // The direction filter works as in the employee reports.
                if (CallDirection != "全部")
                {
                    strSb.AppendFormat(" and CallDirection='{0}'", CallDirection);
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the date range.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            string language = appConfigManager.GetModel("LanguageSet");
            // Grid data for the department counts is fetched here.
            DataTable dt = calldayrecordManager.GetDepartmentCallCountDataTable(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int sum = 0;
                    // Columns from index 6 on are all summed, with no name exclusions, so every
                    // column from index 6 must hold a whole number.
                    for (int n = 6; n < dt.Columns.Count; n++)
                    {
                        sum += Convert.ToInt32(dt.Rows[i][n]);
                    }
                    // Each department row gets its own TotalCount.
                    dt.Rows[i]["TotalCount"] = sum;
                }
                DataRow totalRow = dt.NewRow();
                // Department tables carry the total label in DepartmentName.
                totalRow["DepartmentName"] = language == "EN" ? "Total" : "合计";

                // The grand total runs over the same index-6-onward columns, including TotalCount.
                for (int i = 6; i < dt.Columns.Count; i++)
                {
                    int sum = 0;
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        sum += Convert.ToInt32(dt.Rows[n][i]);
                    }
                    totalRow[i] = sum;
                }
                dt.Rows.Add(totalRow);
            }

            // Stored for export under the key that eMethod "DCallCount" selects.
            HttpContext.Session["_DCallCountData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion
        #region 部门话务时长统计
        /// <summary>
        /// 部门话务时长统计
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchCallLongCountForm()
        {
            // Page for department call durations. Its grid data comes from
            // BranchLoadDataLongCount.
            return View();
        }
        public ActionResult BranchCallLongCountFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载部门通话时长数据
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchLoadDataLongCount()
        {
            // Department duration report. It filters the same way as the department count report.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // The key is an exact department name. There is no id list here.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                string CallDirection = SqlSafe(Request["CallDirection"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                // The department name filter is added to both the condition and departmentWhere.
                if (!string.IsNullOrEmpty(key))
                {
                    strSb.AppendFormat(" and DepartmentName='{0}' ", key);
                    departmentWhere = " DepartmentName='" + key + "'";
                }
                // Optional call-direction filter, as in the other "1" branches.
                if (CallDirection != "全部")
                {
                    strSb.AppendFormat(" and CallDirection='{0}'", CallDirection);
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the date range.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            string language = appConfigManager.GetModel("LanguageSet");
            // Same seconds-then-text column pairs as the employee duration table, but the numeric
            // columns start at index 6.
            DataTable dt = calldayrecordManager.GetDepartmentCallLongDataTable(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int sum = 0;
                    // Raw columns are summed as seconds. Formatted DurationF or 400800F columns
                    // are filled from the column just before them.
                    for (int n = 6; n < dt.Columns.Count; n++)
                    {
                        if (!dt.Columns[n].ColumnName.Contains("DurationF") && !dt.Columns[n].ColumnName.Contains("400800F"))
                        {
                            sum += Convert.ToInt32(dt.Rows[i][n]);
                        }
                        else
                        {
                            // The object overload turns a DBNull neighbour into "00:00:00".
                            dt.Rows[i][n] = ConvertTime(dt.Rows[i][n - 1]);
                        }
                    }
                    // Seconds go in TotalDuration and hh:mm:ss text goes in TotalDurationF, for
                    // example 61 seconds as "00:01:01".
                    dt.Rows[i]["TotalDuration"] = sum;
                    dt.Rows[i]["TotalDurationF"] = ConvertTime(sum);
                }
                DataRow totalRow = dt.NewRow();
                totalRow["DepartmentName"] = language == "EN" ? "Total" : "合计";

                for (int i = 6; i < dt.Columns.Count; i++)
                {
                    // The grand total skips the formatted columns and sums only the seconds
                    // columns.
                    if (!dt.Columns[i].ColumnName.Contains("DurationF") && !dt.Columns[i].ColumnName.Contains("400800F"))
                    {
                        int sum = 0;
                        for (int n = 0; n < dt.Rows.Count; n++)
                        {
                            sum += Convert.ToInt32(dt.Rows[n][i].ToString());
                        }
                        // The formatted total lands in the following DurationF column. The seconds
                        // cells of the total row stay empty.
                        totalRow[i + 1] = ConvertTime(sum);
                    }
                }
                dt.Rows.Add(totalRow);
            }
            // Stored for export under the key that eMethod "DCallLong" selects.
            HttpContext.Session["_DCallLongData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion
        #region 部门话务费用统计
        /// <summary>
        /// 部门话务费用统计
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchCallChargeCountForm()
        {
            // Page for department charges. Its grid data comes from BranchLoadDataChargeCount.
            return View();
        }
        public ActionResult BranchCallChargeCountFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载部门通话费用数据
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchLoadDataChargeCount()
        {
            // Department charge report. It filters the same way as the other department reports.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // The key is matched exactly against DepartmentName.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                string CallDirection = SqlSafe(Request["CallDirection"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                // The name filter goes into the condition and into departmentWhere.
                if (!string.IsNullOrEmpty(key))
                {
                    strSb.AppendFormat(" and DepartmentName='{0}' ", key);
                    departmentWhere = " DepartmentName='" + key + "'";
                }
                // A CallDirection other than "全部" filters by its exact text.
                if (CallDirection != "全部")
                {
                    strSb.AppendFormat(" and CallDirection='{0}'", CallDirection);
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the date range.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            string language = appConfigManager.GetModel("LanguageSet");
            // The _New department charge query. Unlike the employee version, it removes no columns
            // before summing.
            DataTable dt = calldayrecordManager.GetDepartmentCallChargeDataTable_New(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Starting at 0.000m gives the decimal a scale of three, so adding 1.5 yields
                    // 1.500 and the row total shows at least three decimals.
                    decimal sum = 0.000m;
                    for (int n = 6; n < dt.Columns.Count; n++)
                    {
                        // Every column from index 6 is converted as a charge. A non-numeric cell
                        // would throw.
                        sum += Convert.ToDecimal(dt.Rows[i][n]);
                    }
                    dt.Rows[i]["TotalCharge"] = sum;
                }
                DataRow totalRow = dt.NewRow();
                totalRow["DepartmentName"] = language == "EN" ? "Total" : "合计";
                for (int i = 6; i < dt.Columns.Count; i++)
                {
                    double sum = 0;
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        sum += Convert.ToDouble(dt.Rows[n][i]);
                    }
                    // The grand total is summed as double and written as text with three decimals.
                    totalRow[i] = sum.ToString("0.000");
                }
                dt.Rows.Add(totalRow);
            }
            // Stored for export under the key that eMethod "DCallCharge" selects.
            HttpContext.Session["_DCallChargeData"] = dt;
            
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion
        #region 部门话务时段统计
        /// <summary>
        /// 部门话务时段统计
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchCallTimeCountForm()
        {
            // Page for department hourly counts. Its grid data comes from BranchLoadDataTimeCount.
            return View();
        }
        public ActionResult BranchCallTimeCountFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载部门通话时段数据
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchLoadDataTimeCount()
        {
            // Hourly counts per department. The "1" branch filters by department name with or
            // without dates and has no direction filter.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);

                // With dates: the bounds first, then the optional department name.
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and DepartmentName='{0}' ", key);
                        departmentWhere = " DepartmentName='" + key + "'";
                    }

                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                {
                    // Without dates, only the department name filter applies.
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and DepartmentName='{0}' ", key);
                        departmentWhere = " DepartmentName='" + key + "'";
                    }

                    HttpContext.Session["_dtrange"] = "全部";
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the date range.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            string language = appConfigManager.GetModel("LanguageSet");
            // Hour columns start at index 6 and are all summed into the grand total row.
            DataTable dt = calldayrecordManager.GetDepartmentCallTimeDataTable(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow totalRow = dt.NewRow();
                totalRow["DepartmentName"] = language == "EN" ? "Total" : "合计";
                // No per-row total here. Only the column sums go into the last row.
                for (int i = 6; i < dt.Columns.Count; i++)
                {
                    int sum = 0;
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        sum += Convert.ToInt32(dt.Rows[n][i]);
                    }
                    totalRow[i] = sum;
                }
                dt.Rows.Add(totalRow);
            }
            // Stored for export under the key that eMethod "DCallTime" selects.
            HttpContext.Session["_DCallTimeData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion
        #endregion

        #region 来去电号码话务统计
        /// <summary>
        /// 来去电号码话务统计
        /// </summary>
        /// <returns></returns>
        public ActionResult ComeAndGoCountForm()
        {
            // Page for incoming and outgoing number counts. Its grid data comes from
            // ComeAndGoLoadDataCount.
            return View();
        }
        public ActionResult ComeAndGoCountFormEN()
        {
            return View();
        }
        public ActionResult ComeAndGoLoadDataCount()
        {
            // TypeWhere "1" applies dates and the key, "0" applies dates only, and any other value
            // applies no date filter.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();

            // Builds its authority condition inline instead of calling getAuthority.
            // EmployeeID_Authority is used only when its text contains "EmployeeID".
            string authorityWhere = "";
            if (HttpContext.Session["EmployeeID_Authority"] != null && HttpContext.Session["EmployeeID_Authority"].ToString().Contains("EmployeeID"))
            {
                // When the EmployeeID condition applies, the name condition, if present, is
                // appended after it.
                authorityWhere = HttpContext.Session["EmployeeID_Authority"].ToString();
                if (HttpContext.Session["EmployeeName_Authority"] != null)
                    authorityWhere += HttpContext.Session["EmployeeName_Authority"].ToString();
            }
            else
            {
                // Otherwise only EmployeeName_Authority is used, or nothing at all.
                if (HttpContext.Session["EmployeeName_Authority"] != null)
                    authorityWhere = HttpContext.Session["EmployeeName_Authority"].ToString();
            }

            // The same " 1=1" head as the other loaders, followed by the inline authority text.
            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // Here the key is matched against the department name or the employee name.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    // With dates: bounds, then the optional name match.
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    if (!string.IsNullOrEmpty(key))
                    {
                        // One key matches either a department or an employee with that exact name.
                        strSb.AppendFormat(" and (DepartmentName='{0}' or EmployeeName='{0}' )", key);
                    }
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                {

                    // Without dates, only the name match applies.
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and (DepartmentName='{0}' or EmployeeName='{0}')", key);
                    }

                    HttpContext.Session["_dtrange"] = "全部";
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the date range.
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                if (type != "全部")
                {
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
            }
            // This manager takes a full clause, so " where " is prefixed here. The other queries
            // receive only the condition.
            DataTable dt = callnumdayrecordManager.GetDataTableComeAndGoBLL(" where " + strSb.ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                // Two added text columns hold hh:mm:ss forms of the outgoing and picked-up
                // durations. The raw seconds columns stay for the page and are removed later by
                // the export.
                dt.Columns.Add("CallOutDurationF");
                dt.Columns.Add("CallInPickedUpDurationF");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each cell goes through ConvertTime(object), so a DBNull duration becomes
                    // "00:00:00".
                    dt.Rows[i]["CallOutDurationF"] = ConvertTime(dt.Rows[i]["CallOutDuration"]);
                    dt.Rows[i]["CallInPickedUpDurationF"] = ConvertTime(dt.Rows[i]["CallInPickedUpDuration"]);
                }
            }
            // No total row is added to this table, so the export numbers every row.
            HttpContext.Session["_CComeAndGoData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            // The json != "null" test covers the serializer's output for a null table, in addition
            // to the dt check.
            if (!string.IsNullOrEmpty(json) && json != "null" && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }

        #endregion
        #region 员工话务排行
        /// <summary>
        /// 员工话务排行
        /// </summary>
        /// <returns></returns>
        public ActionResult EmployeeCallChargeRankingForm()
        {
            // Page for the employee ranking. Its grid data comes from EmployeeCallChargeRanking.
            return View();
        }
        public ActionResult EmployeeCallChargeRankingFormEN()
        {
            return View();
        }
        public ActionResult EmployeeCallChargeRanking()
        {
            // TypeWhere "1" applies the filters. Any other value limits the ranking to today.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // The key matches an extension or employee name. The department id list is
                // expanded through the tree.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                string departmentID = SqlIdList(Request["DepartmentName"]);

                if (type != "全部")
                {
                    // Dated case: bounds first, then department and key.
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    // A chosen department adds its whole subtree to the IN list and to
                    // departmentWhere before the key filter.
                    if (departmentID != "0" && departmentID.Length > 0)
                    {
                        StringBuilder departmentIDs = new StringBuilder();
                        departmentIDs.Append(departmentID);
                        GetDepartmentID(departmentID, departmentIDs);
                        strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                        departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }
                    else
                    {
                        // With no department chosen, only the key filter is added.
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                {
                    // Undated case: the same department and key handling, with no RecordDate
                    // bounds.
                    if (departmentID != "0" && departmentID.Length > 0)
                    {
                        StringBuilder departmentIDs = new StringBuilder();
                        departmentIDs.Append(departmentID);
                        GetDepartmentID(departmentID, departmentIDs);
                        strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                        departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(key))
                        {
                            strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                        }
                    }


                    // Range text for the undated ranking.
                    HttpContext.Session["_dtrange"] = "全部";
                }
                #endregion
            }
            else
            {
                // Without filters the ranking covers today only.
                strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'",
                                   System.DateTime.Now.ToString("yyyy-MM-dd"),
                                   System.DateTime.Now.ToString("yyyy-MM-dd"));
                HttpContext.Session["_dtrange"] = System.DateTime.Now.ToString("yyyy-MM-dd") + "—" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            string language = appConfigManager.GetModel("LanguageSet");
            
            // The second argument, "EmployeeName,ExtensionNum,DepartmentID", and the empty third
            // argument are passed through to the manager with the condition, isShow and
            // departmentWhere.
            DataTable dt = calldayrecordManager.GetCallChargeRanking(strSb.ToString(), "EmployeeName,ExtensionNum,DepartmentID", "", System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow totalRow = dt.NewRow();
                // The label goes in EmployeeName of a new last row.
                totalRow["EmployeeName"] = language == "EN" ? "Total" : "合计";
                decimal Charge = 0;
                int Count = 0; int Duration = 0;
                // TryParse skips a value that does not parse, such as DBNull, whose text is empty.
                // A blank cell therefore adds nothing instead of throwing.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    decimal charges = 0;
                    if (decimal.TryParse(dt.Rows[i]["TotalCharge"].ToString(), out charges))
                    {
                        Charge += charges;
                    }

                    int counts = 0;
                    if (int.TryParse(dt.Rows[i]["TotalCount"].ToString(), out counts))
                    {
                        Count += counts;
                    }

                    int durations = 0;
                    if (int.TryParse(dt.Rows[i]["TotalDuration"].ToString(), out durations))
                    {
                        Duration += durations;
                    }
                }
                // Only the three total columns of the grand total row are filled. Every other cell
                // stays empty.
                totalRow["TotalCharge"] = Charge;
                totalRow["TotalCount"] = Count;
                totalRow["TotalDuration"] = Duration;
                dt.Rows.Add(totalRow);
            }
            // Stored for export under the key that eMethod "ECallChargeRanking" selects.
            HttpContext.Session["_ECallChargeRankingData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion
        #region 部门话务排行
        /// <summary>
        /// 部门话务排行
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchCallChargeRankingForm()
        {
            // Page for the department ranking. Its grid data comes from BranchCallChargeRanking.
            return View();
        }
        public ActionResult BranchCallChargeRankingFormEN()
        {
            return View();
        }
        public ActionResult BranchCallChargeRanking()
        {
            // Department ranking: the key is an exact department name, and any TypeWhere other
            // than "1" means today.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // The department name typed on the page, with its quotes doubled.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);

                if (type != "全部")
                {
                    // Dated case: bounds, then the optional name filter in both the condition and
                    // departmentWhere.
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and DepartmentName='{0}'", key);
                        departmentWhere = " DepartmentName='" + key + "'";
                    }

                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                {
                    // Undated case: only the optional name filter.
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and DepartmentName='{0}'", key);
                        departmentWhere = " DepartmentName='" + key + "'";
                    }

                    HttpContext.Session["_dtrange"] = "全部";
                }
                #endregion
            }
            else
            {
                // Default range: today only.
                strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'",
                                   System.DateTime.Now.ToString("yyyy-MM-dd"),
                                   System.DateTime.Now.ToString("yyyy-MM-dd"));
                HttpContext.Session["_dtrange"] = System.DateTime.Now.ToString("yyyy-MM-dd") + "—" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            string language = appConfigManager.GetModel("LanguageSet");

            // The same ranking query as for employees, with DepartmentID as the only grouping
            // argument.
            DataTable dt = calldayrecordManager.GetCallChargeRanking(strSb.ToString(), "DepartmentID", "", System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow totalRow = dt.NewRow();
                // The label goes in DepartmentName.
                totalRow["DepartmentName"] = language == "EN" ? "Total" : "合计";
                decimal Charge = 0;
                int Count = 0; int Duration = 0;
                // The three totals are summed with TryParse, so cells that do not parse are
                // skipped.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    decimal charges = 0;
                    if (decimal.TryParse(dt.Rows[i]["TotalCharge"].ToString(), out charges))
                    {
                        Charge += charges;
                    }

                    int counts = 0;
                    if (int.TryParse(dt.Rows[i]["TotalCount"].ToString(), out counts))
                    {
                        Count += counts;
                    }

                    int durations = 0;
                    if (int.TryParse(dt.Rows[i]["TotalDuration"].ToString(), out durations))
                    {
                        Duration += durations;
                    }
                }
                totalRow["TotalCharge"] = Charge;
                totalRow["TotalCount"] = Count;
                totalRow["TotalDuration"] = Duration;
                dt.Rows.Add(totalRow);
            }
            // Stored under the key that eMethod "DCallRanking" selects.
            HttpContext.Session["_DCallRankingData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion
        #region 区域话务统计
        /// <summary>
        /// 区域话务统计
        /// </summary>
        /// <returns></returns>
        public ActionResult AreaCallCountForm()
        {
            // Page for area statistics. Its grid data comes from AreaCallCount.
            return View();
        }
        public ActionResult AreaCallCountFormEN()
        {
            return View();
        }
        public ActionResult AreaCallCount()
        {
            // The area report applies no authority condition and no " 1=1" head. Its clauses start
            // with " AND", and the first one is trimmed below.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                // Direction is a code from the page. It is mapped to stored text below rather than
                // quoted as sent.
                string Direction = Request["Direction"];


                if (type != "全部")
                {
                    // The date clause is written with its leading " AND" like every other clause,
                    // so that one trim works in every case.
                    strSb.AppendFormat(" AND RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                if (Direction != "全部")
                {
                    // Mapping: "0" becomes 来电 (incoming), "1" becomes 去电 (outgoing), and any other
                    // code becomes 内线 (internal).
                    if (Direction == "0") Direction = "来电";
                    else if (Direction == "1") Direction = "去电"; else Direction = "内线";
                    strSb.AppendFormat(" AND CallDirection='{0}'", Direction);
                }
                if (!string.IsNullOrEmpty(key))
                {
                    // The two calls build one group, so the key matches either the Area or the
                    // AreaName column exactly.
                    strSb.AppendFormat(" AND (Area='{0}' ", key);
                    strSb.AppendFormat(" OR AreaName='{0}')", key);
                }
                // Remove(0, 4) drops the first " AND", so " AND CallDirection=..." becomes "
                // CallDirection=...". With no filters the builder is empty and is left as it is.
                if (strSb.Length > 0)
                    strSb.Remove(0, 4);
                #endregion
            }
            else
            {
                // No leading AND here, because this is the only clause.
                strSb.AppendFormat(" RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'",
                                   System.DateTime.Now.ToString("yyyy-MM-dd"),
                                   System.DateTime.Now.ToString("yyyy-MM-dd"));
                HttpContext.Session["_dtrange"] = System.DateTime.Now.ToString("yyyy-MM-dd") + "—" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            string language = appConfigManager.GetModel("LanguageSet");

            // Created for this request only. It is not one of the controller's fields.
            AreadayrecordManager areadayrecordManager = new AreadayrecordManager();
            // The manager receives only the bare condition, which may be an empty string when no
            // filter applied.
            DataTable dt = areadayrecordManager.GetDataTable(strSb.ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow totalRow = dt.NewRow();
                // The total label goes in Area. CallCharge, CallCount and CallDuration are summed
                // with TryParse skipping.
                totalRow["Area"] = language == "EN" ? "Total" : "合计";
                decimal Charge = 0;
                int Count = 0; int Duration = 0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    decimal charges = 0;
                    if (decimal.TryParse(dt.Rows[i]["CallCharge"].ToString(), out charges))
                    {
                        Charge += charges;
                    }

                    int counts = 0;
                    if (int.TryParse(dt.Rows[i]["CallCount"].ToString(), out counts))
                    {
                        Count += counts;
                    }

                    int durations = 0;
                    if (int.TryParse(dt.Rows[i]["CallDuration"].ToString(), out durations))
                    {
                        Duration += durations;
                    }
                }
                totalRow["CallCharge"] = Charge;
                totalRow["CallCount"] = Count;
                totalRow["CallDuration"] = Duration;
                dt.Rows.Add(totalRow);
            }
            // Stored under the key that eMethod "ACallCount" selects.
            HttpContext.Session["_ACallCountData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion

        #region 随身密码话务统计
        public ActionResult EmployeeCarryPasswordCallChargeRanking()
        {
            // Page for the carry-password report. Its grid data comes from EmployeeCarryPassword.
            return View();
        }
        /// <summary>
        /// English form of the carry-password page.
        /// </summary>
        public ActionResult EmployeeCarryPasswordCallChargeRankingEN()
        {
            return View();
        }
        public ActionResult EmployeeCarryPassword()
        {
            // Carry-password ranking. TypeWhere "1" applies the filters, and any other value means
            // today.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
          
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // The key is matched against four fields below.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);
                
                // The department id is reduced to digits and commas before it is expanded through
                // the tree.
                string departmentID = SqlIdList(Request["DepartmentName"]);
        
                if (type != "全部")
                {
                    // Written as two AppendFormat calls, but produces the same whole-day bounds as
                    // the other loaders.
                    strSb.AppendFormat(" AND RecordDate >= '{0} 00:00:00'", startdata );
                    strSb.AppendFormat(" AND RecordDate <= '{0} 23:59:59'", enddata);
                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                    HttpContext.Session["_dtrange"] = "全部";
                //部门权限

                if (departmentID != "0" && departmentID.Length > 0)
                {
                    // The department subtree goes only into the condition string. No
                    // departmentWhere exists for this query.
                    StringBuilder departmentIDs = new StringBuilder();
                    departmentIDs.Append(departmentID);
                    GetDepartmentID(departmentID, departmentIDs);
                    strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                  
                }
                if (!string.IsNullOrEmpty(key))
                {
                    // The three calls build one bracketed OR group that matches the key against
                    // employee name, department name, carry password or extension.
                    strSb.AppendFormat(" AND ( EmployeeName='{0}' ", key);
                    strSb.AppendFormat(" OR DepartmentName='{0}' ", key);
                    strSb.AppendFormat(" OR CarryPassword='{0}' or ExtensionNum='{0}' )", key);
                }
                #endregion
            }
            else
            {
                // Default range: today only.
                strSb.AppendFormat(" AND RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'",
                       System.DateTime.Now.ToString("yyyy-MM-dd"),
                       System.DateTime.Now.ToString("yyyy-MM-dd"));
                HttpContext.Session["_dtrange"] = System.DateTime.Now.ToString("yyyy-MM-dd") + "—" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            string language = appConfigManager.GetModel("LanguageSet");
          
            // Grouped by "EmployeeName,ExtensionNum". The manager receives no isShow or department
            // argument here.
            DataTable dt = calldayrecordManager.GetCarryPasswordCallChargeRanking(strSb.ToString(), "EmployeeName,ExtensionNum", "");
            if (dt != null && dt.Rows.Count > 0)
            {
                DataRow totalRow = dt.NewRow();
                // The total label goes in EmployeeName.
                totalRow["EmployeeName"] = language == "EN" ? "Total" : "合计";
                decimal Charge = 0;
                int Count = 0; int Duration = 0;
                // TryParse sums of charge, count and seconds. Cells that do not parse add nothing.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    decimal charges = 0;
                    if (decimal.TryParse(dt.Rows[i]["TotalCharge"].ToString(), out charges))
                    {
                        Charge += charges;
                    }

                    int counts = 0;
                    if (int.TryParse(dt.Rows[i]["TotalCount"].ToString(), out counts))
                    {
                        Count += counts;
                    }

                    int durations = 0;
                    if (int.TryParse(dt.Rows[i]["TotalDuration"].ToString(), out durations))
                    {
                        Duration += durations;
                    }
                }
                totalRow["TotalCharge"] = Charge;
                totalRow["TotalCount"] = Count;
                totalRow["TotalDuration"] = Duration;
                dt.Rows.Add(totalRow);
            }
            // Stored under the key that eMethod "ECarryPassword" selects.
            HttpContext.Session["_ECarryPasswordData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion

        #region 员工月度账单
        /// <summary>
        /// 员工月度账单统计
        /// </summary>
        /// <returns></returns>
        public ActionResult EmployeeCallChargeCountMonthlyForm()
        {
            // Page for the monthly employee bill. Its grid data comes from LoadDataMonthlyCharge.
            return View();
        }
        public ActionResult EmployeeCallChargeCountMonthlyFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载员工月度账单数据
        /// </summary>
        /// <returns></returns>
        public ActionResult LoadDataMonthlyCharge()
        {
            // Monthly bill: StartDta names a month, and TypeWhere "1" adds department and key
            // filters.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();

            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);

            //判断实际选择时间，返回实际区间时间
            string startdata = Request["StartDta"];
            string enddata = "";
            // Any date within the chosen month maps to the first of that month at midnight. The
            // end bound is the first of the next month, so December rolls over to January of the
            // next year through AddMonths.
            if (!string.IsNullOrEmpty(startdata))
            {
                // Convert.ToDateTime parses with the server's culture and throws on text it cannot
                // read.
                DateTime startMonth = Convert.ToDateTime(startdata);
                // Digits are not DateTime format codes, so "01" is copied as literal text and the
                // day is always the first, whatever day was picked.
                enddata = startMonth.AddMonths(1).ToString("yyyy-MM-01 00:00:00");
                startdata = startMonth.ToString("yyyy-MM-01 00:00:00");
            }
           
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // The key matches an extension or employee name, as in the other employee reports.
                string key = SqlSafe(Request["Content"]);

                string departmentID = SqlIdList(Request["DepartmentName"]);

                // The end bound uses "<", which matches the half-open month range.
                strSb.AppendFormat(" and RecordDate>='{0}' and RecordDate<'{1}'", startdata, enddata);
              
                // A chosen department adds its subtree to both the condition and departmentWhere
                // before the key filter.
                if (departmentID != "0" && departmentID.Length > 0)
                {
                    StringBuilder departmentIDs = new StringBuilder();
                    departmentIDs.Append(departmentID);
                    GetDepartmentID(departmentID, departmentIDs);
                    strSb.AppendFormat(" and DepartmentID in ({0})", departmentIDs.ToString());
                    departmentWhere = " DepartmentID in (" + departmentIDs.ToString() + ")";
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                    }
                }
                else
                {
                    // With no department chosen, only the key filter is added.
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and (ExtensionNum='{0}' or EmployeeName='{0}')", key);
                    }
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the month range. Any other TypeWhere adds no date
                // condition.
                strSb.AppendFormat(" and RecordDate>='{0}' and RecordDate<'{1}'", startdata, enddata);
            }
            
            // The range text is the month's start timestamp. With an empty StartDta both bounds
            // stay empty, and so does this text.
            HttpContext.Session["_dtrange"] = startdata;
            string language = appConfigManager.GetModel("LanguageSet");
            
            //根据月份进行取得
            DataTable dt = calldayrecordManager.GetEmployeeCallChargeDataTable_Monthly(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);

            // Email, CallNumber and CarryPassword are removed, and a MessageCharge column is
            // added, before anything is summed.
            if (dt.Columns.Contains("Email")) dt.Columns.Remove("Email");
            if (dt.Columns.Contains("CallNumber")) dt.Columns.Remove("CallNumber");
            if (dt.Columns.Contains("CarryPassword")) dt.Columns.Remove("CarryPassword");
            dt.Columns.Add("MessageCharge");
            if (dt != null && dt.Rows.Count > 0)
            {
                
                // Every employee is loaded once, and each row is looked up in memory by
                // EmployeeID.
                var listEmployee = new EmployeeManager().GetModelList("");
                Employee model;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int employeeID = 0;
                    if (int.TryParse(dt.Rows[i]["EmployeeID"].ToString(), out employeeID))
                    {
                        model = listEmployee.Find(em => em.EmployeeID == employeeID);
                        if (model != null)
                        {
                            // MonthlyRent and MessageCharge come from the employee record and
                            // replace the query's values. A row whose EmployeeID does not parse,
                            // or has no match, keeps what it had.
                            dt.Rows[i]["MonthlyRent"] = model.MonthlyRent;
                            dt.Rows[i]["MessageCharge"] = model.MessageCharge;
                        }
                    }
                }
                // Second pass: non-numeric MonthlyRent or MessageCharge cells are set to 0. Every
                // parsable cell from index 7, except ExtensionNum and RecordDate, is then added to
                // TotalCharge, and cells that fail to parse are skipped.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    decimal sum = 0;
                    decimal valueRow;
                    for (int n = 7; n < dt.Columns.Count; n++)
                    {
                        if (dt.Columns[n].ColumnName == "MonthlyRent")
                        {
                            // The rent cell is checked before the general sum below, so a blank
                            // rent first becomes 0m and is then added as zero.
                            if (dt.Rows[i][n] == null || !decimal.TryParse(dt.Rows[i][n].ToString(), out valueRow))
                            { dt.Rows[i][n] = 0m; }
                        }
                        if (dt.Columns[n].ColumnName == "MessageCharge")
                        {
                            if (dt.Rows[i][n] == null || !decimal.TryParse(dt.Rows[i][n].ToString(), out valueRow))
                            { dt.Rows[i][n] = 0m; }
                        }
                        // The sum uses TryParse instead of Convert, so text columns past index 7
                        // are skipped instead of throwing.
                        if (dt.Columns[n].ColumnName != "ExtensionNum" && dt.Columns[n].ColumnName != "RecordDate"
                            && dt.Rows[i][n] != null && decimal.TryParse(dt.Rows[i][n].ToString(), out valueRow))
                        {
                            sum += valueRow;
                        }
                    }
                    // The row's TotalCharge includes the monthly rent and message charge along
                    // with the call charges.
                    dt.Rows[i]["TotalCharge"] = sum;
                }
                DataRow totalRow = dt.NewRow();
                totalRow["EmployeeName"] = language == "EN" ? "Total" : "合计";
                for (int i = 7; i < dt.Columns.Count; i++)
                {
                    if (dt.Columns[i].ColumnName != "ExtensionNum" && dt.Columns[i].ColumnName != "RecordDate")
                    {
                        // Column totals use double with TryParse skipping, and each is written as
                        // text with three decimals.
                        double sum = 0;
                        double valueRow;
                        for (int n = 0; n < dt.Rows.Count; n++)
                        {
                            if (dt.Rows[n][i]!=null && double.TryParse ( dt.Rows[n][i].ToString (),out valueRow))
                            sum += valueRow;
                        }
                        totalRow[i] = sum.ToString("0.000");
                    }
                }
                dt.Rows.Add(totalRow);
            }
            // Stored under the key that eMethod "ECallChargeMonthly" selects.
            HttpContext.Session["_ECallChargeMonthlyData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }

            return Content(json);
        }
        #endregion

        #region 部门账单
        /// <summary>
        /// 部门月度账单统计
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchCallChargeCountMonthlyForm()
        {
            // Page for the monthly department bill. Its grid data comes from
            // BranchLoadDataChargeCountMonthly.
            return View();
        }
        public ActionResult BranchCallChargeCountMonthlyFormEN()
        {
            return View();
        }
        /// <summary>
        /// 加载部门月度账单数据
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchLoadDataChargeCountMonthly()
        {
            // Monthly department bill: the month comes from StartDta, and TypeWhere "1" may add an
            // id list.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            strSb.AppendFormat(" 1=1 {0}", authorityWhere);

            //判断实际选择时间，返回实际区间时间
            string startdata = Request["StartDta"];
            string enddata = "";
            // Same month arithmetic as the employee bill: the first of the month up to, but not
            // including, the first of the next month.
            if (!string.IsNullOrEmpty(startdata))
            {
                DateTime startMonth = Convert.ToDateTime(startdata);
                enddata = startMonth.AddMonths(1).ToString("yyyy-MM-01 00:00:00");
                startdata = startMonth.ToString("yyyy-MM-01 00:00:00");
            }
            string departmentWhere = "";
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // Reads the DepartmentID field, not DepartmentName, and keeps the ids as given,
                // with no descendant expansion.
                string departmentID = SqlIdList(Request["DepartmentID"]);

                // The month range always applies in this branch.
                strSb.AppendFormat(" and RecordDate>='{0}' and RecordDate<'{1}'", startdata, enddata);

                // An id string that becomes empty after filtering adds no department clause.
                if (!string.IsNullOrEmpty(departmentID))
                {
                    strSb.AppendFormat(" and DepartmentID in ({0}) ", departmentID);
                    departmentWhere = " DepartmentID in (" + departmentID + ")";
                }
                #endregion
            }
            else if (TypeWhere == "0")
            {
                // The "0" branch applies only the month range.
                strSb.AppendFormat(" and RecordDate>='{0}' and RecordDate<'{1}'", startdata, enddata);
            }

            // The range text is the month's start timestamp.
            HttpContext.Session["_dtrange"] = startdata;
            string language = appConfigManager.GetModel("LanguageSet");

            //根据月份进行取得
            DataTable dt = calldayrecordManager.GetDepartmentCallChargeDataTable_Monthly(strSb.ToString(), System.Configuration.ConfigurationManager.AppSettings["isShow"], departmentWhere);

            if (dt != null)
            {
                // Each department row gets MonthlyRent and MessageCharge as sums over every
                // employee whose DepartmentID matches. A department with no employees gets 0 for
                // both.
                dt.Columns.Add("MessageCharge");
                var listEmployee = new EmployeeManager().GetModelList("");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    int rowDepartmentID = 0;
                    // "DepartmentId" also finds a column named DepartmentID, because DataTable
                    // column lookup falls back to a case-insensitive match.
                    if (int.TryParse(dt.Rows[i]["DepartmentId"].ToString(), out rowDepartmentID))
                    {
                        var departmentEmployees = listEmployee.FindAll(em => em.DepartmentID == rowDepartmentID);
                        decimal MonthlyRent = 0;
                        decimal MessageCharge = 0;
                        if (departmentEmployees != null)
                            foreach (var item in departmentEmployees)
                            {
                                MonthlyRent += item.MonthlyRent;
                                MessageCharge += item.MessageCharge;
                            }
                        // Overwrites any rent value from the query with the employee-based sum.
                        dt.Rows[i]["MonthlyRent"] = MonthlyRent;
                        dt.Rows[i]["MessageCharge"] = MessageCharge;
                    }
                }
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Starting at 0.000m keeps at least three decimals in each row total.
                    decimal sum = 0.000m;
                    decimal valueRow;
                    // From index 6, every cell that parses as a decimal is added, with no name
                    // exclusions. Blank rent and message cells are first set to 0m.
                    for (int n = 6; n < dt.Columns.Count; n++)
                    {
                        if (dt.Columns[n].ColumnName == "MonthlyRent")
                        {
                            if (dt.Rows[i][n] == null || !decimal.TryParse(dt.Rows[i][n].ToString(), out valueRow))
                            { dt.Rows[i][n] = 0m; }
                        }
                        if (dt.Columns[n].ColumnName == "MessageCharge")
                        {
                            if (dt.Rows[i][n] == null || !decimal.TryParse(dt.Rows[i][n].ToString(), out valueRow))
                            { dt.Rows[i][n] = 0m; }
                        }
                        if (dt.Rows[i][n] != null && decimal.TryParse(dt.Rows[i][n].ToString(), out valueRow))
                        {
                            sum += valueRow;
                        }
                    }
                    // TotalCharge includes rent and message charges along with the call charges.
                    dt.Rows[i]["TotalCharge"] = sum;
                }
                DataRow totalRow = dt.NewRow();
                totalRow["DepartmentName"] = language == "EN" ? "Total" : "合计";
                // Column totals from index 6 are summed as double and written with three decimals.
                for (int i = 6; i < dt.Columns.Count; i++)
                {
                    double sum = 0;
                    double valueRow;
                    for (int n = 0; n < dt.Rows.Count; n++)
                    {
                        if (dt.Rows[n][i] != null && double.TryParse(dt.Rows[n][i].ToString(), out valueRow))
                        {
                            sum += valueRow;
                        }
                    }
                    totalRow[i] = sum.ToString("0.000");
                }
                dt.Rows.Add(totalRow);
            }
            // Stored under the key that eMethod "DCallChargeMonthly" selects.
            HttpContext.Session["_DCallChargeMonthlyData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            if (!string.IsNullOrEmpty(json) && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion

        #region 导出
        /// <summary>
        /// 导出表格数据到excel
        /// </summary>
        /// <returns></returns>
        public string export_Method()
        {
            // Returns the Excel file URL on success and "-1" otherwise. Any exception is logged
            // and also yields "-1".
            try
            {
                // Language again selects every header and label written below.
                string language = appConfigManager.GetModel("LanguageSet");
                // A value of "1" removes department subtotal rows, and any other value adds them
                // where the report supports it. The same value is also parsed below as the paper
                // type for CreateExcel.
                string eType = Request["eType"];
                // eMethod names the report. The chain below maps it to the session key that its
                // load action wrote, and a name not listed leaves sessionKey empty.
                string eMethod = Request["eMethod"];
                string sessionKey = "";

                //根据标题确定导出的session对象
                #region 员工统计导出判断
                if (eMethod == "ECallCharge")
                    sessionKey = "_ECallChargeData";
                else if (eMethod == "ECallChargeRanking")
                    sessionKey = "_ECallChargeRankingData";
                else if (eMethod == "ECallLong")
                    sessionKey = "_ECallLongData";
                else if (eMethod == "ECallCount")
                    sessionKey = "_ECallCountData";
                else if (eMethod == "ECallTime")
                    sessionKey = "_ECallTimeData";
                else if (eMethod == "ECarryPassword")
                    sessionKey = "_ECarryPasswordData";
                else if (eMethod == "ACallCount")
                    sessionKey = "_ACallCountData";
                //部门统计导出判断
                else if (eMethod == "DCallCharge")
                    sessionKey = "_DCallChargeData";
                else if (eMethod == "DCallRanking")
                    sessionKey = "_DCallRankingData";
                else if (eMethod == "DCallLong")
                    sessionKey = "_DCallLongData";
                else if (eMethod == "DCallCount")
                    sessionKey = "_DCallCountData";
                else if (eMethod == "DCallTime")
                    sessionKey = "_DCallTimeData";
                else if (eMethod == "CComeAndGo")
                    sessionKey = "_CComeAndGoData";
                else if (eMethod == "ECallChargeMonthly")
                    sessionKey = "_ECallChargeMonthlyData";
                else if (eMethod == "DCallChargeMonthly")
                    sessionKey = "_DCallChargeMonthlyData";
                else if (eMethod == "EIdleExtensionNum")
                    sessionKey = "_EIdleExtensionNumData";
                #endregion

                // These labels rename the columns and also identify subtotal rows. The subtotal
                // tests compare against exactly these strings.
                string numberColumn = language == "EN" ? "Number" : "序号";
                string deptName = language == "EN" ? "DepartmentName" : "部门名称";
                string totalName = language == "EN" ? "Total" : "合计";

                // The export goes ahead only when the matching load action stored a table with
                // rows. Otherwise "-1" is returned.
                if (HttpContext.Session[sessionKey] != null)
                {
                    DataTable table = (DataTable)HttpContext.Session[sessionKey];
                    string excelName = "";
                    if (table != null && table.Rows.Count > 0)
                    {                      
                        // Each branch sets the file title, relabels and trims the columns once,
                        // then adds or removes department subtotals according to eType.
                        if (eMethod == "ECallCharge")
                        {
                            #region 员工话务费用统计
                            // File title, which also becomes the .xls name under Temp.
                            excelName = language == "EN" ? "Staff call cost" : "员工话务费用统计";
                            // Relabelling runs only while the number column is absent. A table
                            // that already carries display names skips straight to the subtotal
                            // step.
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // Stops one row short, leaving the loader's grand total row
                                // without a number.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }

                                // ROWNUM is reused as the number column. The loader left it for
                                // the page, and it is filled just above.
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["LocalCharge"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalCharge"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTCharge"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalCharge"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPCharge"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceCharge"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetCharge"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Charge400800"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherCharge"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideCharge"].ColumnName = language == "EN" ? "Inside" : "内线";
                                table.Columns["TotalCharge"].ColumnName = language == "EN" ? "Total" : "小计";
                                // Internal id, date and subfield columns are removed. Remove
                                // throws if one is missing, and the catch then returns "-1".
                                table.Columns.Remove("EmployeeID");
                                table.Columns.Remove("RecordDate");
                                table.Columns.Remove("SubfieldID");
                                table.Columns.Remove("SubfieldName");
                            }
                            // Subtotals are added only while the last row is not already a
                            // subtotal. The loader's grand total row has an empty number cell and
                            // passes this test, so a repeat export adds no second set.
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                // ToTable(true, ...) returns the distinct department names,
                                // including the blank one from the grand total row, which the next
                                // check skips.
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        // Rows with no department, such as the grand total, get no
                                        // subtotal.
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            // Select builds a filter expression with the
                                            // department name in quotes and picks that
                                            // department's rows.
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            // A subtotal row is marked by the total label in its
                                            // number column and carries the department name.
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Every column from index 4 on is summed as a charge,
                                            // so after trimming the first four columns must hold
                                            // all the text fields.
                                            for (int j = 4; j < table.Columns.Count; j++)
                                            {
                                                double sum = 0;
                                                foreach (DataRow item in dr)
                                                {
                                                    sum += Convert.ToDouble(item[j]);
                                                }
                                                // Each sum is written as text with three decimals,
                                                // the same as in the loader's grand total.
                                                row[j] = sum.ToString("0.000");
                                            }
                                            // Subtotal rows are appended at the end of the table,
                                            // after the grand total, not beside their own
                                            // department's rows.
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every row whose number cell equals the total
                                // label is deleted, that is, every subtotal row. The loader's
                                // grand total has no such label and stays.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                            #endregion
                        }
                        else if (eMethod == "ECallChargeRanking")
                        {
                            #region 员工话务排行
                            // The ranking uses its own labels for the three totals, plus a new
                            // text column for the formatted duration.
                            excelName = language == "EN" ? "Staff call ranking" : "员工话务排行";
                            string TotalCharge = language == "EN" ? "Call Cost Total" : "通话费用小计";
                            string TotalCount = language == "EN" ? "Call Count Total" : "通话数量小计";
                            string TotalDuration = language == "EN" ? "Call Duration Total" : "通话时长小计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // A new string column holds hh:mm:ss text. The raw TotalDuration
                                // column is removed once it has been read.
                                table.Columns.Add(TotalDuration);
                                // Numbers go on every row but the last, which is the grand total.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalCharge"].ColumnName = TotalCharge;
                                table.Columns["TotalCount"].ColumnName = TotalCount;
                                foreach (DataRow item in table.Rows)
                                {
                                    // Rows with an empty TotalDuration keep a blank formatted
                                    // duration.
                                    if (item["TotalDuration"] != null && item["TotalDuration"].ToString().Length > 0)
                                    {
                                        // The parsed seconds go through ConvertTime(int), so 3600
                                        // becomes "01:00:00".
                                        item[TotalDuration] = ConvertTime(Convert.ToInt32(item["TotalDuration"].ToString()));
                                    }
                                }
                                // These three removals are unconditional, so the ranking table
                                // must contain SubfieldId, SubfieldName and DepartmentID.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("DepartmentID");
                                // The duplicate name and extension columns, and the id and date
                                // columns, are removed only if present.
                                if (table.Columns.Contains("EmployeeName1"))
                                    table.Columns.Remove("EmployeeName1");
                                if (table.Columns.Contains("ExtensionNum1"))
                                    table.Columns.Remove("ExtensionNum1");
                                if (table.Columns.Contains("EmployeeID"))
                                    table.Columns.Remove("EmployeeID");
                                if (table.Columns.Contains("RecordDate"))
                                    table.Columns.Remove("RecordDate");
                                table.Columns.Remove("TotalDuration");
                            }
                            // Subtotals per department for the three total columns, added only
                            // once, as in the charge export.
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Charge is summed as decimal, count as int, and
                                            // duration in seconds.
                                            decimal sumCharge = 0; int sumCount = 0; int sumDuration = 0;
                                            foreach (DataRow item in dr)
                                            {
                                                decimal chargeValue;
                                                if (decimal.TryParse(item[TotalCharge].ToString(), out chargeValue))
                                                {
                                                    sumCharge += chargeValue;
                                                }
                                                int countValue;
                                                if (int.TryParse(item[TotalCount].ToString(), out countValue))
                                                {
                                                    sumCount += countValue;
                                                }
                                                // Durations are text by now. Only values containing
                                                // ":" go through CommMethod.CallTimeToSeconds, and
                                                // the int results are summed.
                                                if (item[TotalDuration].ToString().Contains(":"))
                                                {
                                                    sumDuration += CommMethod.CallTimeToSeconds(item[TotalDuration].ToString());
                                                }
                                            }
                                            row[TotalCharge] = sumCharge;
                                            row[TotalCount] = sumCount;
                                            // The summed seconds are formatted again with
                                            // ConvertTime(int).
                                            row[TotalDuration] = ConvertTime(sumDuration);
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every subtotal row is removed.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                            #endregion
                        }
                        else if (eMethod == "ECallLong")
                        {
                            #region 员工话务时长统计
                            // Keeps the formatted DurationF columns under display names and
                            // removes every raw seconds column, so the sheet shows only hh:mm:ss
                            // text.
                            excelName = language == "EN" ? "Staff call duration" : "员工话务时长统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalDurationF"].ColumnName = language == "EN" ? "Total" : "小计";
                                table.Columns["LocalDurationF"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalDurationF"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTDurationF"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalDurationF"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPDurationF"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceDurationF"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetDurationF"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Duration400800F"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherDurationF"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideDurationF"].ColumnName = language == "EN" ? "Inside" : "内线";
                                // Fifteen unconditional removals. Every listed column must exist,
                                // or the export fails with "-1".
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("EmployeeID");
                                table.Columns.Remove("RecordDate");
                                table.Columns.Remove("TotalDuration");
                                table.Columns.Remove("LocalDuration");
                                table.Columns.Remove("InternalDuration");
                                table.Columns.Remove("HMTDuration");
                                table.Columns.Remove("InternationalDuration");
                                table.Columns.Remove("IPDuration");
                                table.Columns.Remove("LocalVoiceDuration");
                                table.Columns.Remove("LocalInternetDuration");
                                table.Columns.Remove("Duration400800");
                                table.Columns.Remove("OtherDuration");
                                table.Columns.Remove("InsideDuration");
                            }
                            // Department subtotals are added once, while the last row is not yet a
                            // subtotal.
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Only text columns remain, so each cell from index 4
                                            // on is read back through
                                            // CommMethod.CallTimeToSeconds, summed, and formatted
                                            // again.
                                            for (int j = 4; j < table.Columns.Count; j++)
                                            {
                                                int sum = 0;
                                                foreach (DataRow item in dr)
                                                {
                                                    sum += CommMethod.CallTimeToSeconds(item[j].ToString());
                                                }
                                                row[j] = ConvertTime(sum);
                                            }
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every subtotal row is removed.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                            #endregion
                        }
                        else if (eMethod == "ECallCount")
                        {
                            #region 员工话务数量统计
                            // Counts are whole numbers, so the subtotals below use
                            // Convert.ToInt32.
                            excelName = language == "EN" ? "Staff call number" : "员工话务数量统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalCount"].ColumnName = language == "EN" ? "Total" : "小计";
                                table.Columns["LocalCount"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalCount"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTCount"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalCount"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPCount"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceCount"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetCount"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Count400800"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherCount"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideCount"].ColumnName = language == "EN" ? "Inside" : "内线";
                                // Subfield, id and date columns are removed unconditionally.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("EmployeeID");
                                table.Columns.Remove("RecordDate");
                            }
                            // Subtotals are added once per department when eType is not "1".
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Every column from index 4 on is summed as an integer
                                            // count.
                                            for (int j = 4; j < table.Columns.Count; j++)
                                            {
                                                int sum = 0;
                                                foreach (DataRow item in dr)
                                                {
                                                    sum += Convert.ToInt32(item[j]);
                                                }
                                                row[j] = sum;
                                            }
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every subtotal row is removed.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                            #endregion
                        }
                        else if (eMethod == "ECallTime")
                        {
                            #region 员工话务时段统计
                            // The hour buckets One to TwentyFour become labels from "00-01" to
                            // "23-24", the same in both languages.
                            excelName = language == "EN" ? "Staff call hours" : "员工话务时段统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["One"].ColumnName = "00-01";
                                table.Columns["Two"].ColumnName = "01-02";
                                table.Columns["Three"].ColumnName = "02-03";
                                table.Columns["Four"].ColumnName = "03-04";
                                table.Columns["Five"].ColumnName = "04-05";
                                table.Columns["Six"].ColumnName = "05-06";
                                table.Columns["Seven"].ColumnName = "06-07";
                                table.Columns["Eight"].ColumnName = "07-08";
                                table.Columns["Nine"].ColumnName = "08-09";
                                table.Columns["Ten"].ColumnName = "09-10";
                                table.Columns["Eleven"].ColumnName = "10-11";
                                table.Columns["Twelve"].ColumnName = "11-12";
                                table.Columns["Thirteen"].ColumnName = "12-13";
                                table.Columns["Fourteen"].ColumnName = "13-14";
                                table.Columns["Fifteen"].ColumnName = "14-15";
                                table.Columns["Sixteen"].ColumnName = "15-16";
                                table.Columns["Seventeen"].ColumnName = "16-17";
                                table.Columns["Eighteen"].ColumnName = "17-18";
                                table.Columns["Nineteen"].ColumnName = "18-19";
                                table.Columns["Twenty"].ColumnName = "19-20";
                                table.Columns["TwentyOne"].ColumnName = "20-21";
                                table.Columns["TwentyTwo"].ColumnName = "21-22";
                                table.Columns["TwentyThree"].ColumnName = "22-23";
                                table.Columns["TwentyFour"].ColumnName = "23-24";
                                // Subfield and employee id columns are removed.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("EmployeeID");
                            }
                            // Per-department hourly subtotals are added once when eType is not
                            // "1".
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Every hour column from index 4 on is summed as an
                                            // integer.
                                            for (int j = 4; j < table.Columns.Count; j++)
                                            {
                                                int sum = 0;
                                                foreach (DataRow item in dr)
                                                {
                                                    sum += Convert.ToInt32(item[j]);
                                                }
                                                row[j] = sum;
                                            }
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every subtotal row is removed.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                            #endregion
                        }
                        else if (eMethod == "ECarryPassword")
                        {
                            #region 随身密码话务统计
                            // Carry-password export: charge, count and a formatted duration get
                            // their own labels.
                            excelName = language == "EN" ? "PortablePassword call" : "随身密码话务统计";
                            string PortablePassword = language == "EN" ? "Portable Password" : "随身密码";
                            string TrafficCost = language == "EN" ? "Traffic Cost" : "话务费用";
                            string TrafficCount = language == "EN" ? "Traffic Count" : "话务数量";
                            string TrafficDuration = language == "EN" ? "Traffic Duration" : "话务时长";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // A new text column holds the formatted duration, and the raw
                                // TotalDuration column is removed once it has been read.
                                table.Columns.Add(TrafficDuration);
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["CarryPassword"].ColumnName = PortablePassword;
                                table.Columns["TotalCharge"].ColumnName = TrafficCost;
                                table.Columns["TotalCount"].ColumnName = TrafficCount;
                                foreach (DataRow item in table.Rows)
                                {
                                    if (item["TotalDuration"] != null && item["TotalDuration"].ToString().Length > 0)
                                    {
                                        // The seconds are formatted through ConvertTime(int).
                                        item[TrafficDuration] = ConvertTime(Convert.ToInt32(item["TotalDuration"].ToString()));
                                    }
                                }
                                // Subfield and raw duration columns are removed unconditionally,
                                // and the duplicate name columns only if present.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("TotalDuration");
                                if (table.Columns.Contains("EmployeeName1"))
                                    table.Columns.Remove("EmployeeName1");
                                if (table.Columns.Contains("ExtensionNum1"))
                                    table.Columns.Remove("ExtensionNum1");
                            }
                            // Subtotals per department for cost, count and duration, added once.
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Cost is summed as decimal, count as int, and
                                            // duration in seconds read back from the formatted
                                            // text.
                                            decimal sumCost = 0; int sumCount = 0; int sumDuration = 0;
                                            foreach (DataRow item in dr)
                                            {
                                                decimal chargeValue;
                                                if (decimal.TryParse(item[TrafficCost].ToString(), out chargeValue))
                                                {
                                                    sumCost += chargeValue;
                                                }
                                                int countValue;
                                                if (int.TryParse(item[TrafficCount].ToString(), out countValue))
                                                {
                                                    sumCount += countValue;
                                                }
                                                // Only text containing ":" is converted back to
                                                // seconds. Blank durations add nothing.
                                                if (item[TrafficDuration].ToString().Contains(":"))
                                                {
                                                    sumDuration += CommMethod.CallTimeToSeconds(item[TrafficDuration].ToString());
                                                }
                                            }
                                            row[TrafficCost] = sumCost;
                                            row[TrafficCount] = sumCount;
                                            row[TrafficDuration] = ConvertTime(sumDuration);
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every subtotal row is removed.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                            #endregion
                        }
                        else if (eMethod == "ACallCount")
                        {
                            // No subtotal or eType handling here: the area table is only
                            // relabelled and trimmed.
                            excelName = language == "EN" ? "Regional call" : "区域话务统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // A text column for the formatted duration, filled from
                                // CallDuration below.
                                string TrafficDuration = language == "EN" ? "Traffic Duration" : "话务时长";
                                table.Columns.Add(TrafficDuration);
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                // "AREA" finds the Area column through the case-insensitive
                                // fallback of the column lookup.
                                table.Columns["AREA"].ColumnName = language == "EN" ? "Area" : "所属地区";
                                table.Columns["AreaName"].ColumnName = language == "EN" ? "Area Name" : "所属地名";
                                table.Columns["CallCharge"].ColumnName = language == "EN" ? "Traffic Cost" : "话务费用";
                                table.Columns["CallCount"].ColumnName = language == "EN" ? "Traffic Count" : "话务数量";
                                foreach (DataRow item in table.Rows)
                                {
                                    if (item["CallDuration"] != null && item["CallDuration"].ToString().Length > 0)
                                    {
                                        // The seconds are formatted with ConvertTime(int).
                                        item[TrafficDuration] = ConvertTime(Convert.ToInt32(item["CallDuration"].ToString()));
                                    }
                                }
                                // The id, the preformatted duration and the raw duration are
                                // removed.
                                table.Columns.Remove("AreaDayRecordID");
                                table.Columns.Remove("CallDurationFormat");
                                table.Columns.Remove("CallDuration");
                            }
                        }
                        else if (eMethod == "DCallCharge")
                        {
                            #region 部门话务费用统计
                            // The department reports have no subtotal step, because each row
                            // already stands for a department.
                            excelName = language == "EN" ? "Dept call cost" : "部门话务费用统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }

                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalCharge"].ColumnName = language == "EN" ? "Total" : "小计";
                                table.Columns["LocalCharge"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalCharge"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTCharge"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalCharge"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPCharge"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceCharge"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetCharge"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Charge400800"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherCharge"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideCharge"].ColumnName = language == "EN" ? "Inside" : "内线";
                                // Subfield, id and date columns are removed unconditionally.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("DepartmentID");
                                table.Columns.Remove("RecordDate");
                            }
                            #endregion
                        }
                        else if (eMethod == "DCallRanking")
                        {
                            #region 部门话务排行
                            // The department ranking uses the same labels as the employee ranking,
                            // minus the employee columns.
                            excelName = language == "EN" ? "Dept call ranking" : "部门话务排行";
                            string TotalCharge = language == "EN" ? "Call Cost Total" : "通话费用小计";
                            string TotalCount = language == "EN" ? "Call Count Total" : "通话数量小计";
                            string TotalDuration = language == "EN" ? "Call Duration Total" : "通话时长小计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // A text column for the formatted total duration.
                                table.Columns.Add(TotalDuration);
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalCharge"].ColumnName = TotalCharge;
                                table.Columns["TotalCount"].ColumnName = TotalCount;
                                foreach (DataRow item in table.Rows)
                                {
                                    // Rows with an empty TotalDuration keep a blank formatted
                                    // value.
                                    if (item["TotalDuration"] != null && item["TotalDuration"].ToString().Length > 0)
                                    {
                                        item[TotalDuration] = ConvertTime(Convert.ToInt32(item["TotalDuration"].ToString()));
                                    }
                                }
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                // EmployeeName and ExtensionNum are removed unconditionally, so
                                // the department ranking table must contain them.
                                table.Columns.Remove("EmployeeName");
                                table.Columns.Remove("ExtensionNum");
                                table.Columns.Remove("TotalDuration");
                                if (table.Columns.Contains("DepartmentID"))
                                    table.Columns.Remove("DepartmentID");
                                if (table.Columns.Contains("RecordDate"))
                                    table.Columns.Remove("RecordDate");
                            }
                            #endregion
                        }
                        else if (eMethod == "DCallLong")
                        {
                            #region 部门话务时长统计
                            // Department duration export: it keeps only the formatted columns, as
                            // in the employee version.
                            excelName = language == "EN" ? "Dept call duration" : "部门话务时长统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalDurationF"].ColumnName = language == "EN" ? "Total" : "小计";
                                table.Columns["LocalDurationF"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalDurationF"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTDurationF"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalDurationF"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPDurationF"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceDurationF"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetDurationF"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Duration400800F"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherDurationF"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideDurationF"].ColumnName = language == "EN" ? "Inside" : "内线";
                                // Every raw seconds column, plus the id and subfield columns, is
                                // removed unconditionally.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("DepartmentID");
                                table.Columns.Remove("RecordDate");
                                table.Columns.Remove("TotalDuration");
                                table.Columns.Remove("LocalDuration");
                                table.Columns.Remove("InternalDuration");
                                table.Columns.Remove("HMTDuration");
                                table.Columns.Remove("InternationalDuration");
                                table.Columns.Remove("IPDuration");
                                table.Columns.Remove("LocalVoiceDuration");
                                table.Columns.Remove("LocalInternetDuration");
                                table.Columns.Remove("Duration400800");
                                table.Columns.Remove("OtherDuration");
                                table.Columns.Remove("InsideDuration");
                            }
                            #endregion
                        }
                        else if (eMethod == "DCallCount")
                        {
                            #region 部门话务数量统计
                            // The department count export is only relabelled.
                            excelName = language == "EN" ? "Dept call number" : "部门话务数量统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalCount"].ColumnName = language == "EN" ? "Total" : "小计";
                                table.Columns["LocalCount"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalCount"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTCount"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalCount"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPCount"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceCount"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetCount"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Count400800"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherCount"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideCount"].ColumnName = language == "EN" ? "Inside" : "内线";
                                // Subfield, id and date columns are removed.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("DepartmentID");
                                table.Columns.Remove("RecordDate");
                            }
                            #endregion
                        }
                        else if (eMethod == "DCallTime")
                        {
                            #region 部门话务时段统计
                            // Hour buckets are relabelled as in the employee time export.
                            excelName = language == "EN" ? "Dept call hours" : "部门话务时段统计";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["One"].ColumnName = "00-01";
                                table.Columns["Two"].ColumnName = "01-02";
                                table.Columns["Three"].ColumnName = "02-03";
                                table.Columns["Four"].ColumnName = "03-04";
                                table.Columns["Five"].ColumnName = "04-05";
                                table.Columns["Six"].ColumnName = "05-06";
                                table.Columns["Seven"].ColumnName = "06-07";
                                table.Columns["Eight"].ColumnName = "07-08";
                                table.Columns["Nine"].ColumnName = "08-09";
                                table.Columns["Ten"].ColumnName = "09-10";
                                table.Columns["Eleven"].ColumnName = "10-11";
                                table.Columns["Twelve"].ColumnName = "11-12";
                                table.Columns["Thirteen"].ColumnName = "12-13";
                                table.Columns["Fourteen"].ColumnName = "13-14";
                                table.Columns["Fifteen"].ColumnName = "14-15";
                                table.Columns["Sixteen"].ColumnName = "15-16";
                                table.Columns["Seventeen"].ColumnName = "16-17";
                                table.Columns["Eighteen"].ColumnName = "17-18";
                                table.Columns["Nineteen"].ColumnName = "18-19";
                                table.Columns["Twenty"].ColumnName = "19-20";
                                table.Columns["TwentyOne"].ColumnName = "20-21";
                                table.Columns["TwentyTwo"].ColumnName = "21-22";
                                table.Columns["TwentyThree"].ColumnName = "22-23";
                                table.Columns["TwentyFour"].ColumnName = "23-24";
                                // Subfield, id and date columns are removed.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("DepartmentID");
                                table.Columns.Remove("RecordDate");
                            }
                            #endregion
                        }
                        else if (eMethod == "CComeAndGo")
                        {
                            // This table has no grand total row, so the numbering below covers
                            // every row.
                            excelName = language == "EN" ? "In and Out call" : "来去电号码话务统计";
                            string CallOutCount = language == "EN" ? "Outgoing Count" : "去电数量";
                            string CallOutDuration = language == "EN" ? "Outgoing Duration" : "去电时长";
                            string CallOutCharge = language == "EN" ? "Outgoing Cost" : "去电费用";
                            string CallInMissedCount = language == "EN" ? "Incoming Missed Count" : "来电未接数量";
                            string CallInPickedUpCount = language == "EN" ? "Incoming Picked up Count" : "来电已接数量";
                            string CallInPickedUpDuration = language == "EN" ? "Incoming Picked up Duration" : "来电已接时长";
                            // Relabelling happens once, as in the other branches.
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // Runs to Rows.Count, not Count - 1, because the last row here is
                                // real data.
                                for (int i = 0; i < table.Rows.Count; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }
                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["CallOutCount"].ColumnName = CallOutCount;
                                table.Columns["CallOutDurationF"].ColumnName = CallOutDuration;
                                table.Columns["CallOutCharge"].ColumnName = CallOutCharge;
                                table.Columns["CallInMissedCount"].ColumnName = CallInMissedCount;
                                table.Columns["CallInPickedUpCount"].ColumnName = CallInPickedUpCount;
                                table.Columns["CallInPickedUpDurationF"].ColumnName = CallInPickedUpDuration;
                                // The raw seconds columns are removed. Their formatted F columns
                                // stay under the duration labels.
                                table.Columns.Remove("EmployeeID");
                                table.Columns.Remove("CallOutDuration");
                                table.Columns.Remove("CallInPickedUpDuration");
                            }
                            // The last row is an ordinary data row, so subtotals are added on the
                            // first export that is not eType "1".
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Six separate sums: counts parsed as int, the two
                                            // durations read back to seconds, and the charge as
                                            // decimal.
                                            int sumCount = 0; int sumDuration = 0; decimal sumCharge = 0;
                                            int sumMissedCount = 0; int sumPickedUpCount = 0; int sumPickedUpDuration = 0;
                                            foreach (DataRow item in dr)
                                            {
                                                int countValue;
                                                if (int.TryParse(item[CallOutCount].ToString(), out countValue))
                                                {
                                                    sumCount += countValue;
                                                }
                                                if (item[CallOutDuration].ToString().Contains(":"))
                                                {
                                                    sumDuration += CommMethod.CallTimeToSeconds(item[CallOutDuration].ToString());
                                                }
                                                decimal chargeValue;
                                                if (decimal.TryParse(item[CallOutCharge].ToString(), out chargeValue))
                                                {
                                                    sumCharge += chargeValue;
                                                }
                                                int missCountValue;
                                                if (int.TryParse(item[CallInMissedCount].ToString(), out missCountValue))
                                                {
                                                    sumMissedCount += missCountValue;
                                                }
                                                int pkCountValue;
                                                if (int.TryParse(item[CallInPickedUpCount].ToString(), out pkCountValue))
                                                {
                                                    sumPickedUpCount += pkCountValue;
                                                }
                                                if (item[CallInPickedUpDuration].ToString().Contains(":"))
                                                {
                                                    sumPickedUpDuration += CommMethod.CallTimeToSeconds(item[CallInPickedUpDuration].ToString());
                                                }
                                            }
                                            row[CallOutCount] = sumCount;
                                            row[CallOutDuration] = ConvertTime(sumDuration);
                                            // The charge subtotal is written with three decimals,
                                            // and both durations are formatted again with
                                            // ConvertTime.
                                            row[CallOutCharge] = sumCharge.ToString("0.000");
                                            row[CallInMissedCount] = sumMissedCount;
                                            row[CallInPickedUpCount] = sumPickedUpCount;
                                            row[CallInPickedUpDuration] = ConvertTime(sumPickedUpDuration);
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every subtotal row is removed.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                        }
                        #region 员工月度账单统计导出
                        // This if starts a second chain. The monthly bills match nothing above and
                        // are handled here, while the other reports fall through to the
                        // idle-extension test or to nothing.
                        if (eMethod == "ECallChargeMonthly")
                        {
                            #region 员工月度账单
                            // Monthly employee bill export: the same steps as the charge export,
                            // plus rent and message columns.
                            excelName = language == "EN" ? "Staff monthly bill" : "员工月度账单";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }

                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["LocalCharge"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalCharge"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTCharge"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalCharge"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPCharge"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceCharge"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetCharge"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Charge400800"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherCharge"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideCharge"].ColumnName = language == "EN" ? "Inside" : "内线";
                                // MonthlyRent and MessageCharge, added by the monthly loader, get
                                // their own labels.
                                table.Columns["MonthlyRent"].ColumnName = language == "EN" ? "Monthly Rent" : "月租";
                                table.Columns["MessageCharge"].ColumnName = language == "EN" ? "Message Charge" : "信息费";
                                table.Columns["TotalCharge"].ColumnName = language == "EN" ? "Total" : "小计";
                                // The id, date and subfield columns are removed unconditionally.
                                table.Columns.Remove("EmployeeID");
                                table.Columns.Remove("RecordDate");
                                table.Columns.Remove("SubfieldID");
                                table.Columns.Remove("SubfieldName");
                            }
                            // Department subtotals are added once when eType is not "1".
                            if (eType != "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() != totalName)
                            {
                                DataTable dt = table.DefaultView.ToTable(true, new string[] { deptName });
                                if (dt != null)
                                {
                                    for (int i = 0; i < dt.Rows.Count; i++)
                                    {
                                        if (dt.Rows[i][0].ToString() != "")
                                        {
                                            DataRow[] dr = table.Select(string.Format(" {0}='{1}'", deptName, dt.Rows[i][0]));
                                            DataRow row = table.NewRow();
                                            row[numberColumn] = totalName;
                                            row[deptName] = dt.Rows[i][0];
                                            // Every column from index 4 on, rent and message
                                            // charge included, is summed as a charge.
                                            for (int j = 4; j < table.Columns.Count; j++)
                                            {
                                                double sum = 0;
                                                foreach (DataRow item in dr)
                                                {
                                                    sum += Convert.ToDouble(item[j]);
                                                }
                                                row[j] = sum.ToString("0.000");
                                            }
                                            table.Rows.Add(row);
                                        }
                                    }
                                }
                            }
                            else if (eType == "1" && table.Rows[table.Rows.Count - 1][numberColumn].ToString() == totalName)
                            {
                                // With eType "1", every subtotal row is removed.
                                DataRow[] dr = table.Select(" " + numberColumn + "='" + totalName + "'");
                                foreach (DataRow item in dr)
                                {
                                    table.Rows.Remove(item);
                                }
                            }
                            #endregion
                        }
                        else if (eMethod == "DCallChargeMonthly")
                        {
                            // The monthly department bill export is only relabelled, with no
                            // subtotals.
                            excelName = language == "EN" ? "Dept monthly bill" : "部门月度账单";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // The grand total row stays unnumbered.
                                for (int i = 0; i < table.Rows.Count - 1; i++)
                                {
                                    table.Rows[i]["ROWNUM"] = i + 1;
                                }

                                table.Columns["ROWNUM"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                                table.Columns["TotalCharge"].ColumnName = language == "EN" ? "Total" : "小计";
                                table.Columns["LocalCharge"].ColumnName = language == "EN" ? "Local" : "市话";
                                table.Columns["InternalCharge"].ColumnName = language == "EN" ? "DDD" : "国内长途";
                                table.Columns["HMTCharge"].ColumnName = language == "EN" ? "HK&TW&Macao" : "港澳台长途";
                                table.Columns["InternationalCharge"].ColumnName = language == "EN" ? "IDD" : "国际长途";
                                table.Columns["IPCharge"].ColumnName = language == "EN" ? "IP long distance" : "IP长途";
                                table.Columns["LocalVoiceCharge"].ColumnName = language == "EN" ? "Local sound station" : "本地声讯台";
                                table.Columns["LocalInternetCharge"].ColumnName = language == "EN" ? "Local dial-up Internet" : "本地拨号上网";
                                table.Columns["Charge400800"].ColumnName = language == "EN" ? "Local 400/800" : "本地400/800";
                                table.Columns["OtherCharge"].ColumnName = language == "EN" ? "Other" : "其它";
                                table.Columns["InsideCharge"].ColumnName = language == "EN" ? "Inside" : "内线";
                                table.Columns["MonthlyRent"].ColumnName = language == "EN" ? "Monthly Rent" : "月租";
                                table.Columns["MessageCharge"].ColumnName = language == "EN" ? "Message Charge" : "信息费";
                                // Subfield, id and date columns are removed.
                                table.Columns.Remove("SubfieldId");
                                table.Columns.Remove("SubfieldName");
                                table.Columns.Remove("DepartmentID");
                                table.Columns.Remove("RecordDate");
                            }
                        }
                        #endregion
                        else if (eMethod == "EIdleExtensionNum")
                        {
                            // The idle-extension table is numbered through its own RowNum column
                            // and has no total row.
                            excelName = language == "EN" ? "Idle ExtensionNum" : "闲置分机统计表";
                            if (!table.Columns.Contains(numberColumn))
                            {
                                // Every row is numbered, because none of them is a total.
                                for (int i = 0; i < table.Rows.Count; i++)
                                {
                                    table.Rows[i]["RowNum"] = i + 1;
                                }

                                table.Columns["RowNum"].ColumnName = language == "EN" ? "Number" : "序号";
                                table.Columns["EmployeeName"].ColumnName = language == "EN" ? "Employee Name" : "员工姓名";
                                table.Columns["ExtensionNum"].ColumnName = language == "EN" ? "Extension Num" : "分机号码";
                                table.Columns["DepartmentName"].ColumnName = language == "EN" ? "DepartmentName" : "部门名称";
                            }
                        }
                        // The paper type defaults to 1 when eType is empty. A non-numeric eType
                        // throws here, and the catch returns "-1".
                        int iPaperType = 1;
                        if (!string.IsNullOrEmpty(eType))
                        {
                            iPaperType = Convert.ToInt32(eType);
                        }
                        // Files are written under the site's Temp folder, named after the report
                        // title plus ".xls".
                        ExportExcel exporter = new ExportExcel(Server.MapPath(@"~\Temp"), excelName + ".xls");
                        string fileUrl = "";
                        // CreateExcel returning 0 means success, and the file URL comes back
                        // through the out parameter. The heading uses _dtrange, or empty text when
                        // it is unset.
                        if ((exporter.CreateExcel(table, out fileUrl, language, HttpContext.Session["_dtrange"] != null ? HttpContext.Session["_dtrange"].ToString() : "", iPaperType)) == 0)
                        {
                            return fileUrl;
                        }
                    }
                }
                // Reached when no table was stored, the table had no rows, or CreateExcel returned
                // a value other than 0.
                return "-1";
            }
            catch (Exception ex)
            {
                // The log records only the exception message.
                GS.LogLib.LogWriter.Log.Error("导出表报失败：" + ex.Message);
                return "-1";
            }
        }

        public void excelDownLoad()
        {
            // txtPath is the file path and txtName the name the browser should show. DownloadFile
            // then checks the path against the Temp folder.
            string filePath = Request["txtPath"];
            string filename = Request["txtName"];

            // ".zip" is appended to the name sent to the browser, whatever the file's real type.
            DownloadFile(filename + ".zip", filePath);
        }

        /// <summary>
        /// 文件下载方法
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="filePath"></param>
        public void DownloadFile(string fileName, string filePath)
        {
            // The Temp path is normalised to end with exactly one separator, so a sibling folder
            // whose name merely starts with "Temp" fails the prefix test.
            string baseDir = Path.GetFullPath(Server.MapPath(@"~\Temp")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments before the comparison, so a path that climbs out
            // of Temp no longer starts with the base.
            string fullPath = Path.GetFullPath(filePath);
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                // A path outside Temp is answered with 404, the same as a missing file.
                throw new HttpException(404, "文件不存在");
            }
            // FileInfo reads the length for the Content-Length header. A missing file inside Temp
            // throws when Length is read.
            FileInfo fileinfo = new FileInfo(fullPath);

            HttpResponse Response = System.Web.HttpContext.Current.Response;
            // All output and headers are cleared before the download headers, so nothing written
            // earlier reaches the file.
            Response.Clear();
            Response.ClearContent();
            Response.ClearHeaders();
            // The given name is placed in the header as it is.
            Response.AddHeader("Content-Disposition", "attachment;filename=" + fileName);
            Response.AddHeader("Content-Length", fileinfo.Length.ToString());
            Response.AddHeader("Content-Transfer-Encoding", "binary");
            Response.ContentType = "application/octet-stream";
            // The response encoding is set to gb2312.
            Response.ContentEncoding = Encoding.GetEncoding("gb2312");
            Response.WriteFile(fileinfo.FullName);
            // Flush sends the whole file before it is deleted, so each exported file can be
            // downloaded only once.
            Response.Flush();
            //对已经下载过的文件做出删除操作
            System.IO.File.Delete(fullPath);
            // In classic ASP.NET, Response.End ends the request by throwing ThreadAbortException,
            // so nothing after it runs.
            Response.End();
        }
        #endregion
        /// <summary>
        /// Follows the same hh:mm:ss rule as the public overload, without the empty check. The
        /// compiler picks this overload over the object one whenever the argument is an int, as in
        /// ConvertTime(sum).
        /// </summary>
        private string ConvertTime(int Seconds)
        {
            TimeSpan ts = new TimeSpan(0, 0, Seconds);
            int hour = 0;
            // Days are folded into the hours, so 86400 seconds prints as "24:00:00".
            if (ts.Days > 0) hour = ts.Days * 24 + ts.Hours;
            else hour = ts.Hours;
            return hour.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }
        /// <summary>
        /// 递归获取子部门ID
        /// </summary>
        /// <param name="DepartmentID"></param>
        /// <param name="strSb"></param>
        private void GetDepartmentID(string DepartmentID, StringBuilder strSb)
        {
            // Looks up the direct children by ParentDepartmentID and recurses into each before
            // moving to the next. With 3 chosen, children 5 and 6, and 9 under 5, the builder ends
            // as "3,5,9,6".
            List<Department> ChildList = departmentManager.GetModelList(string.Format("ParentDepartmentID='{0}'", DepartmentID));
            foreach (var item in ChildList)
            {
                // Each id is written with a leading comma, because the caller has already placed
                // the chosen id first.
                strSb.AppendFormat(",{0}", item.DepartmentID);
                GetDepartmentID(item.DepartmentID.ToString(), strSb);
            }
        }
        /// <summary>
        /// 获取权限信息
        /// </summary>
        /// <returns></returns>
        private string getAuthority()
        {
            string authorityWhere = "";
            // A non-empty ExtensionNum_Authority selects the EmployeeID condition alone and drops
            // the name condition. The extension value itself never appears in the result.
            if (HttpContext.Session["ExtensionNum_Authority"] != null && HttpContext.Session["ExtensionNum_Authority"].ToString().Length > 0)
            {
                authorityWhere = HttpContext.Session["EmployeeID_Authority"].ToString();
            }
            else if (HttpContext.Session["EmployeeID_Authority"] != null)
            {
                // Otherwise the EmployeeID condition is used, with the name condition appended
                // when it is present.
                authorityWhere = HttpContext.Session["EmployeeID_Authority"].ToString();
                if (HttpContext.Session["EmployeeName_Authority"] != null)
                    authorityWhere += HttpContext.Session["EmployeeName_Authority"].ToString();
            }
            // Empty when neither session entry is set. The query is then limited only by the
            // request filters.
            return authorityWhere;
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlSafe(string value)
        {
            // Only single quotes are changed, each one doubled, so "a'b" becomes "a''b". Null
            // passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 只保留数字和逗号，用于ID列表条件
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string SqlIdList(string value)
        {
            // Null stays null, so a missing field reaches the caller's length test as null.
            if (value == null) return null;
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                // Spaces, signs and letters are dropped: "-3, 7a" becomes "3,7". Text with no
                // digits or commas becomes empty, which callers treat as no department.
                if ((ch >= '0' && ch <= '9') || ch == ',')
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        #region 闲置分机统计
        /// <summary>
        /// 闲置分机统计
        /// </summary>
        /// <returns></returns>
        public ActionResult IdleExtensionNumStatistics()
        {
            // Page for idle extensions. Its grid data comes from LoadIdleExtensionNum.
            return View();
        }

        /// <summary>
        /// 英文
        /// </summary>
        /// <returns></returns>
        public ActionResult IdleExtensionNumStatisticsEN()
        {
            // English form of the idle-extension page.
            return View();
        }

        /// <summary>
        /// 加载闲置分机数据
        /// </summary>
        /// <returns></returns>
        public ActionResult LoadIdleExtensionNum()
        {
            StringBuilder strSb = new StringBuilder();
            // Only EmployeeID_Authority is applied. A missing entry formats as empty, leaving just
            // a space.
            strSb.AppendFormat("{0} ", HttpContext.Session["EmployeeID_Authority"]);
            // Type is passed to the manager's IdleExtensionNum query unchanged.
            string Type = Request["Type"];
            DataTable dt = calldayrecordManager.IdleExtensionNum(Type, strSb.ToString());
            // Stored under the key that eMethod "EIdleExtensionNum" selects.
            HttpContext.Session["_EIdleExtensionNumData"] = dt;
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);
            // The json != "null" test covers serializing a null table.
            if (!string.IsNullOrEmpty(json) && json != "null" && dt != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dt.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            return Content(json);
        }
        #endregion

        #region 账单分类汇总统计

        public ActionResult BranchBillClassifyTotalsForm()
        {
            // Page for the bill-classify totals. Its grid data comes from
            // BranchBillClassifyTotals.
            return View();
        }
        /// <summary>
        /// English form of the bill-classify page.
        /// </summary>
        public ActionResult BranchBillClassifyTotalsFormEN()
        {
            return View();
        }
        /// <summary>
        /// 部门方式账单分类统计
        /// </summary>
        /// <returns></returns>
        public ActionResult BranchBillClassifyTotals()
        {
            // TypeWhere "1" filters by date and department name, and any other value limits the
            // bill to today.
            string TypeWhere = Request["TypeWhere"];
            StringBuilder strSb = new StringBuilder();
            string authorityWhere = getAuthority();

            // The same " 1=1" plus authority head, which is later shared by both record lists.
            strSb.AppendFormat(" 1=1 {0}", authorityWhere);
            string departmentWhere = "";
           
          
            if (TypeWhere == "1")
            {
                #region 带入条件执行
                // An exact department name limits the bill to that department.
                string key = SqlSafe(Request["Content"]);
                string type = Request["Type"];
                string startdata = SqlSafe(Request["StartDta"]);
                string enddata = SqlSafe(Request["EndData"]);

                if (type != "全部")
                {
                    // Dated case: bounds, then the optional department name.
                    strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'", startdata, enddata);
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and DepartmentName='{0}'", key);
                        departmentWhere = " DepartmentName='" + key + "'";
                    }

                    HttpContext.Session["_dtrange"] = startdata + "—" + enddata;
                }
                else
                {
                    HttpContext.Session["_dtrange"] = "全部";
                    // Undated case: only the optional department name.
                    if (!string.IsNullOrEmpty(key))
                    {
                        strSb.AppendFormat(" and DepartmentName='{0}'", key);
                        departmentWhere = " DepartmentName='" + key + "'";
                    }
                }
                #endregion
            }
            else
            {
                // Default range: today only.
                strSb.AppendFormat(" and RecordDate>='{0} 00:00:00' and RecordDate<='{1} 23:59:59'",
                                   System.DateTime.Now.ToString("yyyy-MM-dd"),
                                   System.DateTime.Now.ToString("yyyy-MM-dd"));
                HttpContext.Session["_dtrange"] = System.DateTime.Now.ToString("yyyy-MM-dd") + "—" + System.DateTime.Now.ToString("yyyy-MM-dd");
            }
            string language = appConfigManager.GetModel("LanguageSet");

            //对总机、市话、国内、台港澳、国际、IP、特殊服务的附加费获取
            decimal Surcharge_LOCAL = 0; decimal Surcharge_INTERNAL = 0; decimal Surcharge_GAT = 0; decimal Surcharge_INTERNATIONAL = 0; decimal Surcharge_IP = 0; decimal Surcharge_SIGNAL = 0; decimal Surcharge_DIAL = 0; decimal Surcharge_LOCALCALLIN = 0; decimal Surcharge_LOCALOTHER = 0;
            // Surcharge_Wineshop holds nine comma-separated rates. In order they apply to local,
            // domestic long distance, HK/Macao/Taiwan, international, IP, voice service, dial-up,
            // 400/800 and other calls.
            string Surcharge_Wineshop = appConfigManager.GetModel("Surcharge_Wineshop");
            decimal outValue = 0;
            // Any count other than nine leaves every rate at 0. An entry that fails to parse
            // leaves only that rate at 0.
            string[] Sur_Values = Surcharge_Wineshop.Split(',');
            if (Sur_Values.Length == 9)
            {
                if (decimal.TryParse(Sur_Values[0], out outValue))
                {
                    Surcharge_LOCAL = outValue;
                }
                if (decimal.TryParse(Sur_Values[1], out outValue))
                {
                    Surcharge_INTERNAL = outValue;
                }
                if (decimal.TryParse(Sur_Values[2], out outValue))
                {
                    Surcharge_GAT = outValue;
                }
                if (decimal.TryParse(Sur_Values[3], out outValue))
                {
                    Surcharge_INTERNATIONAL = outValue;
                }
                if (decimal.TryParse(Sur_Values[4], out outValue))
                {
                    Surcharge_IP = outValue;
                }
                if (decimal.TryParse(Sur_Values[5], out outValue))
                {
                    Surcharge_SIGNAL = outValue;
                }
                if (decimal.TryParse(Sur_Values[6], out outValue))
                {
                    Surcharge_DIAL = outValue;
                }
                if (decimal.TryParse(Sur_Values[7], out outValue))
                {
                    Surcharge_LOCALCALLIN = outValue;
                }

                if (decimal.TryParse(Sur_Values[8], out outValue))
                {
                    Surcharge_LOCALOTHER = outValue;
                }
            }

            // Both record lists are loaded once with the same condition and then grouped in memory
            // by department and employee.
            var calldayrecord = calldayrecordManager.GetModelList(strSb.ToString());
            var callInOutRecord = callnumdayrecordManager.DataTableToInOutList(strSb.ToString());

            // Every column is added without a type, so each is a string column and numbers and
            // durations are stored as text.
            DataTable dtBBC = new DataTable();
            dtBBC.Columns.Add("DepartmentName");
            dtBBC.Columns.Add("BillItems");
            dtBBC.Columns.Add("TotalCount");
            dtBBC.Columns.Add("TotalDuration");
            dtBBC.Columns.Add("TotalCharge");
            dtBBC.Columns.Add("Surcharge");
            dtBBC.Columns.Add("Subtotal");

            // Every department and every employee is loaded once. Departments with no activity
            // leave no rows.
            var listDepartmentName = departmentManager.GetModelList("");
            var listEmployeeName = new EmployeeManager().GetModelList("");
            DataRow row;
            // The TotalAll fields hold the grand totals across departments. The TTotal refs are
            // refilled by CommonBBC for each department.
            decimal TotalAllCount = 0;
            int TotalAllDuration = 0;
            decimal TotalAllCharge = 0;
            decimal TotalAllSurcharge = 0;
            decimal TotalAllSubtotal = 0;
            decimal TTotalCount = 0;
            int TTotalDuration = 0;
            decimal TTotalCharge = 0;
            decimal TTotalSurcharge = 0;
            decimal TTotalSubtotal = 0;
            foreach (var item in listDepartmentName)
            {
                // This first NewRow is replaced by the next one before it is used.
                row = dtBBC.NewRow();
                // Department lines use the records tagged with the department id. The extension
                // lines further down match records by EmployeeID.
                var callInOutRecordTotal = callInOutRecord.FindAll(c => c.DepartmentID == item.DepartmentID);
                var calldayrecordTotal = calldayrecord.FindAll(c => c.DepartmentID == item.DepartmentID);

                // The department's employees, used for the rent line and the extension sections.
                var listEmployee = listEmployeeName.FindAll(e => e.DepartmentID == item.DepartmentID);
                row = dtBBC.NewRow();
                row["DepartmentName"] = item.DepartmentName;
                // The header row carries only the department name. CommonBBC then appends one line
                // for each bill item that has activity.
                dtBBC.Rows.Add(row);
                //总数汇总
                CommonBBC(language, row, dtBBC, callInOutRecordTotal, calldayrecordTotal, Surcharge_LOCAL, Surcharge_INTERNAL, Surcharge_GAT, Surcharge_INTERNATIONAL, Surcharge_IP, Surcharge_SIGNAL, Surcharge_DIAL, Surcharge_LOCALCALLIN, Surcharge_LOCALOTHER, ref TTotalCount, ref TTotalDuration, ref TTotalCharge, ref TTotalSurcharge, ref TTotalSubtotal);
                // A department counts as active when its count, seconds or charge is positive.
                // Otherwise its header row is removed at the end of the loop.
                if (TTotalCount > 0 || TTotalDuration > 0 || TTotalCharge > 0)
                {
                    #region 分机统计
                    row = dtBBC.NewRow();
                    row["BillItems"] = language == "EN" ? "Monthly Call" : "月租";
                    row["TotalCount"] = 0;
                    row["TotalDuration"] = CommMethod.ConvertTime(0);
                    // The rent line shows the sum of the employees' MonthlyRent, but the rent is
                    // never added to the extension, department or grand totals.
                    row["TotalCharge"] = listEmployee.Sum(e => e.MonthlyRent);
                    row["Surcharge"] = Math.Round(0.000m, 3);
                    row["Subtotal"] = row["TotalCharge"];
                    // The rent line appears only when that sum is positive.
                    if (listEmployee.Sum(e => e.MonthlyRent) > 0) dtBBC.Rows.Add(row);

                    row = dtBBC.NewRow();
                    // Blank separator row before the extension sections.
                    dtBBC.Rows.Add(row);

                    foreach (var employee in listEmployee)
                    {
                        // The same two lists are filtered again, this time by EmployeeID, for each
                        // extension.
                        callInOutRecordTotal = callInOutRecord.FindAll(c => c.EmployeeID == employee.EmployeeID);
                        calldayrecordTotal = calldayrecord.FindAll(c => c.EmployeeID == employee.EmployeeID);
                        row = dtBBC.NewRow();
                        // The extension's header row. It is removed when the extension had no
                        // activity.
                        row["BillItems"] = employee.ExtensionNum;
                        dtBBC.Rows.Add(row);
                        //总数汇总
                        decimal _TTotalCount = 0;
                        int _TTotalDuration = 0;
                        decimal _TTotalCharge = 0;
                        decimal _TTotalSurcharge = 0;
                        decimal _TTotalSubtotal = 0;
                        // Fresh underscore locals keep the extension's sums apart from the
                        // department's.
                        CommonBBC(language, row, dtBBC, callInOutRecordTotal, calldayrecordTotal, Surcharge_LOCAL, Surcharge_INTERNAL, Surcharge_GAT, Surcharge_INTERNATIONAL, Surcharge_IP, Surcharge_SIGNAL, Surcharge_DIAL, Surcharge_LOCALCALLIN, Surcharge_LOCALOTHER,
                                  ref _TTotalCount, ref _TTotalDuration, ref _TTotalCharge, ref _TTotalSurcharge, ref _TTotalSubtotal);
                        // Only an active extension gets its rent, total and separator rows.
                        if (_TTotalCount > 0 || _TTotalDuration > 0 || _TTotalCharge > 0)
                        {
                            row = dtBBC.NewRow();
                            row["BillItems"] = language == "EN" ? "Monthly Call" : "月租";
                            row["TotalCount"] = 0;
                            row["TotalDuration"] = CommMethod.ConvertTime(0);
                            row["TotalCharge"] = employee.MonthlyRent;
                            row["Surcharge"] = Math.Round(0.000m, 3);
                            row["Subtotal"] = row["TotalCharge"];

                            // The extension's rent line appears only for a positive rent and is
                            // display-only.
                            if (employee.MonthlyRent > 0)
                                dtBBC.Rows.Add(row);

                            row = dtBBC.NewRow();
                            // The total line reads, for example, "8001总计" in Chinese or "8001
                            // Total" in English.
                            row["BillItems"] = employee.ExtensionNum + (language == "EN" ? " Total" : "总计");
                            row["TotalCount"] = _TTotalCount;
                            row["TotalDuration"] = CommMethod.ConvertTime(_TTotalDuration);
                            row["TotalCharge"] = Math.Round(_TTotalCharge, 3);
                            row["Surcharge"] = Math.Round(_TTotalSurcharge, 3);
                            row["Subtotal"] = Math.Round(_TTotalSubtotal, 3);
                            dtBBC.Rows.Add(row);
                            row = dtBBC.NewRow();
                            dtBBC.Rows.Add(row);
                        }
                        else
                            dtBBC.Rows.Remove(row);
                    }
                    row = dtBBC.NewRow();
                    // The department total line uses the department sums that CommonBBC left in
                    // the TTotal refs.
                    row["DepartmentName"] = item.DepartmentName + (language == "EN" ? " Total" : "总计");
                    row["TotalCount"] = TTotalCount;
                    row["TotalDuration"] = CommMethod.ConvertTime(TTotalDuration);
                    row["TotalCharge"] = Math.Round(TTotalCharge, 3);
                    row["Surcharge"] = Math.Round(TTotalSurcharge, 3);
                    row["Subtotal"] = Math.Round(TTotalSubtotal, 3);
                    dtBBC.Rows.Add(row);
                    row = dtBBC.NewRow();
                    dtBBC.Rows.Add(row);
                    // Department sums are added to the grand totals only for active departments.
                    TotalAllCount = TotalAllCount + TTotalCount;
                    TotalAllDuration = TotalAllDuration + TTotalDuration;
                    TotalAllCharge = TotalAllCharge + TTotalCharge;
                    TotalAllSurcharge = TotalAllSurcharge + TTotalSurcharge;
                    TotalAllSubtotal = TotalAllSubtotal + TTotalSubtotal;
                    #endregion
                }
                else
                    dtBBC.Rows.Remove(row);

            }
            // The grand total row is added only when some department had activity.
            if (TotalAllCount > 0 || TotalAllDuration > 0 || TotalAllCharge > 0)
            {
                row = dtBBC.NewRow();
                row["DepartmentName"] = (language == "EN" ? "All Total" : "全部总计");
                row["TotalCount"] = TotalAllCount;
                row["TotalDuration"] = CommMethod.ConvertTime(TotalAllDuration);
                row["TotalCharge"] = Math.Round(TotalAllCharge, 3);
                row["Surcharge"] = Math.Round(TotalAllSurcharge, 3);
                row["Subtotal"] = Math.Round(TotalAllSubtotal, 3);
                dtBBC.Rows.Add(row);
            }
            // Serialized before the renaming below, so the page receives internal names such as
            // DepartmentName and BillItems.
            string json = Newtonsoft.Json.JsonConvert.SerializeObject(dtBBC);
            if (!string.IsNullOrEmpty(json) && dtBBC != null)
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":" + dtBBC.Rows.Count.ToString() + ",\"data\":" + json + "}";
            }
            else
            {
                json = "{ \"code\": 0,\"msg\":\"\",\"count\":0,\"data\":[]}";
            }
            // The session copy gets display names, which the Excel, PDF and Word exports print as
            // headers.
            dtBBC.Columns["DepartmentName"].ColumnName = language == "EN" ? "Department" : "部门名称";
            dtBBC.Columns["BillItems"].ColumnName = language == "EN" ? "Bill Items" : "费用项目";
            dtBBC.Columns["TotalCount"].ColumnName = language == "EN" ? "Total Count" : "通话数量小计";
            dtBBC.Columns["TotalDuration"].ColumnName = language == "EN" ? "Total Duration" : "通话时长小计";
            dtBBC.Columns["TotalCharge"].ColumnName = language == "EN" ? "Total Charge" : "通话费用小计";
            dtBBC.Columns["Surcharge"].ColumnName = language == "EN" ? "Surcharge" : "附加费";
            dtBBC.Columns["Subtotal"].ColumnName = language == "EN" ? "Subtotal" : "单项合计";

            // Stored under its own key, read only by ExportToExcel, ExportToPDF and ExportToWord.
            HttpContext.Session["_DBillClassifyTotalsData"] = dtBBC;
            
            return Content(json);
        }

        /// <summary>
        /// 对统计账单的数组处理
        /// </summary>
        /// <param name="language"></param>
        /// <param name="row"></param>
        /// <param name="dtBBC"></param>
        /// <param name="callInOutRecordTotal"></param>
        /// <param name="calldayrecordTotal"></param>
        private void CommonBBC(string language, DataRow row, DataTable dtBBC, List<CallInOutRecord> callInOutRecordTotal, List<Calldayrecord> calldayrecordTotal,
                               decimal SurchargeLOCAL, decimal SurchargeINTERNAL, decimal SurchargeGAT, decimal SurchargeINTERNATIONAL, decimal SurchargeIP, decimal SurchargeSIGNAL, decimal SurchargeDIAL, decimal SurchargeLOCALCALLIN, decimal SurchargeLOCALOTHER,
                               ref decimal TTotalCount, ref int TTotalDuration, ref decimal TTotalCharge, ref decimal TTotalSurcharge, ref decimal TTotalSubtotal)
        {
            // The caller's totals are reset first, so each call returns sums for the lists it was
            // given rather than running totals.
            TTotalCount = 0;
            TTotalDuration = 0;
            TTotalCharge = 0;
            TTotalSurcharge = 0;
            TTotalSubtotal = 0;
            decimal TotalCount = 0;
            int TotalDuration = 0;
            decimal TotalCharge = 0;
            decimal TotalSurcharge = 0;
            decimal TotalSubtotal = 0;
            #region 来电
            // Assigning row replaces only the local parameter. The caller's header row is left
            // untouched.
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "Incoming Call" : "来电";
            // Incoming calls use the picked-up count and duration from the in/out list. They carry
            // no charge or surcharge.
            TotalCount = callInOutRecordTotal.Sum(c => c.CallInPickedUpCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = callInOutRecordTotal.Sum(c => c.CallInPickedUpDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = 0.000m;
            TotalSurcharge = 0.000m;
            TotalSubtotal = 0.000m;
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            row["Subtotal"] = Math.Round(TotalSubtotal, 3);
            // A line is appended only when it shows activity. Its numbers are added to the totals
            // either way, where zeros change nothing.
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 市话
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "Local Call" : "市话";
            // Local calls: count, seconds and charge are summed over the day records.
            TotalCount = calldayrecordTotal.Sum(c => c.LocalCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.LocalDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.LocalCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            // The surcharge is charge times rate: 20.000 at a rate of 0.1 gives 2.000 and a
            // subtotal of 22.000. The surcharge total keeps the unrounded product, while the
            // subtotal is rounded to three places first.
            TotalSurcharge = TotalCharge * SurchargeLOCAL;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            // The item's values are added to the caller's totals through the ref parameters.
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 国内长途
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "Internal Call" : "国内长途";
            // Domestic long distance uses the second rate.
            TotalCount = calldayrecordTotal.Sum(c => c.InternalCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.InternalDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.InternalCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            // Same charge times rate rule with SurchargeINTERNAL.
            TotalSurcharge = TotalCharge * SurchargeINTERNAL;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 台港澳
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "HMT Call" : "港澳台长途";
            // HK/Macao/Taiwan calls use the third rate (SurchargeGAT).
            TotalCount = calldayrecordTotal.Sum(c => c.HMTCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.HMTDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.HMTCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            TotalSurcharge = TotalCharge * SurchargeGAT;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 国际长途
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "International Call" : "国际长途";
            // International calls use the fourth rate.
            TotalCount = calldayrecordTotal.Sum(c => c.InternationalCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.InternationalDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.InternationalCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            TotalSurcharge = TotalCharge * SurchargeINTERNATIONAL;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region IP长途
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "IP Call" : "IP长途";
            // IP calls use the fifth rate.
            TotalCount = calldayrecordTotal.Sum(c => c.IPCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.IPDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.IPCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            TotalSurcharge = TotalCharge * SurchargeIP;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 声讯台
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "LocalVoice Call" : "本地声讯台";
            // Voice-service calls use the sixth rate (SurchargeSIGNAL).
            TotalCount = calldayrecordTotal.Sum(c => c.LocalVoiceCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.LocalVoiceDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.LocalVoiceCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            TotalSurcharge = TotalCharge * SurchargeSIGNAL;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 本地拨号上网
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "LocalInternet Call" : "本地拨号上网";
            // Dial-up calls use the seventh rate (SurchargeDIAL).
            TotalCount = calldayrecordTotal.Sum(c => c.LocalInternetCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.LocalInternetDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.LocalInternetCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            TotalSurcharge = TotalCharge * SurchargeDIAL;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 特殊服务
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "Local400/800 Call" : "本地400/800";
            // 400/800 calls use the eighth rate (SurchargeLOCALCALLIN).
            TotalCount = calldayrecordTotal.Sum(c => c.Count400800);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.Duration400800);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.Charge400800);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            TotalSurcharge = TotalCharge * SurchargeLOCALCALLIN;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 其它
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "Other Call" : "其它";
            // Other calls use the ninth rate (SurchargeLOCALOTHER).
            TotalCount = calldayrecordTotal.Sum(c => c.OtherCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.OtherDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.OtherCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            TotalSurcharge = TotalCharge * SurchargeLOCALOTHER;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion
            #region 内线
            row = dtBBC.NewRow();
            row["BillItems"] = language == "EN" ? "Inside Call" : "内线";
            // Internal calls come last, with no configured rate.
            TotalCount = calldayrecordTotal.Sum(c => c.InsideCount);
            row["TotalCount"] = TotalCount;
            TotalDuration = calldayrecordTotal.Sum(c => c.InsideDuration);
            row["TotalDuration"] = CommMethod.ConvertTime(TotalDuration);
            TotalCharge = calldayrecordTotal.Sum(c => c.InsideCharge);
            row["TotalCharge"] = Math.Round(TotalCharge, 3);
            // The charge is multiplied by a fixed zero, so the surcharge is always 0 and the
            // subtotal is the rounded charge.
            TotalSurcharge = TotalCharge * (decimal)0.0;
            row["Surcharge"] = Math.Round(TotalSurcharge, 3);
            TotalSubtotal = Math.Round(TotalCharge + TotalSurcharge, 3);
            row["Subtotal"] = TotalSubtotal;
            if (TotalCount > 0 || TotalDuration > 0 || TotalCharge > 0)
                dtBBC.Rows.Add(row);
            TTotalCount = TTotalCount + TotalCount;
            TTotalDuration = TTotalDuration + TotalDuration;
            TTotalCharge = TTotalCharge + TotalCharge;
            TTotalSurcharge = TTotalSurcharge + TotalSurcharge;
            TTotalSubtotal = TTotalSubtotal + TotalSubtotal;
            #endregion 
        }

        /// <summary>
        /// excel导出按钮
        /// </summary>
        /// <returns></returns>
        public string ExportToExcel()
        {
            try
            {
                // Language picks the file name. The table already holds display headers in that
                // language.
                string language = appConfigManager.GetModel("LanguageSet");
                // Reads the table stored by BranchBillClassifyTotals.
                DataTable table = (DataTable)HttpContext.Session["_DBillClassifyTotalsData"];
                ExportExcel exporter = new ExportExcel(Server.MapPath(@"~\Temp"), language == "EN" ? "Bill Classify Totals.xls" : "账单分类汇总.xls");
                string fileUrl = "";
                // CreateExcel_BBC's return value goes straight to the caller, and the out file URL
                // is not used here.
                return exporter.CreateExcel_BBC(table, out fileUrl, language, "");

            }
            catch
            {
                // Any exception yields "-1".
                return "-1";
            }
        }
        /// <summary>
        /// 导出账单处理
        /// </summary>
        /// <param name="fileW"></param>
        /// <returns></returns>
        public ActionResult DownloadFileBBC(string fileW)
        {
            string language = appConfigManager.GetModel("LanguageSet");
            // The name is rebuilt from the localized title, today's yyyyMMdd and the fileW suffix,
            // so only a file whose name carries today's date is found.
            string fileName = (language == "EN" ? "Bill Classify Totals" : "账单分类汇总") + DateTime.Now.ToString("yyyyMMdd") + fileW;
            string filePath = Path.Combine(Server.MapPath(@"~\Temp"), fileName);
            // As in DownloadFile, only a file inside the Temp folder is sent.
            string baseDir = Path.GetFullPath(Server.MapPath(@"~\Temp")).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

            // The file must exist and must resolve inside Temp. Otherwise the result is 404.
            if (!System.IO.File.Exists(filePath) || !Path.GetFullPath(filePath).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                return HttpNotFound("文件不存在");
            }

            // The MIME type is taken from the file name's extension.
            string contentType = MimeMapping.GetMimeMapping(fileName);
            return File(filePath, contentType, fileName);
        }

        /// <summary>
        /// 导出话务账单为PDF文件
        /// </summary>
        /// <returns>账单PDF文件</returns>
        public ActionResult ExportToPDF()
        {
            // Language picks the download name. The PDF content comes from the stored table.
            string language = appConfigManager.GetModel("LanguageSet");
            try
            {
               
                // 获取数据
                var dataTable = (DataTable)HttpContext.Session["_DBillClassifyTotalsData"];

                // 使用PDFSharp创建PDF
                var document = CreatePdfWithPDFSharp(language,dataTable);

                // 保存到内存流
                var memoryStream = new MemoryStream();
                // Saved without closing the stream (false), then rewound so the file result reads
                // from the start.
                document.Save(memoryStream, false);
                memoryStream.Position = 0;

                // 返回文件
                return File(memoryStream, "application/pdf", (language == "EN" ? "Bill Classify Totals" : "账单分类汇总") + DateTime.Now.ToString("yyyyMMdd") + ".pdf");
            }
            catch (Exception)
            {
                // Exceptions propagate unchanged.
                throw;
            }
        }

        /// <summary>
        /// 使用PDFSharp创建PDF文档
        /// </summary>
        public PdfSharp.Pdf.PdfDocument CreatePdfWithPDFSharp(string language, DataTable dataTable)
        {
            try
            {
                // 创建新的PDF文档
                PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();
                // A fixed document title, whatever the language.
                document.Info.Title = "Data Export";
               
                // 添加页面
                PdfSharp.Pdf.PdfPage page = document.AddPage();
                // Every page is A4, including the ones added when rows overflow.
                page.Size = PdfSharp.PageSize.A4; // A4页面
            
                // 获取绘图表面
                PdfSharp.Drawing.XGraphics gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page);

                // 创建字体
                PdfSharp.Drawing.XFont titleFont = new PdfSharp.Drawing.XFont("Microsoft YaHei", 11, PdfSharp.Drawing.XFontStyleEx.Regular); // 统一标题字号
                // Header and data share a 9-point font. The 11-point title font is never drawn.
                PdfSharp.Drawing.XFont headerFont = new PdfSharp.Drawing.XFont("Microsoft YaHei", 9, PdfSharp.Drawing.XFontStyleEx.Regular); // 统一表头字号
                PdfSharp.Drawing.XFont dataFont = headerFont; // 统一数据字号

                // 计算布局参数
                double margin = 10; // 统一左右边距为10
                // Drawing starts 10 units below the top edge.
                double currentY = 10; // 统一上下边距为10
                // Each row, header included, is 25 units tall.
                double rowHeight = 25; // 行高
                double padding = 5; // 内边距
                // The usable width is the page width minus a 10-unit margin on each side.
                double availableWidth = (double)page.Width - (2 * margin); // 统一左右边距
                // All columns get equal width, so with the bill table's seven columns each takes
                // one seventh of the usable width.
                double colWidth = availableWidth / dataTable.Columns.Count;
          

                // 绘制表头
                DrawTableHeader(gfx, dataTable, headerFont, margin, currentY, colWidth, rowHeight, padding);
                // Data rows start just below the header.
                currentY += rowHeight;

                // 绘制数据行
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    // 检查是否需要换页
                    if (currentY + rowHeight > (double)page.Height - margin) // 统一边距检查
                    {
                        // A row that would cross the bottom margin starts a new A4 page. The
                        // header is repeated before the row is drawn.
                        page = document.AddPage();
                        page.Size = PdfSharp.PageSize.A4;
                        gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page);

                        // 重置Y坐标
                        currentY = margin; // 统一上边距为10
               
                        // 绘制表头
                        DrawTableHeader(gfx, dataTable, headerFont, margin, currentY, colWidth, rowHeight, padding);
                        // After a page break the data continues below the repeated header.
                        currentY += rowHeight;
                    }

                    // 绘制数据行
                    DrawDataRow(gfx, dataTable.Rows[i], dataFont, margin, currentY, colWidth, rowHeight, padding, i);
                    // Rows are stacked at fixed steps of rowHeight.
                    currentY += rowHeight;
                }
             
                // The finished document goes back to ExportToPDF for saving.
                return document;
            }
            catch (Exception)
            {
                // Exceptions propagate to ExportToPDF.
                throw;
            }
        }

        /// <summary>
        /// 绘制表头
        /// </summary>
        private void DrawTableHeader(PdfSharp.Drawing.XGraphics gfx, DataTable dataTable, PdfSharp.Drawing.XFont font,
                                    double x, double y, double colWidth, double rowHeight, double padding)
        {
            try
            {
                // Cells are laid out left to right from the margin.
                double currentX = x;

                // 表头背景
                gfx.DrawRectangle(PdfSharp.Drawing.XBrushes.LightGray, x, y, colWidth * dataTable.Columns.Count, rowHeight);

                // 绘制每个表头单元格
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    // 绘制单元格边框 - 半透明浅灰色网格线
                    PdfSharp.Drawing.XColor gridColor = PdfSharp.Drawing.XColor.FromArgb(138, 200, 200, 200);
                    // The grid pen is 0.5 wide in light gray with alpha 138 of 255, so the lines
                    // show partly transparent.
                    PdfSharp.Drawing.XPen gridPen = new PdfSharp.Drawing.XPen(gridColor, 0.5);
                    // Each header cell gets its own border over the gray band.
                    gfx.DrawRectangle(gridPen, currentX, y, colWidth, rowHeight);

                    // 绘制表头文本
                    double availableWidth = colWidth - (2 * padding);
                    // Column names are centred in the cell, inset by padding on every side.
                    gfx.DrawString(dataTable.Columns[i].ColumnName, font, PdfSharp.Drawing.XBrushes.Black,
                                  new PdfSharp.Drawing.XRect(currentX + padding, y + padding, availableWidth,
                                                           rowHeight - (2 * padding)),
                                  PdfSharp.Drawing.XStringFormats.Center);

                    // The next cell starts one column width further right.
                    currentX += colWidth;
                }
            }
            catch (Exception)
            {
                // Exceptions propagate to the caller.
                throw;
            }
        }

        /// <summary>
        /// 绘制数据行
        /// </summary>
        private void DrawDataRow(PdfSharp.Drawing.XGraphics gfx, DataRow row, PdfSharp.Drawing.XFont font,
                               double x, double y, double colWidth, double rowHeight, double padding, int rowIndex)
        {
            try
            {
                // Cells start at the left margin.
                double currentX = x;

                // 行背景 - 白色
                gfx.DrawRectangle(PdfSharp.Drawing.XBrushes.White, x, y, colWidth * row.Table.Columns.Count, rowHeight);

                // 绘制每个单元格
                for (int i = 0; i < row.Table.Columns.Count; i++)
                {
                    // 绘制单元格边框 - 半透明浅灰色网格线
                    PdfSharp.Drawing.XColor gridColor = PdfSharp.Drawing.XColor.FromArgb(138, 200, 200, 200);
                    // The same partly transparent gray grid as the header.
                    PdfSharp.Drawing.XPen gridPen = new PdfSharp.Drawing.XPen(gridColor, 0.5);
                    // Each data cell gets its own border over the white background.
                    gfx.DrawRectangle(gridPen, currentX, y, colWidth, rowHeight);

                    // 绘制单元格内容
                    double availableWidth = colWidth - (2 * padding);
                    // DBNull cells print as empty text through ToString.
                    string cellValue = row[i] == null ? "" : row[i].ToString();
                    // Each value is centred in its padded cell rectangle.
                    gfx.DrawString(cellValue, font, PdfSharp.Drawing.XBrushes.Black,
                                  new PdfSharp.Drawing.XRect(currentX + padding, y + padding, availableWidth,
                                                           rowHeight - (2 * padding)),
                                  PdfSharp.Drawing.XStringFormats.Center);

                    // The next cell starts one column width further right.
                    currentX += colWidth;
                }
            }
            catch (Exception)
            {
                // Exceptions propagate to CreatePdfWithPDFSharp.
                throw;
            }
        }

        /// <summary>
        /// 创建支持中文的PDF字体
        /// </summary>
        public static PdfSharp.Drawing.XFont GetChineseFont(double size, PdfSharp.Drawing.XFontStyleEx style = PdfSharp.Drawing.XFontStyleEx.Regular)
        {
            // 尝试多种字体，按优先级排序
            string[] chineseFonts = new string[]
            {
                "Microsoft YaHei", "SimSun", "SimHei", "KaiTi", "FangSong",
                "微软雅黑", "宋体", "黑体", "楷体", "FangSong",
                "Arial Unicode MS", "Arial"
            };

            // Returns the first name whose XFont constructor does not throw. Arial is the fallback
            // when every attempt fails.
            foreach (string fontName in chineseFonts)
            {
                try
                {
                    // A font that cannot be created throws, and the loop moves on to the next
                    // name.
                    return new PdfSharp.Drawing.XFont(fontName, size, style);
                }
                catch (Exception)
                {
                    // 继续尝试下一个字体
                    continue;
                }
            }

            // 如果没有找到合适的字体，使用默认字体
            
            return new PdfSharp.Drawing.XFont("Arial", size, style);
        }

        /// <summary>
        /// 导出话务账单为Word文件（使用HTML转换）
        /// </summary>
        /// <returns>账单Word文件</returns>
        public ActionResult ExportToWord()
        {
            // Language picks only the download name.
            string language = appConfigManager.GetModel("LanguageSet");
            try
            {
               
                // 获取数据
                var dataTable = (DataTable)HttpContext.Session["_DBillClassifyTotalsData"];

                // With no stored table the action returns null, which MVC turns into an empty
                // response.
                if (dataTable == null)
                {
                    return null;
                }

                // 创建包含HTML内容的临时文件
                StringBuilder htmlContent = new StringBuilder();

                // 增加页面margin参数，调整表格样式
                htmlContent.Append("<html>\r\n<head>\r\n<meta http-equiv='Content-Type' content='text/html; charset=utf-8'/>\r\n<style>\r\n    body { font-size:9pt;  text-align:center;} /* Word字体为9号 */\r\n    table { \r\n        border-collapse:collapse; \r\n        margin:auto;          /* 表格居中 */\r\n        font-size:9pt;        /* 表格字体9号 */\r\n        border: 0.5px solid #CCCCCC;\r\n    }\r\n    th, td { \r\n        border:0.5px solid #CCCCCC; \r\n        padding:3px 6px;\r\n        text-align:center;\r\n    }\r\n</style>\r\n</head>\r\n<body>\r\n");

                // 添加表格
                htmlContent.Append("<table>");

                // 添加表头
                htmlContent.Append("<tr>");
                foreach (DataColumn column in dataTable.Columns)
                {
                    // Column names become th cells, so the headers are the display names set by
                    // BranchBillClassifyTotals.
                    htmlContent.AppendFormat("<th>{0}</th>", column.ColumnName);
                }
                // The header row ends here and the data rows follow.
                htmlContent.Append("</tr>");

                // 添加数据行
                foreach (DataRow row in dataTable.Rows)
                {
                    // One tr is written for each row, with the cells in column order.
                    htmlContent.Append("<tr>");
                    foreach (DataColumn column in dataTable.Columns)
                    {
                        // Blank or whitespace-only cells get a non-breaking space, so the cell
                        // still has content.
                        string cellVal = row[column] == null || string.IsNullOrWhiteSpace(row[column].ToString()) ? "&#160;" : row[column].ToString();
                        // Values are written into the td as they are.
                        htmlContent.AppendFormat("<td>{0}</td>", cellVal);
                    }
                    htmlContent.Append("</tr>");
                }

                htmlContent.Append("</table>");
                htmlContent.Append("</body></html>");

                // 直接返回HTML格式，Word可以打开HTML
                byte[] fileBytes = System.Text.Encoding.UTF8.GetBytes(htmlContent.ToString());

                // The UTF-8 HTML is served with the application/msword type and a .doc name
                // carrying today's date.
                return File(fileBytes, "application/msword", (language == "EN" ? "Bill Classify Totals" : "账单分类汇总") + DateTime.Now.ToString("yyyyMMdd") + ".doc");
            }
            catch (Exception)
            {
                // On failure the user still receives a .doc file, but it is empty.
                return File(new byte[0], "application/msword", (language == "EN" ? "Bill Classify Totals" : "账单分类汇总") + DateTime.Now.ToString("yyyyMMdd") + ".doc");
            }
        }
     
        #endregion
    }
}
