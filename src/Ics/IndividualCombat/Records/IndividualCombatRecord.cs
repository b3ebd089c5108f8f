/*
 * Stored record with a Guid Id; unlike its output DTO, it has no FromName or ToName.
 */
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.IndividualCombat.Records;

public class IndividualCombatRecord : Entity<Guid>
{
    public string FromAccount { get; set; }
    public string ToAccount { get; set; }
    public string MsgType { get; set; }
    public string MsgContent { get; set; }
}
