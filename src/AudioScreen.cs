/*
 * A SettingsScreen subclass that declares no members of its own.
 */
using UnityEngine;


public class AudioScreen : SettingsScreen
{
}
