/*
 * Carries monitoring figures as strings, with Error capped at 1024 characters.
 */
namespace MeldaLin.Connect.Common.Monitoring;

public class MonitoringStatus
{
    public const int MaxErrorMessageLength = 1024;

    private string error;

    public string CPU { get; set; }

    public string Memory { get; set; }

    public string Disk { get; set; }

    public string Queue { get; set; }

    public string Error
    {
        get => this.error;
        set
        {
            if (value == null)
            {
                this.error = value;
                return;
            }

            // A null value is stored as is; a 1500-character message keeps its first 1024
            // characters.
            this.error = value.Length > MaxErrorMessageLength
                ? value.Substring(0, MaxErrorMessageLength)
                : value;
        }
    }
}
