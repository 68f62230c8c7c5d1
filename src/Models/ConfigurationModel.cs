/*
 * Carries the admin form's values between the configuration controller and its view: each setting
 * is paired with a flag that says whether it is saved for the chosen store, along with the store
 * scope the form was loaded under.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Web.Framework.Models;
using Nop.Web.Framework.Mvc.ModelBinding;

namespace Nop.Plugin.Widgets.ZalmeVex.Models
{
    /// <summary>
    /// Represents plugin configuration model
    /// </summary>
    public record ConfigurationModel : BaseNopModel
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Chatbot identifier
        /// </summary>
        [NopResourceDisplayName("Plugins.Widgets.ZalmeVex.ChatBotId")]
        public string ChatBotId { get; set; }

        /// <summary>
        /// Gets or sets the value of used Chatbot identifier for store
        /// </summary>
        public bool ChatBotId_OverrideForStore { get; set; }


        /// <summary>
        /// Raw script text entered by the administrator; its label comes from this resource key.
        /// </summary>
        [NopResourceDisplayName("Plugins.Widgets.ZalmeVex.TrackingScript")]
        public string TrackingScript { get; set; }

        /// <summary>
        /// Passed to SaveSettingOverridablePerStoreAsync to decide whether TrackingScript gets a
        /// store-specific value.
        /// </summary>
        public bool TrackingScript_OverrideForStore { get; set; }

        /// <summary>
        /// Gets or sets the active store scope configuration
        /// </summary>
        public int ActiveStoreScopeConfiguration { get; set; }

        #endregion
    }
}
