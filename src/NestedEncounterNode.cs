/*
 * An EncounterNode whose nested encounter comes from an asset bundle link, resolved once and
 * cached, and instantiated eagerly rather than on entry. DebugValidate adds a message when the
 * link resolves to nothing.
 */
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Nested Encounter")]
[Icon("BT")]
public class NestedEncounterNode : EncounterNode
{
	[AssetBundleLink(typeof(Encounter), "encounters", true)]
	[SerializeField]
	[HideInInspector]
	public AssetBundleLinkContainer m_encounterPrefab = new AssetBundleLinkContainer();

	/// <summary>
	/// Cache for the resolved prefab; since it is resolved again whenever null, a link that fails
	/// is retried on each access.
	/// </summary>
	private Encounter m_loadedEncounterPrefab;

	public override bool LazyInstantiate { get { return false; } }
	public override Encounter EncounterPrefab 
	{ 
		get
		{
			if (m_loadedEncounterPrefab == null)
			{
				m_loadedEncounterPrefab = m_encounterPrefab.Resolve<Encounter>();
			}

			return m_loadedEncounterPrefab;
		}
	}

	public override string DebugValidate(Encounter a_encounterPrefab)
	{
		string debugMessage = base.DebugValidate(a_encounterPrefab);
		Encounter encounterPrefab = EncounterPrefab;

		if (encounterPrefab == null)
		{
			// Appends the node and its ID to the base message when no prefab resolves.
			debugMessage += " " + this + " ID: " + ID + " NestedEncounterNode m_encounterPrefab is null!";
		}

		return debugMessage;
	}
}
