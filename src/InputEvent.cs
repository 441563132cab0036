/*
 * Serializable pairing of an InputButton with a float TimeSince value.
 */
using System;

[Serializable]
public class InputEvent
{
    public InputButton Button;
    public float TimeSince;
}
