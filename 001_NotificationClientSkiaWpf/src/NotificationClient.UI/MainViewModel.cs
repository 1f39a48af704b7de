/*
 * Bindable state for the main window: connection text and colour, last-sync text, a close command
 * and a font chosen by language. Each setter raises PropertyChanged only when the value changes,
 * and the Update/Set methods are the intended way to move between the connecting and connected
 * states.
 */
using System;
using System.ComponentModel;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Input;
using System.Windows.Input;
using Windows.Foundation;

namespace NotificationClient.UI
{
    public class MainViewModel : INotifyPropertyChanged
    {
        private const string PRIMARY_FONT = "Microsoft YaHei";

        /// <summary>
        /// Same text and orange colour as SetConnectingStatus, so the window starts in the
        /// connecting state.
        /// </summary>
        private string _connectionStatus = "正在连接";
        public string ConnectionStatus
        {
            get => _connectionStatus;
            set
            {
                if (_connectionStatus != value)
                {
                    _connectionStatus = value;
                    OnPropertyChanged(nameof(ConnectionStatus));
                }
            }
        }
        
        private string _lastSyncText = "上次接收数据：暂无记录";
        public string LastSyncText
        {
            get => _lastSyncText;
            set
            {
                if (_lastSyncText != value)
                {
                    _lastSyncText = value;
                    OnPropertyChanged(nameof(LastSyncText));
                }
            }
        }

        private SolidColorBrush _connectionStatusColor = new SolidColorBrush(Microsoft.UI.Colors.Orange);
        public SolidColorBrush ConnectionStatusColor
        {
            get => _connectionStatusColor;
            set
            {
                // Brushes compare by reference, and the update methods create a new brush each
                // time, so setting the same colour still raises a notification.
                if (_connectionStatusColor != value)
                {
                    _connectionStatusColor = value;
                    OnPropertyChanged(nameof(ConnectionStatusColor));
                }
            }
        }

        /// <summary>
        /// A new command is built on each read, and each one forwards to App.OnMainWindowClose,
        /// which casts Application.Current and so assumes it is App.
        /// </summary>
        public ICommand CloseWindowCommand
        {
            get
            {
                XamlUICommand okCommand = new XamlUICommand();
                okCommand.ExecuteRequested += (s, e) => {
                    // 调用App类中的退出方法
                    ((App)Microsoft.UI.Xaml.Application.Current).OnMainWindowClose(EventArgs.Empty);
                };
                return okCommand;
            }
        }

        /// <summary>
        /// Raises no change notification, so the font follows the language override in effect when
        /// the binding reads it.
        /// </summary>
        public FontFamily PreferredFontFamily
        {
            get
            {
                // Simplified Chinese tags get YaHei, Traditional ones get JhengHei, and any other
                // tag, or none set, falls back to Segoe UI.
                switch (Windows.Globalization.ApplicationLanguages.PrimaryLanguageOverride)
                {
                    case "zh-CN":
                    case "zh-SG":
                        return new FontFamily(PRIMARY_FONT);

                    case "zh-TW":
                    case "zh-HK":
                        return new FontFamily("微软正黑体");

                    default:
                        return new FontFamily("Segoe UI");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 更新连接状态
        /// </summary>
        public void UpdateConnectionStatus(bool isConnected)
        {
            if (isConnected)
            {
                ConnectionStatus = "已连接";
                ConnectionStatusColor = new SolidColorBrush(Microsoft.UI.Colors.Green);
            }
            else
            {
                SetConnectingStatus();
            }
        }
        
        /// <summary>
        /// 设置为连接中状态
        /// </summary>
        public void SetConnectingStatus()
        {
            ConnectionStatus = "正在连接";
            ConnectionStatusColor = new SolidColorBrush(Microsoft.UI.Colors.Orange);
        }
        
        /// <summary>
        /// 更新最后同步时间
        /// </summary>
        public void UpdateLastSyncText()
        {
            // Local time, formatted as year-month-day with a 24-hour clock to the second.
            var now = DateTime.Now;
            var displayText = $"上次接收数据：{now.ToString("yyyy-MM-dd HH:mm:ss")}";
            LastSyncText = displayText;
        }
    }
}
