/*
 * Serves exhibition demo pages and builds their chart data as plain strings. Each data action
 * works out the current calendar month's bounds from the clock and narrows records with
 * concatenated filter text; most also append a session-held authority fragment. It then totals the
 * records in memory or through SQL aggregates and joins the results into '&'-separated segments
 * that mix comma pairs and JSON-like arrays. The billing, recording, chart and SMS actions share
 * the same Monday-to-Sunday loop, filtering the month's list once per day. The hang-up SMS action
 * also posts to an external service to read a balance.
 */
using TELSALIA.BillCommon.BusinessLogic.BLL;
using TELSALIA.BillCommon.BusinessLogic.Common;
using TELSALIA.BillCommon.Models.DataModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Configuration;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.Serialization;

namespace ReportWeb_MVC.Controllers
{
    /// <summary>
    /// 展厅演示类
    /// </summary>
    public class ExhibitionController : Controller
    {
        /// <summary>
        /// The data-access managers are instance fields, so each controller instance gets its own
        /// set, which every data action below reuses.
        /// </summary>
        CallrecordManager callrecordManager = new CallrecordManager();
        CalldayrecordManager calldayrecordManager = new CalldayrecordManager();
        WakeRecordManager wakeRecordManager = new WakeRecordManager();
        AppConfigManager appConfigManager = new AppConfigManager();
        HangUpSmsSendRecordManager hangUpSmsSendRecordManager = new HangUpSmsSendRecordManager();
        #region 计费终端演示

        /// <summary>
        /// Returns the view named after this action with no model; every view action in this
        /// controller works the same way.
        /// </summary>
        public ActionResult Charging()
        {
            return View();
        }

        public ActionResult ChargingEN()
        {
            return View();
        }

        /// <summary>
        /// 计费加载
        /// </summary>
        /// <returns></returns>
        public string JFLoad()
        {
            // Returns six '&'-separated segments. The first is a seven-element array of
            // per-category charges for Monday to Sunday of the current week, and the second a
            // one-element array of the month's category totals. Then come 'charge,count' pairs for
            // the whole month, for local calls, for all long-distance categories combined, and for
            // the remainder.
            DateTime dtStartTime, dtEndTime;
            StringBuilder str = new StringBuilder();
            // Round-tripping through a seconds-precision string drops the milliseconds of the
            // current time.
            DateTime dateTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // Subtracting Day - 1 days lands on the first of the month and Date clears the time,
            // so day 15 moves back 14 days to day 1 at 00:00:00. The result is formatted with the
            // thread's current culture and embedded as text in the filter.
            string monthStartTime = dateTime.AddDays(1 - dateTime.Day).Date.ToString();//2014-07-01 - 2014-07-31
            // One month after the start, minus one second, gives the last second of the month,
            // such as day 31 at 23:59:59 in a 31-day month, so the inclusive <= comparison covers
            // the whole last day.
            string monthEndTime = dateTime.AddDays(1 - dateTime.Day).Date.AddMonths(1).AddSeconds(-1).ToString();
            string strExtensionNum = "";//判断是否有分机权限
            // The session value is appended verbatim after the closing quote of the date
            // condition, so it must be empty or a complete condition fragment with its own leading
            // connective. An extension authority wins; otherwise the employee ID fragment is used,
            // with the employee name fragment appended when present.
            if (System.Web.HttpContext.Current.Session["ExtensionNum_Authority"] != null && System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString().Length > 0)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString();
            }
            else if (System.Web.HttpContext.Current.Session["EmployeeID_Authority"] != null)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["EmployeeID_Authority"].ToString();

