// Stand-in for ABP's DDD application package (not served): DTO bases, ApplicationService, CrudAppService.
using System.Linq.Dynamic.Core;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.Application
{
    [DependsOn(typeof(EventBus.AbpEventBusModule))]
    public class AbpDddApplicationModule : AbpModule
    {
        // No property injection: each app service is made by a factory that hands it its service provider.
        public override void PostConfigureServices(ServiceConfigurationContext context)
        {
            var services = context.Services;
            for (var i = 0; i < services.Count; i++)
            {
                var d = services[i];
                if (!d.IsKeyedService && d.ImplementationType?.IsSubclassOf(typeof(Services.ApplicationService)) == true)
                    services[i] = new ServiceDescriptor(d.ServiceType, provider =>
                    {
                        var service = (Services.ApplicationService)ActivatorUtilities.CreateInstance(provider, d.ImplementationType);
                        service.ServiceProvider = provider;
                        return service;
                    }, d.Lifetime);
            }
        }
    }
}

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }

    public class ListResultDto<T>(IReadOnlyList<T> items)
    {
        public IReadOnlyList<T> Items { get; } = items;
    }

    public class PagedResultDto<T>(long totalCount, IReadOnlyList<T> items) : ListResultDto<T>(items)
    {
        public long TotalCount { get; } = totalCount;
    }

    public class PagedAndSortedResultRequestDto
    {
        public int SkipCount { get; set; }
        /// <summary>
        /// This stub sets no upper limit on MaxResultCount, whereas ABP's paged request DTO rejects
        /// values above its maximum count during validation.
        /// </summary>
        public int MaxResultCount { get; set; } = 10;
        public string Sorting { get; set; }
    }
}

namespace Volo.Abp.Application.Services
{
    public interface IApplicationService;

    public abstract class ApplicationService : IApplicationService, ITransientDependency
    {
        public IServiceProvider ServiceProvider { get; set; }
        protected Type LocalizationResource { get; set; }
        protected Type ObjectMapperContext { get; set; }

        protected IObjectMapper ObjectMapper => (IObjectMapper)ServiceProvider.GetRequiredService(
            ObjectMapperContext == null ? typeof(IObjectMapper) : typeof(IObjectMapper<>).MakeGenericType(ObjectMapperContext));

        protected Task CheckPolicyAsync(string policyName)
        {
            // The stub looks the name up directly in PermissionGrantStore, while ABP resolves
            // policies through its authorization service and permission definitions; ABP also
            // skips the check for an empty name, and this stub only for null.
            if (policyName != null && !ServiceProvider.GetRequiredService<PermissionGrantStore>().IsGranted(policyName))
                throw new AbpAuthorizationException($"{policyName} is not granted.");
            return Task.CompletedTask;
        }
    }

    public interface ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput> : IApplicationService
    {
        Task<TEntityDto> GetAsync(TKey id);
        Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
        Task<TEntityDto> CreateAsync(TCreateInput input);
        Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);
        Task DeleteAsync(TKey id);
    }

    public abstract class CrudAppService<TEntity, TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>(
        IRepository<TEntity, TKey> repository) : ApplicationService,
        ICrudAppService<TEntityDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
        where TGetListInput : PagedAndSortedResultRequestDto
    {
        protected virtual string GetPolicyName { get; set; }
        protected virtual string GetListPolicyName { get; set; }
        protected virtual string CreatePolicyName { get; set; }
        protected virtual string UpdatePolicyName { get; set; }
        protected virtual string DeletePolicyName { get; set; }

        public async Task<TEntityDto> GetAsync(TKey id)
        {
            await CheckPolicyAsync(GetPolicyName);
            return ObjectMapper.Map<TEntity, TEntityDto>(await repository.GetAsync(id));
        }

        public async Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input)
        {
            await CheckGetListPolicyAsync();
            var query = await CreateFilteredQueryAsync(input);
            var totalCount = query.Count();
            // With no Sorting, the stub keeps the repository's order, while ABP's CRUD service
            // falls back to a default sorting.
            if (!string.IsNullOrEmpty(input.Sorting)) query = query.OrderBy(input.Sorting);
            var entities = await repository.AsyncExecuter.ToListAsync(query.Skip(input.SkipCount).Take(input.MaxResultCount));
            return new PagedResultDto<TEntityDto>(totalCount, await MapToGetListOutputDtosAsync(entities));
        }

        public async Task<TEntityDto> CreateAsync(TCreateInput input)
        {
            await CheckPolicyAsync(CreatePolicyName);
            var entity = ObjectMapper.Map<TCreateInput, TEntity>(input);
            // The stub always gives an Entity<Guid> a fresh Guid.NewGuid, overwriting any mapped
            // Id, while ABP sets one from its GUID generator only when the Id is empty.
            if (entity is Entity<Guid> guidEntity) guidEntity.Id = Guid.NewGuid();
            return ObjectMapper.Map<TEntity, TEntityDto>(await repository.InsertAsync(entity));
        }

        public async Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input)
        {
            await CheckPolicyAsync(UpdatePolicyName);
            var entity = ObjectMapper.Map(input, await repository.GetAsync(id));
            return ObjectMapper.Map<TEntity, TEntityDto>(await repository.UpdateAsync(entity));
        }

        public async Task DeleteAsync(TKey id)
        {
            await CheckPolicyAsync(DeletePolicyName);
            await repository.DeleteAsync(id);
        }

        protected Task CheckGetListPolicyAsync() => CheckPolicyAsync(GetListPolicyName);

        protected virtual Task<IQueryable<TEntity>> CreateFilteredQueryAsync(TGetListInput input) => repository.GetQueryableAsync();

        protected virtual Task<List<TEntityDto>> MapToGetListOutputDtosAsync(List<TEntity> entities) =>
            Task.FromResult(entities.Select(ObjectMapper.Map<TEntity, TEntityDto>).ToList());
    }
}
