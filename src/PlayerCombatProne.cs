/*
 * Chooses the finisher attack to use on a prone target, based on the target's creature type, which
 * side the attacker is on and the distance between them. Start builds a lookup of
 * FinisherAttackData by creature type, with the first entry as the fallback. Each
 * FinisherAttackData looks up FinisherFactionData by direction, again falling back to its first
 * entry, and the faction data picks a FinisherDirectionData by range and variant. Start also
 * subscribes to every finisher attack's OnHit and forwards each hit to the static OnFinisherHit,
 * which any listener can use to observe finisher hits from every instance.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PlayerCombatProne : MonoBehaviour
{
    [Serializable]
    public class FinisherAttackData
    {
        public CreatureType targetCreature;
        public FinisherFaction faction;
        public FinisherFactionData[] data;

        /// <summary>
        /// The first configured direction entry, used when no entry matches the requested
        /// direction.
        /// </summary>
        private FinisherFactionData m_default;
        private Dictionary<FinisherDirection, FinisherFactionData> m_data = new Dictionary<FinisherDirection, FinisherFactionData>();

        /// <summary>
        /// Must run before FindAttack. Dictionary.Add throws if two entries share a direction, so
        /// each direction may appear only once.
        /// </summary>
        public void Init()
        {
            if (data.Length >= 1)
                m_default = data[0];
            for (int i = 0; i < data.Length; ++i)
            {
                FinisherFactionData fd = data[i];
                fd.Init();
                m_data.Add(fd.direction, fd);
            }
        }

        public FinisherAttack FindAttack(FinisherDirection a_direction, float a_distance, Controller.ProneFinisherData a_data)
        {
            FinisherFactionData fd;
            if (!m_data.TryGetValue(a_direction, out fd))
            {
                fd = m_default;
                // The reported direction is replaced by the fallback's direction, so the result
                // describes the data actually used.
                a_direction = fd.direction;
            }
            return fd.FindAttack(faction, a_direction, a_distance, a_data);
        }

        public bool HasAttack(PlayerCombatAttack a_attack)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                if (data[i].HasAttack(a_attack))
                    return true;
            }

            return false;
        }

        public void SubscribeOnHit(PlayerCombatAttack.AttackTargetDelegate a_callback)
        {
            for (int i = 0; i < data.Length; ++i)
                data[i].SubscribeOnHit(a_callback);
        }

        public void UnSubscribeOnHit(PlayerCombatAttack.AttackTargetDelegate a_callback)
        {
            for (int i = 0; i < data.Length; ++i)
                data[i].UnSubscribeOnHit(a_callback);
        }
    }

    [Serializable]
    public class FinisherFactionData
    {
        public FinisherDirection direction;
        public FinisherDirectionData[] data;

        /// <summary>
        /// After Init, short entries have a positive maxRange and are sorted ascending; long
        /// entries have a maxRange of zero or less and serve as the fallback when no short entry is
        /// in range.
        /// </summary>
        private List<FinisherDirectionData> m_shortData = new List<FinisherDirectionData>();
        private List<FinisherDirectionData> m_longData = new List<FinisherDirectionData>();

        public void Init()
        {
            m_shortData.AddRange(data);
            // The loop runs backwards so that RemoveAt does not shift entries that have not been
            // checked yet.
            for (int i = m_shortData.Count - 1; i >= 0; --i)
            {
                if (m_shortData[i].maxRange <= 0.0f)
                {
                    m_longData.Add(m_shortData[i]);
                    m_shortData.RemoveAt(i);
                }
            }
            m_shortData.Sort((a, b) => { return a.maxRange.CompareTo(b.maxRange); });
        }

        public FinisherAttack FindAttack(FinisherFaction a_faction, FinisherDirection a_direction, float a_distance, Controller.ProneFinisherData a_data)
        {
            List<FinisherDirectionData> ld = new List<FinisherDirectionData>();
            int i;
            for (i = 0; i < m_shortData.Count; ++i)
            {
                // An entry qualifies only when the distance is strictly below its maxRange; with
                // short ranges of 2 and 4, a distance of 3 matches only the 4 entry, and a
                // distance of 5 matches none.
                if (a_distance < m_shortData[i].maxRange)
                {
                    // With limitVariants set, only variant 0 entries are collected.
                    if (!a_data.limitVariants || m_shortData[i].variant == 0)
                    {
                        ld.Add(m_shortData[i]);
                    }
                }
            }
            // Fallback order: short entries in range, then all long entries, then every short
            // entry whatever its range.
            if (ld.Count == 0)
                ld.AddRange(m_longData);
            if (ld.Count == 0)
                ld.AddRange(m_shortData);
            // Random.Range with int arguments excludes the upper bound, so any entry in the list
            // can be picked.
            FinisherDirectionData fdd = ld[UnityEngine.Random.Range(0, ld.Count)];
            // With limitVariants set, the random pick is replaced by the first variant 0 entry in
            // the list, if one exists.
            if (a_data.limitVariants)
            {
                for (i = 0; i < ld.Count; ++i)
                {
                    if (ld[i].variant == 0)
                    {
                        fdd = ld[i];
                        break;
                    }
                }
            }

            return new FinisherAttack
            {
                attack = fdd.attack,
                faction = a_faction,
                direction = a_direction,
                distance = fdd.distance,
                variant = fdd.variant,
                targetHideRenderersTime = fdd.targetHideRenderersTime
            };
        }

        public bool HasAttack(PlayerCombatAttack a_attack)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                if (data[i].attack == a_attack)
                    return true;
            }

            return false;
        }

        public void SubscribeOnHit(PlayerCombatAttack.AttackTargetDelegate a_callback)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                // Subscribes every direction entry's attack, so an attack listed in several
                // entries receives the callback once per listing.
                var a = data[i].attack;
                a.OnHit += a_callback;
            }
        }

        public void UnSubscribeOnHit(PlayerCombatAttack.AttackTargetDelegate a_callback)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                var a = data[i].attack;
                a.OnHit -= a_callback;
            }
        }

    }

    [Serializable]
    public class FinisherDirectionData
    {
        /// <summary>
        /// Distance category copied into the resulting FinisherAttack; selection itself uses
        /// maxRange.
        /// </summary>
        public FinisherDistance distance;
        public int variant;
        public float maxRange;
        public float targetHideRenderersTime;
        public PlayerCombatAttack attack;
    }

    [SerializeField]
    private FinisherAttackData[] m_finishers;
    [SerializeField]
    private string m_animation;
    [SerializeField]
    private string m_animationStateMachine;
    [SerializeField]
    private float m_range = 3.0f;
    [SerializeField]
    private float m_angle = 360.0f;
    [SerializeField]
    private float m_idealSeparation = 1.5f;
    [SerializeField]
    private AnimationCurve m_lerpCurve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);
    [SerializeField]
    private int m_turnStartFrame;
    [SerializeField]
    private int m_turnFrames = 3;
    [SerializeField]
    private int m_moveStartFrame;
    [SerializeField]
    private int m_moveFrames = 3;

    /// <summary>
    /// Static, so it is shared by all instances; each instance's OnHit forwards to it.
    /// </summary>
    public static PlayerCombatAttack.AttackTargetDelegate OnFinisherHit;

    private Controller m_controller;
    private Dictionary<CreatureType, FinisherAttackData> m_finisherData = new Dictionary<CreatureType, FinisherAttackData>();
    private FinisherAttackData m_defaultFinisher;

    public string Animation             { get { return m_animation; } }
    public string AnimationStateMachine { get { return m_animationStateMachine; } }
    public float IdealSeparation        { get { return m_idealSeparation; } }
    public float Range                  { get { return m_range; } }
    public float Angle                  { get { return m_angle; } }
    public AnimationCurve LerpCurve     { get { return m_lerpCurve; } }
    public int TurnStartFrame           { get { return m_turnStartFrame; } }
    public int TurnFrames               { get { return m_turnFrames; } }
    public int MoveStartFrame           { get { return m_moveStartFrame; } }
    public int MoveFrames               { get { return m_moveFrames; } }

    private void Start()
    {
        // Typed as the base Controller, so Use must check whether it is a PlayerController.
        m_controller = ObjectUtils.GetParent<Controller>(transform.parent);

        if (m_finishers.Length >= 1)
            m_defaultFinisher = m_finishers[0];

        for (int i = 0; i < m_finishers.Length; ++i)
        {
            var f = m_finishers[i];
            f.Init();
            // Dictionary.Add throws on a duplicate creature type, so each type may have only one
            // finisher entry.
            m_finisherData.Add(f.targetCreature, f);
            // Subscribed once here for the lifetime of the component; OnHit forwards to the static
            // event only if something has subscribed to it.
            f.SubscribeOnHit(OnHit);
        }
    }

    public void Use()
    {
        var player = m_controller as PlayerController;
        // The call is skipped when the owning controller is not a PlayerController.
        if (player != null)
            player.Combat.OnProneUsed(this);
    }

    public FinisherAttack GetFinisherAttack(Targetable m_targetable, Targetable m_target, Controller.ProneFinisherData a_data, CreatureType? a_overrideCreatureType = null)
    {
        // Creature type precedence: the target's own type, then the optional override argument,
        // then the faction override in a_data, which takes priority over both.
        CreatureType creatureType = m_target.AIController.CreatureType;
        if (a_overrideCreatureType.HasValue)
            creatureType = a_overrideCreatureType.Value;
        if (a_data.useOverrideFaction)
            creatureType = a_data.overrideFaction;

        var dirToTarget = (m_target.transform.position - m_targetable.transform.position).normalized;
        var dirDelta = MathUtils.QuickAngle(dirToTarget, m_target.transform.forward);
        // The angle between the attacker-to-target direction and the target's facing, as given by
        // MathUtils.QuickAngle, selects Front when it is below 90 and Rear otherwise.
        FinisherDirection direction = dirDelta < 90.0f ? FinisherDirection.Front : FinisherDirection.Rear;

        FinisherAttackData fd;
        // An unknown creature type falls back to the first configured finisher.
        if (!m_finisherData.TryGetValue(creatureType, out fd))
            fd = m_defaultFinisher;

        // The distance is the straight-line distance between the two transforms and is used for
        // the maxRange check.
        return fd.FindAttack(direction, Vector3.Distance(m_targetable.transform.position, m_target.transform.position), a_data);
    }

    public bool IsAttackFinisher(PlayerCombatAttack a_attack)
    {
        for (int i = 0; i < m_finishers.Length; ++i)
        {
            if (m_finishers[i].HasAttack(a_attack))
                return true;
        }

        return false;
    }

    public void SubscribeToFinishersOnHit(PlayerCombatAttack.AttackTargetDelegate a_callback)
    {
        for (int i = 0; i < m_finishers.Length; ++i)
            m_finishers[i].SubscribeOnHit(a_callback);
    }

    public void UnSubscribeFromFinishersOnHit(PlayerCombatAttack.AttackTargetDelegate a_callback)
    {
        for (int i = 0; i < m_finishers.Length; ++i)
            m_finishers[i].UnSubscribeOnHit(a_callback);
    }

    private void OnHit(PlayerCombatAttack a_attack, Targetable a_target)
    {
        if (OnFinisherHit != null)
            OnFinisherHit(a_attack, a_target);
    }
}