                if (System.Web.HttpContext.Current.Session["EmployeeName_Authority"] != null)
                {
                    strExtensionNum += System.Web.HttpContext.Current.Session["EmployeeName_Authority"].ToString();
                }
            }
            // One query loads the whole month, and every later figure is filtered from this
            // in-memory list.
            List<CallRecord> recordlist = callrecordManager.GetModelList(" CallDate>='" + monthStartTime + "'  and CallDate<='" + monthEndTime + "'" + strExtensionNum);
            decimal monthsum = 0, monthssum = 0, monthgnsum = 0, monthgjsum = 0, monthipsum = 0, monthqtsum = 0, monthgatsum = 0;
            int monthRecordCount = 0, monthssumCount = 0, monthgnsumCount = 0, monthgjsumCount = 0, monthipsumCount = 0, monthgatsumCount = 0;
            // DayOfWeek numbers Sunday as 0; remapping it to 7 makes Monday 1 and Sunday 7, so the
            // loop below always starts on Monday.
            int weekNum = Convert.ToInt16(dateTime.DayOfWeek);  //当前日期星期几
            if (weekNum == 0)
            {   //判断当前日期是否为星期天,如果是星期天则控制将其赋为7             
                weekNum = 7;
            }
            StringBuilder weekSb = new StringBuilder();
            for (int i = 1; i <= 7; i++)
            {
                // The offset i - weekNum walks Monday to Sunday of the current week: on a
                // Wednesday (weekNum 3), i = 1 gives -2 days and i = 7 gives +4. Each day spans
                // 00:00:00 to 23:59:59 inclusive. Days outside the current month total zero
                // because recordlist holds only this month.
                dtStartTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 00:00:00"));
                dtEndTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 23:59:59"));

                monthsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime;
                }).Sum(c => c.Charge);//指定时间内费用总和

                monthssum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "市话";
                }).Sum(c => c.Charge);//指定时间内市话费用总和

                monthgnsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "国内长途";
                }).Sum(c => c.Charge);//指定时间内国内电话费用总和


                monthgjsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "国际长途";
                }).Sum(c => c.Charge);//指定时间内国际电话费用总和

                monthipsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "IP长途";
                }).Sum(c => c.Charge);//指定时间内IP电话费用总和

                // QT is whatever remains after the four named categories, so Hong
                // Kong/Macau/Taiwan calls and any other traffic type land in it.
                monthqtsum = monthsum - (monthssum + monthgnsum + monthgjsum + monthipsum);



                // Each day is written as ',{...}' and the leading comma is stripped after the
                // loop, giving a JSON-like array of exactly seven objects.
                weekSb.Append(",{");
                weekSb.AppendFormat("\"SH\":{0},\"GN\":{1},\"GJ\":{2},\"IP\":{3},\"QT\":{4}", monthssum, monthgnsum, monthgjsum, monthipsum, monthqtsum);
                weekSb.Append("}");
            }

            // After seven iterations the builder is never empty, so the leading comma is always
            // removed.
            if (weekSb.Length > 0)
            {
                weekSb.Remove(0, 1);  //删除 ，
            }
            str.AppendFormat("{0}", "[" + weekSb.ToString() + "]");

            // The month-wide totals reuse the weekly variables, which is why the weekly segment
            // has to be written to str first.
            monthsum = recordlist.Sum(c => c.Charge);
            monthssum = recordlist.FindAll(delegate (CallRecord call)
            {
                return call.TelephoneTrafficType == "市话";
            }).Sum(c => c.Charge);

            monthgnsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "国内长途";
                }).Sum(c => c.Charge);

            monthgjsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "国际长途";
                }).Sum(c => c.Charge);

            monthipsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "IP长途";
                }).Sum(c => c.Charge);

            // As in the daily objects, QT keeps the Hong Kong/Macau/Taiwan charges because they
            // are not subtracted here, unlike the final remainder pair below.
            monthqtsum = monthsum - (monthssum + monthgnsum + monthgjsum + monthipsum);

            monthgatsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "港澳台长途";
                }).Sum(c => c.Charge);

            monthRecordCount = recordlist.Count;

            monthssumCount = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "市话";
                }).Count;

            monthgnsumCount = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "国内长途";
                }).Count;

            monthgatsumCount = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "港澳台长途";
                }).Count;

            monthgjsumCount = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "国际长途";
                }).Count;

            monthipsumCount = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "IP长途";
                }).Count;

            // The combined long-distance figure adds domestic, Hong Kong/Macau/Taiwan,
            // international and IP calls; charges of 10, 2, 5 and 3 give 20.
            decimal monthGeographsum = monthgnsum + monthgatsum + monthgjsum + monthipsum;

            int monthGeographsumCount = monthgnsumCount + monthgatsumCount + monthgjsumCount + monthipsumCount;
            // The month object carries the same SH, GN, GJ, IP and QT keys as each daily object.
            str.AppendFormat("&{0}", "[{\"SH\":" + monthssum + ",\"GN\":" + monthgnsum + ",\"GJ\":" + monthgjsum + ",\"IP\":" + monthipsum + ",\"QT\":" + monthqtsum + "}]");
            // The last pair is what is left after local and combined long distance: a month total
            // of 50, with local at 12 and long distance at 20, reports 18. Counts are derived the
            // same way from monthRecordCount.
            str.AppendFormat("&{0}&{1}&{2}&{3}", monthsum.ToString() + "," + monthRecordCount.ToString(), monthssum.ToString() + "," + monthssumCount.ToString(),
                monthGeographsum.ToString() + "," + monthGeographsumCount.ToString(),
                (monthsum - (monthssum + monthGeographsum)).ToString() + "," + (monthRecordCount - (monthssumCount + monthGeographsumCount)));
            return str.ToString();
        }

        #endregion 计费终端演示

        #region 录音录像演示

        public ActionResult SoundRecording()
        {
            return View();
        }

        public ActionResult SoundRecordingEN()
        {
            return View();
        }

        /// <summary>
        /// 录音加载
        /// </summary>
        /// <returns></returns>
        public string LYLoad()
        {
            // Returns six '&'-separated segments: total minutes and count, local minutes and
            // count, long-distance minutes and count, the busiest extension and its call count, a
            // seven-day array of per-category counts, and a one-element array of counts by call
            // direction. Only calls that involve a recording or team-number employee's extension
            // are counted.
            DateTime dtStartTime, dtEndTime;
            StringBuilder str = new StringBuilder();
            DateTime dateTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            string monthStartTime = dateTime.AddDays(1 - dateTime.Day).Date.ToString();//2014-07-01 - 2014-07-31
            string monthEndTime = dateTime.AddDays(1 - dateTime.Day).Date.AddMonths(1).AddSeconds(-1).ToString();
            EmployeeManager employeeManager = new EmployeeManager();
            // Employees whose TeamNumber or IsRecording flag is 'true' decide which extensions
            // count as recorded.
            List<Employee> listEmployee = employeeManager.GetModelList("TeamNumber='true' or IsRecording='true'");
            // Seeding the list with ',NULL' means it is never empty once the first comma is
            // stripped (for example NULL,'801','802'), so the IN clauses below stay well-formed
            // even when no employee matches.
            StringBuilder extensionSb = new StringBuilder(",NULL");
            foreach (Employee model in listEmployee)
            {
                extensionSb.AppendFormat(",'{0}'", model.ExtensionNum);
            }
            if (extensionSb.Length > 0)
            {
                extensionSb.Remove(0, 1);
            }

            // A call qualifies when either its extension or the number called appears in that
            // list.
            string strCallDirection = "  (ExtensionNum in (" + extensionSb.ToString() + ") or CallNumber in (" + extensionSb.ToString() + "))";

            List<Employee> listGZEmployee = employeeManager.GetModelList("(ISHandleCDR=1 or QueryType=1) and (TeamNumber='true' or IsRecording='true')");
            if (listGZEmployee.Count > 0)
            {
                // When any recorded employee has ISHandleCDR or QueryType set to 1, calls of
                // traffic type 8 are kept only if one of their numbers belongs to a recorded
                // employee with either flag at 0. Calls of other types pass unchanged.
                strCallDirection += " and (TelephoneTrafficType=8 and (ExtensionNum in (select ExtensionNum from d_Employee where (ISHandleCDR=0 or QueryType=0) and (TeamNumber='true' or IsRecording='true')) or CallNumber in (select ExtensionNum from d_Employee where (ISHandleCDR=0 or QueryType=0) and (TeamNumber='true' or IsRecording='true'))) or TelephoneTrafficType!=8) ";
            }
            // Only the extension or employee ID fragment is used here; unlike the billing action,
            // no employee name fragment is appended.
            string strExtensionNum = "";//判断是否有分机权限
            if (System.Web.HttpContext.Current.Session["ExtensionNum_Authority"] != null && System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString().Length > 0)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString();
            }
            else if (System.Web.HttpContext.Current.Session["EmployeeID_Authority"] != null)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["EmployeeID_Authority"].ToString();
            }
            // The date range, the recorded-extension condition and the authority fragment are
            // joined in that order, so the fragment must start with its own connective.
            List<CallRecord> recordlist = callrecordManager.GetModelList(" CallDate>='" + monthStartTime + "'  and CallDate<='" + monthEndTime + "' and " + strCallDirection + strExtensionNum);
            int monthtime = 0;
            int monthsum = 0;
            int monthsstime = 0;
            int monthsssum = 0;
            int monthgdtime = 0;
            int monthgdsum = 0;
            int monthgntime = 0;
            int monthgnsum = 0;
            int monthgjtime = 0;
            int monthgjsum = 0;
            int monthiptime = 0;
            int monthipsum = 0;
            int monthqtsum = 0;
            List<ExtCountModel> listExtModel = new List<ExtCountModel>();
            // A single pass adds up durations and counts per traffic type and builds the
            // per-extension call tally alongside.
            foreach (CallRecord item in recordlist)
            {
                monthtime += CommMethod.CallTimeToSeconds(item.CallDuration);
                monthsum++;

                if (item.TelephoneTrafficType == "市话")
                {
                    monthsstime += CommMethod.CallTimeToSeconds(item.CallDuration);
                    monthsssum++;
                }
                if (item.TelephoneTrafficType == "国内长途")
                {
                    monthgntime += CommMethod.CallTimeToSeconds(item.CallDuration);
                    monthgnsum++;
                }
                if (item.TelephoneTrafficType == "港澳台长途")
                {
                    monthgdtime += CommMethod.CallTimeToSeconds(item.CallDuration);
                    monthgdsum++;
                }
                if (item.TelephoneTrafficType == "国际长途")
                {
                    monthgjtime += CommMethod.CallTimeToSeconds(item.CallDuration);
                    monthgjsum++;

                }
                if (item.TelephoneTrafficType == "IP长途")
                {
                    monthiptime += CommMethod.CallTimeToSeconds(item.CallDuration);
                    monthipsum++;
                }

                #region 统计各分机呼叫次数 取值部分

                ExtCountModel model;
                // A linear search keeps one tally entry per distinct extension; the first call
                // from an extension creates its entry with a count of 1.
                if ((model = listExtModel.Find(delegate (ExtCountModel ext) { return ext.ExtensionNum == item.ExtensionNum; })) != null)
                {
                    model.ExtCount = model.ExtCount + 1;
                }
                else
                {
                    model = new ExtCountModel();
                    model.ExtensionNum = item.ExtensionNum;
                    model.ExtCount = 1;
                    listExtModel.Add(model);
                }

                #endregion
            }
            #region 录音时长-录音次数-饼状图  --各分机呼叫次数

            string strExtName = "";
            int maxExtCount = 0;

            // The ascending sort puts the highest count last. List.Sort is not stable, so when
            // counts tie, which extension gets reported is unspecified.
            listExtModel.Sort(delegate (ExtCountModel a, ExtCountModel b)
            {
                return a.ExtCount.CompareTo(b.ExtCount);
            });//<=表示升序!

            // With no records, the busiest extension stays an empty string and its count stays 0.
            if (listExtModel.Count > 0)
            {
                strExtName = listExtModel[listExtModel.Count - 1].ExtensionNum;
                maxExtCount = listExtModel[listExtModel.Count - 1].ExtCount;
            }
            // Each duration total is integer-divided by 60, dropping leftover seconds. The
            // long-distance minutes add four separately truncated quotients, so 90 seconds of
            // domestic plus 90 of IP gives 1 + 1 = 2, not 3.
            str.AppendFormat("{0},{1}&{2},{3}&{4},{5}&{6},{7}", monthtime / 60, monthsum,
                              monthsstime / 60, monthsssum,
                              monthgntime / 60 + monthgdtime / 60 + monthgjtime / 60 + monthiptime / 60, monthgnsum + monthgdsum + monthgjsum + monthipsum,
                              strExtName, maxExtCount);

            #endregion

            #region 统计一周每天的录音次数 取值部分

            // The weekly loop below overwrites monthsum, monthsssum and the other counters, which
            // is why the summary segment is appended before it.
            StringBuilder weekSb = new StringBuilder();

            int weekNum = Convert.ToInt16(dateTime.DayOfWeek);  //当前日期星期几

            if (weekNum == 0)
            {   //判断当前日期是否为星期天,如果是星期天则控制将其赋为7             
                weekNum = 7;
            }

            for (int i = 1; i <= 7; i++)
            {
                // Same Monday-based week walk as the billing action; days outside the current
                // month count zero.
                dtStartTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 00:00:00"));
                dtEndTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 23:59:59"));

                monthsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime;
                }).Count;//指定时间内录音次数总和

                monthsssum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "市话";
                }).Count;//指定时间内市话录音次数总和

                monthgnsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "国内长途";
                }).Count;//指定时间内国内电话录音次数总和


                monthgjsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "国际长途";
                }).Count;//指定时间内国际电话录音次数总和

                monthipsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "IP长途";
                }).Count;//指定时间内IP电话录音次数总和

                // QT counts every call outside local, domestic, international and IP, including
                // Hong Kong/Macau/Taiwan calls.
                monthqtsum = monthsum - (monthsssum + monthgnsum + monthgjsum + monthipsum);

                weekSb.Append(",{");
                weekSb.AppendFormat("\"SH\":{0},\"GN\":{1},\"GJ\":{2},\"IP\":{3},\"QT\":{4}", monthsssum, monthgnsum, monthgjsum, monthipsum, monthqtsum);
                weekSb.Append("}");
            }

            if (weekSb.Length > 0)
            {
                weekSb.Remove(0, 1);  //删除 ，
            }
            str.AppendFormat("&{0}", "[" + weekSb.ToString() + "]");

            #endregion

            #region 统计各呼叫方式

            // Calls are split into incoming, outgoing and internal; a call with any other
            // direction value falls in none of the three.
            int monthldsum = recordlist.FindAll(delegate (CallRecord call)
            {
                return call.CallDirection == "来电";
            }).Count;

            int monthqdsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDirection == "去电";
                }).Count;

            int monthnxsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDirection == "内线";
                }).Count;
            // Written as a one-element array holding an object with LD, QD and NX keys.
            str.AppendFormat("&{0}", "[{ \"LD\":" + monthldsum + ",\"QD\":" + monthqdsum + ",\"NX\":" + monthnxsum + "}]");
            #endregion

            return str.ToString();
        }

        #endregion 录音录像演示

        #region 中间件演示

        public ActionResult Middleware()
        {
            return View();
        }

        public ActionResult MiddlewareEN()
        {
            return View();
        }

        #endregion 中间件演示

        #region 值机演示

        public string AttendantLoad()
        {
            // Returns four '&'-separated pairs: charge sum and call count for guest-room
            // extensions, the same for all other extensions, the wake-up count and success rate,
            // and summed answered and outgoing operator counts. Each pair falls back to zeros when
            // its table is null or empty.
            DataTable zj = null, zjgn = null, hj = null;
            DateTime dateTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            string monthStartTime = dateTime.AddDays(1 - dateTime.Day).Date.ToString();//2014-07-01 - 2014-07-31
            string monthEndTime = dateTime.AddDays(1 - dateTime.Day).Date.AddMonths(1).AddSeconds(-1).ToString();
            string strExtensionNum = "";//判断是否有分机权限
            if (System.Web.HttpContext.Current.Session["ExtensionNum_Authority"] != null && System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString().Length > 0)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString();
            }
            else if (System.Web.HttpContext.Current.Session["EmployeeID_Authority"] != null)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["EmployeeID_Authority"].ToString();
            }
            // The sum and count are computed in the database. A call matches when either its
            // called number or its extension belongs to an employee whose ExtensionType is the
            // guest-room value.
            zj = callrecordManager.GetDataTable("SUM(Charge) as Charge ,count(CallRecordID) as IDCount", " (CallNumber in (select ExtensionNum from d_Employee where ExtensionType='客房') or ExtensionNum in (select ExtensionNum from d_Employee where ExtensionType='客房')) and CallDate>='" + monthStartTime + "'  and CallDate<='" + monthEndTime + "'" + strExtensionNum);//获取酒店一月通过坐机拨打的的电话费用总和与拨打的次数                 

            // This query covers every extension type except guest room. A call between a guest
            // room and another extension satisfies both conditions, so the two pairs can overlap.
            zjgn = callrecordManager.GetDataTable("SUM(Charge) as Charge ,count(CallRecordID) as IDCount", " (CallNumber in (select ExtensionNum from d_Employee where ExtensionType!='客房') or ExtensionNum in (select ExtensionNum from d_Employee where ExtensionType!='客房')) and CallDate>='" + monthStartTime + "'  and CallDate<='" + monthEndTime + "'" + strExtensionNum);//获取酒店一月通过工号拨打的的电话费用总和与拨打的次数

            // The employee name fragment is concatenated as an object, so a missing session value
            // adds nothing; otherwise it must begin with its own connective.
            hj = wakeRecordManager.GetDataTable("  WakeDate>='" + monthStartTime + "' and WakeDate<='" + monthEndTime + "'" + System.Web.HttpContext.Current.Session["EmployeeName_Authority"]);//获取酒店一月的叫醒次数
            string wakeSuccessRate = "0";
            if (hj != null && hj.Rows.Count > 0)
            {
                // The success rate is a whole-number percentage: 7 successes out of 9 wake-ups
                // gives 700 / 9 = 77, shown as '77%'. Multiplying before dividing keeps the
                // precision that dividing first would lose.
                DataRow[] successRows = hj.Select(" WakeResult='成功'");
                DataTable dt = successRows.Length > 0 ? successRows.CopyToDataTable() : null; //查询成功的叫醒

                if (dt != null)
                {
                    wakeSuccessRate = ((dt.Rows.Count * 100) / hj.Rows.Count).ToString() + "%"; //叫醒告诉成功率 
                }
                else
                {
                    wakeSuccessRate = "0%"; //叫醒告诉成功率 
                }
            }

            var extensionNumStr = appConfigManager.GetModel("AttendantNum");
            var strSb = new StringBuilder();
            foreach (var s in extensionNumStr.Split(','))
            {
                strSb.AppendFormat(",'{0}'", s);
            }
            if (strSb.Length > 0)
            {
                strSb.Remove(0, 1);
            }

            var operatorTrafficManager = new OperatorTrafficManager();
            // Operator traffic rows are picked by comparing their ReservedFile column with the
            // month bounds as text.
            DataTable dtOperatorTraffic = operatorTrafficManager.GetDataTable("ReservedFile>='" + monthStartTime + "' and ReservedFile<='" + monthEndTime + "'");//接听总数 + 呼出总数

            string zjStr = "0,0";
            string zjgnStr = "0,0";
            string hjStr = "0,0%";
            string operatorTraffic = "0,0";
            // SUM over no matching rows yields DBNull, whose text is empty, so the charge falls
            // back to '0' while the count prints its own value.
            if (zj != null && zj.Rows.Count > 0)
            {
                zjStr = (string.IsNullOrEmpty(zj.Rows[0][0].ToString()) ? "0" : zj.Rows[0][0].ToString()) + "," + zj.Rows[0][1].ToString();
            }
            if (zjgn != null && zjgn.Rows.Count > 0)
            {
                zjgnStr = (string.IsNullOrEmpty(zjgn.Rows[0][0].ToString()) ? "0" : zjgn.Rows[0][0].ToString()) + "," + zjgn.Rows[0][1].ToString();
            }
            if (hj != null && hj.Rows.Count > 0)
            {
                hjStr = hj.Rows.Count.ToString() + "," + wakeSuccessRate;
            }
            if (dtOperatorTraffic != null && dtOperatorTraffic.Rows.Count > 0)
            {
                int answerCount = 0;
                int callOutCount = 0;
                // Cells that do not parse as integers, DBNull among them, are skipped rather than
                // failing the whole total.
                for (int i = 0; i < dtOperatorTraffic.Rows.Count; i++)
                {
                    int c;
                    if (int.TryParse(dtOperatorTraffic.Rows[i]["AnswerCount"].ToString(), out c))
                    {
                        answerCount += c;
                    }
                    if (int.TryParse(dtOperatorTraffic.Rows[i]["CallOutCount"].ToString(), out c))
                    {
                        callOutCount += c;
                    }
                }
                // Both totals cover every returned row, not just the first.
                operatorTraffic = answerCount + "," + callOutCount;
            }

            return zjStr + "&" + zjgnStr + "&" + hjStr + "&" + operatorTraffic;
        }

        /// <summary>
        /// 返回统计图数据
        /// </summary>
        /// <returns></returns>
        public string ZJJStatisticalChartLoad()
        {
            // Returns the same first two segments as the billing action: a Monday-to-Sunday array
            // of per-category charges, then the month's category totals. The records are filtered
            // by the extension or employee ID fragment, without the employee name.
            DateTime dtStartTime, dtEndTime;
            StringBuilder str = new StringBuilder();
            DateTime dateTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            string monthStartTime = dateTime.AddDays(1 - dateTime.Day).Date.ToString();//2014-07-01 - 2014-07-31
            string monthEndTime = dateTime.AddDays(1 - dateTime.Day).Date.AddMonths(1).AddSeconds(-1).ToString();
            string strExtensionNum = "";//判断是否有分机权限
            if (System.Web.HttpContext.Current.Session["ExtensionNum_Authority"] != null && System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString().Length > 0)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["ExtensionNum_Authority"].ToString();
            }
            else if (System.Web.HttpContext.Current.Session["EmployeeID_Authority"] != null)
            {
                strExtensionNum = System.Web.HttpContext.Current.Session["EmployeeID_Authority"].ToString();
            }
            List<CallRecord> recordlist = callrecordManager.GetModelList(" CallDate>='" + monthStartTime + "'  and CallDate<='" + monthEndTime + "'" + strExtensionNum);
            decimal monthsum = 0, monthssum = 0, monthgnsum = 0, monthgjsum = 0, monthipsum = 0, monthqtsum = 0;
            int weekNum = Convert.ToInt16(dateTime.DayOfWeek);  //当前日期星期几
            if (weekNum == 0)
            {   //判断当前日期是否为星期天,如果是星期天则控制将其赋为7             
                weekNum = 7;
            }
            StringBuilder weekSb = new StringBuilder();
            for (int i = 1; i <= 7; i++)
            {
                // Same Monday-based week walk as the billing action; days outside the current
                // month total zero.
                dtStartTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 00:00:00"));
                dtEndTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 23:59:59"));

                monthsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime;
                }).Sum(c => c.Charge);//指定时间内费用总和

                monthssum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "市话";
                }).Sum(c => c.Charge);//指定时间内市话费用总和

                monthgnsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "国内长途";
                }).Sum(c => c.Charge);//指定时间内国内电话费用总和


                monthgjsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "国际长途";
                }).Sum(c => c.Charge);//指定时间内国际电话费用总和

                monthipsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.CallDate >= dtStartTime && call.CallDate <= dtEndTime && call.TelephoneTrafficType == "IP长途";
                }).Sum(c => c.Charge);//指定时间内IP电话费用总和

                // QT is the remainder after the four named categories, including Hong
                // Kong/Macau/Taiwan charges.
                monthqtsum = monthsum - (monthssum + monthgnsum + monthgjsum + monthipsum);

                weekSb.Append(",{");
                weekSb.AppendFormat("\"SH\":{0},\"GN\":{1},\"GJ\":{2},\"IP\":{3},\"QT\":{4}", monthssum, monthgnsum, monthgjsum, monthipsum, monthqtsum);
                weekSb.Append("}");
            }
            if (weekSb.Length > 0)
            {
                weekSb.Remove(0, 1);  //删除 ，
            }
            str.AppendFormat("{0}", "[" + weekSb.ToString() + "]");

            // The weekly segment is already written, so the month totals can safely reuse the same
            // variables.
            monthsum = recordlist.Sum(c => c.Charge);
            monthssum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "市话";
                }).Sum(c => c.Charge);
            monthgnsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "国内长途";
                }).Sum(c => c.Charge);
            monthgjsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "国际长途";
                }).Sum(c => c.Charge);
            monthipsum = recordlist.FindAll(delegate (CallRecord call)
                {
                    return call.TelephoneTrafficType == "IP长途";
                }).Sum(c => c.Charge);
            monthqtsum = monthsum - (monthssum + monthgnsum + monthgjsum + monthipsum);
            str.AppendFormat("&{0}", "[{\"SH\":" + monthssum + ",\"GN\":" + monthgnsum + ",\"GJ\":" + monthgjsum + ",\"IP\":" + monthipsum + ",\"QT\":" + monthqtsum + "}]");

            return str.ToString();
        }

        #endregion 值机演示

        #region 挂机短信统计

        /// <summary>
        /// 返回挂机短信统计数据
        /// </summary>
        /// <returns></returns>
        public string HangUpSmsLoad()
        {
            // Returns incoming, outgoing and missed-call message totals plus the SMS platform
            // balance, then those totals again in a one-element array, then a Monday-to-Sunday
            // array of daily totals. Only send records with SendResult 0 in the current month
            // count, and each record adds its MsgCount rather than 1.
            DateTime dtStartTime, dtEndTime;
            StringBuilder str = new StringBuilder();
            DateTime dateTime = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            string monthStartTime = dateTime.AddDays(1 - dateTime.Day).Date.ToString();//2014-07-01 - 2014-07-31
            string monthEndTime = dateTime.AddDays(1 - dateTime.Day).Date.AddMonths(1).AddSeconds(-1).ToString();

            List<HangUpSmsSendRecord> hangUpSmsRecords = hangUpSmsSendRecordManager.GetModelList("SendResult=0 and SendDate>='" + monthStartTime + "' and SendDate<='" + monthEndTime + "'");
            int monthlysum = hangUpSmsRecords.FindAll(delegate (HangUpSmsSendRecord hang)
            {
                return hang.CallDirection == "来电";
            }).Sum(h => h.MsgCount);
            int monthloutsum = hangUpSmsRecords.FindAll(delegate (HangUpSmsSendRecord hang)
            {
                return hang.CallDirection == "去电";
            }).Sum(h => h.MsgCount);
            int monthnoanswer = hangUpSmsRecords.FindAll(delegate (HangUpSmsSendRecord hang)
            {
                return hang.CallDirection == "未接";
            }).Sum(h => h.MsgCount);
            var msgType = appConfigManager.GetModel("MsgType");//短信类型
            var msgUserName = appConfigManager.GetModel("MsgUserName");//短信平台账户
            var msgPassword = appConfigManager.GetModel("MsgPassword");//短信平台密码
            // The balance is fetched synchronously from the MsgURL app setting, with the
            // configured account and password sent as form fields. Any network or XML parsing
            // exception ends this action.
            string msgNum = this.PostWebRequest(WebConfigurationManager.AppSettings["MsgURL"], "apName=" + msgUserName + "&apPassword=" + msgPassword, Encoding.UTF8);
            str.AppendFormat("{0}&{1}&{2}&{3}", monthlysum, monthloutsum, monthnoanswer, msgNum);

            #region 折线图部分

            // Repeats the three totals from the first segment as a one-element array with LD, QD
            // and LDW keys.
            str.AppendFormat("&{0}", "[{\"LD\":" + monthlysum + ",\"QD\":" + monthloutsum + ",\"LDW\":" + monthnoanswer + "}]");

            #endregion

            #region 统计本周每天的短信发送次数

            StringBuilder weekSb = new StringBuilder();
            int weekNum = Convert.ToInt16(dateTime.DayOfWeek);  //当前日期星期几
            if (weekNum == 0)
            {   //判断当前日期是否为星期天,如果是星期天则控制将其赋为7             
                weekNum = 7;
            }
            for (int i = 1; i <= 7; i++)
            {
                dtStartTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 00:00:00"));
                dtEndTime = Convert.ToDateTime(dateTime.AddDays(i - weekNum).ToString("yyy-MM-dd 23:59:59"));
                // SendDate is text, so records with an empty date are skipped before parsing,
                // while a nonempty value that does not parse throws. The counters are reused here
                // because the summary segments have already been written.
                monthlysum = hangUpSmsRecords.FindAll(delegate (HangUpSmsSendRecord hang)
                {
                    return !string.IsNullOrEmpty(hang.SendDate) && Convert.ToDateTime(hang.SendDate) >= dtStartTime && Convert.ToDateTime(hang.SendDate) <= dtEndTime && hang.CallDirection == "来电";
                }).Sum(h => h.MsgCount);
                monthloutsum = hangUpSmsRecords.FindAll(delegate (HangUpSmsSendRecord hang)
                {
                    return !string.IsNullOrEmpty(hang.SendDate) && Convert.ToDateTime(hang.SendDate) >= dtStartTime && Convert.ToDateTime(hang.SendDate) <= dtEndTime && hang.CallDirection == "去电";
                }).Sum(h => h.MsgCount);
                monthnoanswer = hangUpSmsRecords.FindAll(delegate (HangUpSmsSendRecord hang)
                {
                    return !string.IsNullOrEmpty(hang.SendDate) && Convert.ToDateTime(hang.SendDate) >= dtStartTime && Convert.ToDateTime(hang.SendDate) <= dtEndTime && hang.CallDirection == "未接";
                }).Sum(h => h.MsgCount);

                weekSb.Append(",{");
                weekSb.AppendFormat("\"LD\":{0},\"QD\":{1},\"LDW\":{2}", monthlysum, monthloutsum, monthnoanswer);
                weekSb.Append("}");

            }
            if (weekSb.Length > 0)
            {
                weekSb.Remove(0, 1);  //删除 ，
            }
            // Seven ',{...}' entries with the first comma removed form the weekly array.
            str.AppendFormat("&{0}", "[" + weekSb.ToString() + "]");

            #endregion

            return str.ToString();
        }

        /// <summary>
        /// 运用URL POST HTTP返回指定的字符串
        /// </summary>
        /// <param name="postUrl"></param>
        /// <param name="paramData"></param>
        /// <param name="dataEncode"></param>
        /// <returns></returns>
        private string PostWebRequest(string postUrl, string paramData, Encoding dataEncode)
        {
            // ContentLength must equal the encoded byte count and be set before the request stream
            // is opened. The body is written and closed before GetResponse sends the request and
            // waits for the reply.
            string ret = string.Empty;
            byte[] byteArray = dataEncode.GetBytes(paramData); //转化
            var webReq = (HttpWebRequest)WebRequest.Create(new Uri(postUrl));
            webReq.Method = "POST";
            webReq.ContentType = "application/x-www-form-urlencoded";
            webReq.ContentLength = byteArray.Length;
            using (Stream newStream = webReq.GetRequestStream())
            {
                newStream.Write(byteArray, 0, byteArray.Length);//写入参数
                newStream.Close();
            }
            using (HttpWebResponse response = (HttpWebResponse)webReq.GetResponse())
            using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.Default))
            {
                ret = sr.ReadToEnd();
                sr.Close();
                response.Close();
            }

            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the response are not
            // fetched.
            xmlDoc.XmlResolver = null;
            // A response that is not well-formed XML makes LoadXml throw, and the exception
            // reaches the calling action.
            xmlDoc.LoadXml(ret);
            // The path is relative to the document node, so the root element must be named
            // 'response'; when the node is missing, the method returns an empty balance.
            XmlNode xmlNode = xmlDoc.SelectSingleNode("response/balance/value");
            if (xmlNode != null)
            {
                return xmlNode.InnerText;
            }
            return "";
        }

        #endregion 挂机短信统计

        #region 挂机短信演示

        public ActionResult HangUpSMS()
        {
            return View();
        }

        public ActionResult HangUpSMSEN()
        {
            return View();
        }

        #endregion
    }
}
