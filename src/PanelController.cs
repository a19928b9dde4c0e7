/*
 * Runs the in-game HUD and the level flow. Start resets ammo, score and the completion flag, reads
 * lives from player prefs, may show a how-to-play panel with time stopped, and loads a banner ad.
 * Each frame mirrors the static bullets count in shell icons and turns the static gameover flag
 * into a lost life. Once levelComplite is set, it shows the end panel with its bonuses. Enemies,
 * coins and the exit door write these shared statics. Pauses and end panels set timeScale to 0.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelController : MonoBehaviour
{
    public Animator panel;
    public Animator magazin;
    public Animator settings;
    bool paused = false;
    bool vibro = true;
    public GameObject gilse1;
    public GameObject gilse2;
    public GameObject gilse3;
    public GameObject gilse4;
    public GameObject gilse5;
    public GameObject gilse6;

    public static int bullets;
    public Text Score;
    public Text Live;
    public Text PlayTime;
    public static int score;
    float seconds;
    public float minuts;
    string stringSeconds;
    string stringMinuts;
    public GameObject GameOverPanel;
    public static bool gameover;
    public int life;
    int lifeBonus;
    public Text Life;
    public GameObject  levelEndPanel;
    public static bool levelComplite;
    public float timeBonus;
    public float levelScore;
    public float yourScore;

    public Text YourTime;
    public Text TimeBonus;
    public Text LifeBonus;    
    public Text Yourscore;
    public GameObject HTPPanel;
    public Toggle HTPPTogle;
    public int OnHTPPanel;

    private BannerView bannerView;

    // Start is called before the first frame update
    void Start()
    {
        // Every load of the game scene, including the reload after losing a life, starts with six
        // bullets, zero score and the level not complete.
        bullets = 6;
        life = PlayerPrefs.GetInt("Life");
        Life.text = life.ToString();
        levelComplite = false;
        score = 0;

        OnHTPPanel = PlayerPrefs.GetInt("HTPPanel");
        // GetInt returns 0 for a missing key, so the panel shows on first play and whenever the
        // toggle last saved 0.
        if (OnHTPPanel == 0)
        {
            HTPPanel.SetActive(true);
            Time.timeScale = 0f;
            HTPPTogle.isOn = false;
        }

        //Google Ads Part
        MobileAds.Initialize("ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX");
        RequestBanner();
    }

    // Update is called once per frame
    void Update()
    {
        // An icon turns on only when the count equals its number and off when the count drops
        // below it. Going from 6 to 4 bullets hides icons 6 and 5, while icons 1 to 4 keep their
        // earlier on state.
        if(bullets == 6)
        {
            gilse6.SetActive(true);
        }
        if(bullets < 6)
        {
            gilse6.SetActive(false);
        }
        if(bullets == 5)
        {
            gilse5.SetActive(true);
        }
        if(bullets < 5)
        {
            gilse5.SetActive(false);
        }
        if(bullets == 4)
        {
            gilse4.SetActive(true);
        }
        if(bullets < 4)
        {
            gilse4.SetActive(false);
        }
        if(bullets == 3)
        {
            gilse3.SetActive(true);
        }
        if(bullets < 3)
        {
            gilse3.SetActive(false);
        }
        if(bullets == 2)
        {
            gilse2.SetActive(true);
        }
        if(bullets < 2)
        {
            gilse2.SetActive(false);
        }
        if(gameover == true)
        {
            // The flag is cleared after it is handled, so one gameover costs exactly one life.
            life--;
            Life.text = life.ToString();
            GameOver();
            gameover = false;
        }

        // While the level is complete, the magazine, score and clock updates below stop, which
        // freezes the shown time at its final value.
        if(levelComplite == true)
        {
            Win();
        }

        else { 
        if(bullets == 1)
        {
            gilse1.SetActive(true);
            magazin.SetBool("empty",false);
        }
        if(bullets < 1)
        {
            gilse1.SetActive(false);
            magazin.SetBool("empty",true);
        }
        Score.text = score.ToString(); 
       
                ///PlayTime
                seconds = seconds + Time.deltaTime;
                // "F0" rounds, so 9.6 seconds reads as "10"; that is why the extra leading zero is
                // added only below 9.5.
                stringSeconds = seconds.ToString("F0");
                stringMinuts = minuts.ToString();
                // At 60 seconds the minute rolls over and seconds go on from what is past 60.
                if (seconds >= 60)
                    {
                        minuts = minuts + 1;
                        stringMinuts = minuts.ToString();
                        seconds = seconds - 60;
                        stringSeconds = "0" + seconds.ToString("F0");
                        PlayTime.text = stringMinuts + ":" + stringSeconds;
                    }
                else if (seconds < 9.5)
                {
                    PlayTime.text = stringMinuts + ":0" + stringSeconds;                    
                }
                else
                {
                    PlayTime.text = stringMinuts + ":" + stringSeconds;
                }
     }   
    }
    

    public void OnClickPause()
    {
        SoundManager.instance.PlaySound(Clip.btnsettings);

        // Pausing needs lives left; a second press resumes just as OnClickResume does.
        if (paused == false && life > 0)
        {
            panel.SetBool("paused", true);
            paused = true;

            Time.timeScale = 0f;

        }

        else if (paused == true)
        {
            Time.timeScale = 1f;
            panel.SetBool("paused", false);
            paused = false;
         }
    }

    public void OnClickResume()
    {
        SoundManager.instance.PlaySound(Clip.btnsettings);
        Time.timeScale = 1f;
        panel.SetBool("paused", false);
        paused = false;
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

    void GameOver()
    {
        // Update has already taken the life away. With lives left, the count is saved and the
        // scene reloaded, and the new scene's Start reads it back.
        if(life > 0)
        {   
            PlayerPrefs.SetInt("Life", life);
            SceneManager.LoadScene("GameScene");
            bannerView.Destroy();
        }

        else if (life == 0)
        {
            Time.timeScale = 0f;
            GameOverPanel.SetActive(true);
            life = 0;

          //Destroy BannerAD
        bannerView.Destroy();
      }
    }

    public void StartNewGame()
    {
        SoundManager.instance.PlaySound(Clip.btnnorm);
        SceneManager.LoadScene("GameScene");
        PlayerPrefs.SetInt("Life", 3);        
        bannerView.Destroy();
    }

    public void StartMenu()
    {
        SoundManager.instance.PlaySound(Clip.btnnorm);
        SceneManager.LoadScene("Menu");
        // Pause, game over and level end stop time; the menu runs on normal time.
        Time.timeScale = 1f;

        //Destroy BannerAD
        bannerView.Destroy();
    }

    public void ResetPP()
    {
        // Clears every saved key: high and last score, lives, music volume and the how-to-play
        // choice.
        PlayerPrefs.DeleteAll();        
    }

    //If Vibro Toggle is true
    public void Vibro()
    {
        if (vibro == true)
        {
            Handheld.Vibrate();
        }
    }
    
    //Level complite
    public void Win()
    {                
        levelEndPanel.SetActive(true);
        Time.timeScale = 0f;
        // Time bonus is 100 points per second under ten minutes. At 2:30 it is (600 − 150) × 100 =
        // 45000; past ten minutes it is negative. Each remaining life adds 1000 more.
        timeBonus = (600 - ((minuts * 60) + seconds)) * 100;
        lifeBonus = 1000 * life;
        levelScore = score + timeBonus + lifeBonus;

        TimeBonus.text = "Time Bonus: " + timeBonus.ToString("F0");
        YourTime.text = "Your Time:  " + stringMinuts + ":" + stringSeconds;
        LifeBonus.text = "Life Bonus: " + lifeBonus.ToString();

        //if Score > HighScore
        PlayerPrefs.SetFloat("LastScore", levelScore);
        // A missing HighScore reads as 0, so the first positive result counts as a new high. If
        // the score equals the high score, neither branch sets the text.
        if (levelScore > PlayerPrefs.GetFloat("HighScore"))
        {
            Yourscore.text = "NEW HIGH SCORE:  " + levelScore.ToString("F0") + " !!!";
            PlayerPrefs.SetFloat("HighScore", levelScore);
        }
        else if (PlayerPrefs.GetFloat("LastScore") < PlayerPrefs.GetFloat("HighScore"))
        {
            Yourscore.text = "YOUR SCORE:  " + levelScore.ToString("F0");
        }
        //Destroy BannerAD
        bannerView.Destroy();
    }

    public void HowToPlayToggle ()
    {
        // Saving 1 stops the how-to-play panel from opening on the next start.
        if (HTPPTogle.isOn == true)
        {
            OnHTPPanel = 1;
            PlayerPrefs.SetInt("HTPPanel", OnHTPPanel);
        }
        else if (HTPPTogle.isOn == false)
        {
            OnHTPPanel = 0;
            PlayerPrefs.SetInt("HTPPanel", OnHTPPanel);
        }
    }

    public void OkBTN ()
    {
        HTPPanel.SetActive(false);
        Time.timeScale = 1f;
    }

    public void Instagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }

    public void PlayMarket()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.shooterdemo");
    }

    /// <summary>
    /// Requests a standard bottom banner with a default request. The reference is kept so that
    /// scene changes and end panels can destroy it.
    /// </summary>
    private void RequestBanner()
    {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();

        bannerView.LoadAd(request);

    }
}
