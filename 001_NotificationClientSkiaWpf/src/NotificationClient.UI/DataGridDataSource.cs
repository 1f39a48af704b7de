/*
 * Loads instrument.json from the shared application data folder on first need and keeps its
 * connect id and primary connection string, plus the notification server URI from ApiUris, in
 * fields shared by the warning fetch and the snooze post. GetDataAsync calls _GetData, which GETs
 * the warnings list, then maps each Warning to a DataGridDataItem with a localized snooze label
 * built once in the constructor. PostSnooze reuses the same cached fields to POST a snooze choice.
 * Each step logs through the running App at debug level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.ApplicationModel.Resources;
using Microsoft.UI.Xaml;
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.Utils;
using NotificationClient.ApiModels;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;

namespace NotificationClient.UI
{
    /// <summary>
    /// Data source class for DataGrid.
    /// </summary>
    [Microsoft.UI.Xaml.Data.Bindable]
    public sealed class DataGridDataSource
    {
        /// <summary>
        /// Eagerly created singleton, so the constructor, and with it the resource lookup for the
        /// snooze labels, runs once per process when the type is first used.
        /// </summary>
        private static readonly DataGridDataSource _instance = new DataGridDataSource();
        public static DataGridDataSource Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// The {0} placeholder takes the connect id; the result is appended to the server base URI.
        /// </summary>
        public const string WarningApi = "/instruments/{0}/warnings";
        public const string SnoozeApi = "/instruments/{0}/snoozes";

        private const string COMPANY_NAME = "Oblerel Dorvinia";
        private const string PROD_NAME = "Connect";
        private const string CONFIG_FOLDER = "config";
        private const string CONFIG_FILE = "appsettings.sync.json";
        private const string INSTRUMENT_FILE = "instrument.json";

        public static string ApplicationData
        {
            get
            {
                // Resolves to the machine-wide common application data folder plus these two
                // subfolders; instrument.json is read from its config subfolder.
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Oblerel Dorvinia", "Connect");
                return dir;
            }
        }

        private IEnumerable<SnoozeOptionDataItem> _options;
        /// <summary>
        /// Set on first successful read and then kept; while it stays null, every _GetData or
        /// PostSnooze call tries the file again.
        /// </summary>
        private InstrumentInfo _instrumentInfo = null;
        /// <summary>
        /// These three are filled once each, from the first non-empty value, and are never
        /// refreshed while the process runs.
        /// </summary>
        private string _bckId;
        private string _connectString;
        private string _uri;

        private List<DataGridDataItem> _latestData;
        public List<DataGridDataItem> LatestData { get { return _latestData; } }

        /// <summary>
        /// Snooze options are built once here, so their labels keep the language the resources gave
        /// at first use.
        /// </summary>
        private DataGridDataSource()
        {
            _options = GetSnoozeOptions();
        }

        /// <summary>
        /// Nothing in this method is awaited, so the fetch runs synchronously on the caller's
        /// thread before the returned task completes.
        /// </summary>
        public async Task<IEnumerable<DataGridDataItem>> GetDataAsync(Action onSuccess = null)
        {
            WriteLog("GetDataAsync开始执行");
            
            // 直接返回List<DataGridDataItem>类型的数据
            var dataItems = new List<DataGridDataItem>();
            
            // Only an exception counts as failure; a null result, such as when instrument.json is
            // missing, still leaves this true and runs onSuccess with an empty list.
            bool dataRefreshSuccessful = false;
            try
            {
                WriteLog("开始获取数据");
                var data = _GetData();
                if (data != null)
                {
                    WriteLog($"获取到{data.Count}条Notice_Warnings数据");
                    foreach (var item in data)
                    {
                        WriteLog($"添加数据: AlarmRuleId={item.AlarmRuleId}, Message={item.Message}");
                        // A SnoozeOption outside 7, 14 and 30 (for example 0) finds no match and
                        // leaves Snooze null.
                        dataItems.Add(new DataGridDataItem()
                        {
                            Notification = item.Message,
                            SnoozeOption = item.SnoozeOption,
                            RemainingTime = item.SnoozeRemainingTime,
                            AlarmRuleId = item.AlarmRuleId,
                            SnoozeStatus = item.SnoozeStatus,
                            IsReadOnly = item.SnoozeStatus != SnoozeStatus.Enabled,
                            Snooze = _options.FirstOrDefault(i => i.SnoozeOption == item.SnoozeOption)?.DisplayText,
                            Warning = item
                        });
                    }
                    WriteLog($"数据添加完成，DataGrid共有{dataItems.Count}条数据");
                }
                else
                {
                    WriteLog("_GetData返回null数据");
                }
                dataRefreshSuccessful = true;
            }
            catch (Exception ex)
            {
                WriteLog("获取数据时发生异常: " + ex.Message);
                WriteLog("异常堆栈: " + ex.StackTrace);
            }
            
            // 更新最新数据
            _latestData = dataItems;

            // _latestData has just been replaced even on failure, so after a failed call
            // LatestData is an empty list, not the rows from an earlier call. Exceptions from
            // onSuccess are logged and swallowed, and the items are still returned.
            if (dataRefreshSuccessful && onSuccess != null)
            {
                try
                {
                    onSuccess();
                }
                catch (Exception ex)
                {
                    WriteLog("执行onSuccess回调时发生异常: " + ex.Message);
                }
            }

            // 直接返回数据
            return dataItems;
        }

        /// <summary>
        /// Returns null only when instrument info can't be loaded; API errors are rethrown.
        /// </summary>
        private WarningsResponse _GetData()
        {
            WriteLog("开始获取警告数据");
            
            if (_instrumentInfo == null)
            {
                WriteLog("_instrumentInfo为null，开始获取");
                try
                {
                    _instrumentInfo = this._getInstrumentInfo();
                    if (_instrumentInfo != null)
                    {
                        WriteLog("成功获取BCId");
                    }
                    else
                    {
                        WriteLog("BCId为null");
                    }
                }
                catch (Exception ex)
                {
                    WriteLog("获取BCId时发生异常: " + ex.Message);
                }
            }

            if (_instrumentInfo != null)
            {
                if (string.IsNullOrEmpty(_bckId))
                {
                    // An exception here is outside the try blocks in this method and reaches
                    // GetDataAsync's catch.
                    _bckId = _instrumentInfo.OblerelConnect.OblerelConnectId;
                    WriteLog("从instrument.json读取OblerelConnectId: " + _bckId);
                }
                if (string.IsNullOrEmpty(_uri))
                {
                    _uri = ApiUris.GetNotificationServerUri();
                    WriteLog("从ApiUris获取Uri: " + _uri);
                }

                // With base URI B and connect id abc, the URL becomes B/instruments/abc/warnings.
                var url = _uri + string.Format(WarningApi, _bckId);
                WriteLog("构建API URL: " + url);
                
                if (string.IsNullOrEmpty(_connectString))
                {
                    _connectString = _instrumentInfo.OblerelConnect.PrimaryConnString;
                    WriteLog($"从instrument.json读取PrimaryConnString，长度: {_connectString?.Length ?? 0}");
                }
                
                WriteLog("开始调用API获取警告数据");
                try
                {
                    var response = RestfulApiHelper.Get<WarningsResponse>(url, _connectString);
                    if (response != null)
                    {
                        WriteLog($"API调用成功，从GET返回{response.Count}条记录");
                    }
                    else
                    {
                        WriteLog("API调用成功但返回null响应");
                    }
                    
                    return response;
                }
                catch (Exception ex)
                {
                    WriteLog("API调用失败: " + ex.Message);
                    WriteLog("API调用异常类型: " + ex.GetType().Name);
                    if (ex.InnerException != null)
                    {
                        WriteLog("内部异常: " + ex.InnerException.Message);
                    }
                    // Rethrown so that GetDataAsync treats the refresh as failed and skips
                    // onSuccess.
                    throw;
                }
            }
            else
            {
                WriteLog("无法获取BCId，instrument.json文件读取失败");
                return null;
            }
        }

        /// <summary>
        /// Returns null for a missing file, empty content or JSON that fails to parse. Exceptions
        /// from reading the file itself are not caught here.
        /// </summary>
        private InstrumentInfo _getInstrumentInfo()
        {
            WriteLog("开始获取BCId");
            
            string dir = Path.Combine(ApplicationData, CONFIG_FOLDER);
            WriteLog("CONFIG_FOLDER路径: " + dir);
            
            string filePath = Path.Combine(dir, INSTRUMENT_FILE);
            WriteLog("INSTRUMENT_FILE路径: " + filePath);

            if (!File.Exists(filePath))
            {
                WriteLog("文件不存在: " + filePath);
                WriteLog("应用程序数据目录: " + ApplicationData);
                return null;
            }
            
            WriteLog("文件存在，开始读取");
            var text = File.ReadAllText(filePath);

            if (!String.IsNullOrEmpty(text))
            {
                WriteLog($"文件读取完成，内容长度: {text.Length}，开始反序列化");
                try
                {
                    // A file without an OblerelConnect key still gives a non-null OblerelConnect,
                    // because InstrumentInfo creates one by default, but its strings stay null.
                    var instrumentInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<InstrumentInfo>(text);
                    WriteLog("反序列化成功");
                    return instrumentInfo;
                }
                catch (Exception ex)
                {
                    WriteLog("反序列化失败: " + ex.Message);
                    return null;
                }
            }
            else
            {
                WriteLog("文件内容为空");
                return null;
            }
        }

        /// <summary>
        /// The option values 7, 14 and 30 pair with resource strings; each call reads the resources
        /// again, and the instance keeps the copy made in its constructor.
        /// </summary>
        public IEnumerable<SnoozeOptionDataItem> GetSnoozeOptions()
        {
            var appLang = Windows.ApplicationModel.Resources.ResourceLoader.GetForViewIndependentUse();
            var sevenDays = appLang.GetString("snooze_7days");
            var fourteenDays = appLang.GetString("snooze_14days");
            var thirdyDays = appLang.GetString("snooze_30days");

            var snoozeOptions = new List<SnoozeOptionDataItem>()
            {
                new SnoozeOptionDataItem { SnoozeOption = 7, DisplayText = sevenDays },
                new SnoozeOptionDataItem { SnoozeOption = 14, DisplayText = fourteenDays  },
                new SnoozeOptionDataItem { SnoozeOption = 30, DisplayText = thirdyDays  }
            };
            return snoozeOptions;
        }

        public IEnumerable<int> GetSnoozeOptionValues()
        {
            var options = _options;
            var result = options.Select(i => i.SnoozeOption);
            return result;
        }

        public IEnumerable<string> GetSnoozeOptionTexts()
        {
            var options = _options;
            var result = options.Select(i => i.DisplayText);
            return result;
        }

        /// <summary>
        /// text must be one of the labels from GetSnoozeOptionTexts; otherwise FirstOrDefault gives
        /// null and reading SnoozeOption throws.
        /// </summary>
        public int GetSnoozeOptionByText(string text)
        {
            var options = _options;
            var result = options.FirstOrDefault(i => i.DisplayText == text);
            return result.SnoozeOption;
        }

        /// <summary>
        /// Uses the same lazy loading as _GetData but without try/catch, so file read and POST
        /// exceptions reach the caller. If the instrument info can't be loaded, the method does
        /// nothing.
        /// </summary>
        public void PostSnooze(int alarmRuleId, int snoozeOption)
        {
            if (_instrumentInfo == null)
            {
                _instrumentInfo = this._getInstrumentInfo();
            }

            if (_instrumentInfo != null)
            {
                if (string.IsNullOrEmpty(_bckId))
                {
                    _bckId = _instrumentInfo.OblerelConnect.OblerelConnectId;
                }
                if (string.IsNullOrEmpty(_uri))
                {
                    _uri = ApiUris.GetNotificationServerUri();
                }

                var url = _uri + string.Format(SnoozeApi, _bckId);

                // Alarm rule 5 with option 14 is sent as {"AlarmRuleId":5,"Option":14}.
                var payload = new JObject
                {
                    {"AlarmRuleId", alarmRuleId},
                    {"Option", snoozeOption }
                };
                if (string.IsNullOrEmpty(_connectString))
                {
                    _connectString = _instrumentInfo.OblerelConnect.PrimaryConnString;
                }
                var response = RestfulApiHelper.Post(url, _connectString, payload);
                // A non-OK status is only logged, so the caller gets no sign that the snooze
                // failed.
                if (response.StatusCode != HttpStatusCode.OK)
                    WriteLog($"POST Snooze got a response of unexpected status code: {response.StatusCode}");
            }

        }

        /// <summary>
        /// Does nothing when the current Application is not this app's App type.
        /// </summary>
        public void WriteLog(string message)
        {
            (Microsoft.UI.Xaml.Application.Current as App)?.WriteLog(message, LogEventLevel.Debug);
        }
    }
}
