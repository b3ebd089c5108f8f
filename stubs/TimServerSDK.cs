// Stand-in for the chat service's SDK TimServerSDK (not served): an in-memory chat service.
using TimServerSDK.Core.Enums;
using TimServerSDK.Friends.Dtos;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Modularity;

namespace TimServerSDK.Core.Enums
{
    public enum TimServerFriendAddType { Single, Both }

    public enum TimServerFriendDeleteType { Single, Both }
}

namespace TimServerSDK.Friends.Dtos
{
    public class AddFriendItemDto
    {
        public string To_Account { get; set; }
        public string AddSource { get; set; }
    }
}

namespace TimServerSDK.Abp
{
    public class TimServerSDKAbpModule : AbpModule;
}

namespace TimServerSDK
{
    public interface ITimServerApi
    {
        TimServerApi AccountApi { get; }
        TimServerApi PortraitApi { get; }
        TimServerApi FriendApi { get; }
    }

    public class TimServerApi : ITimServerApi, ISingletonDependency
    {
        public Dictionary<string, (string Name, string Icon)> Accounts { get; } = new();
        public Dictionary<string, HashSet<string>> Contacts { get; } = new();
        public TimServerApi AccountApi => this;
        public TimServerApi PortraitApi => this;
        public TimServerApi FriendApi => this;

        public HashSet<string> ContactsOf(string account) =>
            Contacts.TryGetValue(account, out var contacts) ? contacts : Contacts[account] = new();

        public Task ImportAsync(string account, string name, string icon)
        {
            lock (this) Accounts[account] = (name, icon);
            return Task.CompletedTask;
        }

        public Task SetAsync(string account, string name, string icon)
        {
            lock (this)
                Accounts[account] = Accounts.ContainsKey(account)
                    ? (name, icon)
                    : throw new InvalidOperationException($"Account {account} is not imported.");
            return Task.CompletedTask;
        }

        public Task AddAsync(string fromAccount, AddFriendItemDto[] items, TimServerFriendAddType addType, int forceAddFlags) =>
            Change(fromAccount, items.Select(x => x.To_Account), addType == TimServerFriendAddType.Both, (x, y) => x.Add(y));

        public Task DeleteAsync(string fromAccount, string[] toAccounts, TimServerFriendDeleteType deleteType) =>
            Change(fromAccount, toAccounts, deleteType == TimServerFriendDeleteType.Both, (x, y) => x.Remove(y));

        private Task Change(string fromAccount, IEnumerable<string> toAccounts, bool both, Func<HashSet<string>, string, bool> change)
        {
            lock (this)
                foreach (var toAccount in toAccounts)
                {
                    change(ContactsOf(fromAccount), toAccount);
                    if (both) change(ContactsOf(toAccount), fromAccount);
                }
            return Task.CompletedTask;
        }
    }
}
