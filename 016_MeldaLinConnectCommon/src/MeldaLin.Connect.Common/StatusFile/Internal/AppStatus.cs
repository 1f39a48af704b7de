namespace MeldaLin.Connect.Common.StatusFile.Internal
{
    /// <summary>
    /// Represents the application's status, including the last activity time and a list of errors.
    /// </summary>
    public class AppStatus
    {
        /// <summary>
        /// Gets or sets the time of the last activity in the application.
        /// This is nullable to allow for cases where no activity has occurred.
        /// </summary>
        public DateTime? LastActivityTime { get; set; } = null;

        /// <summary>
        /// Gets or sets the list of errors that have occurred in the application.
        /// Initialized to an empty list to avoid null reference exceptions.
        /// </summary>
        public List<AppError> Errors { get; set; } = [];

        /// <summary>
        /// Adds <paramref name="error"/>, or replaces the error with the same code.
        /// </summary>
        public void AddOrUpdateError(AppError error)
        {
            // Removing first keeps at most one entry per code, even if earlier calls left
            // duplicates.
            RemoveError(error.ErrorCode);
            // The replacement goes to the end, so list order follows the time of the last add or
            // update, not the first occurrence.
            Errors.Add(error);
        }

        /// <summary>
        /// Removes the error with <paramref name="errorCode"/>; returns whether there was one.
        /// </summary>
        public bool RemoveError(int errorCode) => Errors.RemoveAll(e => e.ErrorCode == errorCode) > 0;

        /// <summary>
        /// Represents an error that has occurred in the application.
        /// </summary>
        public class AppError
        {
            /// <summary>
            /// Gets or sets the code of the error.
            /// </summary>
            public int ErrorCode { get; set; }

            /// <summary>
            /// Gets or sets the description of the error.
            /// </summary>
            public required string Description { get; set; }

            /// <summary>
            /// Gets or sets the time when the error occurred.
            /// </summary>
            public DateTime Timestamp { get; set; }
        }
    }
}
