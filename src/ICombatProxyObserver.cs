/// <summary>
/// An effect container that is told when the proxies it launched engage and disengage.
/// </summary>
public interface ICombatProxyObserver
{
    void OnProxyEngaged(CombatProxy a_proxy);

    void OnProxyDisengaged(CombatProxy a_proxy);
}
