using Nop.Core.Configuration;

namespace Nop.Plugin.Widgets.ZalmeVex
{
    /// <summary>
    /// Represents the Chatbot settings
    /// </summary>
    public class ZalmeVexSettings : ISettings
    {
        #region Properties

        /// <summary>
        /// Gets or sets the Chatbot identifier
        /// </summary>
        public string ChatBotId { get; set; }

        /// <summary>
        /// Gets or sets the Chatbot tracking script
        /// </summary>
        public string TrackingScript { get; set; }

        #endregion
    }
}
