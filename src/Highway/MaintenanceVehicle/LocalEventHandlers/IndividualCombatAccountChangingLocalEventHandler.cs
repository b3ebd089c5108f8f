/*
 * Keeps the TimServer instant-messaging side in step with IndividualCombatAccount entities by
 * reacting to the ABP local events raised when one is created, updated or deleted. Creation
 * imports the account with its name and icon, then makes it a two-way contact of every other
 * stored account. Update pushes the name and icon to the profile and repeats that contact step.
 * Deletion removes the two-way contact with every other stored account. No state is kept between
 * events: each call re-reads the repository and matches accounts by their Account value.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Zalvotia.Ics.IndividualCombat.Accounts;
using TimServerSDK;
using TimServerSDK.Friends.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Domain.Entities.Events;
using Volo.Abp.EventBus;
using Volo.Abp.Threading;

namespace Zalvotia.Highway.MaintenanceVehicle.LocalEventHandlers;

public class
    IndividualCombatAccountChangingLocalEventHandler : ILocalEventHandler<
    EntityCreatedEventData<IndividualCombatAccount>>,
    ILocalEventHandler<EntityUpdatedEventData<IndividualCombatAccount>>,
    ILocalEventHandler<EntityDeletedEventData<IndividualCombatAccount>>,
    ITransientDependency
{
    private readonly IIndividualCombatAccountRepository _repository;
    private readonly ITimServerApi _timServerApi;
    private readonly ILogger _logger;

    public IndividualCombatAccountChangingLocalEventHandler(
        IIndividualCombatAccountRepository repository,
        ITimServerApi timServerApi,
        ILogger<IndividualCombatAccountChangingLocalEventHandler> logger)
    {
        _repository = repository;
        _timServerApi = timServerApi;
        _logger = logger;
    }

    /// <summary>
    /// 处理实体创建事件
    /// </summary>
    /// <param name="eventData"></param>
    public async Task HandleEventAsync(EntityCreatedEventData<IndividualCombatAccount> eventData)
    {
        var entity = eventData.Entity;

        try
        {
            // An error from registering the account is logged, and the contact step below is skipped.
            await _timServerApi.AccountApi.ImportAsync(entity.Account, entity.Name, entity.ImIcon);
        }
        catch (Exception e)
        {
            _logger.LogException(e);
            return;
        }

        try
        {
            // Every account is loaded and the new one is dropped in memory; with stored accounts
            // A, B and C and A just created, toAccounts holds B and C, and when A is the only
            // account the list is empty and no contact call is made.
            var result = await _repository.GetListAsync();
            result = result.Where(x => x.Account != entity.Account).ToList();
            if (result is { Count: > 0 })
            {
                var toAccounts = result.Select(item => new AddFriendItemDto
                {
                    To_Account = item.Account,
                    AddSource = "AddSource_Type_System"
                }).ToArray();
                // Both links the accounts in each direction; an error here is only logged, so the
                // handler still completes normally.
                await _timServerApi.FriendApi.AddAsync(entity.Account, toAccounts,
                    TimServerSDK.Core.Enums.TimServerFriendAddType.Both, 1);
            }
        }
        catch (Exception e)
        {
            _logger.LogException(e);
        }
    }

    /// <summary>
    /// 处理实体更新事件
    /// </summary>
    /// <param name="eventData"></param>
    public async Task HandleEventAsync(EntityUpdatedEventData<IndividualCombatAccount> eventData)
    {
        var entity = eventData.Entity;
        // This call sits outside the try, so an error from it leaves the handler and the contact
        // step below does not run.
        await _timServerApi.PortraitApi.SetAsync(entity.Account, entity.Name, entity.ImIcon);
        try
        {
            var result = await _repository.GetListAsync();
            result = result.Where(x => x.Account != entity.Account).ToList();
            if (result is { Count: > 0 })
            {
                var toAccounts = result.Select(item => new AddFriendItemDto
                {
                    To_Account = item.Account,
                    AddSource = "AddSource_Type_System"
                }).ToArray();
                await _timServerApi.FriendApi.AddAsync(entity.Account, toAccounts,
                    TimServerSDK.Core.Enums.TimServerFriendAddType.Both, 1);
            }
        }
        catch (Exception e)
        {
            _logger.LogException(e);
        }
    }

    /// <summary>
    /// 处理实体删除事件
    /// </summary>
    /// <param name="eventData"></param>
    public async Task HandleEventAsync(EntityDeletedEventData<IndividualCombatAccount> eventData)
    {
        var entity = eventData.Entity;
        try
        {
            // Unlike the other two handlers, the deleted account is excluded inside the query run
            // by AsyncExecuter, rather than after loading the whole list.
            var queryable = await _repository.GetQueryableAsync();
            var result =
                await _repository.AsyncExecuter.ToListAsync(
                    queryable.Where(x => x.Account != entity.Account));
            if (result is { Count: > 0 })
            {
                var toAccounts = result.Select(item => item.Account).ToArray();
                await _timServerApi.FriendApi.DeleteAsync(entity.Account, toAccounts,
                    TimServerSDK.Core.Enums.TimServerFriendDeleteType.Both);
            }
        }
        catch (Exception e)
        {
            _logger.LogException(e);
        }
    }
}
