// The start: does the nopCommerce host's part for the plug-in, with the stand-in services from stubs/.
using Nop.Core;
using Nop.Plugin.Widgets.ZalmeVex;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Messages;
using Nop.Services.Orders;
using Nop.Services.Security;

// Session state needs a distributed cache; the in-memory one lasts only as long as the process.
var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllersWithViews();
builder.Services.AddDistributedMemoryCache();
builder.Services.AddSession();
builder.Services.AddHttpContextAccessor();
// These are registered as singletons so the in-memory stores outlive each request; the ones tied
// to the caller read it on each call through IHttpContextAccessor.
builder.Services.AddSingleton<IWebHelper, WebHelper>();
builder.Services.AddSingleton<IStoreContext, StoreContext>();
builder.Services.AddSingleton<IWorkContext, WorkContext>();
builder.Services.AddSingleton<ISettingService, SettingService>();
builder.Services.AddSingleton<ILocalizationService, LocalizationService>();
builder.Services.AddSingleton<INotificationService, NotificationService>();
builder.Services.AddSingleton<IOrderService, OrderService>();
builder.Services.AddSingleton<IPermissionService, PermissionService>();
builder.Services.AddSingleton<ZalmeVexPlugin>();

var app = builder.Build();
// Seeded before the plug-in installs; this is the text the admin page shows after a save.
await app.Services.GetRequiredService<ILocalizationService>().AddOrUpdateLocaleResourceAsync(
    new Dictionary<string, string> { ["Admin.Plugins.Saved"] = "The plugin settings have been saved." });
// Runs once at startup, so the plug-in's settings exist before the first request.
await app.Services.GetRequiredService<ZalmeVexPlugin>().InstallAsync();

app.UseSession();
// Tried first, so /Admin/... paths reach the area's controller; any single path segment falls
// through to the host route, and "/" gives Index.
app.MapControllerRoute("areas", "{area:exists}/{controller}/{action}");
app.MapControllerRoute("host", "{action=Index}", new { controller = "Host" });
app.Run();
