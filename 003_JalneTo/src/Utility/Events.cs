namespace JalneTo.Utility
{
    /// <summary>
    /// Names for app-wide events, such as an SMS being received.
    /// </summary>
    public enum Events
    {
        SmsRecieved
    }
}
