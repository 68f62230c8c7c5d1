/*
 * Drives the example host over HTTP as one browser would. The test client keeps cookies, so the
 * session set by sign-in, store scope and SentToManager carries over to later requests, and it
 * follows redirects. Configuration is saved by first fetching the admin form for its antiforgery
 * token and then posting that token back with the fields. Widget output is read by cutting a
 * zone's div out of the rendered page.
 */
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Nop.Web.Framework.Infrastructure;
using Xunit;

namespace Nop.Plugin.Widgets.ZalmeVex.Tests
{
    // Each test starts the example program, which installs the plug-in, and uses it as a browser would.
    public class HostTests : IDisposable
    {
        private const string ConfigureUrl = "/Admin/WidgetsZalmeVex/Configure";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own host with fresh
        /// in-memory settings, orders and sessions.
        /// </summary>
        private readonly WebApplicationFactory<Program> _factory = new();
        private readonly HttpClient _client;

        public HostTests() => _client = _factory.CreateClient();

        public void Dispose() => _factory.Dispose();

        private Task<HttpResponseMessage> PostAsync(string url, params (string, string)[] fields) =>
            _client.PostAsync(url, new FormUrlEncodedContent(fields.Select(field => new KeyValuePair<string, string>(field.Item1, field.Item2))));

        private Task LoginAsync() => PostAsync("/Login", ("username", "ab_G12_x"), ("email", "a+b@shop.test"));

