/*
 * Player version of the health objective: it records the player's current health as the starting
 * value at init, routes the player's damage events to the inherited OnDamaged handler, and unhooks
 * it on finish.
 */
using ParadoxNotion.Design;

[Name("Player Health")]
public class CombatObjectivePlayerHealth : CombatObjectiveHealth
{
    public override string SourceName
    {
        get
        {
            return "Player";
        }
    }

    protected override void OnInit(System.Action a_callback)
    {
        Destroyable destroyable = PlayerController.Instance.GetComponent<Destroyable>();
        // This is a snapshot taken at init, so it reflects the health the player has at that
        // moment.
        m_startingHealth = destroyable.CurrentHealth;

        destroyable.OnDamaged += OnDamaged;

        if (null != a_callback)
        {
            a_callback.Invoke();
        }
    }

    protected override void OnFinished()
    {
        Destroyable destroyable = PlayerController.Instance.GetComponent<Destroyable>();
        destroyable.OnDamaged -= OnDamaged;
    }
}
