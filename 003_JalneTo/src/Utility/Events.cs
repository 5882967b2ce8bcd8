namespace JalneTo.Utility
{
    /// <summary>
    /// Names for app-wide events, such as an SMS being received.
    /// </summary>
    public enum Events
    {
        SmsRecieved,
        // Same value, so Notify from the SMS receiver reaches pages subscribed to SmsRecieved.
        VERIFICATION_CODE = SmsRecieved
    }
}
