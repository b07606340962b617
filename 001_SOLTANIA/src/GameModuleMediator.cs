/*
 * Base for the game's module mediators. It acts as the action handler for views, exposes shared
 * proxies looked up from the facade, and keeps a per-mediator key-value cache. Four proxies are
 * fetched on first use and then kept; subclasses override GetModuleName and handleAction.
 */
using System.Collections.Generic;
using ValnoVia.Core;

public class GameModuleMediator : ModuleMediator, IActionHandler
{
    protected PlayerInfoProxy _inforProxy;
    protected ApplicationProxy _appProxy;
    protected GDSProxy _gdsProxy;
    protected ModuleStackProxy _moduleStackProxy;

    protected bool isRequesting;

    protected Dictionary<string, object> cacheDic = new Dictionary<string, object>();

    public GameModuleMediator(string name, object view) : base(name, view)
    {
    }

    public PlayerInfoProxy inforProxy
    {
        get
        {
            if (_inforProxy == null)
            {
                _inforProxy = Facade.RetrieveProxy("PlayerInfoProxy") as PlayerInfoProxy;
            }
            return _inforProxy;
        }
    }

    public ApplicationProxy appProxy
    {
        get
        {
            if (_appProxy == null)
            {
                _appProxy = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
            }
            return _appProxy;
        }
    }

    public GDSProxy gdsProxy
    {
        get
        {
            if (_gdsProxy == null)
            {
                _gdsProxy = Facade.RetrieveProxy("gds_proxy") as GDSProxy;
            }
            return _gdsProxy;
        }
    }

    public ModuleStackProxy moduleStackProxy
    {
        get
        {
            if (_moduleStackProxy == null)
            {
                _moduleStackProxy = Facade.RetrieveProxy("ModuleStackProxy") as ModuleStackProxy;
            }
            return _moduleStackProxy;
        }
    }

    /// <summary>
    /// Unlike the cached proxies, this one is looked up again on every access.
    /// </summary>
    public PlayerPrefsProxy playerProxy
    {
        get
        {
            return Facade.RetrieveProxy("PlayerPrefsProxy") as PlayerPrefsProxy;
        }
    }

    /// <summary>
    /// Returns null here; the subclasses shown override it with their module name.
    /// </summary>
    override public string GetModuleName()
    {
        return null;
    }

    public virtual void handleAction(string action, object data, object sender)
    {
    }

    public void pushCacheValue(string key, object obj)
    {
        // Overwrites any existing value for the key.
        cacheDic[key] = obj;
    }

    public T getCacheValue<T>(string key)
    {
        object value;
        if (cacheDic.TryGetValue(key, out value) && value != null)
        {
            // A stored value of another type throws InvalidCastException; a missing key or a
            // stored null returns default(T).
            return (T)value;
        }
        return default(T);
    }

    public T popCacheValue<T>(string key)
    {
        T value = getCacheValue<T>(key);
        // Only a non-default value is removed, so a stored 0, false or null stays in the cache
        // after popping.
        if (!EqualityComparer<T>.Default.Equals(value, default(T)))
        {
            cacheDic.Remove(key);
        }
        return value;
    }
}
