// Stand-in for the nopCommerce host's Nop.Services: only what the plug-in calls, kept in memory.
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Http;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Domain.Orders;
using Nop.Core.Domain.Security;
using Nop.Services.Plugins;

namespace Nop.Services.Configuration
{
    public interface ISettingService
    {
        Task<T> GetSettingByKeyAsync<T>(string key, T defaultValue = default, int storeId = 0, bool loadSharedValueIfNotFound = false);
        Task SetSettingAsync<T>(string key, T value, int storeId = 0, bool clearCache = true);
        Task SaveSettingAsync<T>(T settings, int storeId = 0) where T : ISettings, new();
        Task<T> LoadSettingAsync<T>(int storeId = 0) where T : ISettings, new();
        Task SaveSettingOverridablePerStoreAsync<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector,
            bool overrideForStore, int storeId = 0, bool clearCache = true) where T : ISettings, new();
        Task DeleteSettingAsync<T>() where T : ISettings, new();
        Task ClearCacheAsync();
    }

    // Values are kept as text per lower-cased key and store id; store 0 holds the values shared by all stores.
    // A settings class stands under the keys "<class name>.<property>".
    public class SettingService : ISettingService
    {
        private readonly ConcurrentDictionary<(string Key, int StoreId), string> _values = new();

        private static string Normalize(string key) => key.Trim().ToLowerInvariant();

        private static string KeyOf<T>(string propertyName) => Normalize($"{typeof(T).Name}.{propertyName}");

        public Task<T> GetSettingByKeyAsync<T>(string key, T defaultValue = default, int storeId = 0, bool loadSharedValueIfNotFound = false)
        {
            key = Normalize(key);
            if (_values.TryGetValue((key, storeId), out var value) || loadSharedValueIfNotFound && _values.TryGetValue((key, 0), out value))
                return Task.FromResult((T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value));
            return Task.FromResult(defaultValue);
        }

        public Task SetSettingAsync<T>(string key, T value, int storeId = 0, bool clearCache = true)
        {
            _values[(Normalize(key), storeId)] = value == null ? "" : TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
            return Task.CompletedTask;
        }

        public async Task SaveSettingAsync<T>(T settings, int storeId = 0) where T : ISettings, new()
        {
            foreach (var property in typeof(T).GetProperties())
                await SetSettingAsync(KeyOf<T>(property.Name), property.GetValue(settings), storeId);
        }

        // Each property takes the store's own value, else the shared one, else keeps its default.
        public async Task<T> LoadSettingAsync<T>(int storeId = 0) where T : ISettings, new()
        {
            var settings = new T();
            foreach (var property in typeof(T).GetProperties())
            {
                var value = await GetSettingByKeyAsync<string>(KeyOf<T>(property.Name), null, storeId, true);
                if (value != null)
                    property.SetValue(settings, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(value));
            }
            return settings;
        }

        // Saved for the store when it overrides or when the scope is all stores; else the store's own value is removed.
        public async Task SaveSettingOverridablePerStoreAsync<T, TPropType>(T settings, Expression<Func<T, TPropType>> keySelector,
            bool overrideForStore, int storeId = 0, bool clearCache = true) where T : ISettings, new()
        {
            var key = KeyOf<T>(((MemberExpression)keySelector.Body).Member.Name);
            if (overrideForStore || storeId == 0)
                await SetSettingAsync(key, keySelector.Compile()(settings), storeId);
            else
                _values.TryRemove((key, storeId), out _);
        }

        public Task DeleteSettingAsync<T>() where T : ISettings, new()
        {
            var prefix = KeyOf<T>("");
            foreach (var entry in _values.Keys.Where(entry => entry.Key.StartsWith(prefix)))
                _values.TryRemove(entry, out _);
            return Task.CompletedTask;
        }

        // Nothing is cached here.
        public Task ClearCacheAsync() => Task.CompletedTask;
    }
}

