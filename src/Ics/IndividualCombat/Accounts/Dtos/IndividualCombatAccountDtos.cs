/*
 * Account transfer shapes: the output adds the Guid Id from EntityDto to Account, Name and ImIcon,
 * while the create and update inputs carry those three fields with no Id.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.IndividualCombat.Accounts.Dtos;

public class IndividualCombatAccountDto : EntityDto<Guid>
{
    public string Account { get; set; }
    public string Name { get; set; }
    public string ImIcon { get; set; }
}

public class CreateIndividualCombatAccountDto
{
    public string Account { get; set; }
    public string Name { get; set; }
    public string ImIcon { get; set; }
}

public class UpdateIndividualCombatAccountDto : CreateIndividualCombatAccountDto;
