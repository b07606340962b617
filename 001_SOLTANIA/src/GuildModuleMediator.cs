/// <summary>
/// Base for guild mediators; guildProxy resolves GuildProxy from the facade on first access and
/// caches it, retrying while the result is still null.
/// </summary>
public class GuildModuleMediator : GameModuleMediator
{
    protected GuildProxy _guildProxy;

    public GuildModuleMediator(string name, object view)
        : base(name, view)
    {
    }

    public GuildProxy guildProxy
    {
        get
        {
            if (this._guildProxy == null)
            {
                this._guildProxy = this.Facade.RetrieveProxy(GuildProxy.NAME) as GuildProxy;
            }
            return this._guildProxy;
        }
    }
}
