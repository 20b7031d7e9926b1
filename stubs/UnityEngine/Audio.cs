// Stand-in for the Unity engine's AudioSource: nothing is heard; each sound that starts is logged as "play <clip name>".
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        bool playing;
        bool paused;
        float endTime;
        float remaining;

        // Sound runs in real time, as in Unity; a paused source is not playing.
        public bool isPlaying
        {
            get { return playing && !paused && (loop || Time.realtimeSinceStartup < endTime); }
        }

        public void Play()
        {
            if (clip == null) return;
            Debug.Log("play " + clip.name);
            playing = true;
            paused = false;
            endTime = Time.realtimeSinceStartup + clip.length;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            remaining = endTime - Time.realtimeSinceStartup;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            endTime = Time.realtimeSinceStartup + remaining;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) return;
            Debug.Log("play " + oneShot.name);
        }
    }
}
