using UnityEngine;
using UnityEngine.AI;
using Fentera;

public class ActionEmpty : Action
{
}
