/// <summary>
/// Adds one to the inherited transient count for each completed dice roll task that reached its
/// target. The handler is attached in Load and removed in Unload.
/// </summary>
public class Achievement_DiceMaster : Achievement_TransientCount
{
    public override void Load()
    {
        base.Load();
        DiceRollTask.OnCompleted += OnDiceCompleted;
    }

    public override void Unload()
    {
        DiceRollTask.OnCompleted -= OnDiceCompleted;
        base.Unload();
    }

    private void OnDiceCompleted(DiceRollTask a_task)
    {
        if (!a_task.ReachedTarget)
            return;
        ++Count;
    }
}
