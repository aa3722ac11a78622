// Part of a plain stand-in for the Unity engine (not Unity): audio clips and sources. Nothing is heard;
// a source keeps its play state and position as unscaled time passes.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float level = 1f;
        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public bool loop;
        public float time;
        bool playing, paused;
        float delay;

        public bool isPlaying { get { return playing && !paused; } }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float seconds)
        {
            if (paused && playing && seconds == 0f) { paused = false; return; }
            playing = clip != null;
            paused = false;
            time = 0f;
            delay = seconds;
        }

        public void Pause() { paused = true; }

        public void Stop() { playing = false; paused = false; time = 0f; }

        internal override void EngineDisable() { Stop(); }

        internal override void EngineUpdate()
        {
            if (!isPlaying) return;
            float dt = Time.unscaledDeltaTime;
            if (delay > 0f) { float used = Mathf.Min(delay, dt); delay -= used; dt -= used; }
            time += dt;
            if (time < clip.length) return;
            if (loop) time -= clip.length;
            else Stop();
        }
    }
}
