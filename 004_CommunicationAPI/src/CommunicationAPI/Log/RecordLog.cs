using System;

namespace CommunicationAPI.Log
{
    /// <summary>
    /// Where a log line goes: the file log (details of each command) or the system log (what the user is shown).
    /// </summary>
    public enum LogTarget
    {
        File,
        System
    }

    /// <summary>
    /// Argument of ICommandDriver.RecordLog: one log line of the driver.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(LogTarget target, bool isError, string message)
        {
            Target = target;
            IsError = isError;
            Message = message;
            Time = DateTime.Now;
        }

        public LogTarget Target { get; private set; }
        public bool IsError { get; private set; }
        public string Message { get; private set; }
        public DateTime Time { get; private set; }
    }

    /// <summary>
    /// Formats the driver's log lines and hands them to WriteLog (the owner raises RecordLog with them).
    /// </summary>
    internal class RecordLog
    {
        public Action<LogEventArgs> WriteLog { get; set; }

        public void FileLogError(string format, params object[] args)
        {
            Write(LogTarget.File, true, format, args);
        }

        public void FileLogSuccess(string format, params object[] args)
        {
            Write(LogTarget.File, false, format, args);
        }

        public void SystemLogError(string format, params object[] args)
        {
            Write(LogTarget.System, true, format, args);
        }

        private void Write(LogTarget target, bool isError, string format, object[] args)
        {
            if (WriteLog == null)
            {
                return;
            }
            // a message without arguments is taken as it is: it may hold braces
            var message = args == null || args.Length == 0 ? format : string.Format(format, args);
            WriteLog(new LogEventArgs(target, isError, message));
        }
    }
}
