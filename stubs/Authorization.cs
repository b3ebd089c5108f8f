// Stand-in for ABP's authorization (not served); sign-in is not rebuilt: an in-memory grant store, empty at start.
using System.Collections.Concurrent;
using Volo.Abp.DependencyInjection;

namespace Volo.Abp.Authorization;

public class AbpAuthorizationException(string message) : AbpException(message);

public class PermissionGrantStore : ISingletonDependency
{
    private readonly ConcurrentDictionary<string, bool> _granted = new();

    public void Grant(params string[] names)
    {
        foreach (var name in names) _granted[name] = true;
    }

    public bool IsGranted(string name) => _granted.ContainsKey(name);
}
