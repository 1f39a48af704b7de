/*
 * Holds an alarm rule id and a snooze option value, the same pair that PostSnooze sends.
 */
namespace NotificationClient.ApiModels
{
    public class SnoozeReqeust
    {
        private int _snoozeOption;
        public int SnoozeOption { get => _snoozeOption; set => _snoozeOption = value; }

        private int _alarmRuleId;
        public int AlarmRuleId { get => _alarmRuleId; set => _alarmRuleId = value; }
    }
}
