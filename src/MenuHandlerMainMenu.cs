/*
 * Drives the main menu. Start loads the saved coins, the volume preference and the highway high
 * scores from PlayerPrefs. After that, each frame keeps the coin labels current and turns the
 * Escape key into Back. Panel navigation runs through EnableMenu, which hides every panel, shows
 * one, and then sets the menu buttons and garage backdrop to match the panel that ended up active.
 * The "SceneIndex" string written by SelectScene is shared state: Back reads it to pick the stage
 * panel to return to from the vehicle picker, and StartScene reads it to choose the level to load.
 * Car choice, volume and graphics quality are also written to PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuHandlerMainMenu : MonoBehaviour
{
    /// <summary>
    /// Copied from "SceneIndex" by StartScene and read by Loading after its delay.
    /// </summary>
    string selectedLevelName;

    //Singelton
    private static MenuHandlerMainMenu _Instance;
    /// <summary>
    /// On first access this searches the scene for a MenuHandlerMainMenu and caches it. It gives
    /// null if none exists, and Unity's == makes it search again once the cached object is
    /// destroyed.
    /// </summary>
    public static MenuHandlerMainMenu Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MenuHandlerMainMenu>();
            }

            return _Instance;
        }
    }
    // Player coins
    public int playerCoins
    {
        // Read from PlayerPrefs on every call, so an absent key gives 0. There is no setter: coins
        // change by writing "PlayerCoins" directly, as EarnVirtualItem does.
        get
        {
            return PlayerPrefs.GetInt("PlayerCoins");
        }
    }
    // UI References
    public Text coinsLabel;
    public Text CoinsLabeGarage;
    public Text TownHiscoe;
    public Text VillageHiscore;
    public Text DesertHiscore;
    public Text JungleHiscore;
    public GameObject backgroundMenu;
    public GameObject MainMenuPanel;
    public GameObject optionsMenu;
    public GameObject graphicsMenu;
    public GameObject GameModesPanel;
    public GameObject selectVehicleMenu;
    public GameObject showroom;
    public GameObject FreeRideStagesPanel;
    public GameObject HighwayStagesPanel;
    public GameObject getCoinsMenu;
    public GameObject Bar;
    // Panel to confirm for closing the game
    public GameObject ExitPanel;
    // States
    public bool optionsMenuOn;
    public bool graphicsMenuOn;
    public bool showroomMenuOn;
    public bool soundsOn;
    public Image soundSprite;
    public Sprite soundsONSprite;
    public Sprite soundsOFFSprite;
    public AudioSource musicSource;
    public AudioClip NextSound;
    public AudioClip BackSound;
    public Animator screenTransition;

    // Buttons the activated and deactivated during the navigation between the different panels in the main menu
    public GameObject playGamesBtn;
    public GameObject LBBtn;
    public GameObject AchvBtn;
    public GameObject ShopBtn;
    public GameObject BackBtn;
    public GameObject PlayBtn;
    public GameObject CoinsBar;
    public GameObject Background;
    void Start()
    {
        // Highway scores
        HighWaysHiscore();
        // Scaled time runs 1.2 times faster, which also shortens the wait in Loading: 2 scaled
        // seconds is about 1.67 real seconds.
        Time.timeScale = 1.2f;
        Application.targetFrameRate = 50;
        MainMenuPanel.SetActive(true);
        // Player coins and volume settings
        if (!PlayerPrefs.HasKey("PlayerCoins"))
        {
            PlayerPrefs.SetInt("PlayerCoins", 0);
        }
        // On the first run the preference is saved as on, but AudioListener.volume and the sprite
        // keep whatever values they already had.
        if (!PlayerPrefs.HasKey("PlayerVolume"))
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            soundsOn = true;
        }else if (PlayerPrefs.GetInt("PlayerVolume") == 0)
        {
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
        else
        {
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        AdsManager.Instance.ShowBannerAtTopRight();
    }
    void Update()
    {
        DisplayingGUI();
        //// navigate back when clicking on android's back button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape is what Android's back button reports, so both go through the same Back
            // logic.
            Back();
        }
    }
    //// enabling and disabeling panels
    public void EnableMenu(GameObject activeMenu)
    {
        musicSource.PlayOneShot(NextSound);
        MainMenuPanel.SetActive(false);
        optionsMenu.SetActive(false);
        graphicsMenu.SetActive(false);
        GameModesPanel.SetActive(false);
        selectVehicleMenu.SetActive(false);
        FreeRideStagesPanel.SetActive(false);
        HighwayStagesPanel.SetActive(false);
        getCoinsMenu.SetActive(false);
        activeMenu.SetActive(true);

        // This is checked after activation, so the buttons follow the panel that is really shown.
        // The main menu gets the play, LBBtn and AchvBtn set, and every other panel swaps to
        // ShopBtn, BackBtn and CoinsBar.
        if(MainMenuPanel.activeSelf)
        {
            playGamesBtn.SetActive(true);
            LBBtn.SetActive(true);
            AchvBtn.SetActive(true);
            PlayBtn.SetActive(true);
            ShopBtn.SetActive(false);
            BackBtn.SetActive(false);
            CoinsBar.SetActive(false);

        }
        else if(!MainMenuPanel.activeSelf)
        {
            playGamesBtn.SetActive(false);
            LBBtn.SetActive(false);
            AchvBtn.SetActive(false);
            PlayBtn.SetActive(false);
            ShopBtn.SetActive(true);
            BackBtn.SetActive(true);
            CoinsBar.SetActive(true);
        }
        //Enaable and disableing background an bar UI on the garage while selecting a car
        if(selectVehicleMenu.activeSelf)
        {
            // The vehicle picker sits over the 3D showroom, so the bar and background are hidden
            // there and restored for every other panel.
            Bar.SetActive(false);
            Background.SetActive(false);
        }
        else if(!selectVehicleMenu.activeSelf)
        {
            Bar.SetActive(true);
            Background.SetActive(true);
        }
    }
    // Back button 
    public void Back()
    {
        // The picker checks come first because it is the deepest level. The saved scene name
        // decides where to return: "Arena" and "Helicopter" go to GameModesPanel, free-ride scenes
        // go to FreeRideStagesPanel, and highway scenes go to HighwayStagesPanel. ShowroomMenu
        // toggles the showroom, so it closes it only if showroomMenuOn is set. A picker with any
        // other saved name falls through to the panel checks below.
        if (selectVehicleMenu.activeSelf &&
            (PlayerPrefs.GetString("SceneIndex") == "Arena" ||
            PlayerPrefs.GetString("SceneIndex") == "Helicopter"))
        {
            EnableMenu(GameModesPanel);
            ShowroomMenu();
        }
        else if (selectVehicleMenu.activeSelf &&
            (PlayerPrefs.GetString("SceneIndex") == "Town_FreeRide" ||
            PlayerPrefs.GetString("SceneIndex") == "Village_FreeRide"))
        {
            EnableMenu(FreeRideStagesPanel);
            ShowroomMenu();
        }
        else if(selectVehicleMenu.activeSelf && 
            (PlayerPrefs.GetString("SceneIndex")=="Town_Highway" || 
            PlayerPrefs.GetString("SceneIndex") == "Village_Highway" ||
            PlayerPrefs.GetString("SceneIndex") == "Desert_Highway" ||
            PlayerPrefs.GetString("SceneIndex") == "Jungle_Highway"))
        {
            EnableMenu(HighwayStagesPanel);
            ShowroomMenu();
        }
        else if (HighwayStagesPanel.activeSelf || FreeRideStagesPanel.activeSelf)
        {
            EnableMenu(GameModesPanel);
        }
        else if (GameModesPanel.activeSelf)
        {
            EnableMenu(MainMenuPanel);
        }
        else if (MainMenuPanel.activeSelf)
        {
            // From the main menu, Back asks for confirmation instead of quitting. EnableMenu never
            // hides ExitPanel.
            ExitPanel.SetActive(true);
        }
    }
    // Highway Hiscores
    public void HighWaysHiscore()
    {
        // A level that has never been scored shows 0. Start calls this once, so the labels stay as
        // they are unless it is called again.
        TownHiscoe.text = PlayerPrefs.GetInt("TownHighScoe").ToString();
        VillageHiscore.text = PlayerPrefs.GetInt("VillageHighScoe").ToString();
        DesertHiscore.text = PlayerPrefs.GetInt("DesertHighScoe").ToString();
        JungleHiscore.text = PlayerPrefs.GetInt("JungleHighScoe").ToString();
    }
    /// <summary>
    /// The optionsMenuOn flag tracks this toggle. Opening it closes the graphics panel, so these
    /// two calls never leave both panels shown.
    /// </summary>
    public void OptionsMenu()
    {
        musicSource.PlayOneShot(NextSound);
        // Audio
        if (!optionsMenuOn)
        {
            optionsMenu.SetActive(true);
            optionsMenuOn = true;
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
        else
        {
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }
    }
    /// <summary>
    /// Mirrors OptionsMenu, closing the options panel when graphics opens.
    /// </summary>
    public void GraphicsMenu()
    {
        musicSource.PlayOneShot(NextSound);
        // Graphics quality.
        if (!graphicsMenuOn)
        {
            graphicsMenu.SetActive(true);
            graphicsMenuOn = true;
            optionsMenu.SetActive(false);
            optionsMenuOn = false;
        }
        else
        {
            graphicsMenu.SetActive(false);
            graphicsMenuOn = false;
        }
    }
    // Sound Panel in Options Menu
    public void EnableSound()
    {
        // A saved 0 switches sound on; any other value mutes it. AudioListener.volume is global,
        // so the choice covers every source in the scene.
        if(PlayerPrefs.GetInt("PlayerVolume")==0)
        {
            PlayerPrefs.SetInt("PlayerVolume", 1);
            AudioListener.volume = 1;
            soundSprite.sprite = soundsONSprite;
            soundsOn = true;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerVolume", 0);
            AudioListener.volume = 0;
            soundSprite.sprite = soundsOFFSprite;
            soundsOn = false;
        }
    }
    // Backgrounds if needed
    public void EnableBackground()
    {
        backgroundMenu.SetActive(true);
    }
    public void DisableBackground()
    {
        backgroundMenu.SetActive(false);
    }
    //// Garage options and parameters with 3d showcase of the cars
    public void ShowroomMenu()
    {
        musicSource.PlayOneShot(NextSound);
        // Each time the showroom opens, it asks Showroom.Instance to spawn a car.
        if (!showroomMenuOn)
        {
            showroom.SetActive(true);
            showroomMenuOn = true;
            Showroom.Instance.SpawnCar();
        }
        else
        {
            showroom.SetActive(false);
            showroomMenuOn = false;
        }
    }
    public void SelectCar(int carIndex)
    {
        musicSource.PlayOneShot(NextSound);
        // The index is stored unchecked for the play scenes to read.
        PlayerPrefs.SetInt("CarIndex", carIndex);
    }
    // The garage's select button passes the car the showroom shows.
    public void SelectCar()
    {
        SelectCar(Showroom.Instance.carIndex);
    }
    // Selecting level during the menu navigation
    public void SelectScene(string sceneName)
    {
        musicSource.PlayOneShot(NextSound);
        // Back and StartScene both read this value later.
        PlayerPrefs.SetString("SceneIndex", sceneName);
    }

    // strating the level with car transition by calling coroutine
    public void StartScene()
    {
        // The coroutine is started by its string name, so renaming Loading breaks this call
        // without a compile error.
        musicSource.PlayOneShot(NextSound);
        selectedLevelName = PlayerPrefs.GetString("SceneIndex");       
        StartCoroutine("Loading");
    }
    public void DisplayingGUI()
    {
        // Only coinsLabel is compared, which avoids rewriting the text every frame. The garage
        // label is updated in the same step. For example, saved coins of 300 against a label of
        // "0" rewrites both labels once.
        if (coinsLabel.text != playerCoins.ToString())
        {
            coinsLabel.text = playerCoins.ToString();
            CoinsLabeGarage.text = playerCoins.ToString();
        }
    }
    // Graphic settings
    // Lens flares are stored for the garage camera and the play scenes, on high quality only.
    public void LowGraphics()
    {
        // Quality levels 0, 1 and 2 are positions in the project's Quality settings list.
        QualitySettings.SetQualityLevel(0);
        PlayerPrefs.SetInt("LensFlares", 0);
    }

    public void MedGraphics()
    {
        QualitySettings.SetQualityLevel(1);
        PlayerPrefs.SetInt("LensFlares", 0);
    }

    public void HighGraphics()
    {
        QualitySettings.SetQualityLevel(2);
        PlayerPrefs.SetInt("LensFlares", 1);
    }

    public void EarnVirtualItem(bool successful)
    {
        if (successful)
        {
            // A successful reward adds 1500, turning 200 coins into 1700. DisplayingGUI picks up
            // the change on the next frame.
            PlayerPrefs.SetInt("PlayerCoins", playerCoins + 1500);
        }
        else
        {

        }
    }
    public void Exit()
    {
        musicSource.PlayOneShot(NextSound);
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
    // Transition when a car is selected so it can sync with the screen trnsisition in game
    IEnumerator Loading()
    {
        // The animator bool starts the screen transition. The scene load begins only after the
        // scaled 2-second wait, and it is not awaited.
        screenTransition.SetBool("transition", true);
        yield return new WaitForSeconds(2f);
        SceneManager.LoadSceneAsync(selectedLevelName);
        AdsManager.Instance.ShowStartApp();
    }
}
