// Stand-in for UnityEngine audio (engine, not rebuilt): a clip has a length; a source "plays" it for that long in scaled time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Clips here carry only a name and a length, with no sample data, unlike Unity's, so a source
    /// does nothing but count that length down.
    /// </summary>
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;

        [NonSerialized] private float m_left;
        [NonSerialized] private List<float> m_oneShots = new List<float>();
        [NonSerialized] private bool m_paused;

        public bool isPlaying { get { return !m_paused && (m_left > 0f || m_oneShots.Count > 0); } }

        public void Play() { m_paused = false; m_left = clip != null ? clip.length : 0f; }

        public void Pause() { m_paused = true; }

        public void UnPause() { m_paused = false; }

        public void PlayOneShot(AudioClip clip) { if (clip != null) m_oneShots.Add(clip.length); }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }

        private void Update()
        {
            if (m_paused) return;
            float dt = Time.deltaTime;
            if (m_left > 0f)
            {
                m_left -= dt;
                if (m_left <= 0f && loop && clip != null && clip.length > 0f) m_left += clip.length;
            }
            for (int i = m_oneShots.Count - 1; i >= 0; i--)
            {
                m_oneShots[i] -= dt;
                if (m_oneShots[i] <= 0f) m_oneShots.RemoveAt(i);
            }
        }
    }
}
