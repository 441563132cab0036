/*
 * Base node of the encounter tree. It seals the framework's execute, reset and pause hooks and
 * forwards them to OnEnter, OnExit and OnPause, so subclasses override those instead. Execution
 * returns whatever status OnEnter left, which lets a node stay Running until a later callback
 * finishes it. Outgoing links use ETConnection.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Collections.Generic;

public class ETNode : Node, IStringLibraryOwner
{
    #region Properties

    override public int maxInConnections { get { return -1; } }

    override public int maxOutConnections { get { return -1; } }

    override public bool allowAsPrime { get { return true; } }

    override public bool showCommentsBottom { get { return true; } }

    public override System.Type outConnectionType { get { return typeof(ETConnection); } }

    /// <summary>
    /// Casts the owning graph, so it throws if the node belongs to a graph that is not an
    /// EncounterTree.
    /// </summary>
    protected EncounterTree EncounterTree { get { return (EncounterTree)this.graph; } }

    public StringLibrary StringLibrary { get { return this.EncounterTree.StringLibrary; } }

    #endregion Properties

    #region Methods

    virtual protected void OnExit() { }

    virtual protected void OnPause() { }

    virtual protected void OnEnter(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards) { }

    virtual protected void OnInit() { }

    public void Init()
    {
        OnInit();
    }

    // What is wrong with this node in the given encounter prefab; empty when nothing is. Nodes add their own checks.
    public virtual string DebugValidate(Encounter a_encounterPrefab)
    {
        return string.Empty;
    }

    protected sealed override Status OnExecute(Agent a_agent, IBlackboard a_blackboard, List<IBlackboard> a_nestedBlackboards)
    {
        OnEnter(a_agent, a_blackboard, a_nestedBlackboards);
        // Status is read after OnEnter, so a value set inside OnEnter is what gets reported.
        return status;
    }

    protected sealed override void OnReset() { OnExit(); }

    public sealed override void OnGraphPaused() { OnPause(); }

    #endregion Methods
}
