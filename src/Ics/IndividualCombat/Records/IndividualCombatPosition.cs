/*
 * Stored position with a long Id, a time and coordinates; the device number is kept outside it.
 */
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.IndividualCombat.Records;

public class IndividualCombatPosition : Entity<long>
{
    public DateTime RecordTime { get; set; }
    public double Longitude { get; set; }
    public double Latitude { get; set; }
}
