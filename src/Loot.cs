/*
 * Pickup that adds its amount of gold or food to the player when a player-controlled collider
 * enters its trigger, then destroys itself. Awake creates an optional model with a random yaw and
 * initializes the effect set. Each time the pickup is enabled, its collider is switched off and
 * AllowCollection is scheduled after m_allowCollectionDelay seconds. When both the model and the
 * effect set exist, the start effect plays and the model stays hidden until that call. Disabling
 * the pickup cancels the pending call.
 */
using System;
using UnityEngine;

public class Loot : MonoBehaviour
{
    #region Types

    public enum Category
    {
        Gold,
        Food,

    }
    #endregion

    #region Variables.Serialized

    [SerializeField()]
    private Category m_category = Category.Gold;

    [SerializeField()]
    private Model m_modelPrefab = null;

    [SerializeField()]
    private EffectSet m_effectSet = null;

    [SerializeField()]
    private float m_allowCollectionDelay;
    #endregion

    #region Variables

    private Model m_model;
    private int m_amount = 0;
    #endregion

    #region Properties

    /// <summary>
    /// Write-only. The spawner sets it right after Instantiate, by which point Awake and OnEnable
    /// have already run.
    /// </summary>
    public int Amount
    {
        set
        {
            m_amount = value;
        }
    }
    #endregion

    #region Methods

    void Awake()
    {
        if(m_modelPrefab != null) {
            m_model = Model.Create(m_modelPrefab, this.transform);
            m_model.transform.localEulerAngles = new Vector3(0.0f, UnityEngine.Random.Range(-180.0f, 180.0f), 0.0f);
        }

        if(m_effectSet != null) {
            m_effectSet.Init();
        }
    }

    void OnEnable()
    {
        if(m_model != null && m_effectSet != null) {
            m_effectSet.Trigger("start", m_model);

            m_model.gameObject.SetActive(false);
        }

        GetComponent<Collider>().enabled = false;
        Invoke("AllowCollection", m_allowCollectionDelay);
    }

    void OnDisable()
    {
        CancelInvoke();
    }

    void OnTriggerEnter(Collider a_collider)
    {
        Targetable targetable = TargetUtils.GetTargetable(a_collider);
        // Only a Targetable that also carries a PlayerController collects the loot.
        if(targetable != null && targetable.GetComponent<PlayerController>() != null) {
            Collect();
            ObjectUtils.Destroy(gameObject);
        }
    }

    private void AllowCollection()
    {
        if(m_model != null && m_effectSet != null) {
            m_model.gameObject.SetActive(true);
        }

        GetComponent<Collider>().enabled = true;
    }

    private void Collect()
    {
        // The collect effect plays only when the model and the effect set both exist, the same
        // condition as the start effect.
        if(m_model != null && m_effectSet != null) {
            m_effectSet.Trigger("collect", m_model);
        }

        switch(m_category) {
            // Adds through Get and Set. For example, 10 gold plus an amount of 5 sets the gold to
            // 15.
            case Category.Gold: Player.Instance.Gold.Set(Player.Instance.Gold.Get() + m_amount); break;
            case Category.Food: Player.Instance.Food.Set(Player.Instance.Food.Get() + m_amount); break;
            default: throw new NotSupportedException();
        }
    }

    #endregion
}
