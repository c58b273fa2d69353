/*
 * Turns a switch brand and model, an extension number and a traffic class into the text that sets
 * that extension's class on that brand of switch, and supplies default level codes and connection
 * fields for each brand. ISDowngrade matches the brand against a fixed key list. It passes the
 * matched key to getOrder, or to getOrder_CheckInOut when the static isCheckInOut flag is set or
 * HUAWEIGradeStatus is "true". Both builders split a static comma-separated string, strRegulate or
 * strRegulate_CheckInOut, and pick a column by traffic class, so callers set the flag and the
 * matching string before calling. The getDefault methods pick rows from arrays that line up by
 * position with the same key list.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TELSALIA.BillCommon.BusinessLogic.Common
{
    /// <summary>
    /// Has only static members, so every caller in the process shares the three fields below. There
    /// is no instance state and nothing resets between calls: a value set for one switch stays in
    /// effect for the next call until some caller overwrites it.
    /// </summary>
    public class CommPBXISDowngrade
    {
        /// <summary>
        /// Comma-separated level codes read by getOrder, one column per class: internal, local,
        /// national, international. getDefaultOrderChar gives each brand's starting value. Split
        /// keeps empty columns, so "Agent,Default,,Boss," yields five entries with an empty
        /// national column. For 华为 a column may list several rights joined by '|'. For AvayaCM a
        /// fifth column serves the 禁拨 class.
        /// </summary>
        public static string strRegulate = "";

        /// <summary>
        /// Level codes read by getOrder_CheckInOut. Its first four columns run in reverse,
        /// international first and internal fourth, and columns five and six serve 限制外线呼入 and 全部限制.
        /// getDefaultOrderChar_CheckInOut gives each brand's starting value. For example
        /// "111,222,333,777,," splits into six entries, so a brand that needs six passes, and its
        /// two restriction classes give empty text.
        /// </summary>
        public static string strRegulate_CheckInOut = "";
        /// <summary>
        /// Chooses the builder for a matched brand: false sends it to getOrder with strRegulate,
        /// true to getOrder_CheckInOut with strRegulate_CheckInOut. ISDowngrade reads it at call
        /// time, so set the flag and the matching level string together before each call. The
        /// HUAWEIGradeStatus shortcut ignores this flag.
        /// </summary>
        public static bool isCheckInOut = false;
        /// <summary>
        /// Returns true when the brand is recognised, with the built text in strOrder, and false
        /// with an empty strOrder otherwise. True does not promise non-empty text. A level string
        /// that is null or too short, or a traffic class with no case for that brand, leaves
        /// strOrder empty. TelephoneTrafficType must be one of the exact labels the builders switch
        /// on. HUAWEIGradeStatus is compared as text, so only the exact lower-case "true" takes the
        /// shortcut.
        /// </summary>
        public static bool ISDowngrade(string Brand, string Model, string ExtensionNum, out string strOrder,
            string TelephoneTrafficType = "内线", string HUAWEIGradeStatus = "false")
        {
            // An out parameter has to be assigned on every path before the method returns. Setting
            // it first means the false return at the end hands back an empty string.
            strOrder = "";
            // This shortcut skips both the key list and isCheckInOut and returns true whatever the
            // brand is. It passes Brand alone, not Brand + Model, so only a key equal to the bare
            // Brand, such as 华为 or Toshiba, can match a branch in getOrder_CheckInOut. A key that
            // matches only with the Model appended gets an empty order. Only the 华为 branch there
            // reads the status, given at least four check-in entries; Toshiba gets its ordinary
            // check-in text. With the default class "内线", 华为 matches no graded case, so the text
            // is only the delete list.
            if (HUAWEIGradeStatus == "true")
            {
                strOrder = getOrder_CheckInOut(Brand, ExtensionNum, TelephoneTrafficType, HUAWEIGradeStatus);
                return true;
            }

            // The same 35 keys in the same order appear in getDefaultOrderChar,
            // getDefaultPBXConnection and getDefaultOrderChar_CheckInOut, where a key's position
            // selects its row of defaults. Each key is also the exact name the builders branch on.
            // A new brand therefore needs an entry here and a matching branch in both getOrder and
            // getOrder_CheckInOut; otherwise ISDowngrade reports true with empty text.
            // PanasonicKX-NS is not listed, because the Contains test below covers it.
            string[] brandKeys = new string[]
            {
                "ERICSSONiPECS-UCP",
                "AvayaIP Office",
                "华为",
                "AvayaCM",
                "迅时OM",
                "迅时WROC",
                "威谱TDMx-2000",
                "AvayaS8100",
                "NECSV8100",
                "NECSV8300",
                "Toshiba",
                "AlcatelOXO",
                "AlcatelOXE",
                "恒捷E800",
                "天波S10",
                "TadiranAeonix",
                "NECSV8500",
                "朗视S",
                "昌德讯CDX8000-D256B",
                "ERICSSONiPECS-eMG",
                "AvayaIP Office(R11)",
                "EquiinetSINA",
                "CiscoCallManager",
                "潮流UCM",
                "三汇UC系列",
                "IPPBXIPPBX",
                "SIEMENSHiPath4000",
                "星网锐捷SU系列-API",
                "鼎信通达UC",
                "朗视P",
                "网经OfficeTen",
                "通利JP10-BTS",
                "亿联UME",
                "AlcatelSHAlcatel",
                "微铃VIP系列"
            };

            // Tested before the list, using Contains on the joined text, so extra model text still
            // matches: Brand "Panasonic" with Model "KX-NS700" gives "PanasonicKX-NS700", which
            // contains the key. The builders receive the fixed key "PanasonicKX-NS" rather than
            // the full model, so every model that passes this test gets the same branch.
            if ((Brand + Model).Contains("PanasonicKX-NS"))
            {
                // The flag decides which builder runs and so which static level string is read.
                // True is returned even if the builder produced empty text.
                if (!isCheckInOut)
                {
                    // getOrder reads strRegulate, which should hold this brand's column layout,
                    // for example "6,2,1,0," from getDefaultOrderChar, where internal becomes "6".
                    strOrder = getOrder("PanasonicKX-NS", ExtensionNum, TelephoneTrafficType);
                }
                else
                {

                    // The check-in builder gets the same fixed key and reads its reversed columns
                    // from strRegulate_CheckInOut, for example "0,1,2,6,,", where internal is
                    // column 3, "6".
                    strOrder = getOrder_CheckInOut("PanasonicKX-NS", ExtensionNum, TelephoneTrafficType);
                }
                return true;
            }
            // Returns at the first matching key. For 华为 and Toshiba the Model is ignored and Brand
            // alone must equal the key. Every other key must equal Brand + Model exactly, joined
            // with no separator and compared ordinally. For example Brand "Avaya" with Model "IP
            // Office" gives "AvayaIP Office", while Model "IP Office(R11)" gives the separate key
            // "AvayaIP Office(R11)". A stray space or a different letter case fails to match.
            foreach (string brandKey in brandKeys)
            {
                // This test depends on Brand, not on brandKey. For 华为 or Toshiba every iteration
                // takes this branch and only the key equal to Brand can match, so no Model text is
                // ever joined onto these two brands.
                if (Brand == "华为" || Brand == "Toshiba")
                {
                    if (Brand == brandKey)
                    {
                        if (!isCheckInOut)
                        {
                            // The bare Brand is passed because the builders branch on "华为" and
                            // "Toshiba" with no model text.
                            strOrder = getOrder(Brand, ExtensionNum, TelephoneTrafficType);
                        }
                        else
                        {
                            // The status argument keeps its default "false" here, so the 华为 graded
                            // path is reached only through the HUAWEIGradeStatus shortcut at the
                            // top of this method.
                            strOrder = getOrder_CheckInOut(Brand, ExtensionNum, TelephoneTrafficType);
                        }
                        return true;
                    }
                    continue;
                }
                else
                {
                    // Exact equality, unlike the Contains test used for Panasonic, so a Model with
                    // any extra text after the part in the key matches nothing and the method
                    // returns false.
                    if (Brand + Model == brandKey)
                    {
                        if (!isCheckInOut)
                        {
                            // The joined key is passed on, so the builder branches on the same
                            // text that matched here, such as "NECSV8100" from Brand "NEC" and
                            // Model "SV8100".
                            strOrder = getOrder(Brand + Model, ExtensionNum, TelephoneTrafficType);
                        }
                        else
                        {
                            // Check-in counterpart with the joined key. A brand that has no branch
                            // in getOrder_CheckInOut, such as CiscoCallManager, gets empty text
                            // here but still returns true.
                            strOrder = getOrder_CheckInOut(Brand + Model, ExtensionNum, TelephoneTrafficType);
                        }

                        return true;
                    }
                    continue;
                }
            }
            // No key matched, so strOrder keeps the empty string set at the start.
            return false;
        }
        /// <summary>
        /// Splits strRegulate on commas and picks a column by traffic class: internal from column
        /// 0, local 1, national 2, international 3. Ericsson and Avaya are handled by two separate
        /// if blocks, followed by an if/else on 华为 whose else chain covers the other brands. An
        /// Ericsson or Avaya brand still runs through that else chain but matches none of its
        /// names, so its result survives. Putting one name in both places would let the later
        /// branch overwrite the earlier result. An unknown brand or class returns an empty string.
        /// </summary>
        private static string getOrder(string Brand, string ExtensionNum, string TelephoneTrafficType)
        {
            string[] levelCodes = null;
            // A null strRegulate leaves levelCodes null, and every branch below then takes its
            // "too short" path.
            if (CommPBXISDowngrade.strRegulate != null)
            {
                // String.Split keeps empty entries, so a trailing comma adds an empty last column
                // and adjacent commas leave empty columns between them. "777,333,222,111," gives
                // five entries, and "1,,,0,4" gives five with columns 1 and 2 empty. The length
                // checks below count these entries, and an empty column is used as it stands.
                levelCodes = CommPBXISDowngrade.strRegulate.Split(',');
            }
            // Starts empty and is overwritten only when a brand branch, its length check and a
            // class case all match.
            string result = "";
            // Ericsson is the only brand here with a fallback: when strRegulate is null or has
            // fewer than four entries, fixed codes are used instead of empty text. Both paths
            // produce "$02", the extension and a code separated by spaces, ending in a carriage
            // return and line feed.
            if (Brand == "ERICSSONiPECS-UCP" || Brand == "ERICSSONiPECS-eMG")
            {
                if (levelCodes != null && levelCodes.Length >= 4)
                {
                    switch (TelephoneTrafficType)
                    {
                        case "内线":
                            // Example: strRegulate "777,333,222,111," and extension "8001" give
                            // "$02 8001 777" plus CR LF for 内线. 国际长途 would give "$02 8001 111"
                            // plus CR LF.
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[0]);
                            break;
                        case "市话":
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[1]);
                            break;
                        case "国内长途":
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[2]);
                            break;
                        case "国际长途":
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[3]);
                            break;
                    }
                }
                else
                {
                    // The fixed codes equal the iPECS-UCP default row from getDefaultOrderChar, so
                    // a missing or short strRegulate behaves like that default. The eMG default
                    // row is "77,33,22,11", so for eMG the output differs between a configured and
                    // an unconfigured string.
                    switch (TelephoneTrafficType)
                    {
                        case "内线":
                            // With extension "8001" and no usable strRegulate, this gives "$02
                            // 8001 777" plus CR LF.
                            result = string.Format("$02 {0} 777\r\n", ExtensionNum);
                            break;
                        case "市话":
                            result = string.Format("$02 {0} 333\r\n", ExtensionNum);
                            break;
                        case "国内长途":
                            result = string.Format("$02 {0} 222\r\n", ExtensionNum);
                            break;
                        case "国际长途":
                            result = string.Format("$02 {0} 111\r\n", ExtensionNum);
                            break;
                    }
                }
            }
            // Avaya returns the column text unchanged. With the default "Agent,Default,,Boss,",
            // internal gives "Agent", local "Default", national an empty string and international
            // "Boss". There is no fallback: fewer than four entries leaves the result empty for
            // every class.
            if (Brand == "AvayaIP Office" || Brand == "AvayaS8100" || Brand == "AvayaIP Office(R11)")
            {
                if (levelCodes != null && levelCodes.Length >= 4)
                {
                    switch (TelephoneTrafficType)
                    {
                        case "内线":
                            result = levelCodes[0];
                            break;
                        case "市话":
                            result = levelCodes[1];
                            break;
                        case "国内长途":
                            result = levelCodes[2];
                            break;
                        case "国际长途":
                            result = levelCodes[3];
                            break;
                    }
                }
            }
            // Builds a list of del and add outgoingrights statements, each ending in a comma, the
            // last one included. Columns hold rights for internal, local, national and
            // international, and a column may hold several rights joined by '|'. For the chosen
            // class, the columns above it are deleted and the columns at or below it are added,
            // with all deletions first. Internal adds only column 0, and international adds all
            // four.
            if (Brand == "华为")
            {
                if (levelCodes != null && levelCodes.Length >= 4)
                {
                    // Created per call. Each case appends to it and copies it into result before
                    // break.
                    StringBuilder sb = new StringBuilder();

                    switch (TelephoneTrafficType)
                    {
                        case "内线":
                            // Split('|') on a column with no '|' returns a one-element array
                            // holding the column, so element 0 always exists. Appending it first
                            // and then looping from 1 emits the same text as a loop from 0. A
                            // column "local|cus3" gives "del outgoingrights local,del
                            // outgoingrights cus3,".
                            string[] delStrlocal_A1 = levelCodes[1].Split('|');
                            sb.Append(string.Format("del outgoingrights {0},", delStrlocal_A1[0]));
                            for (int i = 1; i < delStrlocal_A1.Length; i++)
                            {
                                string ss = delStrlocal_A1[i];
                                sb.Append(string.Format("del outgoingrights {0},", ss));
                            }
                            // Each '|' piece becomes one statement, in order, so a national column
                            // "ddd|cus6" yields a delete for ddd followed by one for cus6.
                            string[] delStrDdd_B1 = levelCodes[2].Split('|');
                            for (int i = 0; i < delStrDdd_B1.Length; i++)
                            {
                                string ss = delStrDdd_B1[i];
                                sb.Append(string.Format("del outgoingrights {0},", ss));
                            }
                            string[] delStrIdd_C1 = levelCodes[3].Split('|');//删idd
                            for (int i = 0; i < delStrIdd_C1.Length; i++)
                            {
                                string ss = delStrIdd_C1[i];
                                sb.Append(string.Format("del outgoingrights {0},", ss));
                            }
                            string[] addStrInternal_E1 = levelCodes[0].Split('|');//增inter
                            for (int i = 0; i < addStrInternal_E1.Length; i++)
                            {
                                string ss = addStrInternal_E1[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            // Example: strRegulate "inter,local,ddd,idd," gives "del
                            // outgoingrights local,del outgoingrights ddd,del outgoingrights
                            // idd,add outgoingrights inter,". The trailing comma is kept, unlike
                            // the graded text built in getOrder_CheckInOut.
                            result = sb.ToString();
                            break;
                        case "市话":
                            // Local class: columns 2 and 3 are deleted, then columns 0 and 1 are
                            // added. With the default row the text ends "add outgoingrights
                            // inter,add outgoingrights local,".
                            string[] delStrDdd_A2 = levelCodes[2].Split('|');
                            sb.Append(string.Format("del outgoingrights {0},", delStrDdd_A2[0]));
                            for (int i = 1; i < delStrDdd_A2.Length; i++)
                            {
                                string ss = delStrDdd_A2[i];
                                sb.Append(string.Format("del outgoingrights {0},", ss));
                            }
                            string[] delStrIdd_C2 = levelCodes[3].Split('|');//删idd
                            for (int i = 0; i < delStrIdd_C2.Length; i++)
                            {
                                string ss = delStrIdd_C2[i];
                                sb.Append(string.Format("del outgoingrights {0},", ss));
                            }
                            string[] addStrInternal_D2 = levelCodes[0].Split('|');//增inter
                            for (int i = 0; i < addStrInternal_D2.Length; i++)
                            {
                                string ss = addStrInternal_D2[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            string[] addStrlocal_E2 = levelCodes[1].Split('|');//增local
                            for (int i = 0; i < addStrlocal_E2.Length; i++)
                            {
                                string ss = addStrlocal_E2[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            result = sb.ToString();
                            break;
                        case "国内长途":
                            // National class: only the international column is deleted, then the
                            // internal, local and national columns are added in that order.
                            string[] delStrIdd_A3 = levelCodes[3].Split('|');
                            sb.Append(string.Format("del outgoingrights {0},", delStrIdd_A3[0]));
                            for (int i = 1; i < delStrIdd_A3.Length; i++)
                            {
                                string ss = delStrIdd_A3[i];
                                sb.Append(string.Format("del outgoingrights {0},", ss));
                            }
                            string[] addStrInter_C3 = levelCodes[0].Split('|');//增inter
                            for (int i = 0; i < addStrInter_C3.Length; i++)
                            {
                                string ss = addStrInter_C3[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            string[] addStrlocal_D3 = levelCodes[1].Split('|');//增local
                            for (int i = 0; i < addStrlocal_D3.Length; i++)
                            {
                                string ss = addStrlocal_D3[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            string[] addStrDdd_E3 = levelCodes[2].Split('|');//增ddd
                            for (int i = 0; i < addStrDdd_E3.Length; i++)
                            {
                                string ss = addStrDdd_E3[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            result = sb.ToString();
                            break;
                        case "国际长途":
                            // International class deletes nothing and adds all four columns,
                            // starting with internal.
                            string[] addStrInternal_A4 = levelCodes[0].Split('|');
                            sb.Append(string.Format("add outgoingrights {0},", addStrInternal_A4[0]));
                            for (int i = 1; i < addStrInternal_A4.Length; i++)
                            {
                                string ss = addStrInternal_A4[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            string[] addStrlocal_B4 = levelCodes[1].Split('|');//增local
                            for (int i = 0; i < addStrlocal_B4.Length; i++)
                            {
                                string ss = addStrlocal_B4[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            string[] addStrDdd_C4 = levelCodes[2].Split('|');//增ddd
                            for (int i = 0; i < addStrDdd_C4.Length; i++)
                            {
                                string ss = addStrDdd_C4[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            string[] addStrIdd_D4 = levelCodes[3].Split('|');//增idd
                            for (int i = 0; i < addStrIdd_D4.Length; i++)
                            {
                                string ss = addStrIdd_D4[i];
                                sb.Append(string.Format("add outgoingrights {0},", ss));
                            }
                            result = sb.ToString();
                            break;
                    }
                }
            }
            else
            {
                // AvayaCM needs five entries, one more than the other brands, because column 4
                // serves the 禁拨 class. With only four entries every class returns empty text, not
                // just 禁拨. The default "1,,,0,4" has five entries, so 内线 uses "1", local and
                // national use empty columns, and 禁拨 uses "4". Each column is passed to
                // CommMethod.ToHex with "utf-8" and true, which fixes the final encoding.
                if (Brand == "AvayaCM")
                {
                    if (levelCodes != null && levelCodes.Length >= 5)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                // In the default row the internal column is "1", and that text is
                                // what ToHex receives.
                                result = CommMethod.ToHex(levelCodes[0], "utf-8", true);
                                break;
                            case "市话":
                                result = CommMethod.ToHex(levelCodes[1], "utf-8", true);
                                break;
                            case "国内长途":
                                result = CommMethod.ToHex(levelCodes[2], "utf-8", true);
                                break;
                            case "国际长途":
                                result = CommMethod.ToHex(levelCodes[3], "utf-8", true);
                                break;
                            case "禁拨":
                                // 禁拨 exists only in this builder and only for AvayaCM. For any
                                // other brand, or in check-in mode, this class yields empty text.
                                result = CommMethod.ToHex(levelCodes[4], "utf-8", true);
                                break;
                        }
                    }
                }
                else if (Brand == "迅时OM" || Brand == "迅时WROC")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;
                        }
                    }
                }
                else if (Brand == "威谱TDMx-2000" || Brand == "NECSV8100" || Brand == "NECSV8300" || 
                    Brand == "AlcatelOXO" || Brand == "AlcatelOXE" || Brand == "PanasonicKX-NS" || 
                    Brand == "天波S10" || Brand == "TadiranAeonix" || Brand == "NECSV8500" || 
                    Brand == "昌德讯CDX8000-D256B" || Brand == "EquiinetSINA" || Brand == "CiscoCallManager" 
                    || Brand == "潮流UCM")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;
                        }
                    }
                }
                else if (Brand == "Toshiba")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;
                        }
                    }
                }
                else if (Brand == "恒捷E800")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[0]);
                                break;
                            case "市话":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[1]);
                                break;
                            case "国内长途":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[2]);
                                break;
                            case "国际长途":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[3]);
                                break;
                        }
                    }
                }
                else if(Brand == "朗视S")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                // Column 0 is not read for this brand, so whatever strRegulate
                                // holds there has no effect.
                                result = "NONE";
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2] + "," + levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[3] + "," + levelCodes[2] + "," + levelCodes[1];
                                break;
                        }
                    }
                }
                else if (Brand == "三汇UC系列" || Brand == "AlcatelSHAlcatel")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;
                        }
                    }
                }
                else if (Brand == "IPPBXIPPBX")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = "";
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2] + "," + levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[3] + "," + levelCodes[2] + "," + levelCodes[1];
                                break;
                        }
                    }
                }
                else if (Brand == "SIEMENSHiPath4000")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;

                        }
                    }
                }
                else if (Brand == "星网锐捷SU系列-API")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;

                        }
                    }
                }
                else if (Brand == "鼎信通达UC")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;

                        }
                    }
                }
                else if (Brand == "朗视P")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;

                        }
                    }
                }
                else if (Brand == "网经OfficeTen")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;

                        }
                    }
                }
                else if (Brand == "通利JP10-BTS")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;
                        }
                    }
                }
                else if (Brand == "亿联UME")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;

                        }
                    }
                }
                else if (Brand == "微铃VIP系列")
                {
                    if (levelCodes != null && levelCodes.Length >= 4)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[0];
                                break;
                            case "市话":
                                result = levelCodes[1];
                                break;
                            case "国内长途":
                                result = levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[3];
                                break;
                        }
                    }


                }
            }
            // Empty when the brand has no branch, the level string is null or too short (apart
            // from the Ericsson fallback), or the class has no case.
            return result;
        }

        /// <summary>
        /// Counterpart of getOrder for check-in/out mode, reading strRegulate_CheckInOut. Its
        /// column order is reversed: 0 international, 1 national, 2 local, 3 internal, with 4 for
        /// 限制外线呼入 and 5 for 全部限制. Most brands need six entries, while Ericsson and 华为 need four.
        /// Because both the columns and the lookups are reversed, a brand's two default rows often
        /// give the same text: iPECS-UCP's defaults both give internal code 777. HUAWEIGradeStatus
        /// is read only in the 华为 branch.
        /// </summary>
        private static string getOrder_CheckInOut(string Brand, string ExtensionNum, string TelephoneTrafficType, string HUAWEIGradeStatus = "false")
        {
            string[] levelCodes = null;
            // A null string leaves levelCodes null and every length check below fails. Ericsson
            // then falls back to its fixed codes, and every other brand returns empty text.
            if (CommPBXISDowngrade.strRegulate_CheckInOut != null)
            {
                levelCodes = CommPBXISDowngrade.strRegulate_CheckInOut.Split(',');
            }
            string result = "";
            // Same command shape as in getOrder, but with reversed columns. With
            // "111,222,333,777,," and extension "8001", 内线 gives "$02 8001 777" plus CR LF.
            // Ericsson has no case for the two restriction classes, so those give empty text.
            if (Brand == "ERICSSONiPECS-UCP" || Brand == "ERICSSONiPECS-eMG")
            {
                if (levelCodes != null && levelCodes.Length >= 4)
                {
                    switch (TelephoneTrafficType)
                    {
                        case "内线":
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[3]);
                            break;
                        case "市话":
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[2]);
                            break;
                        case "国内长途":
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[1]);
                            break;
                        case "国际长途":
                            result = string.Format("$02 {0} {1}\r\n", ExtensionNum, levelCodes[0]);
                            break;
                    }
                }
                else
                {
                    // The fallback codes match getOrder's, so an Ericsson switch with no usable
                    // level string gets the same text in either mode.
                    switch (TelephoneTrafficType)
                    {
                        case "内线":
                            result = string.Format("$02 {0} 777\r\n", ExtensionNum);
                            break;
                        case "市话":
                            result = string.Format("$02 {0} 333\r\n", ExtensionNum);
                            break;
                        case "国内长途":
                            result = string.Format("$02 {0} 222\r\n", ExtensionNum);
                            break;
                        case "国际长途":
                            result = string.Format("$02 {0} 111\r\n", ExtensionNum);
                            break;
                    }
                }
            }
            // Avaya needs six entries here, against four in getOrder. With its default
            // "Boss,,Default,Agent,,", internal gives "Agent" and local "Default", while national
            // and both restriction classes give empty strings.
            if (Brand == "AvayaIP Office" || Brand == "AvayaS8100" || Brand == "AvayaIP Office(R11)")
            {
                if (levelCodes != null && levelCodes.Length >= 6)
                {
                    switch (TelephoneTrafficType)
                    {
                        case "内线":
                            result = levelCodes[3];
                            break;
                        case "市话":
                            result = levelCodes[2];
                            break;
                        case "国内长途":
                            result = levelCodes[1];
                            break;
                        case "国际长途":
                            result = levelCodes[0];
                            break;
                        case "限制外线呼入":
                            result = levelCodes[4];
                            break;
                        case "全部限制":
                            result = levelCodes[5];
                            break;
                    }
                }
            }
            // Uses the same outgoingrights statement format as getOrder. Its ungraded columns run
            // idd, ddd, local, inter, and the graded mode ignores them.
            if (Brand == "华为")
            {
                // The four-entry check also guards the graded path, which does not read
                // levelCodes. With strRegulate_CheckInOut null or shorter, even a graded call
                // returns empty text.
                if (levelCodes != null && levelCodes.Length >= 4)
                {
                    // A new builder per call, appended to by both the graded and the ungraded
                    // paths.
                    StringBuilder sb = new StringBuilder();
                    // Graded path: first clears a fixed set of rights, the four basic ones with
                    // "number 1" and cus1 to cus9, then adds back a set chosen by the traffic
                    // class. The double space before "number" is part of each emitted statement.
                    if (HUAWEIGradeStatus == "true")
                    {
                        sb.Append("del outgoingrights idd  number 1,");
                        sb.Append("del outgoingrights ddd  number 1,");
                        sb.Append("del outgoingrights local  number 1,");
                        sb.Append("del outgoingrights inter  number 1,");
                        sb.Append("del outgoingrights cus1,");
                        sb.Append("del outgoingrights cus2,");
                        sb.Append("del outgoingrights cus3,");
                        sb.Append("del outgoingrights cus4,");
                        sb.Append("del outgoingrights cus5,");
                        sb.Append("del outgoingrights cus6,");
                        sb.Append("del outgoingrights cus7,");
                        sb.Append("del outgoingrights cus8,");
                        sb.Append("del outgoingrights cus9,");
                        // Each class is accepted either as a label or as a two-digit code, such as
                        // "市话" or "03"; there is no "01". A class with no case, such as the
                        // default "内线", leaves only the deletions.
                        switch (TelephoneTrafficType)
                        {
                            // "00" adds back only inter.
                            case "宾馆内部号码":
                            case "00":
                                sb.Append("add outgoingrights inter  number 1,");
                                break;
                            // "02" and "03" both add local and inter with cus3, cus8 and cus9;
                            // "03" also adds cus4 and cus7.
                            case "拨打航天网内":
                            case "02":
                                sb.Append("add outgoingrights local  number 1,");
                                sb.Append("add outgoingrights inter  number 1,");
                                sb.Append("add outgoingrights cus3,");
                                sb.Append("add outgoingrights cus8,");
                                sb.Append("add outgoingrights cus9,");
                                break;
                            case "市话":
                            case "03":
                                sb.Append("add outgoingrights local  number 1,");
                                sb.Append("add outgoingrights inter  number 1,");
                                sb.Append("add outgoingrights cus3,");
                                sb.Append("add outgoingrights cus4,");
                                sb.Append("add outgoingrights cus7,");
                                sb.Append("add outgoingrights cus8,");
                                sb.Append("add outgoingrights cus9,");
                                break;
                            // "04" is the "03" set plus ddd and cus6, and "05" is the "04" set
                            // plus idd and cus5.
                            case "国内":
                            case "04":
                                sb.Append("add outgoingrights ddd  number 1,");
                                sb.Append("add outgoingrights local  number 1,");
                                sb.Append("add outgoingrights inter  number 1,");
                                sb.Append("add outgoingrights cus3,");
                                sb.Append("add outgoingrights cus4,");
                                sb.Append("add outgoingrights cus6,");
                                sb.Append("add outgoingrights cus7,");
                                sb.Append("add outgoingrights cus8,");
                                sb.Append("add outgoingrights cus9,");
                                break;
                            case "国际":
                            case "05":
                                sb.Append("add outgoingrights idd  number 1,");
                                sb.Append("add outgoingrights ddd  number 1,");
                                sb.Append("add outgoingrights local  number 1,");
                                sb.Append("add outgoingrights inter  number 1,");
                                sb.Append("add outgoingrights cus3,");
                                sb.Append("add outgoingrights cus4,");
                                sb.Append("add outgoingrights cus5,");
                                sb.Append("add outgoingrights cus6,");
                                sb.Append("add outgoingrights cus7,");
                                sb.Append("add outgoingrights cus8,");
                                sb.Append("add outgoingrights cus9,");
                                break;
                            // The two IP classes add cus1. "06" is the "05" set with cus1 in place
                            // of cus5, and "07" is "06" without idd. No case adds cus2.
                            case "IP方式：国际国内":
                            case "06":
                                sb.Append("add outgoingrights idd  number 1,");
                                sb.Append("add outgoingrights ddd  number 1,");
                                sb.Append("add outgoingrights local  number 1,");
                                sb.Append("add outgoingrights inter  number 1,");
                                sb.Append("add outgoingrights cus1,");
                                sb.Append("add outgoingrights cus3,");
                                sb.Append("add outgoingrights cus4,");
                                sb.Append("add outgoingrights cus6,");
                                sb.Append("add outgoingrights cus7,");
                                sb.Append("add outgoingrights cus8,");
                                sb.Append("add outgoingrights cus9,");
                                break;
                            case "IP方式：仅国内":
                            case "07":
                                sb.Append("add outgoingrights ddd  number 1,");
                                sb.Append("add outgoingrights local  number 1,");
                                sb.Append("add outgoingrights inter  number 1,");
                                sb.Append("add outgoingrights cus1,");
                                sb.Append("add outgoingrights cus3,");
                                sb.Append("add outgoingrights cus4,");
                                sb.Append("add outgoingrights cus6,");
                                sb.Append("add outgoingrights cus7,");
                                sb.Append("add outgoingrights cus8,");
                                sb.Append("add outgoingrights cus9,");
                                break;
                        }
                        // Drops the comma after the last statement. The deletions above are
                        // appended on every graded call, so the builder is not empty here, and for
                        // "00" the text ends "add outgoingrights inter  number 1". The ungraded
                        // outputs for the four basic classes keep their trailing comma.
                        if (sb.Length > 0)
                        {
                            sb.Remove(sb.Length - 1, 1);
                        }
                        result = sb.ToString();
                    }
                    else
                    {
                        // Ungraded path, with columns idd, ddd, local, inter as in the default
                        // "idd,ddd,local,inter,,". For each basic class, column 0 is deleted
                        // except for international, column 3 is added, and columns 1 and 2 are
                        // deleted or added according to the class. An empty ddd or local column is
                        // replaced by its bare right name, with the verb that class uses.
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                string[] delStrIdd_A1 = levelCodes[0].Split('|');
                                sb.Append(string.Format("del outgoingrights {0},", delStrIdd_A1[0]));
                                for (int i = 1; i < delStrIdd_A1.Length; i++)
                                {
                                    string ss = delStrIdd_A1[i];
                                    sb.Append(string.Format("del outgoingrights {0},", ss));
                                }
                                // Without this test an empty column would split into one empty
                                // entry and emit a statement with no right name, so the bare name
                                // ddd is used instead.
                                if (levelCodes[1] == "")
                                {
                                    sb.Append("del outgoingrights ddd,");
                                }
                                else
                                {
                                    string[] delStrDdd_B1 = levelCodes[1].Split('|');//删ddd
                                    for (int i = 0; i < delStrDdd_B1.Length; i++)
                                    {
                                        string ss = delStrDdd_B1[i];
                                        sb.Append(string.Format("del outgoingrights {0},", ss));
                                    }
                                }
                                if (levelCodes[2] == "")
                                {
                                    sb.Append("del outgoingrights local,");
                                }
                                else
                                {
                                    string[] delStrlocal_C1 = levelCodes[2].Split('|');//删local
                                    for (int i = 0; i < delStrlocal_C1.Length; i++)
                                    {
                                        string ss = delStrlocal_C1[i];
                                        sb.Append(string.Format("del outgoingrights {0},", ss));
                                    }
                                }
                                string[] addStrInternal_E1 = levelCodes[3].Split('|');//增inter
                                for (int i = 0; i < addStrInternal_E1.Length; i++)
                                {
                                    string ss = addStrInternal_E1[i];
                                    sb.Append(string.Format("add outgoingrights {0},", ss));
                                }
                                // Example with the default columns: "del outgoingrights idd,del
                                // outgoingrights ddd,del outgoingrights local,add outgoingrights
                                // inter,".
                                result = sb.ToString();
                                break;
                            case "市话":
                                string[] delStrIdd_A2 = levelCodes[0].Split('|');
                                sb.Append(string.Format("del outgoingrights {0},", delStrIdd_A2[0]));
                                for (int i = 1; i < delStrIdd_A2.Length; i++)
                                {
                                    string ss = delStrIdd_A2[i];
                                    sb.Append(string.Format("del outgoingrights {0},", ss));
                                }
                                if (levelCodes[1] == "")
                                {
                                    sb.Append("del outgoingrights ddd,");
                                }
                                else
                                {
                                    string[] delStrDdd_B2 = levelCodes[1].Split('|');//删ddd
                                    for (int i = 0; i < delStrDdd_B2.Length; i++)
                                    {
                                        string ss = delStrDdd_B2[i];
                                        sb.Append(string.Format("del outgoingrights {0},", ss));
                                    }
                                }
                                // For the local class the local column switches to add, so an
                                // empty column here yields "add outgoingrights local," rather than
                                // a delete. Example: "idd,,local|cus4,inter,," gives del idd, del
                                // ddd, add local, add cus4 and add inter.
                                if (levelCodes[2] == "")
                                {
                                    sb.Append("add outgoingrights local,");
                                }
                                else
                                {
                                    string[] addStrlocal_C2 = levelCodes[2].Split('|');//增local
                                    for (int i = 0; i < addStrlocal_C2.Length; i++)
                                    {
                                        string ss = addStrlocal_C2[i];
                                        sb.Append(string.Format("add outgoingrights {0},", ss));
                                    }
                                }
                                string[] addStrInternal_E2 = levelCodes[3].Split('|');//增inter
                                for (int i = 0; i < addStrInternal_E2.Length; i++)
                                {
                                    string ss = addStrInternal_E2[i];
                                    sb.Append(string.Format("add outgoingrights {0},", ss));
                                }
                                result = sb.ToString();
                                break;
                            // National class: only the idd column is deleted, and ddd, local and
                            // inter are added, with the same empty-column substitution.
                            case "国内长途":
                                string[] delStrIdd_A3 = levelCodes[0].Split('|');
                                sb.Append(string.Format("del outgoingrights {0},", delStrIdd_A3[0]));
                                for (int i = 1; i < delStrIdd_A3.Length; i++)
                                {
                                    string ss = delStrIdd_A3[i];
                                    sb.Append(string.Format("del outgoingrights {0},", ss));
                                }
                                if (levelCodes[1] == "")
                                {
                                    sb.Append("add outgoingrights ddd,");
                                }
                                else
                                {
                                    string[] addStrDdd_B3 = levelCodes[1].Split('|');//增ddd
                                    for (int i = 0; i < addStrDdd_B3.Length; i++)
                                    {
                                        string ss = addStrDdd_B3[i];
                                        sb.Append(string.Format("add outgoingrights {0},", ss));
                                    }
                                }
                                if (levelCodes[2] == "")
                                {
                                    sb.Append("add outgoingrights local,");
                                }
                                else
                                {
                                    string[] addStrlocal_C3 = levelCodes[2].Split('|');//增local
                                    for (int i = 0; i < addStrlocal_C3.Length; i++)
                                    {
                                        string ss = addStrlocal_C3[i];
                                        sb.Append(string.Format("add outgoingrights {0},", ss));
                                    }
                                }
                                string[] addStrInternal_E3 = levelCodes[3].Split('|');//增inter
                                for (int i = 0; i < addStrInternal_E3.Length; i++)
                                {
                                    string ss = addStrInternal_E3[i];
                                    sb.Append(string.Format("add outgoingrights {0},", ss));
                                }
                                result = sb.ToString();
                                break;
                            // International class adds all four columns and deletes nothing.
                            case "国际长途":
                                string[] addStrIdd_A4 = levelCodes[0].Split('|');
                                sb.Append(string.Format("add outgoingrights {0},", addStrIdd_A4[0]));
                                for (int i = 1; i < addStrIdd_A4.Length; i++)
                                {
                                    string ss = addStrIdd_A4[i];
                                    sb.Append(string.Format("add outgoingrights {0},", ss));
                                }
                                if (levelCodes[1] == "")
                                {
                                    sb.Append("add outgoingrights ddd,");
                                }
                                else
                                {
                                    string[] addStrDdd_B4 = levelCodes[1].Split('|');//增ddd
                                    for (int i = 0; i < addStrDdd_B4.Length; i++)
                                    {
                                        string ss = addStrDdd_B4[i];
                                        sb.Append(string.Format("add outgoingrights {0},", ss));
                                    }
                                }
                                if (levelCodes[2] == "")
                                {
                                    sb.Append("add outgoingrights local,");
                                }
                                else
                                {
                                    string[] addStrlocal_C4 = levelCodes[2].Split('|');//增local
                                    for (int i = 0; i < addStrlocal_C4.Length; i++)
                                    {
                                        string ss = addStrlocal_C4[i];
                                        sb.Append(string.Format("add outgoingrights {0},", ss));
                                    }
                                }
                                string[] addStrInternal_D4 = levelCodes[3].Split('|');//增inter
                                for (int i = 0; i < addStrInternal_D4.Length; i++)
                                {
                                    string ss = addStrInternal_D4[i];
                                    sb.Append(string.Format("add outgoingrights {0},", ss));
                                }
                                result = sb.ToString();
                                break;
                            // Fixed incoming-rights text that ignores levelCodes: inter is added,
                            // and local, ddd and idd are removed. The last statement has no
                            // trailing comma. string.Format with no arguments returns these
                            // brace-free texts unchanged.
                            case "限制外线呼入":
                                sb.Append(string.Format("add incoming incomingrights inter,"));
                                sb.Append(string.Format("del incoming incomingrights local,"));
                                sb.Append(string.Format("del incoming incomingrights ddd,"));
                                sb.Append(string.Format("del incoming incomingrights idd"));
                                result = sb.ToString();
                                break;
                            // Joins the outgoing restriction, whose statements each end in a
                            // comma, with the same incoming text as the previous class. The result
                            // is one comma-separated list of eight statements.
                            case "全部限制":
                                sb.Append(string.Format("add outgoingrights inter,"));
                                sb.Append(string.Format("del outgoingrights local,"));
                                sb.Append(string.Format("del outgoingrights ddd,"));
                                sb.Append(string.Format("del outgoingrights idd,"));

                                // The incoming statements follow the outgoing ones in the same
                                // string, and only the final one lacks a comma.
                                sb.Append(string.Format("add incoming incomingrights inter,"));
                                sb.Append(string.Format("del incoming incomingrights local,"));
                                sb.Append(string.Format("del incoming incomingrights ddd,"));
                                sb.Append(string.Format("del incoming incomingrights idd"));
                                result = sb.ToString();
                                break;
                        }
                    }
                }
            }
            else
            {
                // AvayaCM needs six entries here and has no 禁拨 case; the two restriction classes
                // use columns 4 and 5. Each column goes through CommMethod.ToHex as in getOrder.
                // With the check-in default "0,,,1,,", internal is built from "1", and both
                // restriction columns are empty.
                if (Brand == "AvayaCM")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = CommMethod.ToHex(levelCodes[3], "utf-8", true);
                                break;
                            case "市话":
                                result = CommMethod.ToHex(levelCodes[2], "utf-8", true);
                                break;
                            case "国内长途":
                                result = CommMethod.ToHex(levelCodes[1], "utf-8", true);
                                break;
                            case "国际长途":
                                result = CommMethod.ToHex(levelCodes[0], "utf-8", true);
                                break;
                            case "限制外线呼入":
                                // The restriction classes go through ToHex as well, so the empty
                                // default columns reach it as empty strings.
                                result = CommMethod.ToHex(levelCodes[4], "utf-8", true);
                                break;
                            case "全部限制":
                                result = CommMethod.ToHex(levelCodes[5], "utf-8", true);
                                break;
                        }
                    }
                }
                else if (Brand == "迅时OM" || Brand == "迅时WROC")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "威谱TDMx-2000" || Brand == "NECSV8100" || Brand == "NECSV8300" ||
                    Brand == "Toshiba" || Brand == "AlcatelOXO" || Brand == "AlcatelOXE" || Brand == "PanasonicKX-NS" ||
                    Brand == "天波S10" || Brand == "TadiranAeonix" || Brand == "NECSV8500" ||
                    Brand == "昌德讯CDX8000-D256B" || Brand == "EquiinetSINA" || Brand == "潮流UCM")
                {
                    // Six entries are needed, so a five-entry string such as ",,,," gives empty
                    // text for every class. The NECSV8300 and NECSV8500 default "0,,,1,5,6" fills
                    // columns 4 and 5, giving "5" for 限制外线呼入 and "6" for 全部限制.
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "恒捷E800")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[3]);
                                break;
                            case "市话":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[2]);
                                break;
                            case "国内长途":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[1]);
                                break;
                            case "国际长途":
                                result = string.Format("~20*{0}*29*{1}#", ExtensionNum, levelCodes[0]);
                                break;
                            case "限制外线呼入":
                                // These two cases return the raw column, so the "~20*" prefix and
                                // the extension are absent.
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "朗视S")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                // Column 3 is not read for this brand in this mode. The default
                                // row holds "NONE" there as well.
                                result = "NONE";
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1] + "," + levelCodes[2];
                                break;
                            case "国际长途":
                                // The order is international, national, local, matching getOrder's
                                // join of columns 3, 2 and 1 once the columns are reversed.
                                result = levelCodes[0] + "," + levelCodes[1] + "," + levelCodes[2];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "三汇UC系列" || Brand == "AlcatelSHAlcatel")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "IPPBXIPPBX")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = "NONE";
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1] + "," + levelCodes[2];
                                break;
                            case "国际长途":
                                result = levelCodes[0] + "," + levelCodes[1] + "," + levelCodes[2];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "SIEMENSHiPath4000")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "星网锐捷SU系列-API")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;

                        }
                    }
                }
                else if (Brand == "鼎信通达UC")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;

                        }
                    }
                }
                else if (Brand == "朗视P")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "网经OfficeTen")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "通利JP10-BTS")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }
                else if (Brand == "亿联UME")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;

                        }
                    }
                }
                else if (Brand == "微铃VIP系列")
                {
                    if (levelCodes != null && levelCodes.Length >= 6)
                    {
                        switch (TelephoneTrafficType)
                        {
                            case "内线":
                                result = levelCodes[3];
                                break;
                            case "市话":
                                result = levelCodes[2];
                                break;
                            case "国内长途":
                                result = levelCodes[1];
                                break;
                            case "国际长途":
                                result = levelCodes[0];
                                break;
                            case "限制外线呼入":
                                result = levelCodes[4];
                                break;
                            case "全部限制":
                                result = levelCodes[5];
                                break;
                        }
                    }
                }

            }
            // Empty when no branch, length check or case applies; Ericsson alone has a fallback.
            return result;
        }

        /// <summary>
        /// Default strRegulate text for a brand, in ascending order: internal, local, national,
        /// international. defaultOrders[i] is the value for brandKeys[i], so the two lists must stay the same
        /// length and in the same order. An unmatched brand gets ",,,,", which splits into five
        /// empty entries. Some rows end with a comma and some do not, so the entry count is not the
        /// same for every brand. AvayaCM's row carries a fifth value for the full-bar entry.
        /// </summary>
        public static string getDefaultOrderChar(string Brand, string Model)
        {
            string result = ",,,,";
            // Panasonic is matched by Contains, as in ISDowngrade. Its row "6,2,1,0," gives five
            // entries, enough for getOrder's shared branch, where internal becomes "6".
            if ((Brand + Model).Contains("PanasonicKX-NS"))
            {
                result = "6,2,1,0,";
            }
            else
            {
                string[] brandKeys = new string[]
                {
                    "ERICSSONiPECS-UCP",
                    "AvayaIP Office",
                    "华为",
                    "AvayaCM",
                    "迅时OM",
                    "迅时WROC",
                    "威谱TDMx-2000",
                    "AvayaS8100",
                    "NECSV8100",
                    "NECSV8300",
                    "Toshiba",
                    "AlcatelOXO",
                    "AlcatelOXE",
                    "恒捷E800",
                    "天波S10",
                    "TadiranAeonix",
                    "NECSV8500",
                    "朗视S",
                    "昌德讯CDX8000-D256B",
                    "ERICSSONiPECS-eMG",
                    "AvayaIP Office(R11)",
                    "EquiinetSINA",
                    "CiscoCallManager",
                    "潮流UCM",
                    "三汇UC系列",
                    "IPPBXIPPBX",
                    "SIEMENSHiPath4000",
                    "星网锐捷SU系列-API",
                    "鼎信通达UC",
                    "朗视P",
                    "网经OfficeTen",
                    "通利JP10-BTS",
                    "亿联UME",
                    "AlcatelSHAlcatel",
                    "微铃VIP系列"
                };
                // Rows are handed on as strRegulate text. The 华为 row supplies the right names that
                // the 华为 branch puts into its statements, such as "inter" for internal. The 鼎信通达,
                // 朗视P and 亿联UME rows carry '|' lists, which getOrder returns whole for those
                // brands.
                string[] defaultOrders = new string[]
                {
                    "777,333,222,111,",
                    "Agent,Default,,Boss,",
                    "inter,local,ddd,idd,",
                    "1,,,0,4",
                    "0,1,2,3,",
                    "0,1,2,3,",
                    "4,3,2,1,",
                    "Agent,Default,,Boss,",
                    "3,2,1,0,",
                    "1,,,0,",
                    "4,3,2,1,",
                    "00,01,02,03,",
                    "03,02,01,00,",
                    "3,2,1,0,",
                    "0,1,2,3,",
                    "0,1,2,3,",
                    "1,,,0,",
                    "on,,,off,",
                    "5,2,1,0,",
                    "77,33,22,11",
                    "Agent,Default,,Boss,",
                    "1,2,3,4,",
                    ",,,,",
                    "1,2,3,4,",
                    "internal,local,long_distance,international,",
                    "on,,,off,",
                    "1,2,3,4,",
                    "1,3,7,15,",
                    "\"4\",\"3\"|\"4\",\"2\"|\"3\"|\"4\",\"1\"|\"2\"|\"3\"|\"4\",",
                    "内线,内线|市话,内线|市话|国内长途,内线|市话|国内长途|国际长途,",
                    "2,3,4,5,",
                    ",,,,",
                    "intra_office,intra_office|local,intra_office|local|national_toll,intra_office|local|national_toll|international_toll,",
                    "internal,local,long_distance,international,",
                    "0,1,2,3,"
                };
                // index walks brandKeys and defaultOrders together. The loop does not stop at a match,
                // and because the keys differ, at most one row is picked.
                int index = 0;

                foreach (string brandKey in brandKeys)
                {
                    // Matches keys the same way as ISDowngrade, so every brand it accepts,
                    // Panasonic aside, gets its own row. Brand "华为" with any Model picks row 2,
                    // "inter,local,ddd,idd,". A brand that matches no key keeps the unmatched
                    // default.
                    if (Brand == "华为" || Brand == "Toshiba")
                    {
                        if (Brand == brandKey)
                        {
                            result = defaultOrders[index];
                        }
                    }
                    else
                    {
                        if (Brand + Model == brandKey)
                        {
                            result = defaultOrders[index];
                        }
                    }
                    // Incremented on every pass, matched or not, so index stays equal to
                    // brandKey's position.
                    index++;
                }
            }
            return result;
        }

        /// <summary>
        /// Default connection text as four comma-separated fields. Where the first field is filled
        /// it holds an address, and the second holds a port. The unmatched default ",,," gives four
        /// empty fields. A '|' inside a field holds alternatives, as in the 潮流UCM row.
        /// defaultConnections is aligned with brandKeys by index, as in getDefaultOrderChar.
        /// </summary>
        public static string getDefaultPBXConnection(string Brand, string Model)
        {
            string result = ",,,";
            // Panasonic uses the same Contains test and gets port 80 with the third and fourth
            // fields filled.
            if ((Brand + Model).Contains("PanasonicKX-NS"))
            {
                result = ",80,********,********";
            }
            else
            {
                string[] brandKeys = new string[]
                {
                    "ERICSSONiPECS-UCP",
                    "AvayaIP Office",
                    "华为",
                    "AvayaCM",
                    "迅时OM",
                    "迅时WROC",
                    "威谱TDMx-2000",
                    "AvayaS8100",
                    "NECSV8100",
                    "NECSV8300",
                    "Toshiba",
                    "AlcatelOXO",
                    "AlcatelOXE",
                    "恒捷E800",
                    "天波S10",
                    "TadiranAeonix",
                    "NECSV8500",
                    "朗视S",
                    "昌德讯CDX8000-D256B",
                    "ERICSSONiPECS-eMG",
                    "AvayaIP Office(R11)",
                    "EquiinetSINA",
                    "CiscoCallManager",
                    "潮流UCM",
                    "三汇UC系列",
                    "IPPBXIPPBX",
                    "SIEMENSHiPath4000",
                    "星网锐捷SU系列-API",
                    "鼎信通达UC",
                    "朗视P",
                    "网经OfficeTen",
                    "通利JP10-BTS",
                    "亿联UME",
                    "AlcatelSHAlcatel",
                    "微铃VIP系列"
                };
                // One row per key, lined up by position, 35 of each. Split on commas, the 华为 row
                // ",23,," gives an empty first field, "23" in the second and empty third and
                // fourth fields. Rows of ",,," leave every field empty.
                string[] defaultConnections = new string[]
                {
                    ",,,",
                    ",50805,Administrator,Administrator",
                    ",23,,",
                    ",,,",
                    ",80,,",
                    ",80,,",
                    "192.168.0.235,5003,admin,admin",
                    ",50805,Administrator,Administrator",
                    ",5129,,",
                    ",,,",
                    ",161,,",
                    ",2561,,",
                    ",2561,,",
                    ",15768,,",
                    ",8008,,",
                    ",8080,,",
                    ",,,",
                    ",,,",
                    ",,,",
                    ",,,",
                    ",50805,,",
                    ",8081,,",
                    ",8443,,",
                    ",8089,cdrapi|admin,cdrapi123|admin",
                    ",,,",
                    ",,,",
                    ",1205,,",
                    ",8180,,",
                    ",,admin,",
                    ",8088,,",
                    ",5078,,",
                    ",,,",
                    ",,,",
                    ",,,",
                    ",,,"
                };
                // Position counter shared by brandKeys and defaultConnections.
                int index = 0;

                foreach (string brandKey in brandKeys)
                {
                    // Same matching as ISDowngrade: 华为 and Toshiba by Brand alone, the others by
                    // exact Brand + Model. index advances on every pass so it stays on brandKey's
                    // row.
                    if (Brand == "华为" || Brand == "Toshiba")
                    {
                        if (Brand == brandKey)
                        {
                            result = defaultConnections[index];
                        }
                    }
                    else
                    {
                        if (Brand + Model == brandKey)
                        {
                            result = defaultConnections[index];
                        }
                    }
                    index++;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the starting strRegulate_CheckInOut text for a brand, matched as in
        /// getDefaultOrderChar. Rows list the four basic columns in reverse, international first,
        /// then two columns for 限制外线呼入 and 全部限制. Most rows end in ",," and split into six entries,
        /// the count getOrder_CheckInOut needs for most brands. An unmatched brand gets ",,,,",
        /// which is five entries.
        /// </summary>
        public static string getDefaultOrderChar_CheckInOut(string Brand, string Model)
        {
            string result = ",,,,";
            if ((Brand + Model).Contains("PanasonicKX-NS"))
            {
                // Six entries. Internal is column 3, "6", the same code getOrder takes from column
                // 0 of "6,2,1,0,".
                result = "0,1,2,6,,";
            }
            else
            {
                string[] brandKeys = new string[]
                {
                    "ERICSSONiPECS-UCP",
                    "AvayaIP Office",
                    "华为",
                    "AvayaCM",
                    "迅时OM",
                    "迅时WROC",
                    "威谱TDMx-2000",
                    "AvayaS8100",
                    "NECSV8100",
                    "NECSV8300",
                    "Toshiba",
                    "AlcatelOXO",
                    "AlcatelOXE",
                    "恒捷E800",
                    "天波S10",
                    "TadiranAeonix",
                    "NECSV8500",
                    "朗视S",
                    "昌德讯CDX8000-D256B",
                    "ERICSSONiPECS-eMG",
                    "AvayaIP Office(R11)",
                    "EquiinetSINA",
                    "CiscoCallManager",
                    "潮流UCM",
                    "三汇UC系列",
                    "IPPBXIPPBX",
                    "SIEMENSHiPath4000",
                    "星网锐捷SU系列-API",
                    "鼎信通达UC",
                    "朗视P",
                    "网经OfficeTen",
                    "通利JP10-BTS",
                    "亿联UME",
                    "AlcatelSHAlcatel",
                    "微铃VIP系列"
                };
                // One row per key, 35 rows, lined up with brandKeys by position. Most rows leave
                // columns 4 and 5 empty, so the restriction classes give empty text; the NECSV8300
                // and NECSV8500 rows "0,,,1,5,6" fill them. The CiscoCallManager row ",,,," has
                // five entries, while the 通利JP10-BTS row ",,,,," has six. The AvayaCM row
                // "0,,,1,," holds no 禁拨 value, and getOrder_CheckInOut has no 禁拨 case.
                string[] defaultOrders = new string[]
                {
                    "111,222,333,777,,",
                    "Boss,,Default,Agent,,",
                    "idd,ddd,local,inter,,",
                    "0,,,1,,",
                    "3,2,1,0,,",
                    "3,2,1,0,,",
                    "1,2,3,4,,",
                    "Boss,,Default,Agent,,",
                    "0,1,2,3,,",
                    "0,,,1,5,6",
                    "1,2,3,4,,",
                    "03,02,01,00,,",
                    "00,01,02,03,,",
                    "0,1,2,3,,",
                    "3,2,1,0,,",
                    "3,2,1,0,,",
                    "0,,,1,5,6",
                    "国际,国内,市话,NONE,,",
                    "0,1,2,5,,",
                    "11,22,33,77,,",
                    "Boss,,Default,Agent,,",
                    "4,3,2,1,,",
                    ",,,,",
                    "4,3,2,1,,",
                    "international,long_distance,local,internal,,",
                    "国际,国内,市话,NONE,,",
                    "4,3,2,1,,",
                    "15,7,3,1,,",
                    "\"1\"|\"2\"|\"3\"|\"4\",\"2\"|\"3\"|\"4\",\"3\"|\"4\",\"4\",,",
                    "内线|市话|国内长途|国际长途,内线|市话|国内长途,内线|市话,内线,,",
                    "5,4,3,2,,",
                    ",,,,,",
                    "intra_office|local|national_toll|international_toll,intra_office|local|national_toll,intra_office|local,intra_office,,",
                    "international,long_distance,local,internal,,",
                    "3,2,1,0,,"
                };
                // The same index pairing applies to brandKeys and defaultOrders here.
                int index = 0;

                // Same paired walk as in the other getDefault methods: index moves with brandKey
                // on every pass, and the key list and defaultOrders must keep the same order.
                foreach (string brandKey in brandKeys)
                {
                    if (Brand == "华为" || Brand == "Toshiba")
                    {
                        if (Brand == brandKey)
                        {
                            result = defaultOrders[index];
                        }
                    }
                    else
                    {
                        if (Brand + Model == brandKey)
                        {
                            result = defaultOrders[index];
                        }
                    }
                    index++;
                }
            }
            return result;
        }
    }
}
