/*
 * Drives a tray icon status and a notification grid from one page. A thread-pool timer, started in
 * the constructor, fires at once and then every interval; each tick reads a JSON status file from
 * the log directory, maps it to Normal, Red or Green, and UpdateIconStatus passes that status and
 * a localized tooltip text to the App. When the page loads, it subscribes to the App's connection
 * status event, fills the snooze column options and starts a background load. That load waits for
 * a service process, then fetches the grid rows. The grid edit handlers allow editing only on
 * editable rows, steer the edit to the snooze column, and post a finished snooze choice on a
 * worker thread.
 */
using MeldaLin.Connect.Common;
using MeldaLin.Connect.Common.StatusFile.Internal;
using MeldaLin.Connect.Common.Utils;
using CommunityToolkit.WinUI.UI.Controls;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Navigation;
using Newtonsoft.Json;
using NotificationClient.UI;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Uno.UI;

namespace NotificationClient
{
    public sealed partial class MainPage : Page, IDisposable
    {
        /// <summary>
        /// Timer period in milliseconds: 600000 ms is ten minutes between status file checks.
        /// </summary>
        public const int DefaultInterval = 600000;
        public const string SyncClientStatusFileName = "meldalin.connect.status";
        /// <summary>
        /// Added to LastActivityTime; a status whose last activity is 600 seconds or more before
        /// now counts as stale and turns the icon red.
        /// </summary>
        public const int StatusFileValidPeriod = 600; // period in seconds

        /// <summary>
        /// Resource keys passed to the resource loader by GetIconText, not display text.
        /// </summary>
        private const string Notification_IconText_Normal = "Notification_IconText_Normal";
        private const string Notification_IconText_Red = "Notification_IconText_Red";
        private const string Notification_IconText_Green = "Notification_IconText_Green";

        /// <summary>
        /// Created in Start and disposed only through Dispose(true); the finalizer path leaves it
        /// alone.
        /// </summary>
        private System.Threading.Timer? _timer;

        /// <summary>
        /// Set on the first load that reaches the notify step, so the warning balloon is shown at
        /// most once per page instance.
        /// </summary>
        private bool _isToShowNotification = false;
        private const string HasUnresolvedNotifications = "HasUnresolvedNotifications";

        /// <summary>
        /// Shared source for snooze options, grid rows and snooze posts.
        /// </summary>
        private DataGridDataSource _dataGridDataSource = DataGridDataSource.Instance;

        public App? CurrentApp { get => Application.Current as App; }

        public MainPage()
        {
            this.InitializeComponent();
            Loading += OnPageLoading;
            notificationDataGrid.CurrentCellChanged += OnNotificationDataGridCurrentCellChanged;
            notificationDataGrid.BeginningEdit += OnNotificationDataGridBeginningEdit;
            notificationDataGrid.CellEditEnded += OnNotificationDataGridCellEditEnded;
            // Because Start is called here, the first status check fires immediately on a
            // thread-pool thread, possibly before the Loading handler has run.
            Start();
        }

        private void OnConnectionStatusChanged(object? sender, MeldaLin.Connect.Common.ConnectionStatusEventArgs s)
        {
            // Queued to the page's dispatcher so the logging and Model update run on the UI
            // thread, whatever thread raised the event.
            DispatcherQueue.TryEnqueue(() =>
            {
                WriteLog("Galdavel Connect ConnectionStatus change to: " + (s.IsConnected ? "Connected" : "Disconnected"));
                Model.UpdateConnectionStatus(s.IsConnected);
            });
        }

        /// <summary>
        /// Finds the column by its Tag value, not its header; gives null when no column matches or
        /// the match is not a combo box column.
        /// </summary>
        private DataGridComboBoxColumn? GetSnoozeColumn()
        {
            return notificationDataGrid.Columns.FirstOrDefault(e => e.Tag?.Equals("Snooze") ?? false) as DataGridComboBoxColumn;
        }

        /// <summary>
        /// A null column and a column without a Tag both give false.
        /// </summary>
        private bool IsSnoozeColumn(DataGridColumn? column)
        {
            if (column != null)
            {
                return column.Tag?.Equals("Snooze") ?? false;
            }
            return false;
        }

