/*
 * Declares an empty serializable class that holds no data and no behaviour.
 */
using UnityEngine;
using System;

[Serializable]
public class CardActivationConfig
{
}
