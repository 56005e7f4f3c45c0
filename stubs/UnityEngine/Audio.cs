// Stand-in for the Unity engine's sound and particles: AudioSource, AudioClip, ParticleSystem.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        float m_Length;

        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            m_Length = length;
        }

        public float length
        {
            get { return m_Length; }
        }
    }

    // Plays nothing; isPlaying stays true until the clip's length has passed (unscaled time) unless it loops.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake;
        float m_Volume = 1f;
        /// <summary>
        /// Pitch is stored but does not change how fast play time runs, while in Unity a pitch of 2
        /// ends a clip in half its length.
        /// </summary>
        public float pitch = 1f;

        [NonSerialized] bool m_Playing;
        [NonSerialized] float m_PlayTime;

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source", this);
                return;
            }
            if (clip == null)
                return;
            Console.WriteLine("sound: " + clip.name);
            m_Playing = true;
            m_PlayTime = 0f;
        }

        public void Stop()
        {
            m_Playing = false;
            m_PlayTime = 0f;
        }

        internal void Advance(float dt)
        {
            if (!m_Playing || m_Destroyed)
                return;
            m_PlayTime += dt;
            if (clip == null)
            {
                m_Playing = false;
                return;
            }
            if (m_PlayTime + 1e-6f >= clip.length)
            {
                if (loop && clip.length > 0f)
                    m_PlayTime %= clip.length;
                else
                    m_Playing = false;
            }
        }

        internal override void OnBecameLive()
        {
            if (playOnAwake && m_Enabled && clip != null)
                Play();
        }

        internal override void OnBecameDormant()
        {
            m_Playing = false;
        }

        internal override void OnEnabledChanged()
        {
            if (!m_Enabled)
                m_Playing = false;
            else if (playOnAwake && clip != null && m_GameObject.IsLive)
                Play();
        }
    }

    // Emits nothing; isPlaying is true from Play until Stop or until its object goes inactive.
    public class ParticleSystem : Component
    {
        [NonSerialized] bool m_Playing;

        public bool isPlaying
        {
            get { return m_Playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            if (gameObject.IsLive)
                m_Playing = true;
            if (withChildren)
            {
                foreach (ParticleSystem child in gameObject.GetComponentsInChildren<ParticleSystem>())
                {
                    if (!ReferenceEquals(child, this) && child.gameObject.IsLive)
                        child.m_Playing = true;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            m_Playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                    child.m_Playing = false;
            }
        }

        internal override void OnBecameDormant()
        {
            m_Playing = false;
        }
    }
}
