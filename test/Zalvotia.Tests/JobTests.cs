using Microsoft.Extensions.DependencyInjection;
using TimServerSDK;
using Volo.Abp;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Authorization;
using Xunit;
using Zalvotia.Highway.MaintenanceVehicle;
using Zalvotia.Ics.IndividualCombat.Accounts;
using Zalvotia.Ics.IndividualCombat.Accounts.Dtos;
using Zalvotia.Ics.IndividualCombat.Records;
using Zalvotia.Ics.IndividualCombat.Records.Dtos;

namespace Zalvotia.Tests;

// Each test starts its own application from the Highway module, as the host does.
public class JobTests : IDisposable
{
    private const string AccountPermission = "IndividualCombat.IndividualCombatAccount";
    private IAbpApplicationWithInternalServiceProvider _app;

    private async Task StartAsync(params string[] grants)
    {
        _app = await AbpApplicationFactory.CreateAsync<MaintenanceVehicleApplicationModule>();
        await _app.InitializeAsync();
        Get<PermissionGrantStore>().Grant(grants);
    }

    public void Dispose() => _app?.Dispose();

    private static string[] All(string permission) => [permission, permission + ".Create", permission + ".Update", permission + ".Delete"];
    private static DateTime At(int seconds) => DateTime.UnixEpoch.AddSeconds(seconds);
    private T Get<T>() => _app.ServiceProvider.GetRequiredService<T>();
    private IIndividualCombatAccountAppService Accounts => Get<IIndividualCombatAccountAppService>();

    private Task<IndividualCombatAccountDto> CreateAccountAsync(string account, string name = "N") =>
        Accounts.CreateAsync(new CreateIndividualCombatAccountDto { Account = account, Name = name });

    private Task UpdateAccountAsync(Guid id, string account, string name, string icon = null) =>
        Accounts.UpdateAsync(id, new UpdateIndividualCombatAccountDto { Account = account, Name = name, ImIcon = icon });

    private Task<IndividualCombatRecordDto> CreateRecordAsync(string type) =>
        Get<IIndividualCombatRecordAppService>().CreateAsync(new CreateIndividualCombatRecordDto { FromAccount = "a", ToAccount = "x", MsgType = type });

    private Task<IndividualCombatPositionDto> ReportAsync(string deviceNo, int seconds) =>
        Get<IIndividualCombatPositionAppService>().CreateAsync(deviceNo, new CreateIndividualCombatPositionDto { RecordTime = At(seconds) });

    [Fact]
    public async Task Application_starts_from_the_highway_module_with_validated_maps()
    {
        await StartAsync();
        Assert.NotNull(Accounts);
    }
}
