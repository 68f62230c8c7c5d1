/*
 * Checks two Api helpers: the Unix-time conversion under a local zone away from UTC, and
 * GoogleRequest.SendRequest, whose request a handler catches instead of sending it over the
 * network.
 */
using Nop.Plugin.Widgets.ZalmeVex.Api;
using Xunit;

namespace Nop.Plugin.Widgets.ZalmeVex.Tests
{
    public class ApiTests
    {
        [Fact]
        public void ConvertToUnixTimestamp_TurnsLocalTimeToUtcAndTruncatesPartSeconds()
        {
            // A local zone three hours east of UTC, so a Local time left unconverted would be off.
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT-3");
            // Makes TimeZoneInfo.Local be read again, so the TZ value just set takes effect.
            TimeZoneInfo.ClearCachedData();
            // The start of that day in UTC is 1577836800 seconds; 10 more give 1577836810, and the
            // 900 ms are dropped.
            var utc = new DateTime(2020, 1, 1, 0, 0, 10, 900, DateTimeKind.Utc);

            Assert.Equal(1577836810, Helpers.ConvertToUnixTimestamp(utc));
            // The same instant given as a Local time must yield the same number, which only
            // happens if the offset is removed.
            Assert.Equal(1577836810, Helpers.ConvertToUnixTimestamp(utc.ToLocalTime()));
        }

        [Fact]
        public async Task SendRequest_RequestsTheParameterStringOfTheTransactionItems()
        {
            var handler = new CapturingHandler();
            var transaction = new Transaction { Items = new List<TransactionItem> { new(), new() } };

            await new GoogleRequest().SendRequest(transaction, new HttpClient(handler) { BaseAddress = new Uri("http://localhost/") });

            Assert.Equal("/it&it&", handler.Request.RequestUri.PathAndQuery);
        }

        private class CapturingHandler : HttpMessageHandler
        {
            public HttpRequestMessage Request { get; private set; }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                Request = request;
                return Task.FromResult(new HttpResponseMessage());
            }
        }
    }
}
