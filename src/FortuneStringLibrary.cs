/*
 * A string library holding a fixed set of serialized StringLinks, each exposed through a read-only
 * property. The links cover gain and pain labels, add and subtract operations and their ratio
 * forms, and gain and pain entries for health, max health, gold, food and fame, plus an equipment
 * gain. Awake publishes the component as the static Instance and OnDestroy clears it, each before
 * calling the base. NestedLibraries yields the base's nested libraries and then appends the global
 * library.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FortuneStringLibrary : StringLibrary
{
    /// <summary>
    /// Set by whichever FortuneStringLibrary ran Awake last; null once OnDestroy has run.
    /// </summary>
    private static FortuneStringLibrary m_instance;
    public static FortuneStringLibrary Instance { get { return m_instance; } }

    [SerializeField]
    private StringLink m_gain;
    public StringLink Gain { get { return m_gain; } }

    [SerializeField] 
    private StringLink m_pain; 
    public StringLink Pain{get { return m_pain; } }

    [SerializeField] 
    private StringLink m_operationAdd; 
    public StringLink OperationAdd { get { return m_operationAdd; } }

    [SerializeField] 
    private StringLink m_operationSubtract; 
    public StringLink OperationSubtract { get { return m_operationSubtract; } }

    [SerializeField]
    private StringLink m_operationAddRatio;
    public StringLink OperationAddRatio{get { return m_operationAddRatio ; } }

    [SerializeField]
    private StringLink m_operationSubtractRatio;
    public StringLink OperationSubtractRatio { get { return m_operationSubtractRatio; } }

    [SerializeField] 
    private StringLink m_healthGain; 
    public StringLink HealthGain{get { return m_healthGain; } }

    [SerializeField] 
    private StringLink m_healthPain; 
    public StringLink HealthPain{get { return m_healthPain; } }
    
    [SerializeField] 
    private StringLink m_maxHealthGain; 
    public StringLink MaxHealthGain{get { return m_maxHealthGain; } }

    [SerializeField]
    private StringLink m_maxHealthPain; 
    public StringLink MaxHealthPain{get { return m_maxHealthPain; } }

    [SerializeField] 
    private StringLink m_goldGain; 
    public StringLink GoldGain{get { return m_goldGain; } }

    [SerializeField] 
    private StringLink m_goldPain; 
    public StringLink GoldPain{get { return m_goldPain; } }

    [SerializeField]
    private StringLink m_foodGain; 
    public StringLink FoodGain { get { return m_foodGain; } }

    [SerializeField]
    private StringLink m_foodPain;
    public StringLink FoodPain{get { return m_foodPain; } }

    [SerializeField]
    private StringLink m_equipmentGain;
    public StringLink EquipmentGain { get { return m_equipmentGain; } }

    [SerializeField] 
    private StringLink m_fameGain; 
    public StringLink FameGain{get { return m_fameGain; } }

    [SerializeField]
    private StringLink m_famePain;
    public StringLink FamePain{get { return m_famePain; } }

    /// <summary>
    /// Lazily enumerated, so GlobalStringLibrary.Instance is read at iteration time. It is null
    /// until a GlobalStringLibrary has woken, and in that case null is the last item yielded.
    /// </summary>
    public override IEnumerable<StringLibrary> NestedLibraries
    {
        get
        {
            foreach(StringLibrary lib in base.NestedLibraries)
            {
                yield return lib;
            }
           yield return GlobalStringLibrary.Instance;
        }
    }

    /// <summary>
    /// Instance is assigned before the base Awake runs.
    /// </summary>
    public override void Awake()
    {
        m_instance = this;
        base.Awake();
    }

    /// <summary>
    /// Instance is cleared before the base cleanup runs.
    /// </summary>
    protected override void OnDestroy()
    {
        m_instance = null;
        base.OnDestroy();
    }
}
