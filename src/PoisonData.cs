/*
 * A ScriptableObject asset that holds tuning values for poison, shown in the Inspector under
 * card-table and combat headings. It only stores data and has no behaviour of its own.
 */
using UnityEngine;

/// <summary>
/// Adds a Defiant/Data/Poison entry to the Create menu, which makes a new asset named PoisonData by
/// default.
/// </summary>
[CreateAssetMenu(fileName = "PoisonData", menuName = "Defiant/Data/Poison")]
public class PoisonData : ScriptableObject
{
    [Header("Card Table")]
    [Tooltip("Multiplier applied to health gained when eating")]
    public float PoisonFoodHealingModifier;
    [Tooltip("Percentage of current health lost when poisoned")]
    public float PoisonDamagePercent = .50f;
    [Tooltip("Number of steps per stack of poison")]
    public int PoisonStepsPerStack = 5;

    [Header("Combat")]
    [Tooltip("Resistance to poison damage")]
    public float PoisonResistance = 1.0f;
    [Tooltip("How long before the player begins to recover from poison damage")]
    public float PoisonRecoverDelay = 1.0f;
    [Tooltip("How quickly the player recovers from poison damage")]
    public float PoisonRecoveryRate = 1.0f;
    [Tooltip("Amount of Poison damage the player must take before being poisoned")]
    public float DamageUntilPoisoned = 100.0f;
}
