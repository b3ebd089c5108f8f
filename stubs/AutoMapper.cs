// Stand-in for ABP's object mapping and AutoMapper integration (not served), handing on to AutoMapper 14.
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);
        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }

    public interface IObjectMapper<TContext> : IObjectMapper;
}

namespace Volo.Abp.AutoMapper
{
    public class AbpAutoMapperOptions
    {
        public List<Action<IMapperConfigurationExpression>> Configurators { get; } = new();
        public bool Validate { get; set; }

        public void AddMaps<TModule>(bool validate = false)
        {
            Configurators.Add(cfg => cfg.AddMaps(typeof(TModule).Assembly));
            // Setting validate on any call makes the stub check the whole configuration when the
            // mapper is built, while ABP validates only the profiles in assemblies added with
            // validate set.
            Validate |= validate;
        }
    }

    public class AutoMapperObjectMapper<TContext>(IMapper mapper) : IObjectMapper<TContext>
    {
        public TDestination Map<TSource, TDestination>(TSource source) => mapper.Map<TSource, TDestination>(source);

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination) => mapper.Map(source, destination);
    }

    public static class AbpAutoMapperServiceCollectionExtensions
    {
        public static IServiceCollection AddAutoMapperObjectMapper<TContext>(this IServiceCollection services) =>
            services.AddTransient<IObjectMapper<TContext>, AutoMapperObjectMapper<TContext>>();
    }

    public class AbpAutoMapperModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.AddSingleton(provider =>
            {
                var options = provider.GetRequiredService<IOptions<AbpAutoMapperOptions>>().Value;
                var configuration = new MapperConfiguration(cfg => options.Configurators.ForEach(x => x(cfg)));
                if (options.Validate) configuration.AssertConfigurationIsValid();
                return configuration.CreateMapper();
            });
            context.Services.AddTransient<IObjectMapper, AutoMapperObjectMapper<AbpAutoMapperModule>>();
        }

        public override void OnApplicationInitialization(ApplicationInitializationContext context) =>
            context.ServiceProvider.GetRequiredService<IMapper>();
    }
}
