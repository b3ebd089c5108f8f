/*
 * Base for this module's application services: it points localization at IndividualCombatResource
 * and object mapping at the maps registered for IndividualCombatApplicationModule.
 */
using Zalvotia.Ics.IndividualCombat.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.IndividualCombat;

public abstract class IndividualCombatAppService : ApplicationService
{
    protected IndividualCombatAppService()
    {
        LocalizationResource = typeof(IndividualCombatResource);
        ObjectMapperContext = typeof(IndividualCombatApplicationModule);
    }
}
