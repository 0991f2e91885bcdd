namespace com.bribevex.SDK
{
    /// <summary>
    /// Local notifications on iOS. Off iOS there are none to reset.
    /// </summary>
    public static class IOSNotificationManager
    {
        public static void ResetNotification()
        {
        }
    }
}
