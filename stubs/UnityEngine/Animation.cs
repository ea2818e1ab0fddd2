// Stand-in for Unity's Animator: a holder of the playing state. The host can give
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
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> s_Animators = new List<Animator>();

        class AnimEvent { public string state, method; public float time; }

        List<AnimEvent> m_Events = new List<AnimEvent>();
        [NonSerialized] string m_State;
        [NonSerialized] float m_Elapsed;
        [NonSerialized] readonly HashSet<AnimEvent> m_Fired = new HashSet<AnimEvent>();
        [NonSerialized] bool m_Listed;

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;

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
        public void Play(string stateName, int layer, float normalizedTime) { m_State = stateName; Restart(); }
        public void SetBool(string n, bool v) { }
        public void SetInteger(string n, int v) { }
    }
}
