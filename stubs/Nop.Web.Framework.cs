// Stand-in for the nopCommerce host's Nop.Web.Framework: only what the plug-in uses.
using System.ComponentModel;
using Microsoft.AspNetCore.Mvc;

namespace Nop.Web.Framework
{
    public static class AreaNames { public const string Admin = "Admin"; }
}

namespace Nop.Web.Framework.Controllers
{
    public abstract class BasePluginController : Controller
    {
        // The host's access-denied page, here a plain 403.
        protected virtual IActionResult AccessDeniedView() => StatusCode(403, "Access denied");
    }
}

namespace Nop.Web.Framework.Mvc.Filters
{
    // Marks admin controllers; the controller's own permission check does the refusing.
    public class AuthorizeAdminAttribute : Attribute { }
}

namespace Nop.Web.Framework.Components
{
    public abstract class NopViewComponent : ViewComponent { }
}

namespace Nop.Web.Framework.Infrastructure
{
    public static class PublicWidgetZones
    {
        public const string HeadTag = "head_html_tag";
        public const string BodyStartHtmlTagAfter = "body_start_html_tag_after";
        public const string OrderSummaryContentAfter = "order_summary_content_after";
    }
}

namespace Nop.Web.Framework.Models
{
    public record BaseNopModel { }
}

namespace Nop.Web.Framework.Mvc.ModelBinding
{
    // Labels a model property with its locale resource key.
    public class NopResourceDisplayNameAttribute(string resourceKey) : DisplayNameAttribute(resourceKey) { }
}
