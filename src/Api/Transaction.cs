/*
 * Groups transaction items and supplies the URL that GoogleRequest requests.
 */
using System.Collections.Generic;

namespace Nop.Plugin.Widgets.ZalmeVex.Api
{
    public class Transaction
    {
        public string CreateParameterString()
        {
            return null;
        }

        public List<TransactionItem> Items { get; set; }
    }
}
