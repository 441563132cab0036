using System.Collections.Generic;

// A card that carries meta modifiers (rules that listen to events while the card is equipped).
public interface IMetaModifierOwner
{
    /// <summary>
    /// Returned as a List, so callers can change it in place.
    /// </summary>
    List<MetaModifier> MetaModifiers { get; }
}
