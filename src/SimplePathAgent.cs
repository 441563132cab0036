/*
 * Attaches a single serialized SimplePath to a GameObject through Get and Set.
 */
using UnityEngine;

public class SimplePathAgent : ValueTypeAgent<SimplePath>
{
}
