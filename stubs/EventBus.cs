// Stand-in for ABP's local event bus (not served): awaits each registered handler of the event's type.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace Volo.Abp.EventBus;

public interface ILocalEventHandler<in TEvent>
{
    Task HandleEventAsync(TEvent eventData);
}

public interface ILocalEventBus
{
    Task PublishAsync<TEvent>(TEvent eventData);
}

public class LocalEventBus(IServiceProvider serviceProvider) : ILocalEventBus, ISingletonDependency
{
    public async Task PublishAsync<TEvent>(TEvent eventData)
    {
        foreach (var handler in serviceProvider.GetServices<ILocalEventHandler<TEvent>>()) await handler.HandleEventAsync(eventData);
    }
}

public class AbpEventBusModule : AbpModule
{
    // Handlers are also exposed under each ILocalEventHandler<T> they implement.
    public override void PreConfigureServices(ServiceConfigurationContext context) => context.Services.OnExposing(exposing =>
    {
        foreach (var type in exposing.ImplementationType.GetInterfaces())
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(ILocalEventHandler<>) &&
                !exposing.ExposedTypes.Contains(new ServiceIdentifier(type)))
                exposing.ExposedTypes.Add(new ServiceIdentifier(type));
    });
}
