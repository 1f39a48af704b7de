/*
 * Shows the outcome of a network diagnostics run in a fixed-size dialog. The constructor stores
 * the log path and calls SetOverallResult, which colours a pass or fail headline. It then hands
 * the raw report text to DisplayResultDetails, which rebuilds ResultsPanel with one styled
 * TextBlock per kept line. Lines are classified by marker strings from NetworkDiagnostics, so the
 * report format and these checks must agree. The stored log path is read only when the open-log
 * button is clicked, which hands the file to the shell.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.InteropServices;
using NotificationClient.Skia.Wpf.NetworkChecker.Service;

namespace NotificationClient.WPF
{
    /// <summary>
    /// NetworkCheckResultWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class NetworkCheckResultWindow : Window
    {
        /// <summary>
        /// Nullable and read only by OpenLogButton_Click, which rechecks it for empty and for file
        /// existence at click time. A path that is missing when the window opens, or deleted
        /// afterwards, still yields the not-found message.
        /// </summary>
        private string? _logFilePath;

        public NetworkCheckResultWindow(bool success, string resultDetails, string logFilePath)
        {
            // Must run first because it creates the named XAML elements, OverallResultText and
            // ResultsPanel, that SetOverallResult writes to below.
            InitializeComponent();
            
            // Store log file path for Open button
            this._logFilePath = logFilePath;
            
            // Set window properties
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            
            // Set overall result
            this.SetOverallResult(success, resultDetails);
        }
        
        /// <summary>
        /// Win32 declarations for reading and writing a window's style word. GWL_STYLE (-16) is the
        /// index of that word and WS_SYSMENU is the bit for the title-bar system menu with its
        /// close box.
        /// </summary>
        private static class NativeMethods
        {
            public const int GWL_STYLE = -16;
            public const int WS_SYSMENU = 0x00080000;

            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "GetWindowLong")]
            public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

            [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SetWindowLong")]
            public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        }
        
        private void SetOverallResult(bool success, string resultDetails)
        {
            if (success)
            {
                OverallResultText.Text = Skia.Wpf.Properties.Resources.IDS_NETWORK_DIAGNOSTICS_SUCCESS;
                OverallResultText.Foreground = new SolidColorBrush(Color.FromRgb(0, 128, 0)); // Green
            }
            else
            {
                OverallResultText.Text = Skia.Wpf.Properties.Resources.IDS_NETWORK_DIAGNOSTICS_FAILED;
                OverallResultText.Foreground = new SolidColorBrush(Color.FromRgb(128, 0, 0)); // Red
            }
            
            // Details are rendered whether or not the run succeeded, so a failed run still lists
            // its individual checks.
            DisplayResultDetails(resultDetails);
        }
        
        private void DisplayResultDetails(string resultDetails)
        {
            // Clear existing content
            ResultsPanel.Children.Clear();
            
            // Split result details into lines
            string[] lines = resultDetails.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            
            // Splitting uses Environment.NewLine exactly, so a report joined with bare \n stays
            // one line and is classified as a whole. Each line is matched by the first test it
            // passes. A line containing the main header is dropped entirely, and a line holding
            // both a category header and a pass mark becomes a header.
            foreach (string line in lines)
            {
                if (line.Contains(NetworkDiagnostics.Header)) continue; // Skip header
                
                // TrimEnd removes every trailing colon, so a header ending in "::" loses both.
                // FindResource throws if CategoryHeaderStyle is not defined in the window's
                // resource scope.
                if (line.Contains(NetworkDiagnostics.RoutersHeader) || line.Contains(NetworkDiagnostics.MastersHeader) || line.Contains(NetworkDiagnostics.OtherHostsHeader))
                {
                    // Category headers
                    TextBlock headerText = new TextBlock
                    {
                        Text = line.TrimEnd(':'),
                        Style = (Style)FindResource("CategoryHeaderStyle"),
                        Margin = new Thickness(0, 8, 0, 4)
                    };
                    ResultsPanel.Children.Add(headerText);
                }
                else if (line.Contains(NetworkDiagnostics.PassMark) || line.Contains(NetworkDiagnostics.FailMark))
                {
                    // Individual test results
                    string[] parts = line.Split(new string[] { NetworkDiagnostics.ResultSeparator }, 2, StringSplitOptions.None);
                    // The split is capped at two parts, so only the first ResultSeparator divides
                    // the line. A marked line without the separator yields one part and is not
                    // shown at all. The colour depends only on the text after the separator: "A" +
                    // separator + text containing Passed turns green, and any other right-hand
                    // text turns red, whatever mark is on the left. The displayed text is still
                    // the full line.
                    if (parts.Length == 2)
                    {
                        TextBlock resultText = new TextBlock
                        {
                            Text = line,
                            Style = (Style)FindResource("ResultItemStyle"),
                            Foreground = parts[1].Contains(NetworkDiagnostics.Passed) ? 
                                new SolidColorBrush(Color.FromRgb(0, 128, 0)) : // Green for success
                                new SolidColorBrush(Color.FromRgb(128, 0, 0)),  // Red for failure
                            Margin = new Thickness(15, 2, 0, 2)
                        };
                        ResultsPanel.Children.Add(resultText);
                    }
                }
                else if (line.Contains(NetworkDiagnostics.ProfileLine) || line.Contains(NetworkDiagnostics.ProxyLine) || line.Contains(NetworkDiagnostics.TimeLine))
                {
                    // System information
                    TextBlock infoText = new TextBlock
                    {
                        Text = line,
                        FontSize = 11,
                        FontFamily = new System.Windows.Media.FontFamily("Consolas"),
                        FontWeight = FontWeights.Normal,
                        Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0)), // Black
                        Margin = new Thickness(0, 4, 0, 4)
                    };
                    ResultsPanel.Children.Add(infoText);
                }
                else if (!string.IsNullOrWhiteSpace(line))
                {
                    // Regular information lines
                    TextBlock regularText = new TextBlock
                    {
                        Text = line,
                        FontSize = 11,
                        FontFamily = new System.Windows.Media.FontFamily("Consolas"),
                        Foreground = new SolidColorBrush(Color.FromRgb(0, 0, 0)), // Black
                        Margin = new Thickness(0, 2, 0, 2)
                    };
                    ResultsPanel.Children.Add(regularText);
                }
            }
        }
        
        private void OpenLogButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(_logFilePath) && File.Exists(_logFilePath))
                {
                    // UseShellExecute makes the operating system open the file with its associated
                    // program rather than treating the path as an executable to launch.
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = _logFilePath,
                        UseShellExecute = true
                    });
                }
                else
                {
                    MessageBox.Show(Skia.Wpf.Properties.Resources.IDS_LOG_FILE_NOT_FOUND, Skia.Wpf.Properties.Resources.IDS_ERROR_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // Failures from the existence check or the shell launch, such as no program
                // associated with the file type, end up here. The exception message is inserted
                // into the localized format string instead of the exception leaving the click
                // handler.
                MessageBox.Show(string.Format(Skia.Wpf.Properties.Resources.IDS_LOG_FILE_OPEN_ERROR, ex.Message), Skia.Wpf.Properties.Resources.IDS_ERROR_TITLE, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
