using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Maps the music slider to the mixer and keeps the value between sessions.
/// </summary>
public class MusicController : MonoBehaviour
{
    public AudioMixer music;
    public Slider MusicSlider;

    // Start is called before the first frame update
    void Start()
    {
        // Setting the slider value fires its change event, which presumably reaches AudioVolume if
        // wired, restoring the mixer too.
        MusicSlider.value = PlayerPrefs.GetFloat("VolumeValueMusic");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void AudioVolume(float MusicValue)
    {
        // The value goes to the mixer parameter as given, so the slider range must be in the
        // mixer's units.
        music.SetFloat("MusicVolume", MusicValue);
        PlayerPrefs.SetFloat("VolumeValueMusic", MusicValue);
    }
}
