/*
 * One warning entry from the warnings endpoint. GetDataAsync copies each field into a
 * DataGridDataItem, looks up SnoozeOption among the 7/14/30 options to get its label, and makes
 * the row read-only unless SnoozeStatus is Enabled.
 */
namespace NotificationClient.ApiModels
{
    public class Warning
    {
        private int _alarmRuleId;
        public int AlarmRuleId { get => _alarmRuleId; set => _alarmRuleId = value; }

        private string _message;
        public string Message { get => _message; set => _message = value; }

        private SnoozeStatus _snoozeStatus;
        public SnoozeStatus SnoozeStatus { get => _snoozeStatus; set => _snoozeStatus = value; }

        private int _snoozeOption;
        public int SnoozeOption { get => _snoozeOption; set => _snoozeOption = value; }

        private int _snoozeRemainingTime;
        public int SnoozeRemainingTime { get => _snoozeRemainingTime; set => _snoozeRemainingTime = value; }
    }
}
