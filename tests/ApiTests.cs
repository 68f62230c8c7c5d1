using Nop.Plugin.Widgets.ZalmeVex.Api;
using Xunit;

namespace Nop.Plugin.Widgets.ZalmeVex.Tests
{
    public class ApiTests
    {
        [Fact]
        public void ConvertToUnixTimestamp_TurnsLocalTimeToUtcAndTruncatesPartSeconds()
        {
            var utc = new DateTime(2020, 1, 1, 0, 0, 10, 900, DateTimeKind.Utc);

            Assert.Equal(1577836810, Helpers.ConvertToUnixTimestamp(utc));
            Assert.Equal(1577836810, Helpers.ConvertToUnixTimestamp(utc.ToLocalTime()));
        }
    }
}
