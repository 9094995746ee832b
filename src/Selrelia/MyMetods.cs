/*
 * Extension methods that turn a DateTime into whole Unix seconds and back; the long overload hands
 * its value to the double one.
 */
using System;

namespace Selrelia
{
    /// <summary>
    /// Unix time helpers: seconds since 1970-01-01 UTC. Timestamps are read back as local time.
    /// </summary>
    public static class MyMetods
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long DateTimeToUnixTimeStamp(this DateTime dateTime)
        {
            // The cast truncates toward zero, so 1.9 s past the epoch gives 1, and a time before
            // 1970 gives a negative number.
            return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalSeconds;
        }

        public static DateTime UnixTimeStampToDateTime(this double unixTimeStamp)
        {
            return UnixEpoch.AddSeconds(unixTimeStamp).ToLocalTime();
        }

        public static DateTime UnixTimeStampToDateTime(this long unixTimeStamp)
        {
            return UnixTimeStampToDateTime((double)unixTimeStamp);
        }
    }
}
