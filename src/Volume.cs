/*
 * Keeps the music slider, the mixer's "MusicVolume" parameter and the saved preference in step,
 * and restores the saved value at start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class Volume : MonoBehaviour
{
    public AudioMixer mixer;        
    public Slider volumeSlider;

    const string MUSIC_KEY = "MusicVolume";

    void Start()
    {
        // Defaults to 1, which is full volume, when nothing has been saved.
        float savedValue = PlayerPrefs.GetFloat(MUSIC_KEY, 1f);
        volumeSlider.value = savedValue;
        SetVolume(savedValue);
        volumeSlider.onValueChanged.AddListener(SetVolume);
    }

    public void SetVolume(float volume)
    {
        // Maps a linear 0 to 1 value to decibels: 1 gives 0 dB, 0.1 gives -20 dB, and 0 is clamped
        // to 0.0001, which gives -80 dB.
        float dB = Mathf.Log10(Mathf.Clamp(volume, 0.0001f, 1f)) * 20f;
        mixer.SetFloat(MUSIC_KEY, dB);
        PlayerPrefs.SetFloat(MUSIC_KEY, volume);
        PlayerPrefs.Save();
    }
}