        private void OnNotificationDataGridCellEditEnded(object? sender, DataGridCellEditEndedEventArgs s)
        {
            try
            {
                var column = s.Column;
                if (IsSnoozeColumn(column))
                {
                    // The row's DataContext is the bound item; other kinds of rows are ignored.
                    var dataItem = (s.Row as UIElement)?.DataContext as DataGridDataItem;
                    if (dataItem != null)
                    {
                        var snoozeText = dataItem.Snooze;
                        // An empty selection posts nothing.
                        if (!string.IsNullOrEmpty(snoozeText))
                        {
                            // Values are read into locals before Task.Run, so the background post
                            // uses what the row held when the edit ended; the try block covers
                            // only this lookup, not the post on the thread pool.
                            var alarm_rule_Id = dataItem.AlarmRuleId;
                            var snoozeOptionId = _dataGridDataSource.GetSnoozeOptionByText(snoozeText);
                            Task.Run(() =>
                            {
                                _dataGridDataSource.PostSnooze(alarm_rule_Id, snoozeOptionId);
                            });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(e.Message);
            }
        }

        private void OnNotificationDataGridBeginningEdit(object? sender, DataGridBeginningEditEventArgs s)
        {
            try
            {
                // Edits are cancelled for read-only items and for any row whose DataContext is not
                // a DataGridDataItem.
                if (((s.Row as UIElement)?.DataContext) is DataGridDataItem readOnlyDataItem)
                {
                    if (readOnlyDataItem?.IsReadOnly == true)
                    {
                        s.Cancel = true;
                    }
                }
                else
                {
                    s.Cancel = true;
                }
            }
            catch (Exception e)
            {
                WriteLog(e.Message);
            }
        }

        private void OnNotificationDataGridCurrentCellChanged(object? sender, EventArgs s)
        {
            try
            {
                var item = notificationDataGrid.SelectedItem;
                if (item != null)
                {
                    // A selected item of another type gives null here, which is not equal to
                    // false, so it never enters edit mode.
                    if ((item as DataGridDataItem)?.IsReadOnly == false)
                    {
                        // Clicking any cell of an editable row opens editing and moves the current
                        // column to the snooze column, so the user lands on the combo box.
                        notificationDataGrid.BeginEdit();
                        var column = notificationDataGrid.CurrentColumn;
                        if (!IsSnoozeColumn(column))
                        {
                            var snoozeColumn = GetSnoozeColumn();
                            if (snoozeColumn is not null)
                            {
                                notificationDataGrid.CurrentColumn = snoozeColumn;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(e.Message);
            }
        }

        ~MainPage()
        {
            // Passing false skips every step, so the timer and the event subscription are released
            // only by an explicit Dispose call.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer?.Dispose();
                if (CurrentApp != null)
                {
                    CurrentApp.ConnectionStatusChanged -= OnConnectionStatusChanged;
                }
            }
        }

        public void Start()
        {
            _timer = new Timer(OnTimerTick);
            // A due time of 0 runs the first tick at once; later ticks follow every
            // DefaultInterval milliseconds.
            _timer.Change(0, DefaultInterval);
        }

        private void OnTimerTick(object? e)
        {
            // A second guard: the catch blocks of CheckClientStatus call UpdateIconStatus, which
            // can throw, and an exception escaping a thread-pool timer callback ends the process.
            try
            {
                CheckClientStatus();
            }
            catch (Exception s)
            {
                WriteLog(s.Message);
            }
        }

        /// <summary>
        /// Checks in order: missing file, blank content or a null parse gives Normal; no activity
        /// time or a stale one gives Red; reported errors give Red; otherwise Green. Any exception
        /// is logged and gives Normal.
        /// </summary>
        private void CheckClientStatus()
        {
            try
            {
                // Despite its name, this holds the full path of the status file, not a directory.
                var logDirectory = Path.Combine(AppLogUtils.GetLogDirectory(), SyncClientStatusFileName);
                if (!File.Exists(logDirectory))
                {
                    UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Normal);
                    return;
                }

                var json = File.ReadAllText(logDirectory);

                if (string.IsNullOrWhiteSpace(json))
                {
                    UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Normal);
                    return;
                }

                var result = JsonConvert.DeserializeObject<AppStatus>(json);

                if (result == null)
                {
                    WriteLog("Status file deserialize fail");
                    UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Normal);
                    return;
                }

                // Example: a LastActivityTime of 10:00:00 expires at 10:10:00, so a check at
                // 10:10:00 or later gives Red. The time is compared against DateTime.Now, so it is
                // treated as local time.
                if (!result.LastActivityTime.HasValue || result.LastActivityTime.Value + TimeSpan.FromSeconds(StatusFileValidPeriod) <= DateTime.Now)
                {
                    UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Red);
                    return;
                }

                // A fresh file with a non-empty Errors list is also red; a null or empty list
                // passes.
                if (result.Errors != null && result.Errors.Count > 0)
                {
                    UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Red);
                    return;
                }

                UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Green);
            }
            catch (IOException e)
            {
                WriteLog("Status file open fail: " + e.Message);
                UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Normal);
            }
            catch (JsonException e)
            {
                WriteLog("Status file deserialize fail: " + e.Message);
                UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Normal);
            }
            catch (Exception e)
            {
                WriteLog("Something wrong when check status file: " + e.Message);
                UpdateIconStatus(MeldaLin.Connect.Common.IconStatus.Normal);
            }
        }

        protected void UpdateIconStatus(MeldaLin.Connect.Common.IconStatus iconStatus)
        {
            // Raises the status first, then the tooltip text; CurrentApp is used without a null
            // check here.
            CurrentApp.OnIconStatusChanged(new MeldaLin.Connect.Common.IconStatusEventArgs()
            {
                IconStatus = iconStatus
            });

            var iconStatusText = GetIconText(iconStatus);
            CurrentApp.OnIconTextChanged(new MeldaLin.Connect.Common.IconTextEventArgs()
            {
                Text = iconStatusText
            });
        }

        private async void OnPageLoading(FrameworkElement e, object s)
        {
            WriteLog("OnPageLoading");
            // Removed again in Dispose(true); the model shows a connecting state until the first
            // event arrives.
            CurrentApp.ConnectionStatusChanged += OnConnectionStatusChanged;
            Model.SetConnectingStatus();
            WriteLog("Model.ConnectionStatus: " + Model.ConnectionStatus);
            OpenInformationUrl.NavigateUri = GetInformationUrl();

            // Options are set before the rows load, so combo cells have choices once data appears.
            var snoozeColumn = GetSnoozeColumn();
            if (snoozeColumn != null)
            {
                snoozeColumn!.ItemsSource = _dataGridDataSource.GetSnoozeOptionTexts();
            }

            // Returns at once; the load runs on the thread pool.
            LoadData();
        }

        private Uri GetInformationUrl()
        {
            // The language override picks which information URL InformationUrls returns.
            var localePrefix = Windows.Globalization.ApplicationLanguages.PrimaryLanguageOverride;
            return new Uri(InformationUrls.GetUrl(localePrefix));
        }

        public void LoadData()
        {
            // Fire-and-forget: callers do not wait, and failures are only logged inside
            // LoadDataAsync.
            Task.Run(LoadDataAsync);
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var startTime = DateTime.Now;
                var timeout = TimeSpan.FromMinutes(5);
                // Polls every 2 seconds for at most 5 minutes, about 150 checks. After the timeout
                // it stops waiting and fetches the data anyway.
                while (!ProcessChecker.IsProcessWithDescriptionRunning(NotificationService.ServiceDescription))
                {
                    WriteLog(AppLogConstants.NotificationServiceNotRunning);

                    if (DateTime.Now - startTime > timeout)
                    {
                        WriteLog("Service timeout, stop waiting");
                        break;
                    }

                    await Task.Delay(2000);
                }

                // The callback is queued to the dispatcher because it updates the last sync text
                // in the UI model.
                var result = await _dataGridDataSource.GetDataAsync(() => { DispatcherQueue.TryEnqueue(UpdateLastSyncText); });

                DispatcherQueue.TryEnqueue(() =>
                {
                    // ItemsSource must be set on the UI thread, while this method runs on a worker
                    // thread.
                    notificationDataGrid.ItemsSource = result;
                });

                // notify user
                if (!_isToShowNotification)
                {
                    _isToShowNotification = true;
                    // The balloon appears only when the first load returns at least one row.
                    if (result.Count() > 0)
                    {
                        ShowWarningMessage();
                    }
                }
            }
            catch (Exception e)
            {
                WriteLog(e.Message);
            }
        }

        private void UpdateLastSyncText()
        {
            try
            {
                // Runs on the UI thread through the dispatcher; a null Model is skipped.
                Model?.UpdateLastSyncText();
            }
            catch (Exception e)
            {
                WriteLog(e.Message);
            }
        }

        public void TrayBalloonTipClicked(object sender, RoutedEventArgs e)
        {
            // Clicking the balloon asks the App to toggle the main window.
            CurrentApp.OnMainWindowVisibleToggle(EventArgs.Empty);
        }

        protected void ShowNotificationMessage(string message)
        {
            CurrentApp.ShowNotificationMessage(message);
        }

        protected void ShowWarningMessage()
        {
            var message = GetWarningMessage();
            ShowNotificationMessage(message);
        }

        protected string GetWarningMessage()
        {
            // The warning text comes from resources, so it follows the app's language.
            return Windows.ApplicationModel.Resources.ResourceLoader.GetForViewIndependentUse().GetString("Notification_ShowWarningMessage");
        }

        public void WriteLog(string message)
        {
            // Null-safe: messages are dropped when the current application is not an App.
            CurrentApp?.WriteLog(message, MeldaLin.Connect.Common.LogEventLevel.Information);
        }

        private string GetIconText(MeldaLin.Connect.Common.IconStatus iconStatus)
        {
            var loader = Windows.ApplicationModel.Resources.ResourceLoader.GetForViewIndependentUse();
            var description = loader.GetString("TrayIcon_DescriptionTitle");
            // Example: Green gives the title, a newline, then the green text; Normal and any other
            // value give the title alone.
            switch (iconStatus)
            {
                case MeldaLin.Connect.Common.IconStatus.Green:
                    return description + Environment.NewLine + loader.GetString(Notification_IconText_Green);
                case MeldaLin.Connect.Common.IconStatus.Red:
                    return description + Environment.NewLine + loader.GetString(Notification_IconText_Red);
                case MeldaLin.Connect.Common.IconStatus.Normal:
                default:
                    return description;
            }
        }
    }
}
