/*
 * Adds the plugin as a storefront widget in three public zones, all drawn by the same view
 * component, and points the admin to its configuration page. On install it seeds two key-value
 * settings with empty strings when they are absent, then saves ZalmeVexSettings with an empty
 * chatbot id and the tracking script just read. On uninstall it deletes the ZalmeVexSettings
 * values and the plugin's locale strings before the base uninstall runs.
 */
using Microsoft.AspNetCore.Routing;
using Nop.Core;
using Nop.Plugin.Widgets.ZalmeVex.Components;
using Nop.Services.Cms;
using Nop.Services.Configuration;
using Nop.Services.Localization;
using Nop.Services.Plugins;
using Nop.Web.Framework.Infrastructure;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Nop.Plugin.Widgets.ZalmeVex
{
    /// <summary>
    /// Represents the Chatbot widget
    /// </summary>
    public partial class ZalmeVexPlugin : BasePlugin, IWidgetPlugin
    {
        #region Fields

        private readonly IWebHelper _webHelper;
        private readonly ISettingService _settingService;
        private readonly ILocalizationService _localizationService;

        #endregion

        #region Ctor

        public ZalmeVexPlugin(IWebHelper webHelper,
            ISettingService settingService,
            ILocalizationService localizationService)
        {
            _webHelper = webHelper;
            _settingService = settingService;
            _localizationService = localizationService;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets widget zones where this widget should be rendered
        /// </summary>
        /// <returns>Widget zones</returns>
        public Task<IList<string>> GetWidgetZonesAsync()
        {
            // The view component branches on which of these three zones it is invoked for.
            return Task.FromResult<IList<string>>(new List<string>
            {
                PublicWidgetZones.HeadTag,
                PublicWidgetZones.BodyStartHtmlTagAfter,
                PublicWidgetZones.OrderSummaryContentAfter
            });
        }

        /// <summary>
        /// Gets a configuration page URL
        /// </summary>
        public override string GetConfigurationPageUrl()
        {
            // The appended path leads to the Configure action of WidgetsZalmeVexController in the
            // admin area.
            return $"{_webHelper.GetStoreLocation()}Admin/WidgetsZalmeVex/Configure";
        }

        /// <summary>
        /// Gets a name of a view component for displaying widget
        /// </summary>
        /// <param name="widgetZone">Name of the widget zone</param>
        /// <returns>View component name</returns>
        public string GetWidgetViewComponentName(string widgetZone)
        {
            // These zones return the name set in the component's ViewComponent attribute; any other
            // zone gets null.
            if(widgetZone == PublicWidgetZones.HeadTag)
                return "WidgetsZalmeVex";

            if(widgetZone == PublicWidgetZones.BodyStartHtmlTagAfter)
                return "WidgetsZalmeVex";

            if( widgetZone == PublicWidgetZones.OrderSummaryContentAfter)
                return "WidgetsZalmeVex";

            return null;
        }

        /// <summary>
        /// Install the plugin
        /// </summary>
        /// <returns>A task that represents the asynchronous operation</returns>
        public override async Task InstallAsync()
        {
            // The setting is written only when the key is missing, so a script an administrator
            // already saved, even an empty one, survives a reinstall.
            var orderCompleteSetting = await _settingService.GetSettingByKeyAsync<string>("spimobsettings.orderCompleteTrackingScript");
            if(orderCompleteSetting == null)
            {
                orderCompleteSetting = "";
                await _settingService.SetSettingAsync("spimobsettings.orderCompleteTrackingScript", orderCompleteSetting);
            }

            // Same seeding rule as above; the value read here is also copied into
            // ZalmeVexSettings.TrackingScript below.
            var trackingScript = await _settingService.GetSettingByKeyAsync<string>("spimobsettings.trackingscript");
            if(trackingScript == null)
            {
                trackingScript = "";
                await _settingService.SetSettingAsync("spimobsettings.trackingscript", trackingScript);
            }

            //settings
            await _settingService.SaveSettingAsync(new ZalmeVexSettings
            {
                ChatBotId = "",
                TrackingScript = trackingScript,
            });

            // The dictionary is empty, so this call adds no resource strings.
            async Task installActions()
            {
                //locales
                await _localizationService.AddOrUpdateLocaleResourceAsync(new Dictionary<string, string>
                {

                });
            }

            await installActions();

            await base.InstallAsync();
        }

        /// <summary>
        /// Uninstall the plugin
        /// </summary>
        /// <returns>A task that represents the asynchronous operation</returns>
        public override async Task UninstallAsync()
        {
            // Removes the stored ZalmeVexSettings values, then every locale string under the
            // plugin's resource prefix.
            await _settingService.DeleteSettingAsync<ZalmeVexSettings>();

            //locales
            await _localizationService.DeleteLocaleResourcesAsync("Plugins.Widgets.ZalmeVex");

            await base.UninstallAsync();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether to hide this plugin on the widget list page in the admin area
        /// </summary>
        public bool HideInWidgetList => true;

        #endregion
    }
}
