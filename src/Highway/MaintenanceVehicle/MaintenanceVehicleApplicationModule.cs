/*
 * Empty module that only brings in the IndividualCombat application module.
 */
using Zalvotia.Ics.IndividualCombat;
using Volo.Abp.Modularity;

namespace Zalvotia.Highway.MaintenanceVehicle;

[DependsOn(typeof(IndividualCombatApplicationModule))]
public class MaintenanceVehicleApplicationModule : AbpModule;
