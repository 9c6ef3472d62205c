/*
 * Tracks one driving run's energy, coins and near misses, and ends it through a single game-over
 * routine. Awake loads the points-label prefab, finds the object tagged Player, and starts the
 * battery-watch and HUD coroutines. In highway mode it also caches the car controller, near-miss
 * clips, canvas and traffic layer. Each frame Update drains energy, accrues over-speed coins and,
 * in highway mode, raycasts for near misses, while DelayedDisplay refreshes the bars every 0.14 s
 * and adds over-speed coins to the total. Pickups, dead zones and traffic crashes arrive through
 * the physics callbacks, and several of them start GameOver, which the gameover flag lets run only
 * once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHandler : MonoBehaviour {

    GameObject player;
    Rigidbody playerRigid;
    RCCCarControllerV2 playerCarController;
    /// <summary>
    /// Rigidbody speed times 3, refreshed only by DelayedDisplay, so Update's over-speed check
    /// reads a value up to one 0.14 s tick old.
    /// </summary>
    float speed;

    public int totalCoins;
    public float totalEnergy;
    /// <summary>
    /// Grows by 10 per second while speed is above 50 outside arena mode. DelayedDisplay adds its
    /// whole part to totalCoins when speed drops, and GiveCoinsToPlayer and the game-over total add
    /// its current value as well.
    /// </summary>
    public float overSpeedCoins;

    /// <summary>
    /// Set at the start of GameOver; from then on Update, OnTriggerEnter and the display loop do
    /// nothing more.
    /// </summary>
    public bool gameover;
    public GameObject takenPointsLabel;
    GameObject introCam;
    int luckyNumber;

    public LayerMask trafficCarsLayer;

    /// <summary>
    /// Name of the traffic car seen on the left at the last check. When it turns back to null while
    /// the controller speed is above 50, a near miss is counted.
    /// </summary>
    public string currentTrafficCarNameLeft;
    public string currentTrafficCarNameRight;
    public int nearMisses;
    public int combo;
    /// <summary>
    /// Reset to 0 on every near miss.
    /// </summary>
    public float comboTime;

    AudioSource nearMissAudio;
    public AudioClip[] nearMissClips;

    GameObject canvas;

    private void Awake()
    {
        takenPointsLabel = Resources.Load("Taken Points", typeof(GameObject)) as GameObject;

        // An object tagged Player must exist when this wakes, because its Rigidbody is read at
        // once.
        player = GameObject.FindGameObjectWithTag("Player");
        playerRigid = player.GetComponent<Rigidbody>();
        totalEnergy = 100f;

        if (GameObject.Find("Intro Camera"))
            introCam = GameObject.Find("Intro Camera");

        // Both coroutines are started by name, so each can later be stopped with StopCoroutine and
        // the same string.
        StartCoroutine("CheckBattery");
        StartCoroutine("DelayedDisplay");

        Light[] lights = GetComponentsInChildren<Light>();
        foreach (Light l in lights)
            l.flare = null;

        
        // Only highway mode sets up the controller, near-miss audio and traffic layer that
        // CheckNearMiss and NearMissPoints depend on.
        if (SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode) 
        {
            HighwayInit();

        }
    }

    void Start() {
        

    }

    void HighwayInit() 
    {
        playerCarController = player.GetComponent<RCCCarControllerV2>();
        CreateNearMissSoundEffect();
     
        // The clip references are copied into this component's own array, sized to match the
        // HighwayHandler array.
        nearMissClips = new AudioClip[HighwayHandler.Instance.nearMissClips.Length];
        for (int i = 0; i < nearMissClips.Length; i++)
        {
            nearMissClips[i] = HighwayHandler.Instance.nearMissClips[i];
        }

        // A CanvasElements object must be in the scene here, since its GameObject is read without
        // a check.
        CanvasElements canvasElement = FindObjectOfType<CanvasElements>();
        canvas = canvasElement.gameObject;
        trafficCarsLayer = HighwayHandler.Instance.trafficCarsLayer;
    }

    void Update() {

        if (gameover)
            return;

        EnergyConsumption();

        // The label is only written when the shown text differs from the current coin count.
        if (MenuHandlerGameplay.Instance.totalPointsLabel && MenuHandlerGameplay.Instance.totalPointsLabel.text != totalCoins.ToString()) {

            MenuHandlerGameplay.Instance.totalPointsLabel.text = totalCoins.ToString();
        }

        // Example: at a speed of 60 for 2 s outside arena mode, overSpeedCoins reaches 20. Any
        // frame at 50 or below resets it to 0.
        if (SceneVehicleSpawner.Instance._gameType != SceneVehicleSpawner.GameType.arenaMode && speed > 50f) {
            overSpeedCoins += Time.deltaTime * 10;
        } else {
            overSpeedCoins = 0f;
        }

        if (SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode) {
            // With no player reference, the controller is looked up again by tag and the near-miss
            // check is skipped for this frame.
            if (!player) {
                if (GameObject.FindGameObjectWithTag("Player")) {
                    playerCarController = GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>();
                }
                return;
            }

            if (playerCarController)
                if (playerCarController.canControl)
                    CheckNearMiss();

        }
    }

    /// <summary>
    /// Runs every 0.14 s for the HUD and for adding over-speed coins to the total.
    /// </summary>
    IEnumerator DelayedDisplay() {
        while (true) {

            if (gameover)
                this.StopCoroutine("DelayedDisplay");

            yield return new WaitForSeconds(.14f);

            // Energy maps to a 0–1 bar value. For example, 35 energy gives 0.35.
            if (MenuHandlerGameplay.Instance.totalEnergyBar)
                MenuHandlerGameplay.Instance.totalEnergyBar.value = Mathf.Lerp(0f, 1f, totalEnergy / 100f);


            speed = playerRigid.velocity.magnitude * 3f;

            // Above 50, the bar shows the running over-speed coins rounded to a whole number and
            // its animator's BarEnabled flag is raised.
            if (MenuHandlerGameplay.Instance.overSpeedBar && speed > 50f) {
				if (MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren<Text>()) {
					MenuHandlerGameplay.Instance.overSpeedBar.GetComponentInChildren<Text>().text = overSpeedCoins.ToString("0");
				}

				if (MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled) {
					MenuHandlerGameplay.Instance.overSpeedBar.SetBool ("BarEnabled", true);
				}
            } else if (MenuHandlerGameplay.Instance.overSpeedBar) {
                // When speed is at or below 50, the whole part of overSpeedCoins is added. For
                // example, 20.7 adds 20, and Update then resets overSpeedCoins to 0 on the next
                // frame.
                if (!gameover)
                    totalCoins += (int)overSpeedCoins;

                if (MenuHandlerGameplay.Instance.overSpeedBar.isActiveAndEnabled) {
					MenuHandlerGameplay.Instance.overSpeedBar.SetBool ("BarEnabled", false);
				}
            }

        }
    }

    /// <summary>
    /// Above 5 energy, the drain is speed/12 per second, so a speed of 24 drains 2 per second. At
    /// or below 5, the drain is a fixed 0.4 per second.
    /// </summary>
    void EnergyConsumption() {
        if (totalEnergy > 5f) {
            totalEnergy -= Time.deltaTime * (playerRigid.velocity.magnitude / 12f);
        } else {
            totalEnergy -= Time.deltaTime / 2.5f;
        }

        // The clamp also caps battery pickups. For example, 80 + 35 becomes 100 on the next frame.
        totalEnergy = Mathf.Clamp(totalEnergy, 0, 100);
        if (totalEnergy <= 0) {

            // GameOver sets gameover before its first yield, so Update stops and this block runs
            // only once.
            this.gameObject.SendMessage("DisableController");
            StartCoroutine("GameOver", false);
        }
    }

    void OnTriggerEnter(Collider col) {

        if (gameover)
            return;

        // Pickups are matched by comparing the tag with the collectableAttributes enum names.
        if (col.transform.tag == collectableAttributes.Battery.ToString()) {

            totalEnergy += 35f;
            col.transform.gameObject.SetActive(false);

            SoundEffects(MenuHandlerGameplay.Instance.batterySFX);

            // SoundEffects names its temporary object after the clip, so finding that name means
            // the low-battery sound is still playing. The engine sound is restarted and that
            // object is removed.
            GameObject lowBatteryFX = GameObject.Find(MenuHandlerGameplay.Instance.lowBatterySFX.name);
            if (lowBatteryFX) {
                player.GetComponent<RCCCarControllerV2>().StartEngineSound();
                Destroy(lowBatteryFX);
            }

			player.SendMessage("DisableLowBattery", SendMessageOptions.DontRequireReceiver);
            // CheckBattery stops itself once it raises the low-battery state, so it is restarted
            // here to watch for the next low point.
            StartCoroutine("CheckBattery");
        }

        if (col.transform.tag == collectableAttributes.TwentyFiveCoins.ToString()) {

            totalCoins += 25;
            col.transform.gameObject.SetActive(false);

            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

            TakenPointsLabel(25);
        }

        if (col.transform.tag == collectableAttributes.FiftyCoins.ToString()) {

            totalCoins += 50;
            col.transform.gameObject.SetActive(false);

            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

            TakenPointsLabel(50);
        }

        if (col.transform.tag == collectableAttributes.HundredCoins.ToString()) {

            totalCoins += 100;
            col.transform.gameObject.SetActive(false);

            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

            TakenPointsLabel(100);
        }

        if (col.transform.tag == collectableAttributes.FiveHundredCoins.ToString()) {

            totalCoins += 500;
            col.transform.gameObject.SetActive(false);

            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

            TakenPointsLabel(500);
        }

        if (col.transform.tag == "MagicBox") {

            // The integer Range gives 0–99, so the rewards fall into 40/30/15/7/5/3 percent bands.
            // For example, a roll of 88 adds 7500.
            luckyNumber = Random.Range(0, 100);
            if (luckyNumber >= 0 && luckyNumber < 40) totalCoins += 1000;
            if (luckyNumber >= 40 && luckyNumber < 70) totalCoins += 2500;
            if (luckyNumber >= 70 && luckyNumber < 85) totalCoins += 5000;
            if (luckyNumber >= 85 && luckyNumber < 92) totalCoins += 7500;
            if (luckyNumber >= 92 && luckyNumber < 97) totalCoins += 10000;
            if (luckyNumber >= 97 && luckyNumber <= 100) totalCoins += 20000;

            SoundEffects(MenuHandlerGameplay.Instance.coinsSFX);

            // The box shows the new running total, not only the reward, before the run ends as a
            // win.
            col.GetComponent<MagicBox>().DisplayScore(totalCoins);
            col.gameObject.SetActive(false);

            StartCoroutine("GameOver", true);
        }

        if (col.transform.tag == "DeadZone") {
            StartCoroutine("GameOver", false);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (SceneVehicleSpawner.Instance._gameType != SceneVehicleSpawner.GameType.highwayMode)
            return;

        // Impacts with a relative speed under 5 (squared magnitude 25) are ignored. For example, a
        // 4-unit bump does nothing, while a 6-unit hit from a TrafficCar-layer object ends the
        // run.
        if (col.relativeVelocity.sqrMagnitude < 25f)
            return;

        if (col.transform.gameObject.layer == LayerMask.NameToLayer("TrafficCar")) {
            StartCoroutine("GameOver", false);
            this.gameObject.SendMessage("Crashed");
        }
    }

    /// <summary>
    /// Checks every frame. Once energy falls below 5, it raises the low-battery state, plays the
    /// warning once and stops.
    /// </summary>
    IEnumerator CheckBattery() {
        while (true) {
            if (totalEnergy < 5f) {
                this.gameObject.SendMessage("EnableLowBattery", SendMessageOptions.DontRequireReceiver);
                SoundEffects(MenuHandlerGameplay.Instance.lowBatterySFX);
                this.StopCoroutine("CheckBattery");
            }
            yield return null;
        }
    }

    void SoundEffects(AudioClip sfxClip) {

        // A temporary 2D source, parented here and destroyed after the clip length. OnTriggerEnter
        // relies on its name matching the clip.
        GameObject SFX = new GameObject(sfxClip.name);
        SFX.AddComponent<AudioSource>();
        SFX.transform.parent = this.transform;
        SFX.transform.localPosition = Vector3.zero;
        SFX.GetComponent<AudioSource>().spatialBlend = 0f;
        SFX.GetComponent<AudioSource>().volume = .25f;
        SFX.GetComponent<AudioSource>().clip = sfxClip;
        SFX.GetComponent<AudioSource>().Play();

        Destroy(SFX, sfxClip.length);
    }

    /// <summary>
    /// The names must match the pickup tags exactly, because OnTriggerEnter compares them through
    /// ToString.
    /// </summary>
    public enum collectableAttributes {
        Battery,
        TwentyFiveCoins,
        FiftyCoins,
        HundredCoins,
        FiveHundredCoins
    }

    void TakenPointsLabel(int points) {

        // The label is created at the gameplay canvas position and parented to it, showing the
        // points just awarded.
        GameObject label = Instantiate(takenPointsLabel, MenuHandlerGameplay.Instance.gameplayCanvas.transform.position, Quaternion.identity);
        label.transform.SetParent(MenuHandlerGameplay.Instance.gameplayCanvas.transform);
        label.GetComponentInChildren<Text>().text = points.ToString();
    }

    /// <summary>
    /// For each side there are two rays from the player: one 1.5 long, tilted 15 degrees about
    /// forward, and one straight sideways ray 1 long. A near miss is counted when a side that held
    /// a car at the last check no longer hits anything. The DrawRay calls only draw these rays in
    /// the editor view.
    /// </summary>
    void CheckNearMiss() {

        Debug.DrawRay(transform.position, Quaternion.AngleAxis(15, transform.forward) * (-transform.right * 1.5f), Color.white);
        Debug.DrawRay(transform.position, Quaternion.AngleAxis(-15, transform.forward) * (transform.right * 1.5f), Color.white);

        Debug.DrawRay(transform.position, -transform.right * 1f, Color.white);
        Debug.DrawRay(transform.position, transform.right * 1f, Color.white);

        RaycastHit hit;

        if (Physics.Raycast(player.transform.position, Quaternion.AngleAxis(15, transform.forward) * -transform.right, out hit, 1.5f, trafficCarsLayer)
            || Physics.Raycast(player.transform.position, -transform.right, out hit, 1f, trafficCarsLayer)) {

            currentTrafficCarNameLeft = hit.transform.name;

        } else {

            // Example: a car is beside the player on the left at one check and gone at the next
            // while the controller speed is 60. Then nearMisses and combo each go up by 1,
            // comboTime resets, and 100 coins are awarded.
            if (currentTrafficCarNameLeft != null && playerCarController.speed > 50) {

                nearMisses += 1;
                combo += 1;
                comboTime = 0;

                NearMissSoundEffect();
                NearMissPoints();
            }

            currentTrafficCarNameLeft = null;
        }

        if (Physics.Raycast(player.transform.position, Quaternion.AngleAxis(-15, transform.forward) * transform.right, out hit, 1.5f, trafficCarsLayer)
            || Physics.Raycast(player.transform.position, transform.right, out hit, 1f, trafficCarsLayer)) {

            currentTrafficCarNameRight = hit.transform.name;

        } else {

            if (currentTrafficCarNameRight != null && playerCarController.speed > 50) {


                nearMisses += 1;
                combo += 1;
                comboTime = 0;

                NearMissSoundEffect();
                NearMissPoints();
            }
            currentTrafficCarNameRight = null;
        }
    }

    /// <summary>
    /// Created once in HighwayInit. This one source is reused for every near miss, so a new sound
    /// replaces one that is still playing.
    /// </summary>
    void CreateNearMissSoundEffect() {

        GameObject go = new GameObject("NearMissSound");
        go.AddComponent<AudioSource>();
        go.transform.position = transform.position;
        go.transform.rotation = transform.rotation;
        go.transform.parent = transform;
        go.GetComponent<AudioSource>().minDistance = 10f;
        go.GetComponent<AudioSource>().volume = .25f;
        go.GetComponent<AudioSource>().spatialBlend = 0f;

        nearMissAudio = go.GetComponent<AudioSource>();
    }

    void NearMissSoundEffect() {
        // Picks a random clip and a pitch from 0.85 to 1. The clip array must not be empty.
        nearMissAudio.clip = nearMissClips[Random.Range(0, nearMissClips.Length)];
        nearMissAudio.pitch = Random.Range(.85f, 1f);
        nearMissAudio.Play();
    }

    void NearMissPoints() {
        // The label is placed at the canvas cached in HighwayInit but parented to the gameplay
        // canvas. Each near miss is worth a flat 100.
        GameObject label = Instantiate(takenPointsLabel, canvas.transform.position, Quaternion.identity);
        label.transform.SetParent(MenuHandlerGameplay.Instance.gameplayCanvas.transform);
        label.GetComponentInChildren<Text>().text = "100";
        totalCoins += 100;
    }

    /// <summary>
    /// Each listed scene has its own PlayerPrefs key. A higher total is stored and the best-score
    /// image shown, and the label then shows the stored best. Other scene names only update the
    /// score text.
    /// </summary>
    void HighScore(string activeScene)
    {
        MenuHandlerGameplay.Instance.yourscoretext.text = "YOUR SCORE :" + totalCoins;

        switch (activeScene)
        {
            case "Town_Highway":
                if (totalCoins > PlayerPrefs.GetInt("TownHighScoe")) {

                    PlayerPrefs.SetInt("TownHighScoe", totalCoins);
                    MenuHandlerGameplay.Instance.BestScoreImg.enabled = true;
                }
                MenuHandlerGameplay.Instance.highScorelabel.text = PlayerPrefs.GetInt("TownHighScoe").ToString();
                break;

            case "Village_Highway":
                if (totalCoins > PlayerPrefs.GetInt("VillageHighScoe")) {

                    PlayerPrefs.SetInt("VillageHighScoe", totalCoins);
                    MenuHandlerGameplay.Instance.BestScoreImg.enabled = true;
                }
                MenuHandlerGameplay.Instance.highScorelabel.text = PlayerPrefs.GetInt("VillageHighScoe").ToString();
                break;

            case "Desert_Highway":
                if (totalCoins > PlayerPrefs.GetInt("DesertHighScoe")) {

                    PlayerPrefs.SetInt("DesertHighScoe", totalCoins);
                    MenuHandlerGameplay.Instance.BestScoreImg.enabled = true;
                }
                MenuHandlerGameplay.Instance.highScorelabel.text = PlayerPrefs.GetInt("DesertHighScoe").ToString();
                break;

            case "Jungle_Highway":
                if (totalCoins > PlayerPrefs.GetInt("JungleHighScoe")) {

                    PlayerPrefs.SetInt("JungleHighScoe", totalCoins);
                    MenuHandlerGameplay.Instance.BestScoreImg.enabled = true;
                }
                MenuHandlerGameplay.Instance.highScorelabel.text = PlayerPrefs.GetInt("JungleHighScoe").ToString();
                break;

            case "Helicopter":
                if (totalCoins > PlayerPrefs.GetInt("HeliHighScoe"))
                {

                    PlayerPrefs.SetInt("HeliHighScoe", totalCoins);
                    MenuHandlerGameplay.Instance.BestScoreImg.enabled = true;
                }
                MenuHandlerGameplay.Instance.highScorelabel.text = PlayerPrefs.GetInt("HeliHighScoe").ToString();
               break;

        }
        
    }
    /// <summary>
    /// The saved balance gains the run total plus the current over-speed coins, truncated after
    /// adding. For example, 300 + 1200 + 12.6 saves 1512.
    /// </summary>
    public void GiveCoinsToPlayer()
    {
        int savedCoins = PlayerPrefs.GetInt("PlayerCoins");

        PlayerPrefs.SetInt("PlayerCoins", (int)(savedCoins + totalCoins + overSpeedCoins));
    }

    /// <summary>
    /// The flag check and assignment run before the first yield, so a second start in the same
    /// frame exits at once.
    /// </summary>
    IEnumerator GameOver(bool win) {

        if (gameover)
            yield break;

        gameover = true;

        // Sources are captured before the waits, so only those present at game over are muted at
        // the end.
        AudioSource[] allSources = FindObjectsOfType<AudioSource>();

        yield return new WaitForSeconds(.25f);

        // After a short delay, the HUD is hidden, coins are saved, control is disabled and high
        // scores are updated. The camera animation then gets 3 s before the result is shown.
        MenuHandlerGameplay.Instance.gameplayCanvas.SetActive(false);

        GiveCoinsToPlayer();
        player.SendMessage("DisableController");

        if (SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode || PlayerPrefs.GetString("SceneIndex")=="Helicopter")
        {
            HighScore(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        }

        if (introCam) {
            introCam.GetComponent<Animator>().enabled = true;
            introCam.GetComponent<Animator>().Play("Anim_Camera_Arena_Coins");
        }


        yield return new WaitForSeconds(3f);

        // Only a loss shows the game-over canvas and total. A win relies on the MagicBox display.
        if (!win) {


            MenuHandlerGameplay.Instance.gameoverCanvas.SetActive(true);
            
            if (SceneVehicleSpawner.Instance._gameType == SceneVehicleSpawner.GameType.highwayMode || PlayerPrefs.GetString("SceneIndex") == "Helicopter")
            {
                HighScore(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
            if (MenuHandlerGameplay.Instance.gameoverCanvas.GetComponentInChildren<DisplayTotal>()) {
                MenuHandlerGameplay.Instance.gameoverCanvas.GetComponentInChildren<DisplayTotal>().Display((int)(totalCoins + overSpeedCoins));
            }
        }

        AdsManager.Instance.ShowUnityAdd();
        AdsManager.Instance.ShowRectBannerAtMiddleRight();

        // Every captured source is disabled except those with a Soundtracks component. Destroyed
        // sources are skipped.
        foreach (AudioSource a in allSources) {
            if (a) {
                if (a.GetComponent<Soundtracks>() == null) {
                    a.enabled = false;
                }
            }
        }

    }

    /// <summary>
    /// Needs an intro camera and a MagicBox in the scene. The player body is frozen as kinematic
    /// for the 3.5 s win animation.
    /// </summary>
    public IEnumerator GameWin() {
        MagicBox magicBox = FindObjectOfType<MagicBox>();

        introCam.SetActive(true);
        magicBox.gameObject.SendMessage("AnimateBox");
        playerRigid.isKinematic = true;
        introCam.GetComponent<Animator>().enabled = true;
        introCam.GetComponent<Animator>().Play("Anim_Camera_Arena_Win");

        yield return new WaitForSeconds(3.5f);

        playerRigid.isKinematic = false;
        // Turning this object off and on again runs its disable and enable callbacks.
        this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
        introCam.SetActive(false);

        yield return null;
    }

}
