/*
 * Ties a spawned companion to the combat manager, the voice system and the card that created it.
 * OnEnable and OnDisable register and unregister it. OnSpawned routes the card's voice clips, and
 * the encounter's clip for this companion, to its own voice AudioSource, while OnCleanup clears
 * those overrides before notifying the card. IsVoiceOf decides whether a clip belongs to this
 * companion, and the private properties look components up on every access rather than caching
 * them.
 */
using UnityEngine;

using ParadoxNotion;
using ParadoxNotion.Serialization.FullSerializer;

#pragma warning disable 109

public class Companion : MonoBehaviour
{
	[SerializeField]
	public VoiceGroup m_voiceGroup; //could be null

    /// <summary>
    /// Resolved through the AI's Ref object, which must carry a CompanionRef.
    /// </summary>
    public CompanionType CompanionType { get { return Ref.CompanionType; } }

    private AI AI
    {
		get { return GetComponent<AI>(); }
	}

	private CompanionRef Ref
    {
        get { return AI.Ref.GetComponent<CompanionRef>(); }
    }

	private CompanionCard CompanionCard
	{
		get { return AI.Spawner.Card as CompanionCard; }
	}

    private AudioSource VoiceAudioSource
    {
        get
        {
            // Null when no voice group is assigned, in which case OnSpawned leaves the clips
            // alone.
            if (m_voiceGroup != null)
                return m_voiceGroup.GetComponent<AudioSource>();
            return null;
        }
    }

    private void OnEnable()
    {
        if (CombatManager.Instance != null)
			CombatManager.Instance.AddCompanion(this);

        if (Voice.Instance != null && m_voiceGroup != null)
			Voice.Instance.Add(m_voiceGroup);
	}

	private void OnDisable()
    {
        // Teardown runs in the reverse order of OnEnable.
        if (Voice.Instance != null && m_voiceGroup != null)
			Voice.Instance.Remove(m_voiceGroup);        

        if (CombatManager.Instance != null)
			CombatManager.Instance.RemoveCompanion(this);
    }


    public void OnSpawned()
    {
        AudioSource audioSource = VoiceAudioSource;
        if (audioSource != null)
        {
            SetVoiceOverrideAudio(audioSource);
        }

		CompanionCard card = CompanionCard;//get the card which created us
		if (card != null)
        {
            card.OnCompanionSpawned(AI);
        }
	}

    public void OnCleanup()
    {
        // Passing null removes the override from every clip that OnSpawned set.
        SetVoiceOverrideAudio(null);

		CompanionCard card = CompanionCard;//get the card which created us
        if (card != null)
        {
			card.OnCompanionCleanup(AI);			
		}
	}

    public bool IsVoiceOf(IVoiceClip a_voiceClip)
    {
        if (m_voiceGroup != null && a_voiceClip != null)
        {
			//could either be a companion card (players)
			CompanionCard companionCard = a_voiceClip.transform.GetComponent<CompanionCard>();
			if (companionCard != null)
            {
				if(companionCard.ContainsCompanionType(CompanionType))
					return true;
			}

	        //or an encounter card
			EncounterCard encounterCard = a_voiceClip.transform.GetComponent<EncounterCard>(); //an encounter card generates dynamic voice clips for each companion type
	        if(encounterCard != null)
	        {
				// The encounter card builds one clip per companion, picked here with the combat
				// encounter's current voice index.
				VoiceClip encounterVoiceClip = encounterCard.GetCompanionVoiceClip(this, CombatEncounter.Instance.CompanionVoiceIndex);
                // Cast to object to compare references directly, skipping UnityEngine.Object's
                // overloaded equality.
                if ((object)encounterVoiceClip == (object)a_voiceClip)
                    return true;
			}
		}
        
        return false;
    }

	private void SetVoiceOverrideAudio(AudioSource a_audioSource)
	{
		// Each clip slot is optional, and nothing is touched when no card created this companion.
		CompanionCard card = CompanionCard;
		if (card)
        {
			if(card.SpawnVoiceClip)
            {
                card.SpawnVoiceClip.OverrideAudio = a_audioSource;
            }
			if(card.BrimstoneSpawnVoiceClip)
            {
                card.BrimstoneSpawnVoiceClip.OverrideAudio = a_audioSource;
			}
			if (card.InspireVoiceClip)
            {
                card.InspireVoiceClip.OverrideAudio = a_audioSource;
            }
			if (card.BrimstoneInspireVoiceClip)
            {
                card.BrimstoneInspireVoiceClip.OverrideAudio  = a_audioSource;
            }
			if (card.ReviveVoiceClip)
            {
                card.ReviveVoiceClip.OverrideAudio = a_audioSource;
            }
			if (card.BrimstoneReviveVoiceClip)

            {
                card.BrimstoneReviveVoiceClip.OverrideAudio = a_audioSource;
            }

			//set encounter vo override if we can find one
			Encounter encounter = Encounter.Instance;
            CombatEncounter combat = CombatEncounter.Instance;
            // The encounter clip is only reachable while both an Encounter and a CombatEncounter
            // exist.
            if (encounter && combat)
            {
                EncounterCard encounterCard = encounter.EncounterCard;
                if (encounterCard)
                {
                    VoiceClip clip = encounterCard.GetCompanionVoiceClip(this, combat.CompanionVoiceIndex);
                    if (clip)
                    {
                        clip.OverrideAudio = a_audioSource;
                    }
                }
            }
		}
	}
}
