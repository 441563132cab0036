/*
 * The class declares no members, so it behaves exactly as the base Action.
 */
using UnityEngine;
using Fentera;

public class ActionEmpty : Action
{
}
