// The states of the boss loadout screen, pushed and popped as the player moves through it.
public class UIBossLoadoutStateMachine : SimpleStackStateMachine<UIBossLoadoutState>
{
    /// <summary>
    /// Hands every state the loadout they work on.
    /// </summary>
    public void Init(UIBossLoadout a_loadout)
    {
        foreach (var state in States)
        {
            state.Init(a_loadout);
        }
    }

    // Tells every state the loadout is opening
    public void OnOpen()
    {
        foreach (var state in States)
        {
            state.OnOpen();
        }
    }
}

// The loadout as it opens
public class UIBossLoadoutState_In : UIBossLoadoutState
{
}

// The loadout once closed
public class UIBossLoadoutState_Closed : UIBossLoadoutState
{
}

// Browsing the cards of one equipment category; the cards offered are pooled over the loadouts of a
// challenge and the pool is emptied when a challenge starts
public class UIBossLoadoutState_Category : UIBossLoadoutState
{
    /// <summary>
    /// Static, so the pool is shared across instances and kept between openings until ClearCardPool
    /// runs.
    /// </summary>
    private static readonly System.Collections.Generic.List<Card> s_cardPool = new System.Collections.Generic.List<Card>();

    public static void ClearCardPool()
    {
        s_cardPool.Clear();
    }
}
