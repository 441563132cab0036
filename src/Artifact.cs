/*
 * Artifact equipment component that, after the base start, picks up its Ability component. When a
 * controller, a model prefab and a hand model prefab are all present, it creates a hand model at
 * the named attach node of the controller's model. When its own model is created, any DynamicBone
 * on it receives the character's colliders on the configured layer. The hand model is destroyed
 * along with the artifact, and the nested Data resolves an Artifact from a card's ArtifactRef.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Artifacts are equipment cards that you can take into battle. Each will act as a one use ability.
/// </summary>
public class Artifact : Equipment
{
    #region Exposed Fields

    [SerializeField]
    private DynamicBoneCollider.BoneLayer m_dynamicBoneLayer = DynamicBoneCollider.BoneLayer.Artefact;

    [SerializeField]
    private UITexture m_hudTexturePrefab;

    [SerializeField]
    private string m_handModelAttach;

    [SerializeField]
    private Model m_handModelPrefab;

    #endregion // Exposed Fields

    #region Data Fields

    private Ability m_ability;

    private Model m_handModel;

    #endregion // Data Fields

    #region Properties

    public new ArtifactRef Ref
    {
        get { return base.Ref as ArtifactRef; }
    }

    public UITexture HudTexturePrefab
    {
        get { return m_hudTexturePrefab; }
    }

    public Ability Ability
    {
        get { return m_ability; }
    }

    public Model HandModel
    {
        get { return m_handModel; }
    }

    #endregion // Properties

    #region Event Handlers

    protected override void Start()
    {
        base.Start();

        m_ability = GetComponent<Ability>();

        // All three are required, and if the attach node name is not found no hand model is
        // created, so HandModel stays null.
        if (Controller != null && ModelPrefab != null && m_handModelPrefab != null)
        {
            var attach = Controller.Model.FindAttachNode(m_handModelAttach);
            if(attach)
            {
                m_handModel = global::Model.Create(m_handModelPrefab, attach, Controller, null);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (m_handModel != null)
        {
            Destroy(m_handModel.gameObject);
        }
    }

    #endregion // Event Handlers

    #region Model Creation

    protected override void OnModelCreated(Model a_model)
    {
        var b = a_model.GetComponent<DynamicBone>();
        if (b)
        {
            var characterBones = Controller.Model.gameObject.GetComponentsInChildren<DynamicBoneCollider>();
            // Only colliders on the configured layer, artefact by default, are kept, and the
            // bone's collider list is replaced rather than added to.
            b.m_Colliders = characterBones.Where(c => c.m_layer == m_dynamicBoneLayer).ToList();
        }
    }

    #endregion // Model Creation

    #region Data

    [System.Serializable]
    public class Data
    {
        public EquipmentCard Card;
        public ArtifactRef Prefab;

        public Artifact Load()
        {
            return Prefab.ResolveEquipmentPrefab() as Artifact;
        }
    }

    #endregion // Data
}
