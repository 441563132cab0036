// Stand-in for Unity's animation: the Animator with its parameters and states, animator controllers, clips,
// animation events, the legacy Animation component and the Playables graph. No pose is computed: an Animator's
// parameters read back what was set; with a controller its base layer plays the controller's states on the frame
// loop's clock (a trigger takes its state, a clip's end goes on to the next, out of a sub-state machine telling its
// behaviours; a 1D blend state weighs its clips by a float parameter), sends the clips' events and, each frame,
// OnAnimatorMove with the root motion of the clips played (their average speed); a legacy animation plays for its
// clip's length on the game clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter { }

    public struct AnimatorStateInfo
    {
        public int fullPathHash;
        public int shortNameHash;
        public float normalizedTime;
        public float length;
        public float speed;
        public bool loop;

        public bool IsName(string name) { int hash = Animator.StringToHash(name); return hash == fullPathHash || hash == shortNameHash; }
        // Tags come with a controller's states; the states played here carry none.
        public bool IsTag(string tag) { return false; }
    }

    public class AnimationClip : Object
    {
        public float length;
        public WrapMode wrapMode;
        // The root motion's average speed in the clip's space, as the clip asset holds it (set by whoever makes the clip).
        public Vector3 averageSpeed;
        public AnimationEvent[] events = new AnimationEvent[0];

        public void AddEvent(AnimationEvent evt) { events = events.Append(evt).ToArray(); }

        // No pose is computed: sampling the clip leaves the object as it is.
        public void SampleAnimation(GameObject go, float time) { }
    }

    // The controller asset, with the states the editor gives it. A state is named after its clip; it is entered from
    // any state when its trigger is set, and when its clip ends the animator goes on to its next state (none: it
    // holds its last frame; its own name: it loops). The first state is the default one. A 1D blend state, named on
    // its own, loops its clips set at rising thresholds of a float parameter.
    public class RuntimeAnimatorController : Object
    {
        public class State
        {
            public string name;
            public AnimationClip clip;
            public string trigger;
            public string next;
            public string parameter;
            public float[] thresholds;
            public AnimationClip[] clips;
            // The sub-state machine the state lies in (none: the layer's own).
            public string machine;

            // The clips played at the parameter's value and their weights: the one clip, or the blend's two clips
            // about the value (the end one alone beyond either end), as a 1D blend tree weighs them.
            internal (AnimationClip clip, float weight)[] Motions(float value)
            {
                if (clips == null) { return new[] { (clip, 1f) }; }
                int i = 1;
                while (i < clips.Length - 1 && value > thresholds[i]) { i++; }
                float t = Mathf.InverseLerp(thresholds[i - 1], thresholds[i], value);
                return new[] { (clips[i - 1], 1f - t), (clips[i], t) };
            }
        }

        public List<State> states = new List<State>();
        // The behaviours the editor puts on a sub-state machine, by its name.
        public Dictionary<string, List<StateMachineBehaviour>> behaviours = new Dictionary<string, List<StateMachineBehaviour>>();

        public AnimationClip[] animationClips { get { return states.SelectMany(s => s.clips ?? new[] { s.clip }).ToArray(); } }

        public State AddState(AnimationClip clip, string trigger = null, string next = null)
        {
            State state = new State { name = clip.name, clip = clip, trigger = trigger, next = next };
            states.Add(state);
            return state;
        }

        public State AddBlendState(string name, string parameter, params (float threshold, AnimationClip clip)[] motions)
        {
            State state = new State { name = name, next = name, parameter = parameter, thresholds = motions.Select(m => m.threshold).ToArray(), clips = motions.Select(m => m.clip).ToArray() };
            states.Add(state);
            return state;
        }

        internal State Find(int hash)
        {
            return states.Find(s => Animator.StringToHash(s.name) == hash || Animator.StringToHash("Base Layer." + s.name) == hash);
        }
    }

    // A behaviour on a state machine of a controller: the animator tells it when it leaves the state machine for a
    // state outside it (through its exit).
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class AnimationEvent
    {
        public string functionName = string.Empty;
        public string stringParameter = string.Empty;
        public float floatParameter;
        public int intParameter;
        public float time;
        public AnimatorStateInfo animatorStateInfo;

        internal object MemberwiseCopy() { return MemberwiseClone(); }
    }

    public class Animator : Behaviour
    {
        // The runtime state below belongs to the Animator of this id: a copy made by Instantiate starts afresh, as in Unity.
        private int m_owner;
        private Dictionary<int, object> m_parameters;
        private Dictionary<int, AnimatorStateInfo> m_states;
        private Dictionary<int, float> m_layerWeights;
        public RuntimeAnimatorController runtimeAnimatorController;
        public AnimatorCullingMode cullingMode;
        public float speed = 1f;

        // The root motion of the last frame played, in world space; the clips here carry no turn.
        public Vector3 deltaPosition { get; private set; }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }

        // A name's hash (FNV-1a over its UTF-16 code units): the same name gives the same hash everywhere.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name ?? string.Empty) { hash = (hash ^ c) * 16777619; }
            return (int)hash;
        }

        private void Own()
        {
            if (m_owner == GetInstanceID()) { return; }
            m_owner = GetInstanceID();
            m_parameters = new Dictionary<int, object>();
            m_states = new Dictionary<int, AnimatorStateInfo>();
            m_layerWeights = new Dictionary<int, float>();
        }

        private T Get<T>(int id) { Own(); return m_parameters.TryGetValue(id, out object value) && value is T t ? t : default(T); }
        private void Put(int id, object value) { Own(); m_parameters[id] = value; }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { Put(id, value); }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(StringToHash(name), value, dampTime, deltaTime); }

        // Damped: eases from the held value towards the target, closing the gap with dampTime as time constant.
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(id);
            Put(id, dampTime > 0f ? current + (value - current) * (1f - Mathf.Exp(-deltaTime / dampTime)) : value);
        }

        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { Put(id, value); }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { Put(id, value); }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetTrigger(string name) { SetBool(name, true); }
        public void SetTrigger(int id) { SetBool(id, true); }
        public void ResetTrigger(string name) { SetBool(name, false); }
        public void ResetTrigger(int id) { SetBool(id, false); }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            // A name without its layer is one of the base layer's states (the only layer whose name is known).
            int dot = stateName.LastIndexOf('.');
            int shortHash = StringToHash(dot >= 0 ? stateName.Substring(dot + 1) : stateName);
            int fullHash = dot >= 0 ? StringToHash(stateName) : layer <= 0 ? StringToHash("Base Layer." + stateName) : shortHash;
            Play(fullHash, shortHash, layer, normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateNameHash, stateNameHash, layer, normalizedTime);
        }

        private void Play(int fullHash, int shortHash, int layer, float normalizedTime)
        {
            int index = Mathf.Max(layer, 0);
            AnimatorStateInfo previous = GetCurrentAnimatorStateInfo(index);
            bool same = previous.fullPathHash == fullHash;
            Own();
            m_states[index] = new AnimatorStateInfo
            {
                fullPathHash = fullHash,
                shortNameHash = shortHash,
                speed = 1f,
                normalizedTime = float.IsNegativeInfinity(normalizedTime) ? (same ? previous.normalizedTime : 0f) : normalizedTime,
            };
        }

        // Blending is not computed: a cross-fade moves to the state at once.
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, normalizedTimeOffset);
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Own();
            return m_states.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo { speed = 1f };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
        public bool IsInTransition(int layerIndex) { return false; }

        public void SetLayerWeight(int layerIndex, float weight) { Own(); m_layerWeights[layerIndex] = weight; }

        // Back to the default state of each layer, with the parameters as they are.
        public void Rebind() { Own(); m_states.Clear(); }
        public void StopPlayback() { }

        // One frame of the base layer: a set trigger takes its state (and is used up), the state's clip runs on by
        // deltaTime at the animator's speed sending the events it passes, and at its end the next state follows.
        // Then the root motion of the time each clip ran is sent to the animator's object (OnAnimatorMove). A blend
        // runs for its clips' lengths weighed, each clip's motion weighed, the heavier clip sending its events.
        internal void Tick(float deltaTime)
        {
            RuntimeAnimatorController controller = runtimeAnimatorController;
            if (controller == null || controller.states.Count == 0 || !isActiveAndEnabled) { return; }
            Own();
            Vector3 motion = Vector3.zero;
            Advance(controller, deltaTime, ref motion);
            deltaPosition = transform.rotation * motion;
            gameObject.SendMessage("OnAnimatorMove", SendMessageOptions.DontRequireReceiver);
        }

        private void Advance(RuntimeAnimatorController controller, float deltaTime, ref Vector3 motion)
        {
            RuntimeAnimatorController.State triggered = controller.states.Find(s => !string.IsNullOrEmpty(s.trigger) && GetBool(s.trigger));
            if (triggered != null)
            {
                SetBool(triggered.trigger, false);
                Enter(triggered);
            }
            else if (!m_states.ContainsKey(0) || controller.Find(m_states[0].shortNameHash) == null)
            {
                Enter(controller.states[0]);
            }
            float time = deltaTime * speed;
            for (int guard = 0; guard < 16 && time >= 0f; guard++)
            {
                AnimatorStateInfo info = m_states[0];
                RuntimeAnimatorController.State state = controller.Find(info.shortNameHash);
                (AnimationClip clip, float weight)[] motions = Motions(state);
                float length = motions.Sum(m => m.weight * m.clip.length);
                float from = info.normalizedTime * length, to = from + time;
                bool ends = to >= length && info.normalizedTime < 1f;
                float ran = length > 0f ? Mathf.Max(0f, Mathf.Min(to, length) - from) / length : 0f;
                foreach ((AnimationClip clip, float weight) in motions) { motion += clip.averageSpeed * (weight * clip.length * ran); }
                AnimationClip played = motions.OrderByDescending(m => m.weight).First().clip;
                foreach (AnimationEvent e in played.events)
                {
                    float at = length == played.length ? e.time : e.time * length / played.length;
                    if (at >= from && (at < to || ends && at <= length)) { Send(e, info); }
                    if (m_states[0].fullPathHash != info.fullPathHash) { return; }
                }
                RuntimeAnimatorController.State next = ends && !string.IsNullOrEmpty(state.next) ? controller.states.Find(s => s.name == state.next) : null;
                if (next == null)
                {
                    info.normalizedTime = length > 0f ? to / length : 1f;
                    info.length = length;
                    m_states[0] = info;
                    return;
                }
                if (state.machine != null && next.machine != state.machine && controller.behaviours.TryGetValue(state.machine, out List<StateMachineBehaviour> exited))
                {
                    foreach (StateMachineBehaviour behaviour in exited) { behaviour.OnStateMachineExit(this, StringToHash("Base Layer." + state.machine)); }
                }
                Enter(next);
                time = to - length;
            }
        }

        private void Enter(RuntimeAnimatorController.State state)
        {
            Play(state.name, 0, 0f);
            AnimatorStateInfo info = m_states[0];
            info.length = Motions(state).Sum(m => m.weight * m.clip.length);
            info.loop = state.next == state.name;
            m_states[0] = info;
        }

        private (AnimationClip clip, float weight)[] Motions(RuntimeAnimatorController.State state)
        {
            return state.Motions(state.parameter != null ? GetFloat(state.parameter) : 0f);
        }

        // Unity calls the event's function on the animator's object with a copy of the event that names the state.
        private void Send(AnimationEvent e, AnimatorStateInfo info)
        {
            AnimationEvent sent = (AnimationEvent)e.MemberwiseCopy();
            sent.animatorStateInfo = info;
            gameObject.SendMessage(e.functionName, sent, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class AnimationState
    {
        internal readonly List<Transform> m_mixingTransforms = new List<Transform>();
        private float m_time;
        private float m_since;
        private bool m_enabled;
        public AnimationClip clip;
        public string name;
        public float weight;
        public float speed = 1f;
        public WrapMode wrapMode;

        public float length { get { return clip != null ? clip.length : 0f; } }

        // While enabled the state's time runs on the game clock at its speed.
        public float time
        {
            get { return m_enabled ? m_time + (Time.time - m_since) * speed : m_time; }
            set { m_time = value; m_since = Time.time; }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set { if (value != m_enabled) { float t = time; m_enabled = value; time = t; } }
        }

        // A state that does not loop has ended once its time has left the clip.
        internal bool Running(WrapMode fallback)
        {
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : fallback;
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) { return m_enabled; }
            float t = time;
            return m_enabled && (speed >= 0f ? t < length : t > 0f);
        }

        public void AddMixingTransform(Transform mix) { m_mixingTransforms.Add(mix); }
        public void RemoveMixingTransform(Transform mix) { m_mixingTransforms.Remove(mix); }
    }

    // The legacy animation component: clips by name, one played at a time on the game clock.
    public class Animation : Behaviour, IEnumerable
    {
        private List<AnimationState> m_states = new List<AnimationState>();
        private AnimationState m_playing;
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name] { get { return m_states.Find(s => s.name == name); } }

        public int GetClipCount() { return m_states.Count; }
        public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }

        public bool Play() { return clip != null && Play(clip.name); }

        // Plays the state from the time it holds (rewound if it had played to its end); the others stop.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null) { return false; }
            foreach (AnimationState other in m_states) { if (other != state) { other.enabled = false; } }
            if (state.enabled && !state.Running(wrapMode)) { state.time = state.speed >= 0f ? 0f : state.length; }
            state.enabled = true;
            state.weight = 1f;
            m_playing = state;
            return true;
        }

        public bool isPlaying { get { return m_playing != null && m_playing.Running(wrapMode); } }

        public void Stop()
        {
            foreach (AnimationState state in m_states) { state.enabled = false; state.time = 0f; }
            m_playing = null;
        }

        // No pose is computed: sampling leaves the object as it is.
        public void Sample() { }
    }
}

namespace UnityEngine.Playables
{
    // A graph of playables; none are evaluated. It is valid from Create until Destroy.
    public struct PlayableGraph
    {
        private bool m_valid;
        private bool m_playing;

        public static PlayableGraph Create() { return new PlayableGraph { m_valid = true }; }
        public bool IsValid() { return m_valid; }
        public bool IsPlaying() { return m_valid && m_playing; }
        public void Play() { m_playing = true; }
        public void Stop() { m_playing = false; }
        public void Destroy() { m_valid = false; m_playing = false; }
    }

    public static class AnimationPlayableUtilities
    {
        // A new graph playing the clip on the animator; no pose is computed.
        public static void PlayClip(Animator animator, AnimationClip clip, out PlayableGraph graph)
        {
            graph = PlayableGraph.Create();
            graph.Play();
        }
    }
}
