/*
 * Plain data holders for grid rows and snooze choices. DataGridDataItem carries one notification
 * row: its text, snooze option and text, remaining time, alarm rule id, snooze status, read-only
 * flag and warning. SnoozeOptionDataItem pairs a numeric option with its display text. Every
 * property just reads or writes its backing field, with no validation and no change notification.
 */
using NotificationClient.ApiModels;

namespace NotificationClient.UI
{
    public class DataGridDataItem
    {
        private string _notification; // Notification
        private int _snoozeOption; // SnoozeOption
        private int _remainingTime; // RemainingTime
        private string _snooze; // Snooze
        private int _alarmRuleId; // AlarmRuleId
        private SnoozeStatus _snoozeStatus; // SnoozeStatus
        private bool _isReadOnly; // IsReadOnly
        private Warning _warning; // Warning

        public string Notification 
        { 
            get => _notification; 
            set => _notification = value; 
        }

        public int SnoozeOption 
        { 
            get => _snoozeOption; 
            set => _snoozeOption = value; 
        }

        public int RemainingTime 
        { 
            get => _remainingTime; 
            set => _remainingTime = value; 
        }

        public string Snooze 
        { 
            get => _snooze; 
            set => _snooze = value; 
        }

        public int AlarmRuleId 
        { 
            get => _alarmRuleId; 
            set => _alarmRuleId = value; 
        }

        public SnoozeStatus SnoozeStatus 
        { 
            get => _snoozeStatus; 
            set => _snoozeStatus = value; 
        }

        public bool IsReadOnly 
        { 
            get => _isReadOnly; 
            set => _isReadOnly = value; 
        }

        public Warning Warning 
        { 
            get => _warning; 
            set => _warning = value; 
        }
    }

    public class SnoozeOptionDataItem
    {
        private int _snoozeOption; // SnoozeOption
        private string _displayText; // DisplayText

        public int SnoozeOption 
        { 
            get => _snoozeOption; 
            set => _snoozeOption = value; 
        }

        public string DisplayText 
        { 
            get => _displayText; 
            set => _displayText = value; 
        }

        /// <summary>
        /// Returns the number rather than DisplayText, so anything that falls back to ToString
        /// shows for example "15" instead of the display text.
        /// </summary>
        public override string ToString()
        {
            return SnoozeOption.ToString();
        }
    }
}
