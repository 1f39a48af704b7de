/*
 * Opens the proxy settings dialog and the no-connection dialog modally, and keeps weak references
 * to whichever instance is open so a new request or CloseAllWindows can close it. Each Show method
 * closes a still-loaded earlier instance, builds a new one, and picks owner-centred or
 * screen-centred placement from the parent's state. It then runs ShowDialog and clears its
 * reference. One lock guards both references and is held during ShowDialog. A call from another
 * thread waits until the dialog closes, while a nested call on the same thread enters because C#
 * locks are reentrant. GetActiveWindow supplies a likely parent from the running WPF application.
 */
using System;
using System.Windows;

namespace ProxyFramework.Helpers
{
    internal static class WindowTracker
    {
        /// <summary>
        /// Weak references let a finished dialog be collected even while still referenced here;
        /// Target reads null once cleared or collected.
        /// </summary>
        private static WeakReference _proxySettingsWindowRef = new WeakReference(null);
        private static WeakReference _noConnectionWindowRef = new WeakReference(null);
        private static readonly object _lock = new object();

        public static bool ShowProxySettingsWindow(Window parentWindow = null)
        {
            lock (_lock)
            {
                try
                {
                    // A still-loaded instance here means an earlier ShowDialog has not returned
                    // yet, for example during a same-thread nested call. It is closed before the
                    // replacement is built, and a failed close is only logged.
                    var existing = _proxySettingsWindowRef.Target as UI.ProxySettingsWindow;
                    if (existing != null && existing.IsLoaded)
                    {
                        try { existing.Close(); } catch (Exception ex) { ProxyHelper.Logger?.Warning(ex, "Error closing existing ProxySettingsWindow"); }
                    }

                    var win = new UI.ProxySettingsWindow();
                    _proxySettingsWindowRef.Target = win;

                    // The parent becomes Owner only when it is visible, not minimized, more than
                    // 100 units wide and high, and has numeric Left and Top. Example: a minimized
                    // main window fails this test, so the dialog gets no owner and is centred on
                    // the screen.
                    if (parentWindow != null &&
                        parentWindow.IsVisible &&
                        parentWindow.WindowState != WindowState.Minimized &&
                        parentWindow.ActualWidth > 100 &&
                        parentWindow.ActualHeight > 100 &&
                        !double.IsNaN(parentWindow.Left) &&
                        !double.IsNaN(parentWindow.Top))
                    {
                        ProxyHelper.Logger?.Information(
                            $"ProxySettingsWindow: Setting Owner to visible parent window (Type: {parentWindow.GetType().Name}, IsVisible={parentWindow.IsVisible}, WindowState={parentWindow.WindowState}, Size={parentWindow.ActualWidth}x{parentWindow.ActualHeight}, Pos={parentWindow.Left},{parentWindow.Top})");
                        win.Owner = parentWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    }
                    else
                    {
                        if (parentWindow != null)
                        {
                            ProxyHelper.Logger?.Information(
                                $"ProxySettingsWindow: Parent window exists but unsuitable for centering (Type: {parentWindow.GetType().Name}, IsVisible={parentWindow.IsVisible}, WindowState={parentWindow.WindowState}, Size={parentWindow.ActualWidth}x{parentWindow.ActualHeight}, Pos={parentWindow.Left},{parentWindow.Top}), using CenterScreen instead");
                        }
                        else
                        {
                            ProxyHelper.Logger?.Information(
                                "ProxySettingsWindow: No parent window, setting WindowStartupLocation to CenterScreen");
                        }
                        win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }
                    // Topmost is switched on and straight off before ShowDialog, so this window is
                    // not kept above other applications while it is open, unlike the no-connection
                    // dialog.
                    win.Topmost = true;
                    win.Topmost = false;

                    // ShowDialog blocks until the window closes and returns a nullable bool. Only
                    // an explicit true counts, so closing without setting DialogResult returns
                    // false.
                    var result = win.ShowDialog();

                    // Cleared after the dialog ends and in the catch, so a finished window is not
                    // left tracked for CloseAllWindows.
                    _proxySettingsWindowRef.Target = null;

                    return result == true;
                }
                catch (Exception ex)
                {
                    ProxyHelper.Logger?.Error(ex, "Error showing ProxySettingsWindow");
                    _proxySettingsWindowRef.Target = null;
                    return false;
                }
            }
        }

