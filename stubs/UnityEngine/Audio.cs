/*
 * Stand-in for the Unity engine (UnityEngine): audio clips and sources. No sound is output. A clip
 * is a silent placeholder with a name and a length; a source plays from Play (or PlayDelayed) until
 * Stop, or until the delay and the clip's length have passed in game time, unless it loops.
 */
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public class AudioSource : Behaviour
    {
        bool started;
        float endTime;

        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public int priority = 128;

        public bool isPlaying
        {
            get { return started && clip != null && (loop || Time.time < endTime); }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        public void PlayDelayed(float delay)
        {
            started = clip != null;
            if (started)
                endTime = Time.time + delay + clip.length;
        }

        public void Stop()
        {
            started = false;
        }
    }
}
