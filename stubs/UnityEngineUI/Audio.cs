// Stand-in for the Unity engine's audio (UnityEngine): AudioClip and AudioSource. No sound is made;
// a source counts as playing for its clip's length in game time (Time.time).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        private bool playing;
        private float playEnd;
        private float oneShotEnd = -1f;
        /// <summary>The clip PlayOneShot last played (not a Unity member: what the host's look reports).</summary>
        public AudioClip oneShotClip { get; private set; }
        /// <summary>The game time at which PlayOneShot last played (not a Unity member either).</summary>
        public float oneShotTime { get; private set; } = -1f;

        /// <summary>True while Play's clip runs (or loops) or a one-shot's clip has not yet run out.</summary>
        public bool isPlaying => isActiveAndEnabled && ((playing && (loop || Time.time < playEnd)) || Time.time < oneShotEnd);

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            playing = true;
            playEnd = Time.time + clip.length;
        }

        public void Stop()
        {
            playing = false;
            oneShotEnd = -1f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!isActiveAndEnabled || clip == null) return;
            oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
            oneShotClip = clip;
            oneShotTime = Time.time;
        }
    }
}
