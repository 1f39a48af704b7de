/*
 * Runs periodic internet connectivity checks on a thread-pool timer and, when a check fails, shows
 * a no-connection window that lets the user change proxy settings. Each timer tick tests TargetUrl
 * through the connectivity tester. If the test fails and the configuration manager's 24-hour gate
 * allows it, the tick hands off to HandleProxyFailureAsync. That method shows the window, then
 * either records that the user declined or retests and raises NotificationRequested with a
 * message. A lock-guarded in-progress flag keeps ticks from overlapping. The factory wires the
 * service to concrete or caller-supplied dependencies, but starting the timer is left to the
 * caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ProxyFramework.Helpers;
using ProxyFramework.Models;
using MeldaLin.Connect.Common;

namespace NotificationClient.Services
{
    /// <summary>
    /// הטמעת IProxyCheckerService - שירות בדיקת פרוקסי מרכזי
    /// 
    /// שירות מרכזי שמתאם את כל תהליך בדיקת הפרוקסי:
    /// 1. בדיקת קישוריות מחזורית (ברירת מחדל: כל 30 דקות)
    /// 2. הפעלת דיאלוגים רק בכשל אמיתי  
    /// 3. ניהול מרכזי של תהליך fallback
    /// </summary>
    public class ProxyCheckerService : IProxyCheckerService, IDisposable
    {
        private readonly IConnectivityTester _connectivityTester;
        private readonly IProxyConfigurationManager _configurationManager;
        /// <summary>
        /// Never null after construction, because the constructor substitutes a no-op delegate.
        /// </summary>
        private readonly Action<string, LogEventLevel> _logger;
        /// <summary>
        /// A non-null timer is what IsRunning reports as running.
        /// </summary>
        private System.Threading.Timer? _checkTimer;
        /// <summary>
        /// Read and written only under _lockObject, so the timer tick and IsCheckInProgress see the
        /// same value.
        /// </summary>
        private bool _isCheckInProgress = false;
        private readonly object _lockObject = new object();

        /// <summary>
        /// אירוע שמתעורר כשנדרשת הודעה ticker
        /// </summary>
        public event EventHandler<string>? NotificationRequested;

        /// <summary>
        /// כתובת הבדיקה (ניתנת לשינוי)
        /// </summary>
        public string TargetUrl { get; set; }

        /// <summary>
        /// timeout בשניות לבדיקת קישוריות
        /// </summary>
        public int TimeoutSeconds { get; set; } = 30;

        /// <summary>
        /// Shows the no-connection window: ProxyFramework's, or the WPF one that the tray program hands in
        /// </summary>
        public static Func<NoConnectionWindowResult> ShowNoConnectionWindow { get; set; } = ProxyHelper.ShowNoConnectionWindowDetailed;

        /// <summary>
        /// האם בדיקות מחזוריות פעילות
        /// </summary>
        public bool IsRunning => _checkTimer != null;

        /// <summary>
        /// האם כרגע מבוצעת בדיקת קישוריות
        /// </summary>
        public bool IsCheckInProgress
        {
            get
            {
                // Takes the same lock the tick uses to set and clear the flag, so the value read
                // is the latest one written.
                lock (_lockObject)
                {
                    return _isCheckInProgress;
                }
            }
        }

        /// <summary>
        /// יוצר מופע חדש של ProxyCheckerService
        /// </summary>
        /// <param name="connectivityTester">ממשק בדיקת קישוריות</param>
        /// <param name="configurationManager">ממשק ניהול הגדרות פרוקסי</param>
        /// <param name="logger">מתודת לוגים (אופציונלי)</param>
        public ProxyCheckerService(
            IConnectivityTester connectivityTester, 
            IProxyConfigurationManager configurationManager,
            Action<string, LogEventLevel>? logger = null)
        {
            _connectivityTester = connectivityTester ?? throw new ArgumentNullException(nameof(connectivityTester));
            _configurationManager = configurationManager ?? throw new ArgumentNullException(nameof(configurationManager));
            // The empty lambda lets every later _logger call skip a null check.
            _logger = logger ?? ((msg, level) => { });
        }

        /// <inheritdoc />
        public void StartPeriodicChecking(int initialDelayMinutes = 1, int intervalMinutes = 30)
        {
            // _disposed is declared at the end of the class and set only by Dispose.
            if (_disposed) 
                throw new ObjectDisposedException(nameof(ProxyCheckerService));

            // Stopping first means a second Start call replaces the existing timer instead of
            // running two timers side by side.
            StopPeriodicChecking();

            _logger($"🔄 Starting periodic proxy checking (initial delay: {initialDelayMinutes} min, interval: {intervalMinutes} min)", LogEventLevel.Info);
            
            // Both arguments are minutes. With the defaults of 1 and 30, the first tick fires
            // after 60 seconds and each later tick 1800 seconds after the previous one.
            var initialDelay = TimeSpan.FromMinutes(initialDelayMinutes);
            var interval = TimeSpan.FromMinutes(intervalMinutes);

            _logger($"Initial delay: {initialDelay}, Interval: {interval}", LogEventLevel.Debug);
            
            // The callback runs on a thread-pool thread with null state and keeps firing until
            // StopPeriodicChecking disposes the timer.
            _checkTimer = new System.Threading.Timer(OnTimerTick, null, initialDelay, interval);
            
            _logger($"Periodic checking started - every {intervalMinutes} minutes, first check in {initialDelayMinutes} minutes", LogEventLevel.Info);
            _logger($"Timer will run continuously. IsRunning: {IsRunning}", LogEventLevel.Debug);
        }

        /// <inheritdoc />
        public void StopPeriodicChecking()
        {
            // The null check makes stopping idempotent, so Dispose and Start can call this even
            // when no timer exists.
            if (_checkTimer != null)
            {
                _checkTimer.Dispose();
                _checkTimer = null;
                _logger("Periodic checking stopped", LogEventLevel.Info);
            }
        }

        /// <inheritdoc />
        public async Task<bool> PerformSingleCheckAsync()
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(ProxyCheckerService));

            _logger($"Performing single connectivity check to {TargetUrl}...", LogEventLevel.Info);
            
            // Returns the tester's answer as is. Unlike the timer path, a failure here shows no
            // window and raises no event.
            var isConnected = await _connectivityTester.TestConnectivityAsync(TargetUrl, TimeoutSeconds);
            return isConnected;
        }

        /// <summary>
        /// טיפול בכשל קישוריות:
        /// 1. הצגת דיאלוג כשל חיבור
        /// 2. אם המשתמש סירב - שמירת זמן הסירוב
        /// 3. אם הגדרות הפרוקסי שונו - בדיקת קישוריות מחדש ושליחת הודעה ticker
        /// </summary>
        public async Task<ProxyCheckResult> HandleProxyFailureAsync()
        {
            // Flags not set by the branch taken below keep their defaults in the returned result.
            var result = new ProxyCheckResult();
            
            try
            {
                _logger("🚨 Proxy failure detected - showing connection failure dialog", LogEventLevel.Info);
                
                // הצגת הדיאלוג
                var dialogResult = await Task.Run(() => ShowNoConnectionWindow());
                // Set only after the window delegate has returned, so an exception thrown from the
                // window leaves this false.
                result.DialogShown = true;

                // The stored denial time is what the tick's ShouldShowProxyDialog(24) check
                // compares against, which suppresses the window until that period has passed.
                if (dialogResult.UserChoice == NoConnectionDialogResult.Cancel)
                {
                    _logger("User clicked No - will ask again in 24 hours", LogEventLevel.Info);
                    result.UserCancelled = true;
                    
                    // קביעת זמן דחייה ל-24 שעות
                    await _configurationManager.SetLastProxyDialogDeniedAsync(DateTime.Now);
                    return result;
                }
                else if (dialogResult.ProxyConfigurationChanged)
                {
                    _logger("Proxy configuration changed - checking connectivity...", LogEventLevel.Info);
                    result.ProxyConfigurationChanged = true;
                    
                    // בדיקת קישוריות לאחר שינוי תצורת הפרוקסי
                    var isConnected = await _connectivityTester.TestConnectivityAsync(TargetUrl, TimeoutSeconds);
                    result.ConnectivityRestoredAfterChange = isConnected;
                    
                    if (isConnected)
                    {
                        // המשתמש שינה תצורת פרוקסי וזה עובד - סימון כמידע
                        await _configurationManager.SetInformedClientAsync("NotificationClient.WPF");
                        _logger("✅ Proxy configuration successful - client marked as informed", LogEventLevel.Info);
                        
                        // שליחת הודעה ticker
                        NotificationRequested?.Invoke(this, "החלפת הגדרות פרוקסי מוצלחת!");
                    }
                    else
                    {
                        _logger("⚠️ Proxy configuration changed but still no connectivity", LogEventLevel.Warning);
                        NotificationRequested?.Invoke(this, "הגדרות הפרוקסי שונו אך עדיין אין חיבור לאינטרנט");
                    }
                }
            }
            catch (Exception ex)
            {
                _logger($"Error in HandleProxyFailureAsync: {ex.Message}", LogEventLevel.Error);
                result.ErrorMessage = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// טיפול באירוע timer מחזורי
        /// </summary>
        private async void OnTimerTick(object? state)
        {
            _logger("🔔 Periodic connectivity check triggered", LogEventLevel.Info);
            
            // The lock covers only the check-and-set, since awaiting inside a lock is not allowed.
            // If a test, which can last TimeoutSeconds, plus an open window outlasts the interval,
            // the next tick logs and skips.
            lock (_lockObject)
            {
                if (_isCheckInProgress)
                {
                    _logger("⏭️ Check already in progress, skipping this cycle", LogEventLevel.Debug);
                    return;
                }
                _isCheckInProgress = true;
            }

            try
            {
                _logger($"Starting connectivity test to: {TargetUrl}...", LogEventLevel.Info);
                
                // Uses the current TargetUrl and TimeoutSeconds on each tick, so changes to these
                // properties apply from the next cycle.
                var isConnected = await _connectivityTester.TestConnectivityAsync(TargetUrl, TimeoutSeconds);
                
                if (isConnected)
                {
                    _logger($"✅ Connectivity to {TargetUrl} OK", LogEventLevel.Info);
                }
                else
                {
                    _logger($"❌ NO CONNECTIVITY TO {TargetUrl} DETECTED! Starting fallback process...", LogEventLevel.Warning);
                    
                    // The argument 24 is the suppression period passed to the configuration
                    // manager after the user has declined.
                    if (_configurationManager.ShouldShowProxyDialog(24))
                    {
                        _logger("Calling ProxyHelper.ShowNoConnectionWindow()...", LogEventLevel.Info);
                        var result = await HandleProxyFailureAsync();
                        _logger($"Dialog result: ProxyConfigChanged={result.ProxyConfigurationChanged}, Restored={result.ConnectivityRestoredAfterChange}", LogEventLevel.Info);
                    }
                    else
                    {
                        var timeSinceLastDialog = _configurationManager.LastProxyDialogDenied;
                        // Example: declined at 08:00 and checked at 14:30 gives one day minus
                        // 6h30m, which is 17h30m, logged as "17h 30m". Only the Hours and Minutes
                        // components are printed.
                        var remainingTime = TimeSpan.FromDays(1) - (DateTime.Now - timeSinceLastDialog);
                        _logger($"⏰ Dialog not shown - user declined recently. Will check again in {remainingTime.Hours}h {remainingTime.Minutes}m", LogEventLevel.Debug);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger($"Error in periodic connectivity check: {ex.Message}", LogEventLevel.Error);
                _logger($"Exception details: {ex}", LogEventLevel.Error);
            }
            finally
            {
                // Clearing the flag in finally means a thrown exception cannot leave every later
                // tick skipped.
                lock (_lockObject)
                {
                    _isCheckInProgress = false;
                }
            }
        }

        /// <summary>
        /// Dispose Pattern
        /// </summary>
        public void Dispose()
        {
            // After the first call, Start and PerformSingleCheckAsync throw
            // ObjectDisposedException, and a second Dispose call does nothing.
            if (!_disposed)
            {
                StopPeriodicChecking();
                _disposed = true;
            }
        }

        private bool _disposed = false;
    }

    /// <summary>
    /// Factory Pattern ליצירת מופעי ProxyCheckerService
    /// מאפשר dependency injection וניהול יחידות
    /// </summary>
    public static class ProxyCheckerServiceFactory
    {
        /// <summary>
        /// יוצר מופע חדש של ProxyCheckerService עם כל התלויות
        /// </summary>
        /// <param name="logger">מתודת לוגים</param>
        /// <param name="targetUrl">כתובת יעד לבדיקה</param>
        /// <param name="timeoutSeconds">timeout בשניות</param>
        /// <returns>מופע מוכן לשימוש של ProxyCheckerService</returns>
        public static IProxyCheckerService CreateProxyCheckerService(
            Action<string, LogEventLevel> logger,
            string targetUrl,
            int timeoutSeconds = 30)
        {
            // The null-conditional calls let this method run with a null logger, and that logger
            // is passed on to constructors, where the service replaces null with a no-op.
            logger?.Invoke("🏗️ [FACTORY] Creating ProxyCheckerService instance", LogEventLevel.Debug);
            
            logger?.Invoke("🏗️ [FACTORY] Creating ConnectivityTester...", LogEventLevel.Debug);
            // The tester and the configuration manager are built with the same logger as the
            // service, so all their output goes to one sink.
            var connectivityTester = new ConnectivityTester(logger);
            
            logger?.Invoke("🏗️ [FACTORY] Creating ProxyConfigurationManager...", LogEventLevel.Debug);
            var configurationManager = new ProxyConfigurationManager(logger);
            
            logger?.Invoke("🏗️ [FACTORY] Creating ProxyCheckerService instance", LogEventLevel.Debug);
            
            // The object initializer sets TargetUrl and TimeoutSeconds before the instance is
            // returned. No timer is started, so the caller must still call StartPeriodicChecking.
            var service = new ProxyCheckerService(connectivityTester, configurationManager, logger)
            {
                TargetUrl = targetUrl,
                TimeoutSeconds = timeoutSeconds
            };
            
            logger?.Invoke($"🏗️ [FACTORY] Service created successfully with TargetUrl: {targetUrl}, TimeoutSeconds: {timeoutSeconds}", LogEventLevel.Debug);
            
            return service;
        }

        /// <summary>
        /// יוצר מופע עם תלויות מותאמות אישית
        /// שימושי לבדיקות יחידה או scenarios מיוחדים
        /// </summary>
        /// <param name="connectivityTester">מופע בדיקת קישוריות מותאם</param>
        /// <param name="configurationManager">מופע ניהול הגדרות מותאם</param>
        /// <param name="logger">מתודת לוגים</param>
        /// <param name="targetUrl">כתובת יעד</param>
        /// <param name="timeoutSeconds">timeout</param>
        /// <returns>מופע ProxyCheckerService</returns>
        public static IProxyCheckerService CreateCustomProxyCheckerService(
            IConnectivityTester connectivityTester,
            IProxyConfigurationManager configurationManager,
            Action<string, LogEventLevel>? logger = null,
            string targetUrl = "https://www.oblerel.com/",
            int timeoutSeconds = 30)
        {
            // Takes injected dependencies, such as test doubles, and logs nothing itself. When no
            // target is supplied, the parameter's default address is used.
            return new ProxyCheckerService(connectivityTester, configurationManager, logger)
            {
                TargetUrl = targetUrl,
                TimeoutSeconds = timeoutSeconds
            };
        }
    }
}
