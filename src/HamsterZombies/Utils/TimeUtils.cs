namespace HamsterZombies.Utils
{
    public static class TimeUtils
    {
        /// <summary>
        /// "mm:ss" below an hour, "h:mm:ss" from an hour up. Fractions of a second are dropped.
        /// </summary>
        public static string GetTimeText(float seconds)
        {
            int total = seconds > 0 ? (int)seconds : 0;
            int hours = total / 3600;
            int minutes = total / 60 % 60;
            int secs = total % 60;
            return hours > 0 ? $"{hours}:{minutes:00}:{secs:00}" : $"{minutes:00}:{secs:00}";
        }
    }
}
