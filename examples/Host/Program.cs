// Example host: starts the application, grants the account permissions, creates and lists two accounts.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Volo.Abp.Authorization;
using Zalvotia.Highway.MaintenanceVehicle;
using Zalvotia.Ics.IndividualCombat.Accounts;
using Zalvotia.Ics.IndividualCombat.Accounts.Dtos;

// Loads the host module with its DependsOn chain; the using declaration disposes the application
// at exit.
using var application = await AbpApplicationFactory.CreateAsync<MaintenanceVehicleApplicationModule>();
await application.InitializeAsync();
const string permission = "IndividualCombat.IndividualCombatAccount";
// IsGranted is false for any name not granted here, and CheckPolicyAsync then throws
// AbpAuthorizationException for a non-null policy name, so the grants must come before the service
// calls below.
application.ServiceProvider.GetRequiredService<PermissionGrantStore>()
    .Grant(permission, permission + ".Create", permission + ".Update", permission + ".Delete");

var accounts = application.ServiceProvider.GetRequiredService<IIndividualCombatAccountAppService>();
// Each name fills both Account and Name; ImIcon is left unset.
foreach (var name in new[] { "admin", "driver1" })
    await accounts.CreateAsync(new CreateIndividualCombatAccountDto { Account = name, Name = name });
foreach (var account in (await accounts.GetAllListAsync()).Items) Console.WriteLine($"{account.Id} {account.Account}");
await application.ShutdownAsync();
