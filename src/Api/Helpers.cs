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

            const long TICKS_TO_EPOCH = 621355968000000000L;
            const long TICKS_PER_SECOND = 1000000000 / 100;

            // One tick is 100 ns, hence 10,000,000 per second; the division truncates, so 10.9 s
            // past the epoch gives 10.
            return (int)((time.Ticks - TICKS_TO_EPOCH) / TICKS_PER_SECOND);
        }
    }
}
