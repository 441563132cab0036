/*
 * Defence equipment for the head. Its displayed model comes from the player's customisation, its
 * model assets are chosen by player gender, and Data pairs a card with a HelmRef for loading.
 */
using UnityEngine;

/// <summary>
/// Equipment implementation for defensive headgear
/// </summary>

public class Helm : DefenceEquipment
{

	[AssetBundleLink(typeof(Model))] [SerializeField] private string m_femaleModelPrefab = null;
	[AssetBundleLink(typeof(Model))] [SerializeField] private string m_maleModelPrefab = null;
	
	public HelmRef Ref
	{
		get { return base.Ref as HelmRef; }
	}
	
	protected override void Start()
	{
		// Set before base.Start, so the models built there use the customised helm prefab.
		ModelPrefab = Player.Instance.Customisation.HelmModelPrefab;
	
		base.Start();
	}
	
	public Model LoadModelPrefab(PlayerGender a_gender)
	{
		string modelPrefab = GetModelPrefabAsset(a_gender);

		// An unset path gives null without a load attempt; the async version does not check the
		// path.
		if (string.IsNullOrEmpty(modelPrefab))
		{
			return null;
		}

		return AssetBundleManager.Instance.LoadAsset<Model>(modelPrefab);
	}

	public AssetBundleLoadAssetOperation LoadModelPrefabAsync(PlayerGender a_gender)
	{
		string modelPrefab = GetModelPrefabAsset(a_gender);
		return AssetBundleManager.Instance.LoadAssetAsync<GameObject>(modelPrefab);
	}

	private string GetModelPrefabAsset(PlayerGender a_gender)
	{
		switch (a_gender)
		{
			case PlayerGender.Female:
				return m_femaleModelPrefab;
			case PlayerGender.Male:
				return m_maleModelPrefab;
			default:
				throw new System.ArgumentOutOfRangeException();
		}
	}

	[System.Serializable]
	public class Data
	{
		public EquipmentCard Card = null;
		public HelmRef Prefab = null;

		public Helm Load()
		{
			return Prefab.ResolveEquipmentPrefab() as Helm;
		}

		public bool ComparePrefab(Data a_other)
		{
			// Two entries are equal when both reference the same HelmRef; the card is not
			// compared.
			return a_other != null && Prefab == a_other.Prefab;
		}
	}
}
