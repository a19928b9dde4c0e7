/*
 * Drives the main menu: it shows the saved high and last scores, starts a game with three lives,
 * slides the settings and info panels through animator flags, opens external links and quits.
 * Game, panel and quit buttons play a click sound through the shared sound manager first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public Animator settings;
    public Animator info;

    public Text HighScore;
    public Text LastScore;
    public Toggle vibro;
    public int vibroOn;

    // Start is called before the first frame update
    void Start()
    {
        // Scores are stored as floats. GetFloat returns 0 for a missing key, and "F0" rounds to a
        // whole number, so 1234.6 shows as 1235.
        HighScore.text = "High Score: " + PlayerPrefs.GetFloat("HighScore").ToString("F0");
        LastScore.text = "Last Score: " + PlayerPrefs.GetFloat("LastScore").ToString("F0");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartNewGame()
    {
        SoundManager.instance.PlaySound(Clip.btnnorm); 
        SceneManager.LoadScene("GameScene");
        // LoadScene finishes its load on a later frame, so the game scene's controller still reads
        // 3 lives in its Start even though the value is saved after the call.
        PlayerPrefs.SetInt("Life", 3);
    }

    public void OnClickSettings()
    {
        SoundManager.instance.PlaySound(Clip.btnsettings);
        settings.SetBool("SettingsOn", true);
    }

    public void OnClickCloseSettings()
    {
        SoundManager.instance.PlaySound(Clip.btnsettings);
        settings.SetBool("SettingsOn", false);
    }

    public void OnClickInfo()
    {
        SoundManager.instance.PlaySound(Clip.btnsettings);
        info.SetBool("InfoOn", true);
    }

    public void OnClickCloseInfo()
    {
        SoundManager.instance.PlaySound(Clip.btnsettings);
        info.SetBool("InfoOn", false);
    }

    /// <summary>
    /// Each link handler opens a fixed address in the system browser or mail client and plays no
    /// sound.
    /// </summary>
    public void Instagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }

    public void FreeSound()
    {
        Application.OpenURL("https://freesound.org/");
    }

    public void Music()
    {
        Application.OpenURL("https://freesound.org/people/sound_author1/");
    }

    public void SFX()
    {
        Application.OpenURL("https://freesound.org/people/sound_author2/");
    }

    public void SFX1()
    {
        Application.OpenURL("https://freesound.org/people/sound_author3/sounds/349182/");
    }

    public void SFX2()
    {
        Application.OpenURL("https://freesound.org/people/sound_author4/sounds/137490/");
    }

    public void SFX3()
    {
        Application.OpenURL("https://freesound.org/people/sound_author5/sounds/204020/");
    }

    public void Email()
    {
        Application.OpenURL("mailto:studio@mail.example");
    }

    public void QuitGame()
    {
        SoundManager.instance.PlaySound(Clip.btnnorm);
        Application.Quit();
    }

   
}
