// Stand-in for ABP's DDD domain package (not served): entities, events, an in-memory repository base.
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Volo.Abp.Linq;

namespace Volo.Abp.Domain.Entities
{
    public abstract class Entity<TKey>
    {
        public TKey Id { get; set; }
    }
}

namespace Volo.Abp.Domain.Entities.Events
{
    public abstract class EntityEventData<TEntity>(TEntity entity)
    {
        public TEntity Entity { get; } = entity;
    }

    public class EntityCreatedEventData<TEntity>(TEntity entity) : EntityEventData<TEntity>(entity);

    public class EntityUpdatedEventData<TEntity>(TEntity entity) : EntityEventData<TEntity>(entity);

    public class EntityDeletedEventData<TEntity>(TEntity entity) : EntityEventData<TEntity>(entity);
}

namespace Volo.Abp.Linq
{
    public interface IAsyncQueryableExecuter
    {
        Task<List<T>> ToListAsync<T>(IQueryable<T> queryable);
    }
}

namespace Volo.Abp.Domain.Repositories
{
    public interface IRepository<TEntity, TKey>
    {
        IAsyncQueryableExecuter AsyncExecuter { get; }
        Task<IQueryable<TEntity>> GetQueryableAsync();
        Task<List<TEntity>> GetListAsync();
        Task<TEntity> GetAsync(TKey id);
        Task<TEntity> InsertAsync(TEntity entity);
        Task<TEntity> UpdateAsync(TEntity entity);
        Task DeleteAsync(TKey id);
    }

    public abstract class InMemoryRepository<TEntity, TKey>(ILocalEventBus localEventBus) : IRepository<TEntity, TKey>,
        IAsyncQueryableExecuter, ISingletonDependency where TEntity : Entity<TKey>
    {
        private readonly List<TEntity> _entities = new();

        public IAsyncQueryableExecuter AsyncExecuter => this;

        public Task<List<T>> ToListAsync<T>(IQueryable<T> queryable) => Task.FromResult(queryable.ToList());

        public async Task<IQueryable<TEntity>> GetQueryableAsync() => (await GetListAsync()).AsQueryable();

        public Task<List<TEntity>> GetListAsync()
        {
            lock (_entities) return Task.FromResult(_entities.ToList());
        }

        public Task<TEntity> GetAsync(TKey id)
        {
            // A missing id throws AbpException here, where ABP's repositories throw
            // EntityNotFoundException.
            lock (_entities)
                return Task.FromResult(_entities.Find(x => x.Id.Equals(id)) ?? throw new AbpException($"No {typeof(TEntity).Name} {id}."));
        }

        public async Task<TEntity> InsertAsync(TEntity entity)
        {
            lock (_entities) _entities.Add(entity);
            // Events are published as each change is made, whereas ABP raises entity events when
            // the unit of work saves.
            await localEventBus.PublishAsync(new EntityCreatedEventData<TEntity>(entity));
            return entity;
        }

        public async Task<TEntity> UpdateAsync(TEntity entity)
        {
            lock (_entities) _entities[_entities.FindIndex(x => x.Id.Equals(entity.Id))] = entity;
            await localEventBus.PublishAsync(new EntityUpdatedEventData<TEntity>(entity));
            return entity;
        }

        public async Task DeleteAsync(TKey id)
        {
            // Deleting a missing id throws through GetAsync, while ABP's delete by id returns
            // without error when nothing is found.
            var entity = await GetAsync(id);
            lock (_entities) _entities.Remove(entity);
            await localEventBus.PublishAsync(new EntityDeletedEventData<TEntity>(entity));
        }
    }
}
