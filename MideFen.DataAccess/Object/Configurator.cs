/*
 * Holds application settings in static fields that Initialize fills from the appSettings section
 * through ConfigurationManager, and exposes them through static getters. Until Initialize runs the
 * setting fields are null (false for the flags), and afterwards a setting reads null whenever its
 * key is absent. Most values stay raw strings for callers to parse; only a comma-separated company
 * list and two flags are converted on load. Beside the settings it keeps a string-keyed store for
 * master data, created on load, plus nested enums of numbered page members.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Web;
using System.Web.Configuration;

namespace MideFen.DataAccess.Object
{
    public static class Configurator
    {
        /// <summary>
        /// These are static fields rather than const, so each read fetches the current value at run
        /// time instead of a copy compiled into callers.
        /// </summary>
        public static string SessionUserAuthen = "UserAuthen";
        public static string SessionExportTask = "ExportTask";

        /// <summary>
        /// Backing fields start null (false for the bools) and are filled by
        /// GetLocalAppConfiguration from keys whose names often differ from the field names. For
        /// example, _accountImagesPath comes from AccountImages and _path_image from path_logo, so
        /// renaming a field leaves its key unchanged.
        /// </summary>
        private static string _crmSqlConnection;
        private static string _crmSurveyorPointConnection;
        private static string _crmAccountingConnection;
        private static string _pushWSUrl;
        private static string _getNoticeNoWSUrl;
        private static string _signinURL;
        private static string _resetPasswordURL;
        private static string _saveUserURL;
        private static string _syncmaster;
        private static string _carModelList;
        private static string _host;
        private static string _hostPicture;
        private static string _hostPictureWinAppDownload;
        private static string _hostTELNEFENPicture;
        private static string _accountImagesPath;
        private static string _countryCode;
        private static string _securityKey;
        private static string _claimdiSecurityKey;

        private static string _mailHost;
        private static string _mailUser;
        private static string _mailPass;
        private static string _mailPort;
        private static string _mailSSL;

        private static string _imageAccount;
        private static string _budApi;
        private static string _budAccessKey;
        private static string _imageInspection;
        private static string _imageClaim;

        private static string _ilertuUsername;
        private static string _ilertuPassword;
        private static string _ilertuUrl;

        private static string _path_image;
        private static string _imagePath;
        private static string _tempImage;

        private static string _notifyTime;
        private static string _telCallCenter;
        /// <summary>
        /// Null unless bike_company_id is present and non-empty, so BikeCompanyId can return null
        /// instead of an empty array.
        /// </summary>
        private static string[] _bikeCompanyId;

        private static string _apiGoogleKey;

        private static string _mqttBrokerAddress;
        private static string _mqttPort;
        private static string _mqttUsername;
        private static string _mqttPassword;
        private static string _mqttTopic;

        private static string _subScribeTopicAutoAssign;

        private static string _apiImgInspectionUrl;

        private static string _secretKey;
        private static string _appKey;

        private static string _apiDuplicateTask;

        private static string _androidVerion;
        private static string _iOSVersion;

        private static string _userForUpdateTask;
        private static string _userRoleBribefen;

        private static string _urlKeyinFullReport;

        private static string _gmapURL;

        private static string _imageFileSize;

        /// <summary>
        /// Defaults to false; only a non-empty is_push_production value can set it.
        /// </summary>
        private static bool _isPushProduction;

        private static string _urlClaimdiSurveyor;

        private static string _csmile_webservice;
        private static string _csmile_solrevex_database;
        private static string _csmile_a2g_database;
        private static string _csmile_table;

        private static string _default_url;

        private static string _fireBaseFcmPush;
        private static string _fireBaseServer;

        private static string _isIOSFireBase;
        private static string _isADFireBase;

        private static string _hostApi;

        private static string _generateTaskKey;

        private static string _claimDiID;

        private static string _isEncodeEmail;

        private static string _mqttServerDomain;
        private static string _mqttServerUsername;
        private static string _mqttServerPassword;
        private static string _mqttServerPort;

/// <summary>
/// The value comes from the key mqtt_server_doman, read exactly as spelled, and is separate from
/// the mqttBrokerAddress setting behind MqttBrokerAddress.
/// </summary>
public static string MqttServerDomain
{
 get { return _mqttServerDomain; }
}

public static string MqttServerUsername
{
 get { return _mqttServerUsername; }
}

public static string MqttServerPassword
{
 get { return _mqttServerPassword; }
}

public static string MqttServerPort
{
 get { return _mqttServerPort; }
}

        private static string _mailUserSolrevex;

        public static string IsEncodeEmail
        {
        get { return _isEncodeEmail; }
    }


    public static string ClaimDiID
    {
        get { return _claimDiID; }
    }

        public static string GenerateTaskKey
        {
        get { return _generateTaskKey; }
    }


    public static string HostAPI
    {
        get { return _hostApi; }
    }

    /// <summary>
    /// Returns the telnefenAPI setting; _telnefenApi and the fields behind the next two getters are
    /// declared further down, beside _verifyInvoiceList.
    /// </summary>
    public static string SEICAPI
        {
        get { return _telnefenApi; }
    }

    public static string TELNEFENAppKey
        {
        get { return _telnefenAppKey; }
    }

    public static string TELNEFENSecretKey
        {
        get { return _telnefenSecretKey; }
    }

    public static string CSmileWebservice
    {
        get { return _csmile_webservice; }
    }

    public static string CSmileSolrevexDatabase
    {
        get { return _csmile_solrevex_database; }
    }

    public static string CSmileA2GDatabase
    {
        get { return _csmile_a2g_database; }
    }

    public static string CSmileTable
    {
        get { return _csmile_table; }
    }

    public static string DefaultUrl
    {
        get { return _default_url; }
    }


        public static string FireBaseFcmPush
        {
            get { return _fireBaseFcmPush; }
        }

        public static string FireBaseServer
        {
            get { return _fireBaseServer; }
        }


        public static string IsADFireBase
        {
            get { return _isADFireBase; }
        }


        public static string IsIOSFireBase
        {
            get { return _isIOSFireBase; }
        }


        /// <summary>
        /// Must run before anything else here: it loads every setting and creates the master-data
        /// store, and until then GetMasterData, SetMasterData and all settings see null. Calling it
        /// again reloads the settings and empties master data. The bike company list and
        /// IsPushProduction keep their old values if their keys are now missing or empty, and
        /// ClaimdiSecurityKey is never touched.
        /// </summary>
        public static void Initialize()
        {
            GetLocalAppConfiguration();
        }

        public static string CrmSqlConnection
        {
            get
            {
                return _crmSqlConnection;
            }
        }


        public static string CrmAccountingConnection
        {
            get
            {
                return _crmAccountingConnection;
            }
        }

        public static string CrmSurveyorPointConnection
        {
            get
            {
                return _crmSurveyorPointConnection;
            }
        }


        public static string PushWSUrl
        {
            get
            {
                return _pushWSUrl;
            }
        }

        public static string GetNoticeNoWSUrl
        {
            get
            {

                return _getNoticeNoWSUrl;
            }
        }

        public static string SigninURL
        {
            get
            {
                return _signinURL;
            }
        }

        public static string ResetPasswordURL
        {
            get
            {
                return _resetPasswordURL;
            }
        }

        public static string SaveUserURL
        {
            get
            {
                return _saveUserURL;
            }
        }

        public static string Syncmaster
        {
            get
            {
                return _syncmaster;
            }
        }

        public static string CarModelList
        {
            get
            {
                return _carModelList;
            }
        }

        public static string Host
        {
            get
            {
                return _host;
            }
        }

        /// <summary>
        /// Picks between two configured bases: HostPicture(true) returns the
        /// HostPictureWinAppDownload setting, while HostPicture() or HostPicture(false) returns the
        /// HostPicture setting.
        /// </summary>
        public static string HostPicture(bool isWinAppDownloaded = false)
        {
            return isWinAppDownloaded ? _hostPictureWinAppDownload : _hostPicture;
        }

        public static string HostTELNEFENPicture
        {
            get
            {
                return _hostTELNEFENPicture;
            }
        }

        public static string AccountImagesPath
        {
            get
            {
                return _accountImagesPath;
            }
        }

        public static string SecurityKey
        {
            get
            {
                return _securityKey;
            }
        }

        /// <summary>
        /// Not loaded from configuration: it is null until OverwriteClaimdiSecurityKey runs, and
        /// Initialize neither sets nor clears it.
        /// </summary>
        public static string ClaimdiSecurityKey
        {
            get
            {
                return _claimdiSecurityKey;
            }
        }

        public static string MailHost
        {
            get
            {
                return _mailHost;
            }
        }

        public static string MailUser
        {
            get { return _mailUser; }
        }

        public static string MailPass
        {
            get { return _mailPass; }
        }
        /// <summary>
        /// Port and SSL come back as raw strings; callers convert them, and a missing key yields
        /// null rather than a default.
        /// </summary>
        public static string MailPort
        {
            get
            {
                return _mailPort;
            }
        }
        public static string MailSSL
        {
            get
            {
                return _mailSSL;
            }
        }

        public static string MailUserSolrevex
        {
            get { return _mailUserSolrevex; }
        }

        public static string budApi
        {
            get
            {
                return _budApi;
            }
        }

        public static string budAccessKey
        {
            get
            {
                return _budAccessKey;
            }
        }

        /// <summary>
        /// Returns the array itself, so changes to its elements are seen by every later caller.
        /// Entries come from Split(',') with no trimming: "a, b" gives "a" and " b", and "a,,b"
        /// gives three entries with an empty middle one.
        /// </summary>
        public static string[] BikeCompanyId
        {
            get
            {
                return _bikeCompanyId;
            }

        }

        public static string MqttBrokerAddress
        {
            get
            {
                return _mqttBrokerAddress;
            }
        }

        public static string MqttPort
        {
            get
            {
                return _mqttPort;
            }
        }


        public static string MqttUsername
        {
            get
            {
                return _mqttUsername;
            }
        }

        public static string MqttPassword
        {
            get
            {
                return _mqttPassword;
            }
        }

        public static string MqttTopic
        {
            get
            {
                return _mqttTopic;
            }
        }

        public static string SubScribeTopicAutoAssign
        {
            get
            {
                return _subScribeTopicAutoAssign;
            }
        }

        public static string ApiDuplicateTask
        {
            get { return _apiDuplicateTask; }
        }

        /// <summary>
        /// Replaces the key for every reader in the process until the next call, and passing null
        /// makes ClaimdiSecurityKey null again. Reloading settings doesn't restore it.
        /// </summary>
        public static void OverwriteClaimdiSecurityKey(string newKey)
        {
            _claimdiSecurityKey = newKey;
        }

        public static string ImageAccount
        {
            get
            {
                return _imageAccount;
            }
        }

        public static string ImageInspection
        {
            get
            {
                return _imageInspection;
            }
        }

        public static string ImageClaim
        {
            get
            {
                return _imageClaim;
            }
        }

        public static string IlertuUsername
        {
         get
         {
          return _ilertuUsername;
         }
        }
        public static string IlertuPassword
        {
         get
         {
          return _ilertuPassword;
         }
        }
        public static string IlertuUrl
        {
         get
         {
          return _ilertuUrl;
         }
        }

        public static string PathImage
        {
            get
            {
                return _path_image;
            }
        }

        public static string ImagePath
        {
            get
            {
                return _imagePath;
            }
        }

        public static string TempImage
        {
            get
            {
                return _tempImage;
            }
        }

        /// <summary>
        /// Kept as the raw setting text; any conversion to a number or time is left to callers.
        /// </summary>
        public static string NotifyTime
        {
            get
            {
                return _notifyTime;
            }
        }

        public static string TelCallCenter
        {
            get
            {
                return _telCallCenter;
            }
        }

        public static string ApiGoogleKey
        {
            get
            {
                return _apiGoogleKey;
            }
        }

        public static string ApiImgInspectionUrl{
         get{
                return _apiImgInspectionUrl;
         }
        }

        public static string SecretKey{
            get { return _secretKey; }
        }

        public static string AppKey
        {
            get { return _appKey; }
        }

        /// <summary>
        /// Versions are returned as the configured strings, with no parsing or comparison done
        /// here.
        /// </summary>
        public static string iOSVersion
        {
            get
            {
                return _iOSVersion;
            }
        }

        public static string AndroidVersion
        {
            get
            {
                return _androidVerion;
            }
        }

        /// <summary>
        /// Returns null both for a missing key and for a key stored with a null value, so the
        /// result can't tell the two apart. The lookup is case-sensitive, so "Province" and
        /// "province" are different entries, and a null key makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public static object GetMasterData(string key)
        {
            if (_masterData.ContainsKey(key)) return _masterData[key];
            else return null;
        }

        /// <summary>
        /// Uses Dictionary.Add, so storing a key that is already present throws ArgumentException
        /// instead of replacing the value. To reload an entry, call ClearMasterData first, which
        /// drops every entry.
        /// </summary>
        public static void SetMasterData(string key, object value)
        {
            _masterData.Add(key, value);
        }

        /// <summary>
        /// Swaps in a new empty dictionary, so afterwards every GetMasterData call returns null
        /// until values are set again.
        /// </summary>
        public static void ClearMasterData()
        {
            _masterData = new Dictionary<string, object>();
        }

        public static string UserForUpdateTask
        {
            get
            {
                return _userForUpdateTask;
            }
        }

        public static string UserRoleBribefen
        {
            get
            {
                return _userRoleBribefen;
            }
        }

        public static string UrlKeyinFullReport
        {
            get
            {
                return _urlKeyinFullReport;
            }
        }

        /// <summary>
        /// Appends "&amp;language=th" on every read, and the suffix starts with &amp; rather than
        /// ?, so the configured gmap_url is expected to end inside a query string already. If the
        /// key is missing, null concatenates as empty and the result is just "&amp;language=th".
        /// </summary>
        public static string GmapURL
        {
            get { return _gmapURL + "&language=th"; }
        }

        public static string ImageFileSize
        {
            get { return _imageFileSize; }
        }

        public static bool IsPushProduction
        {
            get { return _isPushProduction; }
        }

        public static string URLClaimdiSurveyor
        {
            get { return _urlClaimdiSurveyor; }
        }

        private static string _verifyInvoiceList;

        public static string VerifyInvoiceList
        {
            get { return _verifyInvoiceList; }
        }

        private static string _telnefenApi;
        private static string _telnefenAppKey;
        private static string _telnefenSecretKey;

        /// <summary>
        /// Created by GetLocalAppConfiguration and replaced by ClearMasterData; it is keyed by
        /// plain strings using the default comparer.
        /// </summary>
        private static Dictionary<string, object> _masterData;
        private static bool _masterCache;

        /// <summary>
        /// Read from configuration only; GetMasterData and SetMasterData behave the same whatever
        /// its value.
        /// </summary>
        public static bool MasterCache
        {
            get { return _masterCache; }
        }

        private static string _popupRecommendIsDisplay;
        private static string _popupRecommendUrlImageDisplay;

        /// <summary>
        /// The display flag stays a string, so callers compare text rather than get a parsed bool.
        /// </summary>
        public static string PopupRecommendIsDisplay
        {
         get
         {
          return _popupRecommendIsDisplay;
         }
        }
        public static string PopupRecommendUrlImageDisplay
        {
         get
         {
          return _popupRecommendUrlImageDisplay;
         }
        }

        /// <summary>
        /// Reads each key once from ConfigurationManager.AppSettings; a missing key gives null,
        /// which lands in the string field unchanged. Only three values are converted: the bike
        /// company list and the two boolean flags.
        /// </summary>
        private static void GetLocalAppConfiguration()
        {
            var settings = ConfigurationManager.AppSettings;

            _crmSqlConnection = settings["SqlConnection"];
            _crmAccountingConnection = settings["accountingConnection"];
            _crmSurveyorPointConnection = settings["SurveyorPointConnection"];
            _pushWSUrl = settings["pushWSUrl"];
            _getNoticeNoWSUrl = settings["getNoticeNoWSUrl"];
            _signinURL = settings["signinURL"];
            _resetPasswordURL = settings["resetPasswordURL"];
            _saveUserURL = settings["saveUserURL"];
            _syncmaster = settings["syncmaster"];
            _carModelList = settings["carModelList"];
            _host = settings["Host"];
            _hostPicture = settings["HostPicture"];
            _hostPictureWinAppDownload = settings["HostPictureWinAppDownload"];
            _hostTELNEFENPicture = settings["HostTELNEFENPicture"];
            _accountImagesPath = settings["AccountImages"];
            _securityKey = settings["securityKey"];

            _mailHost = settings["MailHost"];
            _mailUser = settings["MailUser"];
            _mailPass = settings["MailPass"];
            _mailPort = settings["MailPort"];
            _mailSSL = settings["MailSSL"];

            _imageAccount = settings["apiImgAccount"];
            _budApi = settings["bud_api"];
            _budAccessKey = settings["bud_access_key"];
            _imageInspection = settings["apiImgInspection"];
            _imageClaim = settings["apiImgClaim"];

            _ilertuUsername = settings["IlertuUsername"];
            _ilertuPassword = settings["IlertuPassword"];
            _ilertuUrl = settings["IlertuUrl"];

            _path_image = settings["path_logo"];
            _imagePath = settings["imagePath"];
            _tempImage = settings["tempImage"];

            _notifyTime = settings["notifyTime"];
            _telCallCenter = settings["tel_call_center"];
            _apiGoogleKey = settings["apiGoogleKey"];

            _mqttBrokerAddress = settings["mqttBrokerAddress"];
            _mqttPort = settings["mqttPort"];
            _mqttUsername = settings["mqttUsername"];
            _mqttPassword = settings["mqttPassword"];
            _mqttTopic = settings["mqttTopic"];
            _subScribeTopicAutoAssign = settings["subScribeTopicAutoAssign"];

            _secretKey = settings["secretKey"];
            _appKey = settings["appKey"];
            _apiDuplicateTask = settings["apiDuplicateTask"];
            _apiImgInspectionUrl = settings["apiImgInspectionUrl"];

            // Only a non-empty value replaces the array; on a reload with the key removed or
            // blank, the previous array is kept.
            string bikeCompanyIds = settings["bike_company_id"];
            if (!string.IsNullOrEmpty(bikeCompanyIds))
            {
                _bikeCompanyId = bikeCompanyIds.Split(',');
            }

            _androidVerion = settings["android_version"];
            _iOSVersion = settings["iOS_version"];
            _userForUpdateTask = settings["user_code_updatetask"];
            _userRoleBribefen = settings["user_role_for_bribefen"];
            _urlKeyinFullReport = settings["url_keyin_full_report"];
            _gmapURL = settings["gmap_url"];
            _imageFileSize = settings["image_file_size"];

            // Same guard for this flag: a missing or empty value leaves _isPushProduction as it
            // was, which is false on first load. Convert.ToBoolean accepts True or False in any
            // case and with surrounding spaces, and throws FormatException for other text such as
            // 1 or yes.
            string isPushProduction = settings["is_push_production"];
            if (!string.IsNullOrEmpty(isPushProduction))
            {
                _isPushProduction = Convert.ToBoolean(isPushProduction);
            }

            _urlClaimdiSurveyor = settings["urlClaimdiSurveyor"];
            // These keys start with an underscore and are read exactly as written.
            _csmile_webservice = settings["_csmile_webservice"];
            _csmile_solrevex_database = settings["_csmile_solrevex_database"];
            _csmile_a2g_database = settings["_csmile_a2g_database"];
            _csmile_table = settings["_csmile_table"];
            _default_url = settings["defaultUrl"];

            _fireBaseFcmPush = settings["_fireBaseFCMPush"];
            _fireBaseServer = settings["_fireBaseServer"];
            _isIOSFireBase = settings["_isIOSFireBase"];
            _isADFireBase = settings["_isADFireBase"];

            _hostApi = settings["hostAPI"];
            _generateTaskKey = settings["generateTaskKey"];
            _claimDiID = settings["claimDiID"];
            _isEncodeEmail = settings["isEncodeEmail"];

            _mqttServerDomain = settings["mqtt_server_doman"];
            _mqttServerUsername = settings["mqtt_server_username"];
            _mqttServerPassword = settings["mqtt_server_password"];
            _mqttServerPort = settings["mqtt_server_port"];

            _mailUserSolrevex = settings["MailUserSolrevex"];
            _verifyInvoiceList = settings["verifyInvoiceList"];

            _telnefenApi = settings["telnefenAPI"];
            _telnefenAppKey = settings["telnefenAppKey"];
            _telnefenSecretKey = settings["telnefenSecretKey"];

            // Reset to false first, so a reload without MasterCache switches it off. Unlike the
            // guards above, this tests only for null, so any present value is handed to
            // Convert.ToBoolean.
            _masterCache = false;
            if (settings["MasterCache"] != null) _masterCache = Convert.ToBoolean(settings["MasterCache"]);
            // Creating a new dictionary here means every Initialize call also discards all stored
            // master data.
            _masterData = new Dictionary<string, object>();

            _popupRecommendIsDisplay = settings["popup_recommend_is_display"];
            _popupRecommendUrlImageDisplay = settings["popup_recommend_url_image_display"];
        }

        #region SessionPage

        /// <summary>
        /// Numbers are set explicitly, so reordering members doesn't change them. Both enums reuse
        /// the same numbers for different members: 30 is Account in enumAccountingPage but
        /// ReportInsure in enumPage, so a stored number only has meaning together with its enum.
        /// </summary>
        public static class ContantsPage
        {
            // Accounting Page
            public enum enumAccountingPage
            {
                Home = 1,
                Admin = 2,
                Invoice = 3,
                Payment = 4,
                Billing = 5,
                Reports = 6,
                Task = 7,

                Account = 30,
                Company = 31,
                Role = 32,
                Customer = 33,
                Pricing = 34,
                Department = 35,
                Permission = 36,
                /// <summary>
                /// Journal is 38, so enumAccountingPage has no member at 37, just as it has none
                /// from 8 to 29 above.
                /// </summary>
                Journal = 38,
                Adjustment = 39
            }
            public enum enumPage
            {
                Home = 1,
                Admin = 2,
                Insurer = 3,
                Account = 4,
                Role = 5,
                Permission = 6,
                Company = 7,
                CauseOfLoss = 8,
                TaskPriority = 9,
                TaskType = 10,
                Dashboard = 11,
                Department = 12,
                Task = 13,
                Import = 14,

                Payment = 20,
                PaymentHistory = 21,
                PricingRate = 24,
                /// <summary>
                /// Report is 22 even though it is listed after PricingRate = 24; values come from
                /// the numbers, not from position.
                /// </summary>
                Report = 22,
                MapTracking = 23,
                PaymentOutsource = 25,
                PaymentOutsourceHistory = 26,
                Billing = 27,
                BillingHistory = 28,
                Surveyor = 29,
                ReportInsure = 30,
                TaskConsumer = 31,
                ConfigFeature = 32,
                EmailConfig = 33,
                TemplateESlip = 34,
                ILertU = 35,
                Announcement = 36,
                TaskAssignment = 37
            }
        }
        #endregion

    }
}
