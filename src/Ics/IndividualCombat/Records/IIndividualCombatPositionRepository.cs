/*
 * Stores each position under a device number passed separately, and lists one device's positions
 * between two times.
 */
namespace Zalvotia.Ics.IndividualCombat.Records;

public interface IIndividualCombatPositionRepository
{
    Task<IndividualCombatPosition> InsertAsync(string deviceNo, IndividualCombatPosition entity);
    Task<List<IndividualCombatPosition>> GetListAsync(string deviceNo, DateTime startTime, DateTime endTime);
}
