using UnityEngine;

/// <summary>
/// Plays sounds and music by index on its own sources, or a sound on a given source.
/// </summary>
public class SoundManager : MonoBehaviour {

    public AudioClip[] sounds, music;
    public AudioSource soundSource, musicSource;

    public void PlaySound(int index) {
        PlaySoundWithAudioSource(soundSource, index);
    }

    public void PlayMusic(int index) {
        musicSource.clip = music[index];
        musicSource.Play();
    }

    /// <summary>
    /// An index with no sound (Idle passes 100) leaves the source silent.
    /// </summary>
    public void PlaySoundWithAudioSource(AudioSource source, int index) {
        source.clip = index < sounds.Length ? sounds[index] : null;
        source.Play();
    }
}
