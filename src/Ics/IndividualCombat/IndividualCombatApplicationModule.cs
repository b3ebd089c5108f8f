/*
 * Wires the application layer: DependsOn brings in the domain, contracts, DDD, AutoMapper and
 * TimServer SDK modules, and ConfigureServices registers this module's AutoMapper object mapper
 * and adds its profiles with validation on, so an incomplete map is reported as a configuration
 * error.
 */
using Microsoft.Extensions.DependencyInjection;
using TimServerSDK.Abp;
using Volo.Abp.Application;
using Volo.Abp.AutoMapper;
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.IndividualCombat;

[DependsOn(
    typeof(IndividualCombatDomainModule),
    typeof(IndividualCombatApplicationContractsModule),
    typeof(AbpDddApplicationModule),
    typeof(AbpAutoMapperModule),
    typeof(TimServerSDKAbpModule)
)]
public class IndividualCombatApplicationModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddAutoMapperObjectMapper<IndividualCombatApplicationModule>();
        Configure<AbpAutoMapperOptions>(options => { options.AddMaps<IndividualCombatApplicationModule>(validate: true); });
    }
}
