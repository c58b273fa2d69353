/*
 * Checks whether the program is licensed for a given feature, either by logging in to a Sentinel
 * HASP key for that feature or by parsing a comma-separated authorization code held in static
 * state. It also reads the key's id, applies update strings to a key and tests whether a key can
 * be reached. The static EncryptionType chooses which path IsAuthority takes and must be set
 * before the call, together with AuthorizationCode for the code path. Every login uses the same
 * vendor code and scope constants. IsAuthority and GetSafeNetCode keep their last Hasp in a shared
 * instance field, while CheckSoftDog creates and disposes its own.
 */
using Aladdin.HASP;
using System;
using System.Xml;

namespace SafeNetAuthorized
{
    public class AuthorizedInfo
    {
        /// <summary>
        /// Shared by all instances: 0 makes IsAuthority log in to the key, and any other value
        /// makes it read AuthorizationCode instead.
        /// </summary>
        public static int EncryptionType = 0;  //默认是加密锁加密
        /// <summary>
        /// Read only when EncryptionType is not 0; an empty string makes IsAuthority return false.
        /// </summary>
        public static string AuthorizationCode = "";  //授权码

        /// <summary>
        /// Replaced by each call to IsAuthority and GetSafeNetCode with the Hasp that call created;
        /// nothing in this class logs it out.
        /// </summary>
        private Hasp hasp;

        /**
         * 默认scope
         */
        private const string defaultScope = "<?xml version=\"1.0\" encoding=\"UTF-8\" ?> <haspscope/> ";

        /// <summary>
        /// Passed with defaultScope to every Login in this class, so all checks use the same vendor
        /// code.
        /// </summary>
        private const string vendorCodeString = "YOUR_VENDOR_CODE";

