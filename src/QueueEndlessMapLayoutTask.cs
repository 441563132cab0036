/*
 * Queues a map layout onto the current challenge's dungeon when that dungeon uses the endless size
 * type. The DungeonSize property walks challenge, dungeon and size, giving null at any missing
 * link. OnExecute resolves the layout link and queues fresh layout data built from it. The action
 * ends straight away whether or not anything was queued.
 */
using Fentera.Data;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Map")]
[Name("Queue Endless Map Layout")]
public class QueueEndlessMapLayoutTask : ActionTask {
    [SerializeField, HideInInspector]
    public BBParameter<MapLayoutDefinitionLink> m_mapLayout = new BBParameter<MapLayoutDefinitionLink>();

    protected override string info
    {
        get { return string.Format("Queue {0} to Endless Dungeon", agentInfo); }
    }

    /// <summary>
    /// Null when there is no challenge, no dungeon, or the dungeon's size is not the endless kind,
    /// so callers need only one null check.
    /// </summary>
    private DungeonSizeEndless DungeonSize
    {
        get
        {
            Challenge challenge = Challenge.Instance;
            if (challenge == null) {
                return null;
            }

            Dungeon dungeon = challenge.Dungeon;
            if (dungeon == null) {
                return null;
            }

            DungeonSizeEndless dungeonSizeEndless = dungeon.Size as DungeonSizeEndless;
            if (dungeonSizeEndless == null) {
                return null;
            }

            return dungeonSizeEndless;
        }
    }

    protected override void OnExecute() {
        base.OnExecute();

        DungeonSizeEndless dungeonSizeEndless = DungeonSize;
        // An unset or null layout link is skipped quietly instead of being resolved.
        if (dungeonSizeEndless != null && m_mapLayout != null && !m_mapLayout.value.IsNull) {
            MapLayoutDefinition mapLayout = m_mapLayout.value.Resolve();
            if (mapLayout != null) {
                // A new MapLayoutData is built from the definition's data on each execution.
                dungeonSizeEndless.QueueMapLayoutData(new MapLayoutData(mapLayout.Data));
            }
        }

        EndAction();
    }
}
