/*
 * Narrows meta modifiers to those whose agent is a card component.
 */
using UnityEngine;

public abstract class CardMetaModifier<T> : MetaModifier<T> where T : Card
{

}
