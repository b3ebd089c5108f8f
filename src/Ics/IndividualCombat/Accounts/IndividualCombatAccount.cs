/*
 * Stored account with a Guid Id plus Account, Name and ImIcon, mirroring its DTOs.
 */
using Volo.Abp.Domain.Entities;

namespace Zalvotia.Ics.IndividualCombat.Accounts;

public class IndividualCombatAccount : Entity<Guid>
{
    public string Account { get; set; }
    public string Name { get; set; }
    public string ImIcon { get; set; }
}
