/*
 * Drives the in-game HUD and pause flow. At start it restores the saved sound setting. A pause
 * menu freezes time and disables every audio source without a Soundtracks component. Restart and
 * main-menu exits pay out coins, play a two-second transition, then load the scene. Time.timeScale
 * is the shared state: play runs at 1.2 and pause sets 0, and both unpausing and the scene exits
 * put it back to 1.2, so the scaled WaitForSeconds in the coroutines can elapse.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MenuHandlerGameplay : MonoBehaviour
{

    private static MenuHandlerGameplay _Instance;

    /// <summary>
    /// Found on first access and cached. If no instance exists in the scene it stays null, and the
    /// next access searches again.
    /// </summary>
    public static MenuHandlerGameplay Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MenuHandlerGameplay>();
            }
            return _Instance;
        }
    }

    public Slider totalEnergyBar;
    public Text totalPointsLabel;
    public Text highScorelabel;
    public Text yourscoretext;
    public Image BestScoreImg;
    public Animator overSpeedBar;
    public GameObject gameplayCanvas;
    public GameObject gameoverCanvas;
    public Animator LoadingTransition;
    public AudioClip batterySFX;
    public AudioClip coinsSFX;
    public AudioClip lowBatterySFX;
    public GameObject optionsMenu;
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;
    public bool optionsMenuOn=false;
    public bool soundsOn;

    void Start()
    {
        Time.timeScale = 1.2f;
        // With no saved key, sound counts as on, and the listener volume and sprite are left as
        // they are.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            soundsOn = true;
        }
        else
        {
            if (PlayerPrefs.GetInt("PlayerVolume") == 0)
            {
                AudioListener.volume = 0f;
                soundSprite.sprite = soundsOFFSprite;
                soundsOn = false;
            }
            else
            {
                AudioListener.volume = 1f;
                soundSprite.sprite = soundsONSprite;
                soundsOn = true;
            }
        }

        AdsManager.Instance.ShowBannerAtTopRight();

    }

    /// <summary>
    /// With null, only the options menu is hidden. Otherwise the options menu is hidden first, so
    /// passing optionsMenu itself still ends with it shown.
    /// </summary>
    public void EnableMenu(GameObject activeMenu)
    {
        if (activeMenu == null)
        {
            optionsMenu.SetActive(false);
            return;
        }
        optionsMenu.SetActive(false);
        activeMenu.SetActive(true);
    }

    public void OptionsMenu()
    {
        // Sources are gathered once for both branches. Those carrying Soundtracks are skipped, so
        // the music keeps playing while other audio is disabled or re-enabled.
        AudioSource[] allAudioSources = FindObjectsOfType<AudioSource>();
        if (!optionsMenuOn)
        {
            EnableMenu(optionsMenu);
            Time.timeScale = 0f;
            optionsMenuOn = true;
            for (int i = 0; i < allAudioSources.Length; i++)
            {
                if (allAudioSources[i].GetComponent<Soundtracks>() == null)
                {
                    allAudioSources[i].enabled = false;
                }
            }
            AdsManager.Instance.ShowRectBannerAtMiddleRight();
        }
        else
        {
            EnableMenu(null);
            Time.timeScale = 1.2f;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
            for (int i = 0; i < allAudioSources.Length; i++)
            {
                if (allAudioSources[i].GetComponent<Soundtracks>() == null)
                {
                    allAudioSources[i].enabled = true;
                }
            }
            AdsManager.Instance.ShowBannerAtTopRight();
        }
    }

    public void EnableSound()
    {



        // A missing key reads as 0, so with no saved value the first press writes 1 and turns
        // sound on.
        if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 1f;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 0f;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
    }

    public void ResetCar()
    {
        SceneVehicleSpawner Spawner = FindObjectOfType<SceneVehicleSpawner>();
        // Puts the Player-tagged object back at the spawner's position and rotation.
        GameObject.FindGameObjectWithTag("Player").transform.position = Spawner.transform.position;
        GameObject.FindGameObjectWithTag("Player").transform.rotation = Spawner.transform.rotation;
    }

    public void RestartScene()
    {
        Time.timeScale = 1.2f;
        // Coins are handed over before the transition starts, so they are kept whichever scene
        // loads next.
        GameObject.FindWithTag("Player").GetComponent<PlayerHandler>().GiveCoinsToPlayer();
        StartCoroutine("Restart");
    }
    public void ShowLeaderBoardUI()
    {
        Social.ShowLeaderboardUI();
    }
    public void MainMenu()
    {
        Time.timeScale = 1.2f;
        GameObject.FindWithTag("Player").GetComponent<PlayerHandler>().GiveCoinsToPlayer();
        StartCoroutine("LoadingMenu");
    }

    IEnumerator LoadingMenu()
    {

        LoadingTransition.SetBool("transition", true);
        // Two seconds of scaled time let the transition animation play; at timeScale 1.2 this is
        // about 1.7 real seconds.
        yield return new WaitForSeconds(2);
        SceneManager.LoadSceneAsync("MainMenu");
        AdsManager.Instance.ShowStartApp();

    }

    IEnumerator Restart()
    {

        LoadingTransition.SetBool("transition", true);
        yield return new WaitForSeconds(2);
        // Reloads the active scene by name, so the scene's state starts over.
        SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);

    }

    public void DinoGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.play.dino.jurassic.world.app");
    }

    public void BusGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.zalvatro.offroadtouristbusdriver");
    }
}
