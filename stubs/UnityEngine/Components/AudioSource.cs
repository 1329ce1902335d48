// Stand-in for UnityEngine.AudioSource: keeps clip, loop and the playing state; no sound.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>Stand-in only: every clip given to PlayOneShot, in order.</summary>
        public List<AudioClip> PlayedOneShots = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Play(ulong delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { PlayedOneShots.Add(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { PlayedOneShots.Add(clip); }
    }
}
