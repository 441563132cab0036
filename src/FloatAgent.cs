/*
 * A ValueTypeAgent for float values that adds no members of its own.
 */
using UnityEngine;

public class FloatAgent : ValueTypeAgent<float>
{
}
