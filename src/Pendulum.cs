/*
 * Runs a pendulum minigame prop. An arm swings back and forth over rows of arc zones, and each
 * frame a fan of raycasts from the arm picks the best-ranked zone under its beam, highlights it
 * and fires named effects through a callback. Init must run first: it stores that callback,
 * computes the swing period from speed and difficulty, builds one zone group per data entry and
 * fades zones and arm in, calling OnReady when done. Swing and Stop start and freeze the motion,
 * Evaluate reads the highlighted zone, and ShowResult and GlowArm present the outcome.
 * OnPlayFinish hides everything and lets Update ease the arm back before the zone groups are
 * destroyed; difficulty and time offsets on the shared dungeon state are applied only while the
 * period is recomputed.
 */
using Fentera;
using Action = System.Action;

using NodeCanvas.Framework;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Pendulum : AnimatedProp {
    /// <summary>
    /// The declared order gives Easy to SuperHard the values 0 to 4 and VeryEasy the value 5.
    /// GetDifficulty relies on this and treats VeryEasy as one step below Easy rather than by its
    /// numeric value.
    /// </summary>
    public enum PendulumDifficulty {
        Easy,
        Medium,
        Hard,
        VeryHard,
        SuperHard,
        VeryEasy,
    }

    public enum ArcSize {
        _2,
        _3,
        _4,
        _5,
        _8,
        _15,
    }

    /// <summary>
    /// Settings handed to Init. Each ZoneGroupData entry becomes one zone group and is paired with
    /// the m_pieces entry at the same index, so m_pieces needs at least as many entries.
    /// </summary>
    [Serializable]
    public class Data {
        [IncludeParseVariables]
        public List<PendulumZoneGroup.Data> ZoneGroupData = new List<PendulumZoneGroup.Data>();
        [IncludeParseVariables]
        public BBFloatRange Speed = new BBFloatRange(1, 1);
        /// <summary>
        /// Base level read by Init; GetDifficulty shifts it by the dungeon's difficulty offset
        /// before choosing a link.
        /// </summary>
        public BBParameter<PendulumDifficulty> Difficulty = new BBParameter<PendulumDifficulty>(PendulumDifficulty.Easy);
    }

    public delegate void Delegate();

    /// <summary>
    /// Total horizontal spread of the raycast fan while WiderBeam is zero; m_widerBeamWidth
    /// replaces it otherwise.
    /// </summary>
    [SerializeField]
    private float m_beamWidth = 0.3f;

    [SerializeField]
    private float m_widerBeamWidth = 0.6f;

    [SerializeField]
    private PendulumZoneGroup m_zoneGroupPrefab;

    [SerializeField]
    private Transform m_zoneHolder;

    [SerializeField]
    private UISelectableGroup m_selectableGroup;

    [SerializeField]
    private Transform m_pivot;

	[SerializeField]
    private Transform m_rayPivot;

	/// <summary>
	/// Indexed in zone group order: Init passes m_pieces[i] to the group built from
	/// ZoneGroupData[i].
	/// </summary>
	[SerializeField]
    private PendulumPieces[] m_pieces;

    [SerializeField]
    private PendulumResults m_results;

    [SerializeField]
    private PendulumArm m_pendulumArm;

	/// <summary>
	/// One link per difficulty. GetDifficulty resolves the one matching the offset-adjusted index
	/// and falls back to this one for any index outside Easy to SuperHard.
	/// </summary>
	[SerializeField]
    private PendulumSwingDifficultyLink m_veryEasyDifficultyLink; // VeryEasy

    [SerializeField]
    private PendulumSwingDifficultyLink m_easyDifficultyLink; // Easy

    [SerializeField]
    private PendulumSwingDifficultyLink m_mediumDifficultyLink; // Medium

    [SerializeField]
    private PendulumSwingDifficultyLink m_hardDifficultyLink; // Hard

    [SerializeField]
    private PendulumSwingDifficultyLink m_veryHardDifficultyLink; // VeryHard

    [SerializeField]
    private PendulumSwingDifficultyLink m_superHardDifficultyLink; // SuperHard

	/// <summary>
	/// Distance between neighbouring rays in the fan. The beam width divided by this, rounded down,
	/// gives the number of gaps, so the fan holds one more ray than that.
	/// </summary>
	[SerializeField]
    private float m_raycastSpacing;

	[SerializeField]
    private Vector3 m_rayOriginOffset;

    /// <summary>
    /// Zone groups built by Init, in data order. Earlier groups take priority in the per-ray hit
    /// test, and a group's index picks the beam length from BeamScales.
    /// </summary>
    private readonly List<PendulumZoneGroup> m_zoneGroups = new List<PendulumZoneGroup>();

    private const float ARC_RANGE = 70;

    /// <summary>
    /// Static, so one setting is shared by every pendulum; any nonzero value selects the wider
    /// raycast fan and the wide beam scale.
    /// </summary>
    private static int m_widerBeam = 0;
    public static int WiderBeam {
        get { return m_widerBeam;  }
        set { m_widerBeam = value;  }
    }

    public UISelectableGroup SelectableGroup {
        get { return m_selectableGroup; }
    }

    private PendulumDifficulty m_difficulty;

    private float m_speed;

    /// <summary>
    /// Zone currently lit under the beam; null when the beam hits nothing, in which case Evaluate
    /// reports Failure.
    /// </summary>
    private PendulumArc m_highlightZone;
    /// <summary>
    /// Chance type whose highlight effect was last started, kept so its matching stop effect can be
    /// fired when the type changes.
    /// </summary>
    private ChanceType m_highlightChanceType;

    /// <summary>
    /// Extra zones lit alongside m_highlightZone, taken from the list the winning group's
    /// SetAdjacent worked on; all of them are unlit whenever the best match changes.
    /// </summary>
    private readonly List<PendulumArc> m_adjacentHighlights = new List<PendulumArc>();
    
    /// <summary>
    /// Called, if set, once ShowArm has finished fading the arm in and started the beam tip effect.
    /// </summary>
    public Delegate OnReady {
        get;
        set;
    }

    private bool m_isSwinging = false;
    public bool IsSwinging {
        get { return m_isSwinging; }
    }

    /// <summary>
    /// Set by Reset. While the arm is not swinging, Update uses it to ease the pivot back to the
    /// start angle over about three seconds and then destroys the zone groups.
    /// </summary>
    private bool m_doReset = false;
    private float m_resetTimer = 0;

    /// <summary>
    /// Time.time at which the swing phase is zero; Swing back-dates it so that a stopped swing
    /// resumes from the same phase.
    /// </summary>
    private float m_animStartTime = 0;

    private PendulumReplay? m_replay;
    public PendulumReplay? Replay {
        get {
            return m_replay;
        }
        // Clearing an active replay first recomputes the period without its offsets, which scales
        // zone group durations back before the new replay's offsets apply. For example, a replay
        // that raises the multiplier from 1 to 1.5 scales durations by 1.5, and removing it scales
        // them by 1/1.5.
        set {
            if(m_replay.HasValue) {
                SetDifficulty(0, 0);
            }

            m_replay = value;

            if(m_replay.HasValue) {
                SetDifficulty( m_replay.Value.DifficultyOffset,  m_replay.Value.TimeOffset);
            }
        }
    }

    // Start blink
    private Color m_armMeshStartColor;
    private float m_armSpotLightStartIntensity;
    private float m_armPointLightStartIntensity;
    private float m_armMeshStartEmission;
    private Color m_armMeshInvisibleColor;

    private Vector3 m_zoneHolderStartPos;
    private Vector3 m_zoneHolderHidePos;

    [NonSerialized]
    public bool CanPromptReplay = true;

    [NonSerialized]
    public List<Agent> ReplayTrackers = new List<Agent>();

    /// <summary>
    /// Color the arm glows toward, chosen by GlowArm from the evaluated chance type; HideArm also
    /// fades out from this color.
    /// </summary>
    private Color m_armMeshGlowColor;

    /// <summary>
    /// Raw phase in [0, 2) recorded by Stop, where values above 1 mean the arm was on its return
    /// sweep; Reset sets it back to 0.
    /// </summary>
    private float m_animStopPercent = 0;

    /// <summary>
    /// The material and light values must be read before SetArmVisibility(0) overwrites the tint,
    /// since every later fade and glow lerps back toward these captured starting values.
    /// </summary>
    protected override void Awake() {
        base.Awake();

        m_armMeshStartColor = m_pendulumArm.Mesh.material.GetColor("_TintColor");
        m_armMeshStartEmission = m_pendulumArm.Mesh.material.GetFloat("_EmissionGain");
        m_armSpotLightStartIntensity = m_pendulumArm.SpotLight.intensity;
        m_armPointLightStartIntensity = m_pendulumArm.PointLight.intensity;

        m_zoneHolderStartPos = m_zoneHolder.localPosition;
        // SetZoneVisibility(0) moves the holder to this hidden position and SetZoneVisibility(1)
        // returns it to its authored one.
        m_zoneHolderHidePos = m_zoneHolderStartPos;
        m_zoneHolderHidePos.z += 0.014f; //start more along z

        HideResults();

        // Blink Start on loading
        m_armMeshInvisibleColor = m_armMeshStartColor;
        m_armMeshInvisibleColor.a = 0f;
        SetArmVisibility(0f);

        // Close highlights
        SetZoneVisibility(0);
    }

    /// <summary>
    /// Seconds for one sweep from -34 to +34 degrees, so a full back-and-forth cycle takes twice
    /// this; SetDifficulty recomputes it.
    /// </summary>
    private float m_pivotTime = 1.0f;
    /// <summary>
    /// Last multiplier computed by SetDifficulty, kept so the next call can rescale zone group
    /// durations by the ratio of new to old.
    /// </summary>
    private float m_globalTimeMultiplier = 1.0f;

    private Action<string> m_triggerEffect;
    
    private Transform m_resultTransform = null;
    /// <summary>
    /// Only one branch runs per frame: while swinging the arm follows the clock, and the reset
    /// easing waits until swinging has stopped.
    /// </summary>
    protected void Update() {
        if(m_isSwinging) {
            // Recorded so that Stop freezes the arm at the time of the last rendered position
            // rather than at a later Time.time.
            m_lastUpdateTime = Time.time;
            UpdatePosition(m_lastUpdateTime);
        }
        else if(m_doReset) {
            // Advances about 0.33 per second, so the reset takes roughly three seconds. Because
            // currentAngle is re-read each frame, SmoothStep always starts from wherever the arm
            // already is. The 326-degree target is the same orientation as the -34-degree start
            // angle used by Init and UpdatePosition.
            m_resetTimer += Time.deltaTime * 0.33f;
            var currentAngle = MathUtils.WrapDegrees(m_pivot.localEulerAngles.z);
            m_pivot.localRotation = Quaternion.Euler(0, 0, Mathf.SmoothStep(currentAngle, 326, m_resetTimer));
            if(m_resetTimer >= 1f) {
                m_doReset = false;
                m_resetTimer = 0f;
                
                // The zone groups are destroyed only after the arm has finished returning.
                CleanUp();
            }
        }
    }

    private float m_lastUpdateTime = 0;
    /// <summary>
    /// Sets the arm angle for the given time and fires edge effects. It then casts the ray fan
    /// against the zone colliders and updates the highlighting, beam length and highlight effects.
    /// Stop also calls it to settle on a final time.
    /// </summary>
    private void UpdatePosition(float time) {
        // Calculate swing position
        float percent = ((time - m_animStartTime) % (m_pivotTime * 2)) / m_pivotTime;
        if(percent > 1) {
            percent = 2 - percent;
        }

        // Apply easeInOut
        var easedPercent = QuadraticEaseInOut(percent);
        // The flag makes the two edge effects alternate. The left one fires once on reaching the
        // left end, and the right one fires only after that, also clearing the flag for the next
        // left arrival. Init sets the flag, so the first swing starts without a left-edge effect.
        if(easedPercent <= EdgeDetectionTolerance) {
            if(!m_effectBeamLeft) {
                m_effectBeamLeft = true;
                TriggerTaskEffect("pendulum_beam_left_edge");
            }
        }
        else if(easedPercent >= (1 - EdgeDetectionTolerance) && m_effectBeamLeft) {
            m_effectBeamLeft = false;
            TriggerTaskEffect("pendulum_beam_right_edge");
        }


        // Convert to angle and apply rotation.
        m_pivot.localRotation = Quaternion.Euler(0, 0, -34f + 68f * easedPercent);

        // Horizontally displace by small amounts so we call the same set of raycasts multiple
        // times to increase tolerance.
        var beamWidth = m_beamWidth;
        if(m_widerBeam != 0) {
            beamWidth = m_widerBeamWidth;
        }

        PendulumArc bestMatch = null;
        PendulumZoneGroup bestGroup = null;
        int bestGroupNdx = -1;
        var matchedAdjacent = new List<PendulumArc>();
        // Number of gaps across the beam; the loop runs rayCastCount + 1 times, with offsets
        // spread evenly from -width/2 to +width/2. A width of 0.5 and a spacing of 0.25 give 2, so
        // the rays start at -0.25, 0 and 0.25 along the ray pivot's local x.
        var rayCastCount = Mathf.FloorToInt(beamWidth / m_raycastSpacing);
        for(int wholeHorIndex = 0; wholeHorIndex <= rayCastCount; wholeHorIndex++) {

            float xOffset = Mathf.Lerp(-beamWidth * 0.5f, beamWidth * 0.5f, wholeHorIndex / (float)rayCastCount);
            var rayOrigin = m_rayPivot.TransformPoint(m_rayOriginOffset + (Vector3.right * xOffset));
            // Every ray points along the ray pivot's local back axis, so the fan is a strip as
            // wide as the beam rather than a cone.
            var direction = m_rayPivot.TransformDirection(Vector3.back);
            var ray = new Ray(rayOrigin, direction);
            // For each ray, groups are tested in list order and the first group with any hit ends
            // the search for that ray. A group later in the list is only considered for rays that
            // miss every earlier group.
            for(int i = 0; i < m_zoneGroups.Count; i++) {
                PendulumArc groupZone = null;
                var zoneGroup = m_zoneGroups[i];

                // Within a group every zone is tested and the last one hit, in Zones order, wins;
                // zones whose collider is missing or disabled are skipped.
                for(int j = 0; j < zoneGroup.Zones.Count; j++) {
                    var zone = zoneGroup.Zones[j];
                    var mc = zone.Collider;

                    RaycastHit hit;
                    // Check if we've hit the floor piece
                    if(mc != null && mc.enabled && mc.Raycast(ray, out hit, 500)) {
                        groupZone = zone;
                    }
                }

                if(groupZone != null) {
                    // Across rays, a later hit replaces the current best only if its chance type
                    // ranks strictly higher, so on ties the first ray's zone and its group index
                    // are kept.
                    if(bestMatch == null || IsChanceBetter(groupZone.ChanceType, bestMatch.ChanceType)) {
                        bestMatch = groupZone;
                        bestGroup = zoneGroup;
                        bestGroupNdx = i;
                    }
                    break;
                }
            }
        }

        // The winning group gets matchedAdjacent together with the best zone; whatever the list
        // holds afterwards is lit with that zone below.
        if(bestGroup != null) {
            bestGroup.SetAdjacent(matchedAdjacent, bestMatch);
        }

        // Highlights and beam length change only when the best zone changes; while the same zone
        // stays under the beam, this frame's adjacent list is not applied.
        if(m_highlightZone != bestMatch) {
            if(m_highlightZone != null) {
                m_highlightZone.SetHighlight(false);
            }

            for(int i=0; i<m_adjacentHighlights.Count; i++) {
                m_adjacentHighlights[i].SetHighlight(false);
            }
            m_adjacentHighlights.Clear();

            m_highlightZone = bestMatch;

            float scaleX = m_pendulumArm.BeamScale;
            if(m_widerBeam != 0) {
                scaleX = m_pendulumArm.WideBeamScale;
            }

            if(m_highlightZone != null) {
                SetHighLightChanceType(m_highlightZone.ChanceType);
                m_highlightZone.SetHighlight(true);
                m_adjacentHighlights.AddRange(matchedAdjacent);
                for(int i=0; i<m_adjacentHighlights.Count; i++) {
                    m_adjacentHighlights[i].SetHighlight(true);
                }
                // The beam length comes from the winning group's entry in BeamScales, so that
                // array needs one entry per zone group. With no hit, the beam uses a near-full
                // length of 0.995 and the highlight effect becomes Failure.
                m_pendulumArm.BeamTransform.localScale = new Vector3(scaleX, 1, m_pendulumArm.BeamScales[bestGroupNdx]);
            }
            else {
                m_pendulumArm.BeamTransform.localScale = new Vector3(scaleX, 1, 0.995f);
                SetHighLightChanceType(ChanceType.Failure);
            }
        }
    }

    /// <summary>
    /// Stops the previous type's effect, then starts the new one. Moving from Failure to Success
    /// fires "pendulum_highlight_failure_stop" and then "pendulum_highlight_success"; repeating the
    /// current type fires nothing.
    /// </summary>
    private void SetHighLightChanceType(ChanceType a_chanceType) {
        if(a_chanceType == m_highlightChanceType) {
            return;
        }

        var effectID = string.Empty;
        switch(m_highlightChanceType) {
            case ChanceType.Failure: {
                effectID = "failure";
                break;
            }
            case ChanceType.HugeFailure: {
                effectID = "hugefailure";
                break;
            }
            case ChanceType.Success: {
                effectID = "success";
                break;
            }
            case ChanceType.HugeSuccess: {
                effectID = "hugesuccess";
                break;
            }
        }
        TriggerTaskEffect("pendulum_highlight_" + effectID + "_stop");

        m_highlightChanceType = a_chanceType;
        effectID = string.Empty;
        switch(m_highlightChanceType) {
            case ChanceType.Failure: {
                effectID = "failure";
                break;
            }
            case ChanceType.HugeFailure: {
                effectID = "hugefailure";
                break;
            }
            case ChanceType.Success: {
                effectID = "success";
                break;
            }
            case ChanceType.HugeSuccess: {
                effectID = "hugesuccess";
                break;
            }
        }
        TriggerTaskEffect("pendulum_highlight_" + effectID);
    }

    /// <summary>
    /// Does nothing until Init has supplied the callback, and nothing for an empty effect name.
    /// </summary>
    private void TriggerTaskEffect(string a_effect) {
        if(m_triggerEffect != null && !string.IsNullOrEmpty(a_effect)) {
            m_triggerEffect(a_effect);
        }
    }

    /// <summary>
    /// Maps 0..1 to 0..1 with slow ends and a fast middle. The first half is 0.5·(2x)² and the
    /// second half mirrors it: x = 0.25 gives 0.125, 0.5 gives 0.5, and 0.75 gives 0.875.
    /// </summary>
    public static float QuadraticEaseInOut(float x) {
        x /= 0.5f;
        if(x < 1)
            return 0.5f * x * x;
        x--;
        return -0.5f * (x * (x - 2) - 1);
    }

    /// <summary>
    /// Difficulty and speed must be stored before SetDifficulty computes m_pivotTime. The highlight
    /// type starts as Failure, so no highlight effect fires until a different type is shown.
    /// Stopping coroutines cancels any fades or result animations left from a previous play.
    /// </summary>
    public void Init(Action<string> a_triggerEffect, Data a_data) {
        m_doReset = false;
        m_resetTimer = 0;

        m_triggerEffect = a_triggerEffect;

        m_difficulty = a_data.Difficulty.value;
        
        m_speed = (float)a_data.Speed.Value;
        m_highlightChanceType = ChanceType.Failure;

        StopAllCoroutines();
         
        float scaleX = m_pendulumArm.BeamScale;
        if(m_widerBeam != 0) {
            scaleX = m_pendulumArm.WideBeamScale;
        }
        m_pendulumArm.BeamTransform.localScale = new Vector3(scaleX, 1, 1);
        SetArmVisibility(0f);
        SetZoneVisibility(0f);
        this.Model.gameObject.SetActive(true);

        // Runs before the old zone groups are destroyed, so any duration rescaling touches only
        // those; the new groups receive the current multiplier when CreateZoneGroup initializes
        // them.
        SetDifficulty(0,0);

        m_pivot.localRotation = Quaternion.Euler(0, 0, -34f);
        m_effectBeamLeft = true;
        
        // Create zones
        CleanUp();
        for(int i = 0; i < a_data.ZoneGroupData.Count; i++) {
            // Each group gets a small local z offset: 0.002 for the first, 0.001 for the second
            // and 0 for every later one.
            var pendulumGroup = CreateZoneGroup(a_data.ZoneGroupData[i], m_pieces[i], i < 2 ? 0.002f - (i*0.001f) : 0);
            m_zoneGroups.Add(pendulumGroup);
        }
        
        // Does nothing unless a result from a previous play is still showing, in which case that
        // result is flipped away.
        StartCoroutine(HideResult());

        StartCoroutine(ShowArm());
    }

    /// <summary>
    /// Adds the offsets to the shared dungeon values only for the length of this call.
    /// GetDifficulty reads the difficulty offset, the time offset is added to the difficulty's
    /// time, and both are subtracted again before returning, leaving the stored values unchanged.
    /// The multiplier never drops below 0.1, and durations scale by new over old: 1.2 after 0.8
    /// scales them by 1.5.
    /// </summary>
    private void SetDifficulty(int a_difficultyOffset, float a_timeOffset) {
        var dungeon = Challenge.Instance.Dungeon;
        dungeon.PendulumDifficultyOffset += a_difficultyOffset;
        dungeon.PendulumTimeOffset += a_timeOffset;

        var diff = GetDifficulty(m_difficulty);
        var prevMultiplier = m_globalTimeMultiplier;
        m_globalTimeMultiplier = Mathf.Max(0.1f, diff.Time + dungeon.PendulumTimeOffset);
        m_pivotTime = m_speed * m_globalTimeMultiplier;

        var multiplierBonus = m_globalTimeMultiplier / prevMultiplier;
        for(int i = 0; i < m_zoneGroups.Count; i++) {
            var group = m_zoneGroups[i];
            group.Duration *= multiplierBonus;
        }

        dungeon.PendulumDifficultyOffset -= a_difficultyOffset;
        dungeon.PendulumTimeOffset -= a_timeOffset;
    }

    /// <summary>
    /// Slides the zones in over 0.3 s, waits a quarter second, then fades the arm in before
    /// starting the beam tip effect and calling OnReady.
    /// </summary>
    private IEnumerator ShowArm() {
        var blendTime = 0.3f;
        var startTime = Time.time;
        var percent = 0f;
        while(percent < 1) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            SetZoneVisibility(percent);
            yield return null;
        }

        blendTime = 0.5f;
        startTime = Time.time;
        percent = 0;
        SetZoneVisibility(1);
        yield return new WaitForSeconds(0.25f);

        while(percent < 1) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            SetArmVisibility(percent);
            yield return null;
        }
        SetArmVisibility(1);
        m_effectSet.Trigger("beam_tip_fx_start", this.Model, null, EffectController.EffectChannel.None);
        if(OnReady != null) {
            OnReady();
        }
    }
    
    /// <summary>
    /// Stops the tip effect and fades the arm out from the glow color chosen by GlowArm rather than
    /// from its resting tint.
    /// </summary>
    private IEnumerator HideArm() {
        var blendTime = 0.5f;
        var startTime = Time.time;
        var percent = 0f;

        m_effectSet.Trigger("beam_tip_fx_stop", this.Model, null, EffectController.EffectChannel.None);

        while(percent < 1) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            SetArmVisibility(1 - percent, true);
            yield return null;
        }
        SetArmVisibility(0);
    }

    private IEnumerator HideZones() {
        var blendTime = 0.3f;
        var startTime = Time.time;
        var percent = 0f;
        while(percent < 1) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            SetZoneVisibility(1 - percent);
            yield return null;
        }
        
        SetZoneVisibility(0);
    }

    /// <summary>
    /// Ramps the emission boost and glow tint in over 0.2 s; HideGlowArm runs the same ramp
    /// backwards.
    /// </summary>
    private IEnumerator DoGlowArm() {
        var blendTime = 0.2f;
        var startTime = Time.time;
        var percent = 0f;
        while(percent < 1) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            SetArmGlow(percent);
            yield return null;
        }
        SetArmGlow(1);
    }
    
    private IEnumerator HideGlowArm() {
        var blendTime = 0.2f;
        var startTime = Time.time;
        var percent = 0f;
        while(percent < 1) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            SetArmGlow(1-percent);
            yield return null;
        }
        SetArmGlow(0);
    }

    /// <summary>
    /// Spins the shown result about its local y axis from 180 to 360 degrees over 0.75 s and snaps
    /// it to 0, the same orientation. It then waits another 0.75 s before invoking the callback.
    /// </summary>
    private IEnumerator DoResult(Action a_callback) {
        var rotEuler = m_resultTransform.localRotation.eulerAngles;
        var startTime = Time.time;
        var percent = 0f;
        var blendTime = 0.75f;
        while(percent < 1f) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            rotEuler.y = 180 + 180 * percent;
            m_resultTransform.localRotation = Quaternion.Euler(rotEuler);
            yield return null;
        }
        rotEuler.y = 0;
        m_resultTransform.localRotation = Quaternion.Euler(rotEuler);
        
        yield return new WaitForSeconds(0.75f);

        if(a_callback != null) {
            a_callback();
        }
    }

    /// <summary>
    /// Does nothing when no result is showing; otherwise it waits a_delay seconds and then runs the
    /// hide flip to the end.
    /// </summary>
    private IEnumerator HideResult(float a_delay = 0) {
        if(m_resultTransform == null) {
            yield break;
        }
        yield return new WaitForSeconds(a_delay);
        yield return StartCoroutine(DoHideResult(null));
    }

    /// <summary>
    /// Turns the result from 0 to 180 degrees about y over 0.75 s, then deactivates it and clears
    /// m_resultTransform, which is what lets later HideResult(float) calls skip.
    /// </summary>
    private IEnumerator DoHideResult(Action a_callback) {
        var rotEuler = m_resultTransform.localRotation.eulerAngles;
        var startTime = Time.time;
        var percent = 0f;
        var blendTime = 0.75f;
        while(percent < 1f) {
            percent = Mathf.Clamp01((Time.time - startTime) / blendTime);
            rotEuler.y = 180f * percent;
            m_resultTransform.localRotation = Quaternion.Euler(rotEuler);
            yield return null;
        }
        rotEuler.y = 180;
        m_resultTransform.localRotation = Quaternion.Euler(rotEuler);
        m_resultTransform.gameObject.SetActive(false);
        m_resultTransform = null;

        if(a_callback != null) {
            a_callback();
        }
    }

    /// <summary>
    /// a_percent 0 gives the transparent tint and dark lights. a_percent 1 gives the resting tint
    /// (or the glow color when a_fromGlow is set) and the captured light intensities.
    /// </summary>
    private void SetArmVisibility(float a_percent, bool a_fromGlow = false) {
        m_pendulumArm.Mesh.material.SetColor("_TintColor", Color.Lerp(m_armMeshInvisibleColor, !a_fromGlow ? m_armMeshStartColor : m_armMeshGlowColor, a_percent));

        m_pendulumArm.SpotLight.intensity = Mathf.Lerp(0, m_armSpotLightStartIntensity, a_percent);
        m_pendulumArm.PointLight.intensity = Mathf.Lerp(0, m_armPointLightStartIntensity, a_percent);
    }
    
    private void SetArmGlow(float a_percent) {
        m_pendulumArm.Mesh.material.SetFloat("_EmissionGain", Mathf.Lerp(m_armMeshStartEmission, m_armMeshStartEmission + m_results.m_emissionExtra, a_percent));
        m_pendulumArm.Mesh.material.SetColor("_TintColor", Color.Lerp(m_armMeshStartColor, m_armMeshGlowColor, a_percent));
    }

    /// <summary>
    /// 0 places the zone holder at its hidden position 0.014 further along local z, and 1 at its
    /// authored position.
    /// </summary>
    private void SetZoneVisibility(float a_percent) {
        m_zoneHolder.localPosition = Vector3.Lerp(m_zoneHolderHidePos, m_zoneHolderStartPos, a_percent);
    }

    private void HideResults() {
        m_results.m_failure.SetActive(false);
        m_results.m_hugeFailure.SetActive(false);
        m_results.m_success.SetActive(false);
        m_results.m_hugeSuccess.SetActive(false);
    }

    /// <summary>
    /// Instantiated under the zone holder at the given local z offset with no rotation, and
    /// initialized with the pivot, its pieces and the current time multiplier.
    /// </summary>
    private PendulumZoneGroup CreateZoneGroup(PendulumZoneGroup.Data a_data, PendulumPieces a_pieces, float a_zOffset) {
        var pendulumGroup = ObjectUtils.Instantiate(m_zoneGroupPrefab, m_zoneHolder);
        pendulumGroup.transform.localPosition = new Vector3(0, 0, a_zOffset);
        pendulumGroup.transform.localRotation = Quaternion.identity;
        pendulumGroup.Init(a_data, m_pivot, a_pieces, m_globalTimeMultiplier);
        return pendulumGroup;
    }

    /// <summary>
    /// Reports the chance type of the zone under the beam at the last update, or Failure when none
    /// is highlighted, even though Failure ranks above HugeFailure.
    /// </summary>
    public ChanceType Evaluate()
    {
        var result = ChanceType.Failure;
        if(m_highlightZone != null)
        {
            result = m_highlightZone.ChanceType;
        }
        return result;
    }

    /// <summary>
    /// Highest type that any zone group reports, ranked by GetChanceValue; returns HugeFailure when
    /// there are no groups.
    /// </summary>
    public ChanceType GetBestChanceType() {
        var best = ChanceType.HugeFailure;
        for(int i = 0; i < m_zoneGroups.Count; i++) {
            var chanceType = m_zoneGroups[i].GetBestChanceType();
            if(IsChanceBetter(chanceType, best)) {
                best = chanceType;
            }
        }
        return best;
    }

    /// <summary>
    /// StopAllCoroutines cancels any fade, glow or result animation still running before one of the
    /// four result objects is activated and flipped into view.
    /// </summary>
    public void ShowResult(ChanceType a_chanceType, Action a_callback) {
        StopAllCoroutines();
        HideResults();
        switch(a_chanceType) {
        case ChanceType.Failure: {
            m_resultTransform = m_results.m_failure.transform;
            break;
        }
        case ChanceType.HugeFailure: {
            m_resultTransform = m_results.m_hugeFailure.transform;
            break;
        }
        case ChanceType.Success: {
            m_resultTransform = m_results.m_success.transform;
            break;
        }
        case ChanceType.HugeSuccess: {
            m_resultTransform = m_results.m_hugeSuccess.transform;
            break;
        }
        default: {
            break;
        }
        }
        m_resultTransform.gameObject.SetActive(true);

        StartCoroutine(DoResult(a_callback));
    }

    public void HideResult(Action a_callback) {
        StartCoroutine(DoHideResult(a_callback));
    }

    /// <summary>
    /// Starts every zone group and, when N groups have a positive Duration, fires
    /// "pendulum_zonemove_start_N". The start time is back-dated by the stop phase: a stop at phase
    /// 1.5 with m_pivotTime 2 moves the start 3 s back, so the arm resumes on its return sweep
    /// where it stopped.
    /// </summary>
    public void Swing() {
        m_doReset = false;
        var swingcount = 0;
        for(int i = 0; i < m_zoneGroups.Count; i++) {
            m_zoneGroups[i].Swing(m_triggerEffect);
            if(m_zoneGroups[i].Duration > 0) {
                swingcount++;
            }
        }
        if(swingcount>0) {
            TriggerTaskEffect("pendulum_zonemove_start_" + swingcount);
        }

        m_isSwinging = true;
        m_animStartTime = Time.time - (m_animStopPercent * m_pivotTime);
    }

    /// <summary>
    /// Sets the glow color from the current evaluation; HideArm also fades from this color, so
    /// calling this first decides what StopArm fades out from.
    /// </summary>
    public void GlowArm() {
        switch (Evaluate()) {
            case ChanceType.Failure: {
                m_armMeshGlowColor = m_pendulumArm.Failure;
                break;
            }
            case ChanceType.HugeFailure: {
                m_armMeshGlowColor = m_pendulumArm.HugeFailure;
                break;
            }
            case ChanceType.Success: {
                m_armMeshGlowColor = m_pendulumArm.Success;
                break;
            }
            case ChanceType.HugeSuccess: { 
                m_armMeshGlowColor = m_pendulumArm.HugeSuccess;
                break;
            }
        }
        StartCoroutine(DoGlowArm());
    }

    public void StopGlowArm() {
        StartCoroutine(HideGlowArm());
    }

    public void StopArm() {
        StartCoroutine(HideArm());
    }

    /// <summary>
    /// Uses the time of the last swinging frame rather than the current time, so the recorded phase
    /// and final highlight match what was last shown. UpdatePosition reruns so that Evaluate
    /// reflects that time, and each group stops at the same instant.
    /// </summary>
    public void Stop() {
        var now = m_lastUpdateTime;
        m_animStopPercent = ((now - m_animStartTime) % (m_pivotTime * 2)) / m_pivotTime;
        UpdatePosition(now);

        m_doReset = false;
        m_isSwinging = false;

        foreach(var zoneGroup in m_zoneGroups) {
            zoneGroup.Stop(now);
        }
    }

    /// <summary>
    /// Fades the zones out, flips any shown result away after half a second and starts the reset;
    /// StopAllCoroutines first cancels any running ShowArm, glow or result animation.
    /// </summary>
    public void OnPlayFinish() {
        ReplayTrackers.Clear();

        StopAllCoroutines();
        StartCoroutine(HideZones());

        StartCoroutine(HideResult(0.5f));

        Reset();
    }

    /// <summary>
    /// Does not stop swinging by itself: Update eases the arm back only once m_isSwinging is false,
    /// and the zone groups are destroyed when that easing ends.
    /// </summary>
    public void Reset() {
        m_animStopPercent = 0f;

        m_resetTimer = 0f;
        m_doReset = true;
        if(m_highlightZone != null) {
            m_highlightZone.SetHighlight(false);
            m_highlightZone = null;
        }
        for(int i = 0; i < m_adjacentHighlights.Count; i++) {
            m_adjacentHighlights[i].SetHighlight(false);
        }
        m_adjacentHighlights.Clear();
    }

    /// <summary>
    /// Entries that compare equal to null, as destroyed Unity objects do, are skipped; the list is
    /// emptied either way.
    /// </summary>
    private void CleanUp() {
        for(int i = 0; i < m_zoneGroups.Count; i++) {
            if(m_zoneGroups[i] != null) {
                m_zoneGroups[i].CleanUp();
                ObjectUtils.Destroy(m_zoneGroups[i].gameObject);
            }
        }

        m_zoneGroups.Clear();
    }

    /// <summary>
    /// Returns true or false whether the value is better than the target.
    /// </summary>
    public static bool IsChanceBetter(ChanceType a_value, ChanceType a_target)
    {
        // Strict comparison of ranks, so equal types are never better: Success (2) beats Failure
        // (1) but not another Success.
        int value = GetChanceValue(a_value);
        int target = GetChanceValue(a_target);

        return value > target;
    }

    /// <summary>
    /// Ranks HugeFailure 0, Failure 1, Success 2 and HugeSuccess 3; any other value ranks with
    /// HugeFailure.
    /// </summary>
    private static int GetChanceValue(ChanceType a_chanceType)
    {
        switch (a_chanceType)
        {
            case ChanceType.HugeFailure:
                {
                    return 0;
                }

            case ChanceType.Failure:
                {
                    return 1;
                }

            case ChanceType.Success:
                {
                    return 2;
                }

            case ChanceType.HugeSuccess:
                {
                    return 3;
                }

            default:
                {
                    return 0;
                }
        }
    }

    /// <summary>
    /// VeryEasy counts as -1, one step below Easy. The sum with the dungeon offset is capped at 4
    /// (SuperHard), and any negative result maps to 5, which falls to the VeryEasy link. Medium
    /// with offset 5 gives 6, capped to SuperHard; Easy with offset -1 gives VeryEasy; VeryEasy
    /// with offset 1 gives Easy.
    /// </summary>
    private PendulumSwingDifficulty GetDifficulty(PendulumDifficulty a_difficulty)
    {
        var offset = 0;
        if(Challenge.Instance != null) {
            offset = Challenge.Instance.Dungeon.PendulumDifficultyOffset;
        }
        var index = (a_difficulty == PendulumDifficulty.VeryEasy ? -1 : (int)a_difficulty) + offset;
        index = Mathf.Min(index, 4);
        if(index < 0) {
            index = 5;
        }

        switch((PendulumDifficulty)index) {
            case PendulumDifficulty.Easy: {
                return m_easyDifficultyLink.Resolve();
            }
            case PendulumDifficulty.Medium: {
                return m_mediumDifficultyLink.Resolve();
            }
            case PendulumDifficulty.Hard: {
                return m_hardDifficultyLink.Resolve();
            }
            case PendulumDifficulty.VeryHard: {
                return m_veryHardDifficultyLink.Resolve();
            }
            case PendulumDifficulty.SuperHard: {
                return m_superHardDifficultyLink.Resolve();
            }
            default: {
                return m_veryEasyDifficultyLink.Resolve();
            }
        }
    }
    /// <summary>
    /// Arm references: a renderer and two lights that fade together, and the four glow colors
    /// GlowArm matches to chance types. The beam transform takes its x scale from BeamScale or
    /// WideBeamScale and its z scale from BeamScales for the hit group.
    /// </summary>
    [Serializable]
    public class PendulumArm {
        public MeshRenderer Mesh;
        public Light SpotLight;
        public Light PointLight;

        public Color Failure;
        public Color HugeFailure;
        public Color Success;
        public Color HugeSuccess;

        public Transform BeamTransform;
        public float[] BeamScales;
        public float BeamScale;
        public float WideBeamScale;
    }

    [Serializable]
    public class PendulumPieces {
        public PendulumArc m_arc2;
        public PendulumArc m_arc3;
        public PendulumArc m_arc4;
        public PendulumArc m_arc5;
        public PendulumArc m_arc8;
        public PendulumArc m_arc15;
        public Transform m_endPiece;
    }

    /// <summary>
    /// m_emissionExtra is added to the arm's starting emission at full glow; the four objects are
    /// the result displays, one per chance type.
    /// </summary>
    [Serializable]
    public class PendulumResults {
        public float m_emissionExtra = 0.2f;
        public GameObject m_failure;
        public GameObject m_hugeFailure;
        public GameObject m_success;
        public GameObject m_hugeSuccess;
    }

    /// <summary>
    /// Fraction of the eased sweep that counts as being at an edge; multiplied by the 68-degree
    /// sweep it gives about 1.75 degrees at each end.
    /// </summary>
    public const float EdgeDetectionTolerance = 0.025735294f;
    /// <summary>
    /// Set when the left-edge effect fires and cleared when the right-edge effect fires, so each
    /// edge effect fires once per arrival.
    /// </summary>
    private bool m_effectBeamLeft;

}
