/*
 * Attaches a single serialized int to a GameObject, read and written through Get and Set.
 */
using UnityEngine;

public class IntAgent : ValueTypeAgent<int>
{
}
