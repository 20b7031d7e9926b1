/*
 * Resolves names through GetClip, which checks them against the data lists, caches loaded clips
 * and warns once per bad name. Music goes to a looping AudioSource and tones to a second source as
 * one-shots. PlayMusic, StopMusic, PauseMusic and the MusicStatus setter share currentMusic and
 * musicPaused. A track requested while music is off is remembered and starts when the switch is
 * turned back on, unless it is paused. Awake sets Instance and creates both sources, so the other
 * members rely on it having run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Plays the music and the tones named in ZendaRaData's musicNameList and toneNameList, loaded
    /// from Resources "Audio/name". The music and sound switches are kept in PlayerPrefs (on by
    /// default); nothing plays while a switch is off, and switching the music off stops it.
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;

        private const string AudioRootPath = "Audio/";
        private const string KEY_MUSIC_STATUS = "music_status";
        private const string KEY_SOUND_STATUS = "sound_status";

        private AudioSource musicSource;
        private AudioSource toneSource;
        private Dictionary<string, AudioClip> clipDictionary = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Names already warned about. Such names are looked up again on every call but logged only
        /// once.
        /// </summary>
        private HashSet<string> unknownNames = new HashSet<string>();

        // 当前背景音乐名，关闭音乐时保留，重新打开后继续播放
        private string currentMusic;
        /// <summary>
        /// Set by PauseMusic(true) and cleared by PauseMusic(false), StopMusic or PlayCurrentMusic.
        /// </summary>
        private bool musicPaused;

        public bool MusicStatus
        {
            get
            {
                return PlayerPrefs.GetInt(KEY_MUSIC_STATUS, 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(KEY_MUSIC_STATUS, value ? 1 : 0);
                if (value)
                {
                    // A paused track stays silent here; PauseMusic(false) starts it later because
                    // currentMusic is kept.
                    if (!string.IsNullOrEmpty(currentMusic) && !musicPaused && !musicSource.isPlaying)
                    {
                        PlayCurrentMusic();
                    }
                }
                else
                {
                    // Stop rather than Pause, so switching music back on plays the track from its
                    // beginning.
                    musicSource.Stop();
                }
            }
        }

        public bool SoundStatus
        {
            get
            {
                return PlayerPrefs.GetInt(KEY_SOUND_STATUS, 1) == 1;
            }
            set
            {
                PlayerPrefs.SetInt(KEY_SOUND_STATUS, value ? 1 : 0);
                if (!value)
                {
                    // Silences tones already playing; turning sound back on does not replay them.
                    toneSource.Stop();
                }
            }
        }

        private void Awake()
        {
            // The last AudioManager to wake becomes Instance. OnDestroy clears it only if it still
            // points here, so destroying an older copy leaves the newer Instance in place.
            Instance = this;
            musicSource = gameObject.AddComponent<AudioSource>();
            musicSource.loop = true;
            toneSource = gameObject.AddComponent<AudioSource>();
        }

        private void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void PlayMusic(string musicName)
        {
            AudioClip clip = GetClip(musicName, ZendaRaData.Instance.musicNameList);
            // Requesting the track that is already playing does nothing. The same track while
            // paused or stopped is played again from the start.
            if (clip == null || (musicName == currentMusic && musicSource.isPlaying))
            {
                return;
            }
            // Stored even while music is off, so the MusicStatus setter can start it later.
            currentMusic = musicName;
            if (MusicStatus)
            {
                PlayCurrentMusic();
            }
        }

        public void StopMusic()
        {
            // With currentMusic cleared, neither MusicStatus nor PauseMusic can restart anything.
            currentMusic = null;
            musicPaused = false;
            musicSource.Stop();
        }

        public void PlayTone(string toneName)
        {
            if (!SoundStatus)
            {
                return;
            }
            AudioClip clip = GetClip(toneName, ZendaRaData.Instance.toneNameList);
            if (clip != null)
            {
                toneSource.PlayOneShot(clip);
            }
        }

        // 暂停或继续背景音乐（TimeManager 使用）
        public void PauseMusic(bool pause)
        {
            // Repeated calls with the same value are ignored, so pause and resume requests don't
            // stack.
            if (pause == musicPaused)
            {
                return;
            }
            musicPaused = pause;
            if (pause)
            {
                musicSource.Pause();
            }
            else if (MusicStatus && !string.IsNullOrEmpty(currentMusic))
            {
                musicSource.UnPause();
                // If the source was stopped meanwhile, for example by switching music off, UnPause
                // leaves it silent and the track is started again from the beginning.
                if (!musicSource.isPlaying)
                {
                    PlayCurrentMusic();
                }
            }
        }

        private void PlayCurrentMusic()
        {
            // Returns the cached clip after the first load; clearing musicPaused lets later
            // switch-on and resume checks treat the track as running.
            musicSource.clip = GetClip(currentMusic, ZendaRaData.Instance.musicNameList);
            musicSource.Play();
            musicPaused = false;
        }

        /// <summary>
        /// Only names listed in the data resolve; "" and "-1" mean no sound.
        /// </summary>
        private AudioClip GetClip(string clipName, List<string> nameList)
        {
            if (string.IsNullOrEmpty(clipName) || clipName == "-1")
            {
                return null;
            }
            // A null name list rejects every name, with a warning.
            if (nameList == null || !nameList.Contains(clipName))
            {
                if (unknownNames.Add(clipName))
                {
                    Debugx.LogWarning("音效未配置: " + clipName);
                }
                return null;
            }
            AudioClip clip;
            if (clipDictionary.TryGetValue(clipName, out clip))
            {
                return clip;
            }
            // Example: "bgm" loads Resources path Audio/bgm. Only successful loads are cached, so
            // a missing file is tried again on each call.
            clip = Resources.Load<AudioClip>(AudioRootPath + clipName);
            if (clip == null)
            {
                if (unknownNames.Add(clipName))
                {
                    Debugx.LogWarning("音效资源不存在: " + AudioRootPath + clipName);
                }
                return null;
            }
            clipDictionary.Add(clipName, clip);
            return clip;
        }
    }
}
