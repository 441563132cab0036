/*
 * Combat debug toggles, plus two actions that force enemies into a knocked-down state. Both
 * actions run only while the active game state is a GameState_Level_Play. They walk
 * CombatManager's targets and skip non-enemies and any controller object that has a Kallas
 * component. For each remaining enemy they set its health ratio to 0.15, give its controller a
 * ten-second unlocked Prone state, and post a "knockdown" StimulusHit to its Actor. The stimulus
 * needs a hit source, which the KnockdownHit property builds lazily once and then shares across
 * every call.
 */
using UnityEngine;
using Fentera;
using Fentera.UI;
using System;

public static class DebugMenu_Combat
{
    const string k_category = "Combat";

	[Debug("Dev UI Show Time Dilation", "Description goes here")]
	[DebugCategory("Combat")]
	static public bool DevUIShowTimeDilation { get; set; }

	[Debug("Debug Finishers", "Description goes here")]
	[DebugCategory("Combat")]
	static public bool DebugProneFinishers { get; set; }

	[Debug("Finisher Variant", "Description goes here")]
	[DebugCategory("Combat")]
	static public int ProneFinisherVariant { get; set; }

    /// <summary>
    /// Cached hit source, which stays null until KnockdownHit first builds it.
    /// </summary>
    static private CombatEffectHit m_knockdownHit;

    /// <summary>
    /// Builds a three-level hierarchy on first use. The parent has an ObjectController and a hidden
    /// player-team Targetable, its child has a CombatEffectContainer, and the grandchild has the
    /// CombatEffectHit. The hit's Container is wired to that container.
    /// </summary>
    static private CombatEffectHit KnockdownHit
    {
        get
        {
            // Unity's overloaded == also treats a destroyed component as null, so a destroyed hit
            // is rebuilt on the next access.
            if (m_knockdownHit == null)
            {
                GameObject parentObject = new GameObject();
                Transform parent = parentObject.transform;
                parentObject.AddComponent<ObjectController>();
                Targetable targetable = parentObject.AddComponent<Targetable>();
                targetable.Team = TeamType.Player;
                targetable.Hidden = true;

                GameObject containerObject = new GameObject();
                Transform container = containerObject.transform;
                container.parent = parent;
                CombatEffectContainer effects = containerObject.AddComponent<CombatEffectContainer>();

                GameObject hitObject = new GameObject();
                Transform hit = hitObject.transform;
                hit.parent = container;
                m_knockdownHit = hitObject.AddComponent<CombatEffectHit>();
                m_knockdownHit.Container = effects;
            }

            return m_knockdownHit;
        }
    }

	[Debug("Knockdown Enemies", "Description goes here")]
	[DebugCategory("Combat")]
	static void KnockdownEnemies()
	{
		// The cast yields null outside level play, so the action then does nothing.
		var mission = Game.Instance.ActiveGameState as GameState_Level_Play;
		if (mission != null)
		{
		    foreach (var targetable in CombatManager.Instance.Targets)
		    {
		        if (targetable.Team == TeamType.Enemy)
		        {
		            var controller = targetable.Controller;
		            if (controller != null)
		            {
		                if (controller.gameObject.GetComponent<Kallas>() == null)
		                {
		                    // Health is cut to 15 percent instead of zero, so the enemy stays
		                    // alive while it is prone.
		                    controller.gameObject.GetComponent<Destroyable>().HealthRatio = 0.15f;
		                    // Time.time stamps the start of the ten-second Prone window, and
		                    // Locked is false.
		                    controller.Prone = new Disabled
		                                       {
		                                           Locked = false,
		                                           Time = Time.time,
		                                           Duration = 10.0f
		                                       };

		                    var eventPoster = controller.gameObject.GetComponent<Actor>();
		                    if (eventPoster != null)
		                    {
		                        // The impact direction lies flat: X and Z are each random in -1 to
		                        // 1 and Y is 0, for example (0.4, 0, -0.7). Enemies without an
		                        // Actor get the health and Prone changes but no stimulus.
		                        eventPoster.PostStimulus(new StimulusHit("knockdown", KnockdownHit, new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0.0f, UnityEngine.Random.Range(-1.0f, 1.0f)), false, false));
		                    }
		                }
		            }
		        }
		    }
		}
	}

    [Debug("Knockdown half of Enemies", "Description goes here")]
    [DebugCategory("Combat")]
    static void KnockdowHalfEnemies()
    {
        var mission = Game.Instance.ActiveGameState as GameState_Level_Play;
        if (mission != null)
        {
            // Counts only alive, non-Kallas enemies that have both a controller and a Destroyable,
            // so skipped targets do not shift the pattern.
            int counter = 0;
            foreach (var targetable in CombatManager.Instance.Targets)
            {
                if (targetable.Team == TeamType.Enemy)
                {
                    var controller = targetable.Controller;
                    // The check reads Destroyable from the targetable's object, while the health
                    // write goes to the controller's object.
                    var destroyable = targetable.GetComponent<Destroyable>();
                    if (controller != null && destroyable != null && !destroyable.IsDead)
                    {
                        if (controller.gameObject.GetComponent<Kallas>() == null)
                        {
                            // Tests bit 1 of the counter. Counters 0 and 1 pass, 2 and 3 are
                            // skipped, 4 and 5 pass, so six eligible enemies give four knockdowns.
                            if ((counter & 2) == 0)
                            {
                                controller.gameObject.GetComponent<Destroyable>().HealthRatio = 0.15f;
                                controller.Prone = new Disabled
                                {
                                    Locked = false,
                                    Time = Time.time,
                                    Duration = 10.0f
                                };

                                var eventPoster = controller.gameObject.GetComponent<Actor>();
                                if (eventPoster != null)
                                {
                                    eventPoster.PostStimulus(new StimulusHit("knockdown", KnockdownHit, new Vector3(UnityEngine.Random.Range(-1.0f, 1.0f), 0.0f, UnityEngine.Random.Range(-1.0f, 1.0f)), false, false));
                                }
                            }

                            // Increments for both knocked and skipped enemies, which keeps the
                            // pairing.
                            counter++;
                        }
                    }
                }
            }
        }
    }

	[Debug("Debug Boss Battle", "Description goes here")]
	[DebugCategory("Combat")]
	static public bool DebugBossBattle { get; set; }

	[Debug("Ariadne", "Description goes here")]
	[DebugCategory("Combat")]
	static public bool DebugBossBattleAriadne { get; set; }

	[Debug("Colbjorn", "Description goes here")]
	[DebugCategory("Combat")]
	static public bool DebugBossBattleColbjorn { get; set; }

	[Debug("Estrella", "Description goes here")]
	[DebugCategory("Combat")]
	static public bool DebugBossBattleEstrella { get; set; }

	[Debug("Malaclypse", "Description goes here")]
	[DebugCategory("Combat")]
	static public bool DebugBossBattleMalaclypse { get; set; }

	[Debug("Always Do Showcases", "Checking which showcases have been played is ignored so the highest priority showcase will always play")]
	[DebugCategory("Combat")]
	static public bool AlwaysDoShowcases { get; set; }
}
