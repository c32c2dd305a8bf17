// Part of the plain stand-in for the Unity engine: named art and sound placeholders, audio, animator, renderers, canvas.
namespace UnityEngine
{
    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        float m_Volume = 1f;
        bool playing, paused;
        public bool mute, loop;
        public float time { get; set; }
        public AudioClip clip { get => m_Clip; set { if (ReferenceEquals(m_Clip, value)) return; m_Clip = value; Stop(); } }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public bool isPlaying => playing && !paused;
        public void Play()
        {
            if (m_Clip == null) return;
            if (playing) time = 0f;
            playing = true; paused = false;
            if (!Engine.playing.Contains(this)) Engine.playing.Add(this);
        }
        public void Pause() => paused = playing;
        public void UnPause() => paused = false;
        public void Stop() { playing = paused = false; time = 0f; Engine.playing.Remove(this); }
        /// <summary>
        /// The body is empty, so nothing is played or tracked. Unity plays the given clip once
        /// alongside whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        internal void Advance(float dt)
        {
            if (destroyed || m_Clip == null) { Engine.playing.Remove(this); return; }
            if (paused) return;
            time += dt;
            if (time < m_Clip.length) return;
            if (loop && m_Clip.length > 0) time %= m_Clip.length;
            else Stop();
        }
    }

    public sealed class Animator : Behaviour
    {
        public string lastTrigger;
        public int triggerCount;
        public void SetTrigger(string name) { lastTrigger = name; triggerCount++; }
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;
        public bool blocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    }
}
