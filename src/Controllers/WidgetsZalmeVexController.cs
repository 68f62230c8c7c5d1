/*
 * Admin-only page for editing the chatbot id and tracking script for a store scope. The GET action
 * loads ZalmeVexSettings for the active scope into a ConfigurationModel and renders the plugin's
 * view. The POST action reloads the settings for that same scope, copies both posted fields into
 * them, and saves each with its per-store override flag. It then clears the settings cache once
 * and shows the GET page again with a success notice. Both actions check the ManageWidgets
 * permission before touching settings.
 */
using Microsoft.AspNetCore.Mvc;
using Nop.Core;
using Nop.Web.Framework;
using Nop.Web.Framework.Controllers;
using Nop.Web.Framework.Mvc.Filters;
using Nop.Plugin.Widgets.ZalmeVex.Models;
using Nop.Core.Configuration;
using Nop.Services.Configuration;
using Nop.Services.Messages;
using Nop.Services.Localization;
using Nop.Services.Security;
using System.Threading.Tasks;

namespace Nop.Plugin.Widgets.ZalmeVex.Controllers
{
    [AuthorizeAdmin]
    [Area(AreaNames.Admin)]
    [AutoValidateAntiforgeryToken]
    public partial class WidgetsZalmeVexController : BasePluginController
    {
        private readonly ILocalizationService _localizationService;
        private readonly INotificationService _notificationService;
        private readonly IPermissionService _permissionService;
        private readonly ISettingService _settingService;
        private readonly IStoreContext _storeContext;

        public WidgetsZalmeVexController(ILocalizationService localizationService,
            INotificationService notificationService,
            IPermissionService permissionService,
            ISettingService settingService,
            IStoreContext storeContext)
        {
            _localizationService = localizationService;
            _notificationService = notificationService;
            _permissionService = permissionService;
            _settingService = settingService;
            _storeContext = storeContext;
        }

        public async Task<IActionResult> Configure()
        {
                if (!await _permissionService.AuthorizeAsync(StandardPermissionProvider.ManageWidgets))
                    return AccessDeniedView();

                //load settings for a chosen store scope
                var storeScope = await _storeContext.GetActiveStoreScopeConfigurationAsync();
                // With scope 0 this loads the shared values; with a store id it loads that store's
                // values and falls back to shared ones.
                var ChatbotPluginSettings = await _settingService.LoadSettingAsync<ZalmeVexSettings>(storeScope);

                var model = new ConfigurationModel()
                {
                    ChatBotId = ChatbotPluginSettings.ChatBotId,
                    TrackingScript = ChatbotPluginSettings.TrackingScript,
                    ActiveStoreScopeConfiguration = storeScope,
                };

                return View("~/Plugins/Widgets.ZalmeVex/Views/Configure.cshtml", model);
        }

        [HttpPost]
        public async Task<IActionResult> Configure(ConfigurationModel model)
        {
            if (!await _permissionService.AuthorizeAsync(StandardPermissionProvider.ManageWidgets))
                return AccessDeniedView();

            //load settings for a chosen store scope
            var storeScope = await _storeContext.GetActiveStoreScopeConfigurationAsync();
            var ChatbotPluginSettings = await _settingService.LoadSettingAsync<ZalmeVexSettings>(storeScope);

            //save settings
            ChatbotPluginSettings.ChatBotId = model.ChatBotId;

            // The clearCache argument is false so the cache is not flushed after each save; it is
            // cleared once after both fields are written.
            await _settingService.SaveSettingOverridablePerStoreAsync(ChatbotPluginSettings, x => x.ChatBotId, model.ChatBotId_OverrideForStore, storeScope, false);

            //save settings
            ChatbotPluginSettings.TrackingScript = model.TrackingScript;


            await _settingService.SaveSettingOverridablePerStoreAsync(ChatbotPluginSettings, x => x.TrackingScript, model.TrackingScript_OverrideForStore, storeScope, false);

            //now clear settings cache
            await _settingService.ClearCacheAsync();

            _notificationService.SuccessNotification(await _localizationService.GetResourceAsync("Admin.Plugins.Saved"));

            // Re-runs the GET action, so the permission check and settings load happen again and
            // the form shows the values just saved.
            return await Configure();
        }
    }
}
