// Stand-in for Unity's Animator: a holder of parameters and the playing state. The host can give
// it the animation events its clips would fire (method name, time after the state starts); they
// are sent to the object's scripts like Unity's animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Time;
        public bool IsName(string name) => m_Name == name;
        public float normalizedTime => m_Time;
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> s_Animators = new List<Animator>();

        class AnimEvent { public string state, method; public float time; }

        [NonSerialized] readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        List<AnimEvent> m_Events = new List<AnimEvent>();
        [NonSerialized] string m_State;
        [NonSerialized] float m_Elapsed;
        [NonSerialized] readonly HashSet<AnimEvent> m_Fired = new HashSet<AnimEvent>();
        [NonSerialized] bool m_Listed;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        /// <summary>The state last started with Play (null: the default state).</summary>
        public string currentState => m_State;

        /// <summary>Host: an event the clip of a state (null: the default state) fires at a time.</summary>
        public void AddEvent(string method, float time, string state = null)
        {
            m_Events.Add(new AnimEvent { method = method, time = time, state = state });
            List();
        }

        void List() { if (!m_Listed) { m_Listed = true; s_Animators.Add(this); } }

        internal override void OnEngineEnable()
        {
            m_State = null;
            Restart();
            if (m_Events.Count > 0) List();
        }

        void Restart() { m_Elapsed = 0; m_Fired.Clear(); }

        internal void Tick()
        {
            m_Elapsed += Time.deltaTime * speed;
            foreach (AnimEvent e in m_Events.ToArray())
                if (e.state == m_State && e.time <= m_Elapsed && m_Fired.Add(e)) SendMessage(e.method);
        }

        public void Play(string stateName) => Play(stateName, -1, 0f);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0f);
        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; Restart(); }
        public void SetBool(string n, bool v) => m_Params[n] = v;
        public bool GetBool(string n) { object v; return m_Params.TryGetValue(n, out v) && (bool)v; }
        public void SetInteger(string n, int v) => m_Params[n] = v;
        public int GetInteger(string n) { object v; return m_Params.TryGetValue(n, out v) ? (int)v : 0; }
        public void SetFloat(string n, float v) => m_Params[n] = v;
        public float GetFloat(string n) { object v; return m_Params.TryGetValue(n, out v) ? (float)v : 0f; }
        public void SetTrigger(string n) => m_Params[n] = true;
        public void ResetTrigger(string n) => m_Params.Remove(n);
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { m_Name = m_State, m_Time = m_Elapsed };
    }
}
