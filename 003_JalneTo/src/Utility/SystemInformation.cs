namespace JalneTo.Utility
{
    /// <summary>
    /// One snapshot of the device, shown and shared from the error details page.
    /// </summary>
    public class SystemInformation
    {
        public string Platform { get; set; }
        public string DeviceType { get; set; }
        public string Version { get; set; }
        public string OSVersion { get; set; }
        public string MachineName { get; set; }
        public string ProcessorCount { get; set; }
    }
}
