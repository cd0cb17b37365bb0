namespace DL {
    /// <summary>
    ///     How often DeLogger starts a new log file; None keeps every line in one file.
    /// </summary>
    public enum LoggingInterval {
        None,
        Yearly,
        Monthly,
        Daily,
        Hourly
    }
}
