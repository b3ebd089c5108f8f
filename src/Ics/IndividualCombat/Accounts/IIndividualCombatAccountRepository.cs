/*
 * Guid-keyed account repository contract, implemented by the in-memory repository base, which
 * raises entity events through the local event bus.
 */
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus;

namespace Zalvotia.Ics.IndividualCombat.Accounts;

public interface IIndividualCombatAccountRepository : IRepository<IndividualCombatAccount, Guid>;

public class IndividualCombatAccountRepository(ILocalEventBus localEventBus)
    : InMemoryRepository<IndividualCombatAccount, Guid>(localEventBus), IIndividualCombatAccountRepository;
