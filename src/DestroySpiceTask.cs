/*
 * Destroys the spice agent, passing "spice_destroyed", then ends at once; the label names the
 * agent.
 */
using ParadoxNotion.Design;

[Category("Spice")]
[Name("Destroy Spice")]
public class DestroySpiceTask : BaseSpiceTask {

    protected override string info {
        get {
            return string.Format("Destroy spice {0}", agentInfo);
        }
    }

    protected override void OnExecute() {
        Spice spice = SpiceAgent;
        spice.Destroy("spice_destroyed");
        EndAction();
    }
}
