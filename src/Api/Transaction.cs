/*
 * Groups transaction items and supplies the URL that GoogleRequest requests: each item's parameter
 * string in order, joined.
 */
using System.Collections.Generic;

namespace Nop.Plugin.Widgets.ZalmeVex.Api
{
    public class Transaction
    {
        public string CreateParameterString()
        {
            return string.Join("", Items.ConvertAll(item => item.CreateParameterString()));
        }

        public List<TransactionItem> Items { get; set; }
    }
}
