/*
 * Entries are device-number and position pairs in one list, locked on each access because one
 * instance serves every caller; inserts return the given entity unchanged.
 */
using Volo.Abp.DependencyInjection;

namespace Zalvotia.Ics.IndividualCombat.Records;

/// <summary>
/// Keeps the positions with their device number in memory for the life of the application.
/// </summary>
public class IndividualCombatPositionRepository : IIndividualCombatPositionRepository, ISingletonDependency
{
    private readonly List<(string DeviceNo, IndividualCombatPosition Position)> _positions = new();

    public Task<IndividualCombatPosition> InsertAsync(string deviceNo, IndividualCombatPosition entity)
    {
        lock (_positions) _positions.Add((deviceNo, entity));
        return Task.FromResult(entity);
    }

    public Task<List<IndividualCombatPosition>> GetListAsync(string deviceNo, DateTime startTime, DateTime endTime)
    {
        // Both time bounds are inclusive and the output is ordered by RecordTime: with points at
        // 10:00, 10:05 and 10:10 and a 10:00–10:05 window, the first two come back. ToList runs
        // inside the lock.
        lock (_positions)
            return Task.FromResult(_positions.Where(x => x.DeviceNo == deviceNo).Select(x => x.Position)
                .Where(x => x.RecordTime >= startTime && x.RecordTime <= endTime).OrderBy(x => x.RecordTime).ToList());
    }
}
