/*
 * Passes while ShardManager.DISABLE_SHARDS is false, and the possibility check gives the same
 * answer as the real check.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Shards Feature Enabled")]
public class ConditionShardsEnabled : ConditionTask
{
    #region Methods

    protected override string info { get { return "Is the shard feature enabled?"; } }

    protected override bool OnCheck() { return ShardManager.DISABLE_SHARDS == false; }

    protected override bool OnCheckPossibility() { return OnCheck(); }

    #endregion Methods
}
