/*
 * Converts a DateTime to whole seconds since the Unix epoch. Local times are turned into UTC
 * first, while Utc and Unspecified values are used as they are.
 */
using System;

namespace Nop.Plugin.Widgets.ZalmeVex.Api
{
    public class Helpers
    {
        public static int ConvertToUnixTimestamp(DateTime value)
        {
            var time = value;

            if (time.Kind == DateTimeKind.Local)
                time = time.ToUniversalTime();

            // The division truncates, so 10.9 s past the epoch gives 10.
            return (int)((time.Ticks - DateTime.UnixEpoch.Ticks) / TimeSpan.TicksPerSecond);
        }
    }
}
