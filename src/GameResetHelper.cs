/*
 * Returns a running game to its starting scene by clearing static state held by many types, firing
 * a one-shot reset callback, unloading unused assets, then loading a blank scene and after it the
 * loader scene. Reset starts the DoReset coroutine, which waits one frame before doing any of
 * this. DumpStaticReferences stands apart: it scans Assembly-CSharp types by reflection and logs,
 * as errors, static fields that still hold a value.
 */
using Fentera;
using Action = System.Action;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reset the game back to boot
/// </summary>
public class GameResetHelper : MonoBehaviour
{
	#region Static
	/// <summary>
	/// Invoked once during DoReset and then set to null, so each subscription fires on at most one
	/// reset.
	/// </summary>
	public static Action OnStaticReset;

	public static void DumpStaticReferences()
	{
		var assemblies = AppDomain.CurrentDomain.GetAssemblies();
		foreach( var assembly in assemblies)
		{
			// Engine and library assemblies are skipped.
			if (!assembly.FullName.StartsWith("Assembly-CSharp"))
				continue;

			Type[] assemblyTypes;
			try
			{
				// If GetTypes throws, that whole assembly is skipped.
				assemblyTypes = assembly.GetTypes();
			}
			catch
			{
				continue;
			}

			foreach (var type in assemblyTypes)
			{
				var fields = type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
				foreach( var field in fields)
				{
					try
					{
						if( field.FieldType.IsPrimitive )
						{
							// Ignore primitive field types
							continue;
						}

						if (field.FieldType.IsEnum)
						{
							// Ignore enum types
							continue;
						}

						if (field.Name.Contains("$"))
						{
							// Ignore compiler generated fields
							continue;
						}

						if (field.FieldType.ContainsGenericParameters)
						{
							// Ignore open generic field types
							continue;
						}

						if (field.FieldType.IsArray && !field.FieldType.GetElementType().IsValueType)
						{
							// Ignore array of reference types
							continue;
						}

						// Passing null reads the static field's value.
						object value = field.GetValue(null);
						if( value != null )
						{
							// Ignore string references which are typically constants
							if( value is string )
							{
								continue;
							}

							// If the field is an array or a collection then count the number of items stored inside
							var enumerable = value as System.Collections.IEnumerable;
							if( enumerable != null )
							{
								// Enumerates the whole collection to count it. A list holding 3
								// items logs "items: 3", and empty collections are not logged.
								int length = enumerable.Cast<object>().Count();
								
								if( length > 0 )
								{
									Debug.LogError("DumpStaticReferences " + type.FullName + " - " + field.Name + " items: " + length );
								}
							}
							else
							{
								Debug.LogError("DumpStaticReferences " + type.FullName + " - " + field.Name );
							}
						}
					}
					catch( Exception ex )
					{
						// A failure on one field is logged and the scan carries on with the next
						// field.
						Debug.LogException(ex);
					}
				}
			}
		}
	}
	#endregion

	public void Reset()
	{
		StartCoroutine(DoReset());
	}

	private IEnumerator DoReset()
	{
		// Deffer to allow function to complete before cleanup
		yield return null;

		// Type statics are cleared before the subscribed callbacks run.
		GameState_Map.FirstChallengeRun = false;
		Encounter.EncounterStack.Clear();
		Encounter.QueuedEncounterCards.Clear();
		CombatEncounter.CombatEncounterEvents.Instance.Dispose();
		Card.StaticReset();
		CardContainer.StaticReset();
		CardAppearance.StaticReset();
		DebugManager.StaticReset();
		DebugMenu_Cards.StaticReset();
		NodeCanvas.Framework.BBParameterEnumerator.StaticReset();
		UISelection.StaticReset();
		Analytics.StaticReset();
		Adventure.StaticReset();
		UICamera.StaticReset();

		if( OnStaticReset != null )
		{
			OnStaticReset();
			OnStaticReset = null;
		}

		// Log the scenes and their root objects before unloading
		Debug.Log("Game.ClearScene");
		// Scene logging runs before UnloadUnusedAssets and both scene loads.
		int sceneCount = SceneManager.sceneCount;
		for (int sceneIter = 0; sceneIter < sceneCount; sceneIter++)
		{
			UnityEngine.SceneManagement.Scene scene = SceneManager.GetSceneAt(sceneIter);
			Debug.Log("  SCENE : " + scene.name);
			GameObject[] objs = scene.GetRootGameObjects();
			foreach (GameObject o in objs)
			{
				Debug.Log("    OBJ : " + o.name, o);
			}
		}

		// Waits until the asset unload finishes before switching scenes.
		yield return Resources.UnloadUnusedAssets();

		SceneManager.LoadScene("empty2");

		yield return new WaitForSeconds(1);

		// Loaded one second after the blank scene.
		SceneManager.LoadScene("loader");

		AudioListener.volume = 0;
		AudioListener.volume = 1;

		// The helper removes its own GameObject once the loader scene load has been requested.
		Destroy(gameObject);
	}
}