        public static Tuple<Models.NoConnectionDialogResult, bool> ShowNoConnectionWindow(
            Window parentWindow = null,
            string logFilePath = null,
            string zipFilePath = null,
            Action onNetworkSettingsCallback = null)
        {
            lock (_lock)
            {
                try
                {
                    var existing = _noConnectionWindowRef.Target as UI.NoConnectionWindow;
                    if (existing != null && existing.IsLoaded)
                    {
                        try { existing.Close(); } catch (Exception ex) { ProxyHelper.Logger?.Warning(ex, "Error closing existing NoConnectionWindow"); }
                    }

                    // The callback and file paths are handed over before the window shows; the
                    // tuple returned later is read from UserChoice and DontShowAgain.
                    var win = new UI.NoConnectionWindow(onNetworkSettingsCallback)
                    {
                        LogFilePath = logFilePath,
                        ZipFilePath = zipFilePath
                    };
                    _noConnectionWindowRef.Target = win;

                    // Same owner test as the proxy settings dialog, with the same CenterScreen
                    // fallback when the parent is missing or unsuitable.
                    if (parentWindow != null &&
                        parentWindow.IsVisible &&
                        parentWindow.WindowState != WindowState.Minimized &&
                        parentWindow.ActualWidth > 100 &&
                        parentWindow.ActualHeight > 100 &&
                        !double.IsNaN(parentWindow.Left) &&
                        !double.IsNaN(parentWindow.Top))
                    {
                        ProxyHelper.Logger?.Information(
                            $"NoConnectionWindow: Setting Owner to visible parent window (Type: {parentWindow.GetType().Name}, IsVisible={parentWindow.IsVisible}, WindowState={parentWindow.WindowState}, Size={parentWindow.ActualWidth}x{parentWindow.ActualHeight}, Pos={parentWindow.Left},{parentWindow.Top})");
                        win.Owner = parentWindow;
                        win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        ProxyHelper.Logger?.Information(
                            "NoConnectionWindow: WindowStartupLocation set to CenterOwner");
                    }
                    else
                    {
                        if (parentWindow != null)
                        {
                            ProxyHelper.Logger?.Information(
                                $"NoConnectionWindow: Parent window exists but unsuitable for centering (Type: {parentWindow.GetType().Name}, IsVisible={parentWindow.IsVisible}, WindowState={parentWindow.WindowState}, Size={parentWindow.ActualWidth}x{parentWindow.ActualHeight}, Pos={parentWindow.Left},{parentWindow.Top}), using CenterScreen instead");
                        }
                        else
                        {
                            ProxyHelper.Logger?.Information(
                                "NoConnectionWindow: No parent window, setting WindowStartupLocation to CenterScreen");
                        }
                        win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    }

                    ProxyHelper.Logger?.Information(
                        $"NoConnectionWindow: About to show dialog. WindowStartupLocation={win.WindowStartupLocation}, Owner={(win.Owner != null ? "Set" : "Null")}");
                    // Topmost stays on for the whole modal loop and is cleared once ShowDialog
                    // returns.
                    win.Topmost = true;
                    win.ShowDialog();
                    win.Topmost = false;
                    var result = Tuple.Create(win.UserChoice, win.DontShowAgain);

                    _noConnectionWindowRef.Target = null;

                    return result;
                }
                catch (Exception ex)
                {
                    ProxyHelper.Logger?.Error(ex, "Error showing NoConnectionWindow");
                    _noConnectionWindowRef.Target = null;
                    // Any failure while building or showing the window is reported as Cancel with
                    // DontShowAgain false.
                    return Tuple.Create(Models.NoConnectionDialogResult.Cancel, false);
                }
            }
        }

        /// <summary>
        /// Prefers a visible MainWindow even when it is minimized, then the first visible,
        /// non-minimized window in Application.Windows order. Returns null when there is no
        /// Application, no such window, or an exception. A minimized MainWindow returned here then
        /// fails the owner test in the Show methods.
        /// </summary>
        public static Window GetActiveWindow()
        {
            try
            {
                if (Application.Current?.MainWindow != null && 
                    Application.Current.MainWindow.IsVisible)
                {
                    return Application.Current.MainWindow;
                }

                if (Application.Current?.Windows != null)
                {
                    foreach (Window win in Application.Current.Windows)
                    {
                        if (win.IsVisible && win.WindowState != WindowState.Minimized)
                        {
                            return win;
                        }
                    }
                }

                return null;
            }
            catch (Exception ex)
            {
                ProxyHelper.Logger?.Warning(ex, "Error getting active window");
                return null;
            }
        }

        /// <summary>
        /// Closes whichever tracked dialogs are still loaded. If closing the first throws, the
        /// second is not closed, but the finally still clears both references.
        /// </summary>
        public static void CloseAllWindows()
        {
            lock (_lock)
            {
                try
                {
                    var proxyWindow = _proxySettingsWindowRef.Target as UI.ProxySettingsWindow;
                    if (proxyWindow != null && proxyWindow.IsLoaded)
                    {
                        proxyWindow.Close();
                    }

                    var noConnWindow = _noConnectionWindowRef.Target as UI.NoConnectionWindow;
                    if (noConnWindow != null && noConnWindow.IsLoaded)
                    {
                        noConnWindow.Close();
                    }
                }
                catch (Exception ex)
                {
                    ProxyHelper.Logger?.Warning(ex, "Error closing proxy windows");
                }
                finally
                {
                    _proxySettingsWindowRef.Target = null;
                    _noConnectionWindowRef.Target = null;
                }
            }
        }
    }
}
