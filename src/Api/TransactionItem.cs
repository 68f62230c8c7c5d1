/*
 * Builds a fixed parameter fragment that ends in an ampersand and does not depend on any item
 * data.
 */
namespace Nop.Plugin.Widgets.ZalmeVex.Api
{
    public class TransactionItem
    {
        public string CreateParameterString()
        {
            var result = "";
            result += "it";
            result += "&";

            return result;
        }
    }
}
