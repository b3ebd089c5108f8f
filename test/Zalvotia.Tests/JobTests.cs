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

    /// <summary>
    /// _app is null when StartAsync never ran or failed before assigning it.
    /// </summary>
    public void Dispose() => _app?.Dispose();

    private static string[] All(string permission) => [permission, permission + ".Create", permission + ".Update", permission + ".Delete"];
    /// <summary>
    /// At(100) is 100 seconds after the Unix epoch, so a position reported with it gets Id 100.
    /// </summary>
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
        // Initialization resolves IMapper, which builds the maps and validates them if asked, so a
        // bad map fails here.
        await StartAsync();
        Assert.NotNull(Accounts);
    }

    [Fact]
    public async Task Accounts_are_created_read_updated_listed_by_page_and_deleted()
    {
        await StartAsync(All(AccountPermission));
        var alice = await CreateAccountAsync("a", "Alice");
        await CreateAccountAsync("b", "Bob");
        await CreateAccountAsync("c", "Carol");
        Assert.Equal("Alice", (await Accounts.GetAsync(alice.Id)).Name);

        await UpdateAccountAsync(alice.Id, "a", "Zoe");
        // After the update the names sort Zoe, Carol, Bob; skipping one and taking one gives
        // Carol, while TotalCount still counts all 3.
        var page = await Accounts.GetListAsync(new PagedAndSortedResultRequestDto { Sorting = "Name desc", SkipCount = 1, MaxResultCount = 1 });
        Assert.Equal((3, "Carol"), (page.TotalCount, Assert.Single(page.Items).Name));

        await Accounts.DeleteAsync(alice.Id);
        await Assert.ThrowsAsync<AbpException>(() => Accounts.GetAsync(alice.Id));
    }

    [Fact]
    public async Task Complete_list_returns_every_account_unpaged()
    {
        await StartAsync(All(AccountPermission));
        // Eleven is one more than the default page size of 10, so a paged list would miss one.
        for (var i = 0; i < 11; i++) await CreateAccountAsync("a" + i);
        Assert.Equal(11, (await Accounts.GetAllListAsync()).Items.Count);
    }

    [Fact]
    public async Task Calls_without_their_grant_are_refused_and_change_nothing()
    {
        await StartAsync();
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => Accounts.GetAllListAsync());
        await Assert.ThrowsAsync<AbpAuthorizationException>(() => CreateAccountAsync("a"));
        // The refused create must leave the store empty, so the grant check has to run before any
        // insert.
        Assert.Empty(await Get<IIndividualCombatAccountRepository>().GetListAsync());
    }

    [Fact]
    public async Task Record_list_leaves_out_custom_messages_and_fills_names_from_accounts()
    {
        // The account create grant alone is enough to add Alice.
        await StartAsync([.. All("IndividualCombat.IndividualCombatRecord"), AccountPermission + ".Create"]);
        await CreateAccountAsync("a", "Alice");
        await CreateRecordAsync("TIMTextElem");
        await CreateRecordAsync("TIMCustomElem");

        var list = await Get<IIndividualCombatRecordAppService>().GetListAsync(new PagedAndSortedResultRequestDto());
        var shown = Assert.Single(list.Items);
        // TotalCount is 1, so the custom message is dropped before counting; ToName is null
        // because no account "x" exists.
        Assert.Equal((1, "TIMTextElem", "Alice", null), (list.TotalCount, shown.MsgType, shown.FromName, shown.ToName));
    }

    [Fact]
    public async Task Reported_position_gets_its_record_time_in_unix_seconds_as_id()
    {
        await StartAsync();
        Assert.Equal(100, (await ReportAsync("d1", 100)).Id);
    }

    [Fact]
    public async Task Position_query_keeps_to_the_device_and_range_bounds_included_oldest_first()
    {
        await StartAsync();
        // Positions are reported newest first, so oldest-first order must come from the query; d2
        // at 250 lies inside the range but belongs to another device.
        foreach (var seconds in new[] { 400, 300, 200, 100 }) await ReportAsync("d1", seconds);
        await ReportAsync("d2", 250);

        var list = await Get<IIndividualCombatPositionAppService>().GetListAsync(new IndividualCombatPositionRequestDto { DeviceNo = "d1", StartTime = At(200), EndTime = At(300) });
        Assert.Equal([200L, 300L], list.Items.Select(x => x.Id));
    }

    [Fact]
    public async Task Chat_contacts_follow_created_updated_and_deleted_accounts()
    {
        await StartAsync(All(AccountPermission));
        var chat = Get<TimServerApi>();
        await CreateAccountAsync("a");
        var bob = await CreateAccountAsync("b");
        var carol = await CreateAccountAsync("c");
        // Each new account is linked both ways with every account that already exists.
        Assert.Equal(["b", "c"], chat.ContactsOf("a").Order());

        await UpdateAccountAsync(bob.Id, "b", "Bobby", "icon");
        Assert.Equal(("Bobby", "icon"), chat.Accounts["b"]);

        await Accounts.DeleteAsync(carol.Id);
        Assert.Equal(["b"], chat.ContactsOf("a"));
        Assert.Equal(["a"], chat.ContactsOf("b"));
        // Deleting c removes it from both sides, which leaves c with no contacts.
        Assert.Empty(chat.ContactsOf("c"));
    }

    [Fact]
    public async Task A_lone_account_is_not_its_own_contact_and_one_unknown_to_chat_fails_its_update()
    {
        await StartAsync(All(AccountPermission));
        var alice = await CreateAccountAsync("a");
        Assert.Empty(Get<TimServerApi>().ContactsOf("a"));

        // Removing "a" from the chat store makes the update's SetAsync throw, since it only
        // updates imported accounts.
        Get<TimServerApi>().Accounts.Remove("a");
        await Assert.ThrowsAsync<InvalidOperationException>(() => UpdateAccountAsync(alice.Id, "a", "Ann"));
    }
}
