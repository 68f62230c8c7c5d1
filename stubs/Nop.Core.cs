// Stand-in for the nopCommerce host's Nop.Core: only what the plug-in calls, kept in memory and in the session.
using Microsoft.AspNetCore.Http;
using Nop.Core.Domain.Customers;

namespace Nop.Core
{
    public interface IWebHelper { string GetStoreLocation(); }

    public interface IStoreContext { Task<int> GetActiveStoreScopeConfigurationAsync(); }

    public interface IWorkContext { Task<Customer> GetCurrentCustomerAsync(); }

    // The store location of the current request: scheme, host and path base, ending in "/".
    public class WebHelper(IHttpContextAccessor accessor) : IWebHelper
    {
        public string GetStoreLocation()
        {
            var request = accessor.HttpContext.Request;
            return $"{request.Scheme}://{request.Host}{request.PathBase}/";
        }
    }

    // The admin's store scope is the session's "StoreScope"; 0 (all stores) unless the admin chose one.
    public class StoreContext(IHttpContextAccessor accessor) : IStoreContext
    {
        public Task<int> GetActiveStoreScopeConfigurationAsync() =>
            Task.FromResult(accessor.HttpContext?.Session.GetInt32("StoreScope") ?? 0);
    }

    // The signed-in customer is held in the session; a guest has no username and no e-mail.
    public class WorkContext(IHttpContextAccessor accessor) : IWorkContext
    {
        public Task<Customer> GetCurrentCustomerAsync()
        {
            var session = accessor.HttpContext.Session;
            return Task.FromResult(new Customer { Username = session.GetString("Username"), Email = session.GetString("Email") });
        }
    }
}

namespace Nop.Core.Configuration
{
    public interface ISettings { }
}

namespace Nop.Core.Domain.Customers
{
    public class Customer
    {
        public string Username { get; set; }
        public string Email { get; set; }
    }
}

namespace Nop.Core.Domain.Orders
{
    public class Order { public int Id { get; set; } }
}

namespace Nop.Core.Domain.Security
{
    public class PermissionRecord { public string SystemName { get; set; } }
}
