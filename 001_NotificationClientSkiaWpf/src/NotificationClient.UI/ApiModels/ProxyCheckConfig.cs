/*
 * Proxy-check settings: when the proxy dialog was last denied, whether checking is on, and a flag
 * map keyed by client program name whose entries all start false.
 */
using System;
using System.Collections.Generic;

namespace NotificationClient.ApiModels
{
    public class ProxyCheckConfig
    {
        public DateTime LastProxyDialogDenied { get; set; } = DateTime.MinValue; // 默认值为最小日期，表示从未拒绝对话框
        public bool ProxyCheckEnabled { get; set; } = true; // 默认值为true，表示默认启用代理检查

        // 记录已经提示过用户的客户端程序
        public Dictionary<string, bool> InformedClients { get; set; } = new Dictionary<string, bool>
        {
            {"BNSPlatformClient", false},
            {"BNSPrintClient", false},
            {"ConnectClient", false},
            {"instAlarmMain", false},
            {"NotificationClient.WPF", false},
            {"NotificationClient.UI", false}
        };
    }
}