        /// <summary>
        /// Returns true when the feature for type is licensed. On the key path, the enum's integer
        /// value is the feature id. On the code path, the fifth comma field of AuthorizationCode is
        /// split on '‖', and one position chosen by type must occur within licItemStr. Each path
        /// handles only some enum members, and every other member returns false.
        /// </summary>
        public bool IsAuthority(TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE type)
        {
            if (AuthorizedInfo.EncryptionType == (int)0)
            {//加密锁加密
                HaspFeature haspFeature = HaspFeature.Default;
                // Only the members listed here map to a feature; any other type, such as
                // ADMINCODE, leaves haspFeature at Default, which is rejected below.
                switch (type)
	            {
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.SINGELSTATION:
                        haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.SINGELSTATION);
                        break;//单点
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.STOPANDREOPEN:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.STOPANDREOPEN);
                       break;//停复机控制
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.BILLANALSYS:
                        haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.BILLANALSYS);
                       break;//统一分析平台
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.BILLPRINT:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.BILLPRINT);
                       break;//话单输出
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.CHECK:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.CHECK);
                       break;//入住退房
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.MINIBAR:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.MINIBAR);
                       break;//叫醒
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.VOICEMAIL:
                      haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.VOICEMAIL);
                      break;//语音信箱
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.HANGUPSMS:
                      haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.HANGUPSMS);
                      break;//挂机短信
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.RECORDING:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.RECORDING);
                       break;//电话录音
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.SPEECHRECOGNITION:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.SPEECHRECOGNITION);
                       break;//语音识别
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.ADMIN:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.ADMIN);
                       break;//AD集成
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.WECHAT:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.WECHAT);
                       break;//微信集成
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.FOREIGNINTERFACE:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.FOREIGNINTERFACE);
                       break;//话务台
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.CONFERENCERECORDING:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.CONFERENCERECORDING);
                       break;//会议室录音
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.TICKET:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.TICKET);
                       break;//话费
                   case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.ACCT:
                       haspFeature = HaspFeature.FromFeature((int)TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.ACCT);
                       break;
	            }

                hasp = new Hasp(haspFeature);
                // Default means no case matched, so false is returned without contacting a key.
                if (hasp.Feature.IsDefault)
                    return false;

                HaspStatus status = hasp.Login(vendorCodeString, defaultScope);
                // Any status other than StatusOk, such as a missing key or feature, falls through
                // to the final return false.
                if ("StatusOk" == status.ToString())
                    return true;
            }
            else
            {  //后台授权码
                if (AuthorizedInfo.AuthorizationCode.Length > 0)
                {
                    // Split keeps empty fields, so a code like ",,,,X,,," still yields eight
                    // fields.
                    string[] v2cItems = AuthorizedInfo.AuthorizationCode.Split(',');
                    // At least eight fields are required even though only index 4 is read; for
                    // example, a code with seven commas and thus eight fields passes, while one
                    // with six commas returns false.
                    if (v2cItems.Length >= 8)
                    {
                        string licItemStr = "单点计费‖停复机控制‖统一分析平台‖话单输出‖入住退房‖叫醒、房态迷你吧‖语音信箱‖挂机短信‖电话录音‖语音识别‖AD集成‖微信集成‖话务台‖会议室录音‖话费";
                        string secondItemStr = v2cItems[4];

                        // The '‖' separator must match the one used in licItemStr, since entries
                        // are compared as substrings of it.
                        string[] licItems = secondItemStr.Split('‖');
                        // Indices 0 to 8 are read without further checks, so nine entries are the
                        // minimum; the cases for indices 9 to 14 test the length themselves.
                        if (licItems.Length >= 9)
                        {
                            bool haveAuthority = false;
                            // Each case tests one position; for example, STOPANDREOPEN passes when
                            // licItems[2] occurs anywhere in licItemStr. Members with no case
                            // here, such as ADMIN, WECHAT or TICKET, and SINGELSTATION, whose case
                            // does nothing, all leave haveAuthority false.
                            switch (type)
                            {
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.STOPANDREOPEN:
				                    if( licItemStr.Contains( licItems[ 2 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.BILLANALSYS:
				                    if( licItemStr.Contains( licItems[ 1 ] ) )
					                    haveAuthority = true;
				                    break;
		                        case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.BILLPRINT:
			                        if( licItemStr.Contains( licItems[ 3 ] ) )
				                        haveAuthority = true;
			                        break;
                                case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.CHECK:
				                    if( licItemStr.Contains( licItems[ 7 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.MINIBAR:
				                    if( licItemStr.Contains( licItems[ 4 ] ) )
					                    haveAuthority = true;
				                    break;
                                case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.VOICEMAIL:
				                    if( licItemStr.Contains( licItems[ 5 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.HANGUPSMS:
				                    if( licItemStr.Contains( licItems[ 6 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.SPEECHRECOGNITION:
				                    if( licItemStr.Contains( licItems[ 8 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.ACCT:
				                    if( licItemStr.Contains( licItems[ 0 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.ADMINCODE:
				                    // With exactly nine entries, ADMINCODE returns false because
				                    // index 9 does not exist.
				                    if( licItems.Length >= 10 && licItemStr.Contains( licItems[ 9 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.WECHATCODE:
				                    if( licItems.Length >= 11 && licItemStr.Contains( licItems[ 10 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.CONFERENCERECORDINGCODE:
				                    if( licItems.Length >= 12 && licItemStr.Contains( licItems[ 11 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.TICKETCODE:
				                    // TICKETCODE reads index 13 while FOREIGNINTERFACECODE reads
				                    // index 12, so their length guards are 14 and 13 respectively.
				                    if( licItems.Length >= 14 && licItemStr.Contains( licItems[ 13 ] ) )
					                    haveAuthority = true;
				                    break;
                                case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.FOREIGNINTERFACECODE:
                                    if (licItems.Length >= 13 && licItemStr.Contains(licItems[12]))
                                        haveAuthority = true;
                                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.RECORDINGCODE:
				                    if( licItems.Length >= 15 && licItemStr.Contains( licItems[ 14 ] ) )
					                    haveAuthority = true;
				                    break;
			                    case TELSALIA.BillCommon.Models.CustomModel.Enums.AUTHORITYTYPE.SINGELSTATION:
				                    break;
                            }
                            return haveAuthority;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the text of a haspid element from the key-info XML of a default-feature login.
        /// Returns an empty string with errorInfo set when the login or the session query fails.
        /// </summary>
        public string GetSafeNetCode(out string errorInfo)
        {
            // The Hasp stays logged in and is kept in the shared field after this method returns.
            hasp = LoginDefaultDemo();
            errorInfo = string.Empty;
            if (hasp == null)
            {
                errorInfo = "Error while logging in to Sentinel key";
                return "";
            }
            string sessionInfo = null;
            
            // Hasp.KeyInfo asks for key details as an XML string, which is written into
            // sessionInfo.
            HaspStatus status = hasp.GetSessionInfo(Hasp.KeyInfo, ref sessionInfo);
            if (status != HaspStatus.StatusOk)
            {
                errorInfo = "Error while retrieving Sentinel key Ids ErrorCode :" + status.ToString();
                return "";
            }
            XmlDocument doc = new XmlDocument();
            // LoadXml throws XmlException if sessionInfo is not well-formed; nothing here catches
            // it.
            doc.LoadXml(sessionInfo);
            
            // In XPath, last() applies per parent, so this picks the first haspid that is the last
            // of its siblings, in document order. If no haspid exists, SelectSingleNode returns
            // null and reading InnerText throws.
            return doc.DocumentElement.SelectSingleNode("//haspid[last()]").InnerText;
        }

        /// <summary>
        /// Logs in to the default feature and judges success by IsLoggedIn instead of the returned
        /// status. Returns null on failure; on success the caller receives the open session.
        /// </summary>
        protected Hasp LoginDefaultDemo()
        {
            Hasp hasp = new Hasp(HaspFeature.Default);
            hasp.Login(vendorCodeString, defaultScope);
            if (!hasp.IsLoggedIn())
                return null;
            return hasp;
        }

        /// <summary>
        /// Applies an update string to a key through Hasp.Update. commandResult stays empty on
        /// success, holds the prefixed status text on a non-OK status, and holds the exception
        /// message if the call throws.
        /// </summary>
        public void CommandV2CFile(string update, out string commandResult)
        {
            try
            {
                // Assigned first so that the out parameter is set on every path through the try
                // block.
                commandResult = string.Empty;

                string newV2CString = null;

                // newV2CString receives whatever output Update writes back; it is not returned to
                // the caller.
                HaspStatus status = Hasp.Update(update, ref newV2CString);

                if (status != HaspStatus.StatusOk)
                    commandResult = "授权失败，原因是:" + status.ToString();
            }
            catch (Exception ex)
            {
                commandResult = ex.Message;
            }
        }

        /// <summary>
        /// Reports whether a default-feature login succeeds right now. TooManyUsers and every other
        /// non-OK status return false, and the using block disposes the Hasp on all paths.
        /// </summary>
        public bool CheckSoftDog()
        {
            using (Hasp hasp = new Hasp(HaspFeature.Default))
            {
                HaspStatus status = hasp.Login(vendorCodeString, defaultScope);
                if (HaspStatus.TooManyUsers == status)
                    return false;

                if (status == HaspStatus.StatusOk)
                    return true;

                return false;
            }
        }
    }
}
