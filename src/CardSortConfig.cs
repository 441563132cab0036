using UnityEngine;

/// <summary>
/// Base class for sort config that are added to cards, e.g. turning on the evenly distribute sort
/// in the token editor.
/// </summary>
[System.Serializable]
public abstract class CardSortConfig : MonoBehaviour
{
    /// <summary>
    /// Apply the config to a card. This can be overridden or the templated version may be used.
    /// </summary>
    /// <param name="a_card">A card.</param>
    public abstract void ApplyConfig(Card a_card);
}

/// <summary>
/// Base class for sort configs, allows for polymorphism when assigning the correct type of
/// sort method.
/// </summary>
/// <typeparam name="T">The sort method</typeparam>
public abstract class CardSortConfig<T> : CardSortConfig where T : CardSortMethod
{
    /// <summary>
    /// Apply the config to a card. This does not need to be overridden as this implementation
    /// applies the generic.
    /// </summary>
    /// <param name="a_card">A card.</param>
    public override void ApplyConfig(Card a_card)
    {
        // Adds a new component on every call, so applying the config twice leaves two sort methods
        // on the card. Passing this lets the method cast back to its own config type.
        T sortMethod = a_card.gameObject.AddComponent<T>();
        sortMethod.Config(this);
    }
}

/// <summary>
/// Configures a card to apply the evenly distribute sort
/// </summary>
public class CardSortConfigEvenlyDistribute : CardSortConfig<CardSortMethodEvenlyDistribute>
{
    public string GroupId;
    /// <summary>
    /// Defaults to true, matching the sort method's own default.
    /// </summary>
    public bool Random = true;
}
