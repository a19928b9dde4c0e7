using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SFXController : MonoBehaviour
{
    public AudioMixer sfx;
    public Slider SFXSlider;
    public Toggle vibro; //поставлтинуя переключалка, которая может выдавать значение on и off 
    public int vibroOn; //запись значения включения и выключения в виде целочисленных значений: 1 и 0 

    // Start is called before the first frame update
    void Start()
    {
        // A missing key reads as 0, so on first launch the slider starts at 0.
        SFXSlider.value = PlayerPrefs.GetFloat("VolumeValueSFX");
        vibroOn = PlayerPrefs.GetInt("Vibro"); //считываем значение самостоятельно каждый раз, когда зпупукается интерфейс
        // VibroOnOff only ever writes 1 or 0. Any other stored value leaves the toggle as it was
        // set in the scene.
        if (vibroOn == 1)
        {
            vibro.isOn = true;
        }
        else if (vibroOn == 0)
        {
            vibro.isOn = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AudioVolume(float SFXValue)
    {
        sfx.SetFloat("SFXVolume", SFXValue);
        PlayerPrefs.SetFloat("VolumeValueSFX", SFXValue);
    }
    public void VibroOnOff()
    {
        if (vibro.isOn == true)
        {
            vibroOn = 1;
            PlayerPrefs.SetInt("Vibro", vibroOn); //записываем значения: если есть галочка, то записываем, что включено
        }
        else if (vibro.isOn == false)
        {
            vibroOn = 0;
            PlayerPrefs.SetInt("Vibro", vibroOn);
        }
    }
}
