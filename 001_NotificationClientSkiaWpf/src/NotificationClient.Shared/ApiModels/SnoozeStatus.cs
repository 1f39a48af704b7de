/*
 * Names three snooze states with fixed numeric values: Disabled zero, Enabled one, Snoozed two.
 */
namespace NotificationClient.ApiModels
{
    public enum SnoozeStatus
    {
        Disabled = 0,
        Enabled = 1,
        Snoozed = 2
    }
}
