/*
 * Produces the storefront script markup for each widget zone it is invoked in. For the body-start
 * zone it reads a tracking script by key and fills its placeholders with the current customer's
 * username, e-mail and a group code cut from the username. For the order-summary zone it loads the
 * order whose id the zone passes, puts that id into an order-complete script and marks the
 * session. A head-tag branch returns a configured script unless a session flag is set. Settings
 * are read by key through the setting service rather than through ZalmeVexSettings.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Core.Domain.Customers;
using Nop.Core.Domain.Orders;
using Nop.Plugin.Widgets.ZalmeVex.Api;
using Nop.Services.Configuration;
using Nop.Services.Orders;
using Nop.Web.Framework.Components;
using Nop.Web.Framework.Infrastructure;
using System.Net.Http;
using System.Threading.Tasks;


namespace Nop.Plugin.Widgets.ZalmeVex.Components
{
    [ViewComponent(Name = "WidgetsZalmeVex")]
    public partial class WidgetsZalmeVexViewComponent : NopViewComponent
    {
        private readonly IOrderService _orderService;
        private readonly ISettingService _settingService;
        private readonly IWorkContext _workContext;

        public WidgetsZalmeVexViewComponent(IOrderService orderService,
            ISettingService settingService,
            IWorkContext workContext)
        {
            _orderService = orderService;
            _settingService = settingService;
            _workContext = workContext;
        }

        public async Task<IViewComponentResult> InvokeAsync(string widgetZone, object additionalData)
        {
            string script = "";

            // The value read here is used only by the HeadTag branch; the other branches return
            // their own script.
            var chatBotIdSetting = await _settingService.GetSettingByKeyAsync<string>("zalmevexsettings.chatbotid");
            if(chatBotIdSetting != null)
            {
                script = chatBotIdSetting;
            }

            if (widgetZone == PublicWidgetZones.BodyStartHtmlTagAfter)
            {
                // The group code is the text between the first and second underscore of the
                // username: "abc_G12_x" gives "G12", while a username without an underscore, or a
                // null one, gives an empty string.
                var usernameParts = ((await _workContext.GetCurrentCustomerAsync()).Username ?? "").Split('_');
                var groupCode = "";
                if (usernameParts.Length > 1)
                    groupCode = usernameParts[1];

                // The default "" means a missing key yields an empty script instead of null, so
                // the Replace calls below have a string to work on.
                var trackingScript = await _settingService.GetSettingByKeyAsync<string>("zalmevexsettings.trackingscript", "");

                // Placeholders meant to sit inside JavaScript string literals use
                // JavaScriptStringEncode, and the ENCODED_ ones use URL encoding; Replace changes
                // every occurrence of each placeholder.
                trackingScript = trackingScript.Replace("%PHONE_NUMBER%",System.Web.HttpUtility.JavaScriptStringEncode((await _workContext.GetCurrentCustomerAsync()).Username));
                trackingScript = trackingScript.Replace("%EMAIL%",System.Web.HttpUtility.JavaScriptStringEncode((await _workContext.GetCurrentCustomerAsync()).Email));
                trackingScript = trackingScript.Replace("%ENCODED_PHONE%",System.Web.HttpUtility.UrlEncode((await _workContext.GetCurrentCustomerAsync()).Username));
                trackingScript = trackingScript.Replace("%ENCODED_EMAIL%", System.Web.HttpUtility.UrlEncode((await _workContext.GetCurrentCustomerAsync()).Email));
                trackingScript = trackingScript.Replace("%GROUPCODE%", System.Web.HttpUtility.JavaScriptStringEncode(groupCode));
                return View("~/Plugins/Widgets.ZalmeVex/Views/PublicInfo.cshtml", trackingScript);
            }

            if (widgetZone == PublicWidgetZones.HeadTag)
            {
                // The empty view is chosen only when the session holds SentToManager equal to 1; a
                // missing value or any other number falls through to the script.
                if(HttpContext.Session.GetInt32("SentToManager") == 1)
                {
                    return View("~/Plugins/Widgets.ZalmeVex/Views/Empty.cshtml");
                }
                return View("~/Plugins/Widgets.ZalmeVex/Views/PublicInfo.cshtml", script);
            }

            // The order-complete script is served only when the zone passes an order id as an int;
            // other data, such as the cart page's cart model, falls through to empty content.
            if (widgetZone == PublicWidgetZones.OrderSummaryContentAfter && additionalData is int orderId)
            {
                var order = await _orderService.GetOrderByIdAsync(orderId);

                script = await GetScriptAsync(order);

                // Records in the session that the order-complete script was served.
                HttpContext.Session.SetInt32("SentToBrand", 1);

                return View("~/Plugins/Widgets.ZalmeVex/Views/OrderComplete.cshtml", script);
            }

            // Any other zone, or the order-summary zone without an order id, renders empty content.
            return Content("");
        }

        private async Task<string> GetScriptAsync(Order order)
        {
            string script = "";

            // When the key is missing the script stays empty, and so does the result.
            var orderCompleteSetting = await _settingService.GetSettingByKeyAsync<string>("spimobsettings.orderCompleteTrackingScript");
            if (orderCompleteSetting != null)
            {
                script = orderCompleteSetting;
            }

            // Example: the script "track(%ORDERID%)" for order 57 becomes "track(57)".
            script = script.Replace("%ORDERID%", order.Id.ToString());

            return script;
        }
    }
}
