/*
 * Guid-keyed record repository contract, implemented by the shared in-memory repository base,
 * which publishes entity events through the local event bus.
 */
using Volo.Abp.Domain.Repositories;
using Volo.Abp.EventBus;

namespace Zalvotia.Ics.IndividualCombat.Records;

public interface IIndividualCombatRecordRepository : IRepository<IndividualCombatRecord, Guid>;

public class IndividualCombatRecordRepository(ILocalEventBus localEventBus)
    : InMemoryRepository<IndividualCombatRecord, Guid>(localEventBus), IIndividualCombatRecordRepository;