namespace Nop.Services.Localization
{
    public interface ILocalizationService
    {
        Task<string> GetResourceAsync(string resourceKey);
        Task AddOrUpdateLocaleResourceAsync(IDictionary<string, string> resources);
        Task DeleteLocaleResourcesAsync(string resourceNamePrefix);
    }

    // One language; a missing resource reads as its own key.
    public class LocalizationService : ILocalizationService
    {
        private readonly ConcurrentDictionary<string, string> _resources = new(StringComparer.OrdinalIgnoreCase);

        public Task<string> GetResourceAsync(string resourceKey) =>
            Task.FromResult(_resources.TryGetValue(resourceKey, out var value) ? value : resourceKey);

        public Task AddOrUpdateLocaleResourceAsync(IDictionary<string, string> resources)
        {
            foreach (var resource in resources)
                _resources[resource.Key] = resource.Value;
            return Task.CompletedTask;
        }

        public Task DeleteLocaleResourcesAsync(string resourceNamePrefix)
        {
            foreach (var key in _resources.Keys.Where(key => key.StartsWith(resourceNamePrefix, StringComparison.OrdinalIgnoreCase)))
                _resources.TryRemove(key, out _);
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Messages
{
    public interface INotificationService { void SuccessNotification(string message); }

    // The message is kept on the current request as "Notification", where the host's layout shows it.
    public class NotificationService(IHttpContextAccessor accessor) : INotificationService
    {
        /// <summary>
        /// The message lives only for the current request, so it is gone after a redirect;
        /// nopCommerce instead keeps notifications in TempData, which survives one redirect.
        /// </summary>
        public void SuccessNotification(string message) => accessor.HttpContext.Items["Notification"] = message;
    }
}

namespace Nop.Services.Orders
{
    public interface IOrderService
    {
        Task<Order> GetOrderByIdAsync(int orderId);
        Task InsertOrderAsync(Order order);
    }

    // Orders are numbered from 1 in the order they are placed.
    public class OrderService : IOrderService
    {
        private readonly ConcurrentDictionary<int, Order> _orders = new();
        private int _lastId;

        public Task<Order> GetOrderByIdAsync(int orderId) => Task.FromResult(_orders.GetValueOrDefault(orderId));

        public Task InsertOrderAsync(Order order)
        {
            order.Id = Interlocked.Increment(ref _lastId);
            _orders[order.Id] = order;
            return Task.CompletedTask;
        }
    }
}

namespace Nop.Services.Security
{
    public interface IPermissionService { Task<bool> AuthorizeAsync(PermissionRecord permission); }

    // A signed-in customer holds every permission; a guest holds none.
    public class PermissionService(IWorkContext workContext) : IPermissionService
    {
        /// <summary>
        /// The permission asked for is ignored here; nopCommerce grants it only when one of the
        /// customer's roles holds that permission.
        /// </summary>
        public async Task<bool> AuthorizeAsync(PermissionRecord permission) =>
            (await workContext.GetCurrentCustomerAsync()).Username != null;
    }

    public static class StandardPermissionProvider
    {
        public static readonly PermissionRecord ManageWidgets = new() { SystemName = "ManageWidgets" };
    }
}

namespace Nop.Services.Plugins
{
    public interface IPlugin
    {
        string GetConfigurationPageUrl();
        Task InstallAsync();
        Task UninstallAsync();
    }

    public abstract class BasePlugin : IPlugin
    {
        public virtual string GetConfigurationPageUrl() => null;
        public virtual Task InstallAsync() => Task.CompletedTask;
        public virtual Task UninstallAsync() => Task.CompletedTask;
    }
}

namespace Nop.Services.Cms
{
    public interface IWidgetPlugin : IPlugin
    {
        Task<IList<string>> GetWidgetZonesAsync();
        string GetWidgetViewComponentName(string widgetZone);
        bool HideInWidgetList { get; }
    }
}
