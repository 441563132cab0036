/*
 * Empty marker component that Condition requires, so Unity adds one next to each condition.
 */
using UnityEngine;

public class ConditionRef : MonoBehaviour
{
}
