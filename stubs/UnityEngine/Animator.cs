// Stand-in for the Unity engine's animation: Animator, AnimationClip, AnimationEvent.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // A clip is an engine asset, so the host describes it: name, length, events, looping and
    // whether it leaves its object inactive at its end (as an IsActive curve does).
    public class AnimationClip : Object
    {
        public float length;
        public bool loop;
        public bool endsInactive;
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimationClip()
        {
        }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>
    /// Unity's AnimationEvent also has floatParameter and objectReferenceParameter fields, while
    /// this one carries only a string and an int.
    /// </summary>
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public int intParameter;

        public AnimationEvent()
        {
        }

        public AnimationEvent(float time, string functionName)
        {
            this.time = time;
            this.functionName = functionName;
        }
    }

    /// <summary>
    /// Plays the clips given to AddClip directly, with the first as the default state, rather than
    /// through an animator controller's state machine as Unity does.
    /// </summary>
    public class Animator : Behaviour
    {
        [SerializeField] List<AnimationClip> m_Clips = new List<AnimationClip>();

        [NonSerialized] AnimationClip m_Current;
        [NonSerialized] float m_Time;
        [NonSerialized] bool m_FirstAdvance;
        [NonSerialized] int m_PlayCount;

        // The first added clip is the default state, played whenever the object becomes active.
        public void AddClip(AnimationClip clip)
        {
            m_Clips.Add(clip);
            if (m_Clips.Count == 1 && m_Current == null && isActiveAndEnabled)
                Begin(clip, 0f);
        }

        public string CurrentClipName
        {
            get { return m_Current == null ? null : m_Current.name; }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimationClip clip = m_Clips.Find(c => c != null && c.name == stateName);
            if (clip == null)
            {
                m_Current = null;
                m_PlayCount++;
                Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName, this);
                return;
            }
            float t = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * clip.length;
            Begin(clip, t);
        }

        public void Stop()
        {
            m_Current = null;
            m_PlayCount++;
        }

        void Begin(AnimationClip clip, float time)
        {
            m_Current = clip;
            m_Time = time;
            m_FirstAdvance = true;
            m_PlayCount++;
        }

        internal override void OnBecameLive()
        {
            if (m_Enabled && m_Clips.Count > 0)
                Begin(m_Clips[0], 0f);
        }

        // One frame: events with time in (previous, now] are sent (time 0 too on the first frame).
        internal void Advance()
        {
            if (m_Destroyed || !m_Enabled || m_Current == null || !gameObject.IsLive)
                return;
            float dt = Time.deltaTime;
            if (dt <= 0f)
                return;

            AnimationClip clip = m_Current;
            int play = m_PlayCount;
            float from = m_Time;
            float now = m_Time + dt;
            bool includeFrom = m_FirstAdvance;
            m_FirstAdvance = false;

            if (clip.loop && clip.length > 0f)
            {
                while (true)
                {
                    float end = Math.Min(now, clip.length);
                    if (!FireEvents(clip, from, end, includeFrom, play))
                        return;
                    if (now < clip.length)
                    {
                        m_Time = now;
                        return;
                    }
                    now -= clip.length;
                    from = 0f;
                    includeFrom = true;
                }
            }

            if (!FireEvents(clip, from, Math.Min(now, clip.length), includeFrom, play))
                return;
            if (now < clip.length)
            {
                m_Time = now;
                return;
            }
            m_Current = null;
            m_Time = 0f;
            if (clip.endsInactive)
                gameObject.SetActive(false);
        }

        // False if an event changed the animator's state, so the rest of the frame is skipped.
        bool FireEvents(AnimationClip clip, float from, float to, bool includeFrom, int play)
        {
            List<AnimationEvent> due = new List<AnimationEvent>();
            foreach (AnimationEvent e in clip.events)
            {
                if ((e.time > from || (includeFrom && e.time >= from)) && e.time <= to)
                    due.Add(e);
            }
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (AnimationEvent e in due)
            {
                SendEvent(clip, e);
                if (m_PlayCount != play || m_Destroyed || !m_Enabled || !gameObject.IsLive)
                    return false;
            }
            return true;
        }

        // Like SendMessage to the object's scripts, with the event's string, int or float argument.
        void SendEvent(AnimationClip clip, AnimationEvent e)
        {
            bool received = false;
            foreach (Component c in gameObject.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed)
                    continue;
                MethodInfo target = null;
                object[] args = null;
                foreach (MethodInfo m in Messages.Methods(mb.GetType(), e.functionName))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0)
                    {
                        target = m;
                        args = null;
                        break;
                    }
                    if (ps.Length != 1)
                        continue;
                    // A one-parameter method taking a float, an object or an AnimationEvent is
                    // passed over here, while Unity passes those too; only string and int
                    // parameters get the event's value.
                    Type pt = ps[0].ParameterType;
                    if (pt == typeof(string)) args = new object[] { e.stringParameter };
                    else if (pt == typeof(int)) args = new object[] { e.intParameter };
                    else continue;
                    target = m;
                    break;
                }
                if (target == null)
                    continue;
                received = true;
                Messages.Call(mb, target, args);
            }
            if (!received)
                Debug.LogError("'" + name + "' AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' has no receiver! Are you missing a component?", this);
        }
    }
}