        private async Task<string> SaveConfigurationAsync(params (string, string)[] fields)
        {
            var form = await _client.GetStringAsync(ConfigureUrl);
            // Relies on the hidden input's attributes coming in the order name, type, value; if
            // nothing matches, the token is empty.
            var token = Regex.Match(form, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
            var response = await PostAsync(ConfigureUrl, fields.Append(("__RequestVerificationToken", token)).ToArray());
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Takes the text up to the first closing div, and Singleline lets it span lines. A page
        /// without the zone gives the same empty string as an empty zone, which is why the cart
        /// test checks for the zone's name separately.
        /// </summary>
        private static string Zone(string page, string zone) =>
            Regex.Match(page, $"<div id=\"{zone}\">(.*?)</div>", RegexOptions.Singleline).Groups[1].Value.Trim();

        [Fact]
        public async Task BodyStartZone_FillsSavedTrackingScriptFromSignedInCustomer_AndLeavesGuestValuesEmpty()
        {
            await LoginAsync();
            await SaveConfigurationAsync(("TrackingScript", "t('%PHONE_NUMBER%','%EMAIL%','%ENCODED_PHONE%','%ENCODED_EMAIL%','%GROUPCODE%')"));

            var signedIn = Zone(await _client.GetStringAsync("/"), PublicWidgetZones.BodyStartHtmlTagAfter);
            await PostAsync("/Logout");
            var guest = Zone(await _client.GetStringAsync("/"), PublicWidgetZones.BodyStartHtmlTagAfter);

            Assert.Equal("t('ab_G12_x','a+b@shop.test','ab_G12_x','a%2bb%40shop.test','G12')", signedIn);
            // For a guest, every placeholder is replaced by empty text rather than left as
            // written.
            Assert.Equal("t('','','','','')", guest);
        }

        [Fact]
        public async Task HeadZone_ShowsSavedChatbotId_UntilSessionHoldsSentToManager()
        {
            await LoginAsync();
            await SaveConfigurationAsync(("ChatBotId", "<script>bot(7)</script>"));

            var before = Zone(await _client.GetStringAsync("/"), PublicWidgetZones.HeadTag);
            await PostAsync("/SentToManager");
            var after = Zone(await _client.GetStringAsync("/"), PublicWidgetZones.HeadTag);

            Assert.Equal("<script>bot(7)</script>", before);
            Assert.Equal("", after);
        }

        [Fact]
        public async Task Checkout_RendersOrderCompleteScriptWithTheNewOrderId_AndCartPageRendersNone()
        {
            await PostAsync("/Setting", ("key", "spimobsettings.orderCompleteTrackingScript"), ("value", "done(%ORDERID%)"));
            await PostAsync("/Checkout");

            // The first checkout took order id 1 in this test's fresh host, so this second one
            // gets 2, and %ORDERID% becomes that number.
            var page = await (await PostAsync("/Checkout")).Content.ReadAsStringAsync();
            var cart = await _client.GetStringAsync("/Cart");

            Assert.Equal("done(2)", Zone(page, PublicWidgetZones.OrderSummaryContentAfter));
            // The cart page draws the zone but leaves it empty, while the storefront page does not
            // draw it at all.
            Assert.Contains(PublicWidgetZones.OrderSummaryContentAfter, cart);
            Assert.Equal("", Zone(cart, PublicWidgetZones.OrderSummaryContentAfter));
            Assert.DoesNotContain(PublicWidgetZones.OrderSummaryContentAfter, await _client.GetStringAsync("/"));
        }

        [Fact]
        public async Task AdminPage_RefusesGuest()
        {
            // There is no sign-in, so the guest fails the permission check and gets the 403
            // result.
            var get = await _client.GetAsync(ConfigureUrl);

            Assert.Equal(HttpStatusCode.Forbidden, get.StatusCode);
        }

        [Fact]
        public async Task AdminPost_SavesBothFields_AndShowsNoticeAndValues()
        {
            await LoginAsync();
            // The client follows the redirect to the configuration page URL, so the final request
            // URI checked below is that page.
            var scope = await PostAsync("/Scope", ("storeId", "0"));

            var page = await SaveConfigurationAsync(("ChatBotId", "bot-1"), ("TrackingScript", "track"));

            Assert.Equal("http://localhost" + ConfigureUrl, scope.RequestMessage.RequestUri.ToString());
            Assert.Contains("The plugin settings have been saved.", page);
            Assert.Contains("value=\"bot-1\"", page);
            // The textarea helper writes a line break before its content; ReplaceLineEndings makes
            // the check the same on every platform.
            Assert.Contains(">\ntrack</textarea>", page.ReplaceLineEndings("\n"));
            // A mixed-case key finds the value because the setting store lowercases keys; with no
            // storeId, this reads store 0, where scope 0 saved it.
            Assert.Equal("bot-1", await _client.GetStringAsync("/Setting?key=ZalmeVexSettings.ChatBotId"));
        }

        [Fact]
        public async Task AdminPost_ForAStoreScope_SavesOnlyTheOverriddenFieldForThatStore()
        {
            await LoginAsync();
            await PostAsync("/Scope", ("storeId", "2"));

            // With scope 2, only the field whose override box is true is written for store 2; the
            // other field's store-2 value is removed.
            var page = await SaveConfigurationAsync(("ChatBotId", "bot-2"), ("ChatBotId_OverrideForStore", "true"),
                ("TrackingScript", "track-2"), ("TrackingScript_OverrideForStore", "false"));

            Assert.Contains("id=\"ChatBotId_OverrideForStore\"", page);
            Assert.Equal("bot-2", await _client.GetStringAsync("/Setting?key=zalmevexsettings.chatbotid&storeId=2"));
            // The Setting action reads one store without falling back to store 0, so an absent
            // value comes back as empty text.
            Assert.Equal("", await _client.GetStringAsync("/Setting?key=zalmevexsettings.trackingscript&storeId=2"));
            Assert.Equal("", await _client.GetStringAsync("/Setting?key=zalmevexsettings.chatbotid"));
        }

        [Fact]
        public async Task UninstallDeletesTheSettings_AndInstallKeepsSeededScripts()
        {
            await PostAsync("/Setting", ("key", "zalmevexsettings.chatbotid"), ("value", "bot"));
            await PostAsync("/Setting", ("key", "spimobsettings.trackingscript"), ("value", "kept"));
            await PostAsync("/Uninstall");
            // Uninstall removed the plug-in's own settings, so this reads the empty default.
            var afterUninstall = await _client.GetStringAsync("/Setting?key=zalmevexsettings.chatbotid");

            await PostAsync("/Install");

            Assert.Equal("", afterUninstall);
            // The value put under the spimobsettings key before Install is found under the
            // plug-in's own key afterwards.
            Assert.Equal("kept", await _client.GetStringAsync("/Setting?key=zalmevexsettings.trackingscript"));
        }
    }
}
