/*
 * Three action tasks, listed under Player Stats, each run the template's two-step operation on one
 * part of a poison value held by Player.Instance. The Modifiable field picks the part. The change
 * happens at once inside ExecuteOn, so each task then ends as a success with no callback.
 */
using ParadoxNotion.Design;

// The tasks that set a part (base, offset or multiplier) of one of the player's poison modifiers.

[Category("Player Stats")]
[Name("Set Poison Damage Percent")]
public class SetPoisonDamagePercent : SetModifiableFloatTaskTemplate
{
    public override string ValueAString
    {
        // The node label names the value, then the chosen part as the enum prints it, e.g. "Poison
        // Damage Percent Offset", and the base class appends the operations.
        get { return "Poison Damage Percent " + Modifiable; }
    }

    protected override void OnExecute()
    {
        ExecuteOn(Player.Instance.PoisonDamagePercent);
        // ExecuteOn has already written the part, so ending here cannot come before the change.
        OnSetComplete();
    }
}

[Category("Player Stats")]
[Name("Set Poison Food Healing Modifier")]
public class SetPoisonFoodHealingModifier : SetModifiableFloatTaskTemplate
{
    public override string ValueAString
    {
        get { return "Poison Food Healing Modifier " + Modifiable; }
    }

    protected override void OnExecute()
    {
        ExecuteOn(Player.Instance.PoisonFoodHealingModifier);
        OnSetComplete();
    }
}

[Category("Player Stats")]
[Name("Set Poison Steps Per Stack")]
public class SetPoisonStepsPerStack : SetModifiableFloatTaskTemplate
{
    public override string ValueAString
    {
        get { return "Poison Steps Per Stack " + Modifiable; }
    }

    protected override void OnExecute()
    {
        ExecuteOn(Player.Instance.PoisonStepsPerStack);
        OnSetComplete();
    }
}
