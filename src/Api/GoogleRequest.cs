/*
 * Issues a GET through the caller's HttpClient to the URL the transaction builds. The response is
 * awaited but not inspected.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace Nop.Plugin.Widgets.ZalmeVex.Api
{
    public class GoogleRequest
    {
        public string AccountCode { get; set; }
        public string HostName { get; set; }
        public string PageTitle { get; set; }
        public string Culture { get; set; }

        public async Task SendRequest(Transaction transaction, HttpClient httpClient)
        {
            var url = transaction.CreateParameterString();

            await httpClient.GetAsync(url);
        }
    }
}
