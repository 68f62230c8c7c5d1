// The host's own pages: storefront, cart, sign in and out, checkout, store scope, install, uninstall and a setting by key.
using Microsoft.AspNetCore.Mvc;
using Nop.Core.Domain.Orders;
using Nop.Plugin.Widgets.ZalmeVex;
using Nop.Services.Configuration;
using Nop.Services.Orders;

public class HostController(ZalmeVexPlugin plugin, IOrderService orderService, ISettingService settingService) : Controller
{
    public IActionResult Index() => View("/Shop.cshtml");

    // The cart page draws the order-summary zone with the cart, not an order id.
    public IActionResult Cart() => View("/Shop.cshtml", new { Items = new[] { "item" } });

    [HttpPost]
    public async Task<IActionResult> Checkout()
    {
        var order = new Order();
        await orderService.InsertOrderAsync(order);
        return View("/Shop.cshtml", order.Id);
    }

    [HttpPost]
    public IActionResult Login(string username, string email)
    {
        HttpContext.Session.SetString("Username", username);
        HttpContext.Session.SetString("Email", email ?? "");
        return Redirect("/");
    }

    [HttpPost]
    public IActionResult Logout()
    {
        HttpContext.Session.Clear();
        return Redirect("/");
    }

    // Set by the host once the manager has been sent the visit; the plug-in then leaves the head tag empty.
    [HttpPost]
    public IActionResult SentToManager()
    {
        HttpContext.Session.SetInt32("SentToManager", 1);
        return Redirect("/");
    }

    [HttpPost]
    public IActionResult Scope(int storeId)
    {
        HttpContext.Session.SetInt32("StoreScope", storeId);
        return Redirect(plugin.GetConfigurationPageUrl());
    }

    [HttpPost]
    public async Task<IActionResult> Install()
    {
        await plugin.InstallAsync();
        return Redirect("/");
    }

    [HttpPost]
    public async Task<IActionResult> Uninstall()
    {
        await plugin.UninstallAsync();
        return Redirect("/");
    }

    [HttpGet]
    public async Task<IActionResult> Setting(string key, int storeId = 0) =>
        Content(await settingService.GetSettingByKeyAsync<string>(key, "", storeId));

    [HttpPost]
    public async Task<IActionResult> Setting(string key, string value, int storeId = 0)
    {
        await settingService.SetSettingAsync(key, value ?? "", storeId);
        return Redirect("/");
    }
}
