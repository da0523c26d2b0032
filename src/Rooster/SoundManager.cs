/*
 * Plays music and sound effects by clip name from two inspector lists, with on/off switches stored
 * as integers in PlayerPrefs. Each music clip gets a child object with its own AudioSource,
 * created on first play and found again through musicList by object name. Sound effects are played
 * one-shot through AudioSource.PlayClipAtPoint. Instance finds the scene component lazily. The
 * NGUI and 2D Toolkit helpers either sync a button sprite to the stored setting or toggle the
 * setting and show the new state.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Rooster {
    public class SoundManager : MonoBehaviour {
        /// <summary>
        /// Only the Instance getter assigns this cache.
        /// </summary>
        public static SoundManager ins;
        public List<AudioClip> musics;
        public List<AudioClip> sounds;

        [Range(0f, 1f)]
        public float volume = 1f;

        [Range(0f, 1f)]
        public float volumeMusic = 1f;

        public bool debugLevel;

        /// <summary>
        /// Sources are named after their clips and are never removed here.
        /// </summary>
        readonly List<AudioSource> musicList = new List<AudioSource>();

        #region Music

        public void PlayMusic(string musicName) {
            PlayMusic(musicName, true);
        }

        /// <summary>
        /// PlayMusic(name) ends up here with loop true, and this overload passes isReload false.
        /// </summary>
        public void PlayMusic(string musicName, bool isLoop) {
            PlayMusic(musicName, false, isLoop);
        }

        public void PlayMusic(string musicName, bool isReload, bool isLoop) {
            // GetInt returns 0 for a missing key, so music stays off until MusicOn has stored 1.
            if (!IsMusicOn) {
                if (debugLevel) {
                    Debug.Log(EncryptManager.decode("ODwCWwMRPgkcDggIXEwMFU8EHC9MSUMmHg4gAAABEU8gC0hCVVk=") + musicName);
                }
                return;
            }
            // SingleOrDefault throws if two clips share a name; with no match nothing changes.
            var clipMusic = musics.SingleOrDefault(d => d.name == musicName);
            if (clipMusic == null) {
                return;
            }
            // With isReload false, every tracked source stops first so the new track replaces the
            // old one; with true, the others keep playing.
            if (musicList.Count > 0 && !isReload) {
                foreach (var sourceMusic in musicList) {
                    sourceMusic.Stop();
                }
            }
            // Matches on the object name set to the clip name below, so a clip already played
            // reuses its source.
            var item = musicList.SingleOrDefault(d => d.name == clipMusic.name);
            if (item != null) {
                // A source that is already playing is neither restarted nor given the new loop
                // flag.
                if (!item.isPlaying) {
                    item.Play();
                    item.loop = isLoop;
                }
            } else {
                var music = new GameObject(clipMusic.name);
                music.AddComponent<AudioSource>();
                music.transform.parent = transform;
                var source = music.GetComponent<AudioSource>();
                source.clip = clipMusic;
                source.loop = isLoop;
                source.volume = volumeMusic;
                source.Play();
                musicList.Add(source);
            }
        }

        public void StopMusic(string music) {
            if (musicList.Count > 0) {
                // The lookup relies on the object name that PlayMusic sets to the clip name.
                var item = musicList.SingleOrDefault(d => d.name == music);
                if (item != null) {
                    item.Stop();
                }
            }
        }

        public void StopAllMusic() {
            if (musicList.Count > 0) {
                foreach (var sourceMusic in musicList) {
                    sourceMusic.Stop();
                }
            }
        }

        public void MusicOn() {
            // Only stores the flag; nothing starts playing until PlayMusic is called.
            PlayerPrefs.SetInt(EncryptManager.decode("DhoeRw4="), 1);
        }

        public void MusicOff() {
            // Stops playback before storing 0.
            StopAllMusic();
            PlayerPrefs.SetInt(EncryptManager.decode("DhoeRw4="), 0);
        }

        public bool IsMusicOn {
            get {
                return PlayerPrefs.GetInt(EncryptManager.decode("DhoeRw4=")) == 1;
            }
        }
        #endregion
        #region Sound

        public void PlaySound(string soundName) {
            // Plays at the world origin with the inspector volume.
            PlaySound(soundName, Vector3.zero, volume);
        }

        public void PlaySound(string soundName, float volume) {
            PlaySound(soundName, Vector3.zero, volume);
        }

        public void PlaySound(string soundName, Vector3 position, float volume) {
            if (!IsSoundOn) {
                if (debugLevel) {
                    Debug.Log(EncryptManager.decode("ODwCWwMRPgkcDggIXEwMFU8EHC9MSUMmHg4+GgYGFk8gC0hCVVk=") + soundName);
                }
                return;
            }
            var clipSound = sounds.SingleOrDefault(d => d.name == soundName);
            // PlayClipAtPoint creates a temporary source for each call, so overlapping effects do
            // not cut each other off.
            AudioSource.PlayClipAtPoint(clipSound, position, volume);
        }

        public void SoundOn() {
            PlayerPrefs.SetInt(EncryptManager.decode("EAAYQAk="), 1);
        }

        public void SoundOff() {
            PlayerPrefs.SetInt(EncryptManager.decode("EAAYQAk="), 0);
        }

        public bool IsSoundOn {
            get {
                // An unset key reads as 0, so sound is off until SoundOn runs.
                return PlayerPrefs.GetInt(EncryptManager.decode("EAAYQAk=")) == 1;
            }
        }
        #endregion
        #region Function

        public static SoundManager Instance {
            get {
                if (ins == null) {
                    // Returns null if no SoundManager exists in the loaded scenes.
                    ins = FindObjectOfType<SoundManager>();
                }
                return ins;
            }
        }

        /// <summary>
        /// Sync helper: shows the sprite for the stored state and writes the same flag back, so no
        /// setting changes. For example, a stored 1 gives the active sprite and stores 1 again.
        /// </summary>
        public void ChangeStatusSoundNGUI(UISprite buttonNg, string active, string deactive) {
            if (Instance.IsSoundOn) {
                buttonNg.spriteName = active;
                Instance.SoundOn();
            } else {
                buttonNg.spriteName = deactive;
                Instance.SoundOff();
            }
        }

        /// <summary>
        /// Same sync as the NGUI version, using tk2dSprite.SetSprite.
        /// </summary>
        public void ChangStatusSoundToolKit2D(tk2dSprite buttonTK, string active, string deactive) {
            if (Instance.IsSoundOn) {
                buttonTK.SetSprite(active);
                Instance.SoundOn();
            } else {
                buttonTK.SetSprite(deactive);
                Instance.SoundOff();
            }
        }

        /// <summary>
        /// Toggle helper: a stored 1 shows the deactive sprite and stores 0; a stored 0 or missing
        /// key shows the active sprite and stores 1.
        /// </summary>
        public void ChangeButtonSoundNGUI(UISprite buttonNg, string active, string deactive) {
            if (Instance.IsSoundOn) {
                buttonNg.spriteName = deactive;
                Instance.SoundOff();
            } else {
                buttonNg.spriteName = active;
                Instance.SoundOn();
            }
        }

        /// <summary>
        /// Same toggle as the NGUI version, using tk2dSprite.SetSprite.
        /// </summary>
        public void ChangeButtonSoundToolKit2D(tk2dSprite buttonTK, string active, string deactive) {
            if (Instance.IsSoundOn) {
                buttonTK.SetSprite(deactive);
                Instance.SoundOff();
            } else {
                buttonTK.SetSprite(active);
                Instance.SoundOn();
            }
        }


        /// <summary>
        /// Sync for music: when the flag is off, MusicOff also stops every tracked source.
        /// </summary>
        public void ChangeStatusMusicNGUIStart(UISprite buttonNg, string active, string deactive) {
            if (Instance.IsMusicOn) {
                buttonNg.spriteName = active;
                Instance.MusicOn();
            } else {
                buttonNg.spriteName = deactive;
                Instance.MusicOff();
            }
        }

        /// <summary>
        /// Same music sync as the NGUI version, using tk2dSprite.SetSprite.
        /// </summary>
        public void ChangeStatusMusicToolKit2DStart(tk2dSprite buttonTK, string active, string deactive) {
            if (Instance.IsMusicOn) {
                buttonTK.SetSprite(active);
                Instance.MusicOn();
            } else {
                buttonTK.SetSprite(deactive);
                Instance.MusicOff();
            }
        }

        /// <summary>
        /// Turning music off stops all tracks, but turning it on does not restart any; PlayMusic
        /// must be called afterwards.
        /// </summary>
        public void ChangeButtonMusicNGUI(UISprite buttonNg, string active, string deactive) {
            if (Instance.IsMusicOn) {
                buttonNg.spriteName = deactive;
                Instance.MusicOff();
            } else {
                buttonNg.spriteName = active;
                Instance.MusicOn();
            }
        }

        /// <summary>
        /// Same music toggle as the NGUI version, using tk2dSprite.SetSprite.
        /// </summary>
        public void ChangeButtonMusicToolKit2D(tk2dSprite buttonTK, string active, string deactive) {
            if (Instance.IsMusicOn) {
                buttonTK.SetSprite(deactive);
                Instance.MusicOff();
            } else {
                buttonTK.SetSprite(active);
                Instance.MusicOn();
            }
        }
        #endregion
    }
}
