/*
 * Indexes the Effect components on this object's direct children by their start and stop event
 * names, in separate visual, audio and unassigned dictionaries chosen by each effect's channels.
 * It also links child EffectSetReference components to further sets. Trigger fires the matching
 * effects per channel and passes to the referenced sets only the channels still unhandled, so a
 * nearer set overrides farther ones channel by channel. Query collects without firing. Init must
 * run before either, and Done releases everything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectSet : MonoBehaviour
{
	public static EffectSet.TriggerDelegate OnTriggered
	{
		get
		{
			return EffectSet.m_onTriggered;
		}
		set
		{
			EffectSet.m_onTriggered = value;
		}
	}

	public bool HasBeenInitialised
	{
		get
		{
			// A set whose children have no event-bearing effects stays uninitialised, so Init
			// rescans it on every call.
			return this.m_effectsByEventVisual != null || this.m_effectsByEventAudio != null || this.m_effectsByEventUnassigned != null;
		}
	}

	public void Init()
	{
		if (this.HasBeenInitialised)
		{
			return;
		}
		this.m_referencedEffectSets = null;
		// A Transform enumerates its direct children only; deeper descendants are not scanned.
		IEnumerator enumerator = base.transform.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				Transform transform = (Transform)enumerator.Current;
				Effect[] components = transform.GetComponents<Effect>();
				foreach (Effect effect in components)
				{
					// An effect is listed under both its events, because Effect.Trigger itself
					// decides whether a name starts or stops it.
					this.AddEffectToEventDictionary(effect, effect.StartEvent);
					this.AddEffectToEventDictionary(effect, effect.StopEvent);
				}
				EffectSetReference reference = transform.GetComponent<EffectSetReference>();
				if (!(reference == null))
				{
					// A reference that appears twice is initialised and linked only once.
					if (this.m_referencedEffectSets == null || !this.m_referencedEffectSets.Contains(reference))
					{
						reference.Init();
						if (this.m_referencedEffectSets == null)
						{
							this.m_referencedEffectSets = new List<EffectSetReference>();
						}
						this.m_referencedEffectSets.Add(reference);
					}
				}
			}
		}
		finally
		{
			IDisposable disposable = enumerator as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
		}
	}

	public void Done()
	{
		if (this.m_referencedEffectSets != null)
		{
			for (int i = 0; i < this.m_referencedEffectSets.Count; i++)
			{
				this.m_referencedEffectSets[i].Done();
			}
		}
		this.m_effectsByEventVisual = null;
		this.m_effectsByEventAudio = null;
		this.m_effectsByEventUnassigned = null;
		this.m_referencedEffectSets = null;
	}

	public void Trigger(string a_event, Model a_model, EffectContext? a_context = null, EffectController.EffectChannel a_channelsTriggered = EffectController.EffectChannel.None)
	{
		// Keeps the incoming mask so it can tell afterwards whether this set handled anything.
		EffectController.EffectChannel effectChannel = a_channelsTriggered;
		// Only the visual and audio dictionaries are fired; unassigned effects are reached through
		// Query alone. For example, with an incoming None and only visual effects for the event,
		// the mask becomes Visual (2) and the referenced sets may still fire audio.
		if (this.m_effectsByEventVisual != null && (a_channelsTriggered & EffectController.EffectChannel.Visual) != EffectController.EffectChannel.Visual && EffectSet.Trigger(a_event, a_model, a_context, this.m_effectsByEventVisual, a_channelsTriggered))
		{
			a_channelsTriggered |= EffectController.EffectChannel.Visual;
		}
		if (this.m_effectsByEventAudio != null && (a_channelsTriggered & EffectController.EffectChannel.Audio) != EffectController.EffectChannel.Audio && EffectSet.Trigger(a_event, a_model, a_context, this.m_effectsByEventAudio, a_channelsTriggered))
		{
			a_channelsTriggered |= EffectController.EffectChannel.Audio;
		}
		bool a_found = effectChannel != a_channelsTriggered;
		if (EffectSet.m_onTriggered != null)
		{
			EffectSet.m_onTriggered(this, a_event, a_model, a_found);
		}
		// Once both Audio and Visual are handled, referenced sets are skipped.
		if (a_channelsTriggered == (EffectController.EffectChannel.Audio | EffectController.EffectChannel.Visual))
		{
			return;
		}
		if (this.m_referencedEffectSets == null)
		{
			return;
		}
		List<EffectSetReference> referencedEffectSets = this.m_referencedEffectSets;
		int count = referencedEffectSets.Count;
		for (int i = 0; i < count; i++)
		{
			referencedEffectSets[i].Trigger(a_event, a_model, a_context, a_channelsTriggered);
		}
	}

	private static bool Trigger(string a_event, Model a_model, EffectContext? a_context, Dictionary<string, List<Effect>> a_dictionary, EffectController.EffectChannel a_channelsTriggered)
	{
		List<Effect> effects;
		if (!a_dictionary.TryGetValue(a_event, out effects))
		{
			return false;
		}
		int count = effects.Count;
		for (int i = 0; i < count; i++)
		{
			effects[i].Trigger(a_event, a_model, a_context, a_channelsTriggered);
		}
		// Any listed effect counts as handled, even if it is suppressed by the gore or
		// non-essential switches or doesn't match the event.
		return effects.Count > 0;
	}

	public void Query(string a_event, Model a_model, List<Effect> a_effects, EffectController.EffectChannel a_channelsTriggered = EffectController.EffectChannel.None)
	{
		List<Effect> visualEffects;
		if (this.m_effectsByEventVisual != null && (a_channelsTriggered & EffectController.EffectChannel.Visual) != EffectController.EffectChannel.Visual && this.m_effectsByEventVisual.TryGetValue(a_event, out visualEffects))
		{
			a_channelsTriggered |= EffectController.EffectChannel.Visual;
			for (int i = 0; i < visualEffects.Count; i++)
			{
				Effect item = visualEffects[i];
				// Contains keeps each effect only once in the caller's list across sets.
				if (!a_effects.Contains(item))
				{
					a_effects.Add(item);
				}
			}
		}
		List<Effect> audioEffects;
		if (this.m_effectsByEventAudio != null && (a_channelsTriggered & EffectController.EffectChannel.Audio) != EffectController.EffectChannel.Audio && this.m_effectsByEventAudio.TryGetValue(a_event, out audioEffects))
		{
			a_channelsTriggered |= EffectController.EffectChannel.Audio;
			for (int j = 0; j < audioEffects.Count; j++)
			{
				Effect item2 = audioEffects[j];
				if (!a_effects.Contains(item2))
				{
					a_effects.Add(item2);
				}
			}
		}
		List<Effect> unassignedEffects;
		if (this.m_effectsByEventUnassigned != null && (a_channelsTriggered & EffectController.EffectChannel.Unassigned) != EffectController.EffectChannel.Unassigned && this.m_effectsByEventUnassigned.TryGetValue(a_event, out unassignedEffects))
		{
			a_channelsTriggered |= EffectController.EffectChannel.Unassigned;
			for (int k = 0; k < unassignedEffects.Count; k++)
			{
				Effect item3 = unassignedEffects[k];
				if (!a_effects.Contains(item3))
				{
					a_effects.Add(item3);
				}
			}
		}
		// Stops only when all three channels (7) have been filled.
		if (a_channelsTriggered == (EffectController.EffectChannel.Audio | EffectController.EffectChannel.Visual | EffectController.EffectChannel.Unassigned))
		{
			return;
		}
		if (this.m_referencedEffectSets == null)
		{
			return;
		}
		for (int l = 0; l < this.m_referencedEffectSets.Count; l++)
		{
			this.m_referencedEffectSets[l].Query(a_event, a_model, a_effects, a_channelsTriggered);
		}
	}

	/// <summary>
	/// Delegates to the referenced sets only; this set adds nothing to the maximum itself.
	/// </summary>
	public void CalculateSeedMax(ref int a_seedMax)
	{
		if (this.m_referencedEffectSets == null)
		{
			return;
		}
		for (int i = 0; i < this.m_referencedEffectSets.Count; i++)
		{
			this.m_referencedEffectSets[i].CalculateSeedMax(ref a_seedMax);
		}
	}

	public void Enumerate(Model a_model, List<EffectSet> a_effectSets)
	{
		// The output list doubles as the visited set, so reference cycles end.
		if (a_effectSets.Contains(this))
		{
			return;
		}
		a_effectSets.Add(this);
		if (this.m_referencedEffectSets == null)
		{
			return;
		}
		for (int i = 0; i < this.m_referencedEffectSets.Count; i++)
		{
			this.m_referencedEffectSets[i].Enumerate(a_model, a_effectSets);
		}
	}

	private void AddEffectToEventDictionary(Effect a_effect, string a_event)
	{
		// An effect without a start or stop event is not indexed under that event.
		if (string.IsNullOrEmpty(a_event))
		{
			return;
		}
		EffectController.EffectChannel channels = a_effect.GetChannels();
		// Only the first matching channel is used, in the order Visual, Audio, Unassigned. For
		// example, channels 3 (audio and visual) file the effect as visual only.
		if ((channels & EffectController.EffectChannel.Visual) == EffectController.EffectChannel.Visual)
		{
			if (this.m_effectsByEventVisual == null)
			{
				this.m_effectsByEventVisual = new Dictionary<string, List<Effect>>();
			}
			EffectSet.AddEffectToEventDictionary(a_effect, a_event, this.m_effectsByEventVisual);
		}
		else if ((channels & EffectController.EffectChannel.Audio) == EffectController.EffectChannel.Audio)
		{
			if (this.m_effectsByEventAudio == null)
			{
				this.m_effectsByEventAudio = new Dictionary<string, List<Effect>>();
			}
			EffectSet.AddEffectToEventDictionary(a_effect, a_event, this.m_effectsByEventAudio);
		}
		else if ((channels & EffectController.EffectChannel.Unassigned) == EffectController.EffectChannel.Unassigned)
		{
			if (this.m_effectsByEventUnassigned == null)
			{
				this.m_effectsByEventUnassigned = new Dictionary<string, List<Effect>>();
			}
			EffectSet.AddEffectToEventDictionary(a_effect, a_event, this.m_effectsByEventUnassigned);
			// Unassigned effects are still indexed, but a warning tells a prefab with no channel
			// apart from a missing prefab.
			if (a_effect.EffectController != null)
			{
				Debug.LogWarning(DebugUtils.GetGameObjectPathAndName(base.gameObject, this) + " - '" + a_effect + "' has no channel!", this);
			}
			else
			{
				Debug.LogWarning(DebugUtils.GetGameObjectPathAndName(base.gameObject, this) + " - '" + a_effect + "' has no prefab!", this);
			}
		}
	}

	private static void AddEffectToEventDictionary(Effect a_effect, string a_event, Dictionary<string, List<Effect>> a_dictionary)
	{
		List<Effect> effects;
		if (!a_dictionary.TryGetValue(a_event, out effects))
		{
			effects = new List<Effect>();
			a_dictionary.Add(a_event, effects);
		}
		effects.Add(a_effect);
	}

	private static EffectSet.TriggerDelegate m_onTriggered;

	private Dictionary<string, List<Effect>> m_effectsByEventVisual;

	private Dictionary<string, List<Effect>> m_effectsByEventAudio;

	private Dictionary<string, List<Effect>> m_effectsByEventUnassigned;

	private List<EffectSetReference> m_referencedEffectSets;

	public delegate void TriggerDelegate(EffectSet a_effectSet, string a_event, Model a_model, bool a_found);
}
