// Stand-in of SMCommonUtils' Converter: only the member that src/ calls.
using System;

namespace SMCommonUtils
{
    public static class Converter
    {
        /// <summary>Milliseconds since the Unix epoch to a UTC DateTime.</summary>
        public static DateTime Int64ToDateTime(long value)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(value).UtcDateTime;
        }
    }
}
