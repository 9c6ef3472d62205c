using UnityEngine;

/// <summary>
/// Spawns one vehicle in Awake. The camera, pools and arena objects it uses must already be in the
/// scene by then.
/// </summary>
public class SceneVehicleSpawner : MonoBehaviour
{

    //Spawns the player vehicle when the scene starts and sets it up for the chosen game mode and daytime

    private static SceneVehicleSpawner _Instance;   //Creating an instance

    /// <summary>
    /// Serialized, so the value set in the scene picks Spawn's branch. If left unset, it defaults
    /// to freeRoamMode, the first member.
    /// </summary>
    public SceneVehicleSpawner.GameType _gameType; //creating gamemode enums
    public SceneVehicleSpawner.DayType _dayType;   //creating daytime enums

    internal GameObject[] playerCars;             //Going to assign one of vehicle fro playerCars array
    internal VehicleCamera carCamera;             //Calling the VehicleCamera to setup player camera for spawned vehicle, 
    private GameObject lightShaft;              //light prefab will be used for makeing shadow while driving at night

   

    /// <summary>
    /// using _Instance to reach this script via another class
    /// </summary>
    public static SceneVehicleSpawner Instance
    {
        get
        {
            // Unity's == null is also true for a destroyed object, so after a scene reload the
            // getter searches again. It returns null when no spawner is in the scene.
            if (_Instance == null)
                _Instance = FindObjectOfType<SceneVehicleSpawner>();
            return _Instance;
        }
    }

    /// <summary>
    /// Startin function.
    /// </summary>
    void Awake()
    {
        // timeScale is static and stays at 1.2 in later scenes until something changes it.
        // Time.deltaTime scales with it.
        Time.timeScale = 1.2f;                  //I decided that the game's time will go, a little faster to engage the player :)
        Application.targetFrameRate = 50;       //Limitting the frames per second for performance

        playerCars = VehicleList.Instance.playerCars;                        //Assigining the playerCars
        carCamera = FindObjectOfType<VehicleCamera>();                          //caching the camera
        lightShaft = Resources.Load("LightShaft", typeof(GameObject)) as GameObject; //Assignin the light prefab

        // A missing CarIndex key reads as 0, the first vehicle. Any value outside playerCars makes
        // Spawn throw before a car exists.
        Spawn(PlayerPrefs.GetInt("CarIndex")); //Spawn the vehicle we want


    }


    /// <summary>
    /// Spawning the vehicle with given carIndex
    /// </summary>
    /// <param name="carIndex"></param>
    void Spawn(int carIndex)
    {
        GameObject _playerInstantiatedCar = Instantiate(playerCars[carIndex], transform.position, transform.rotation); //Storaging vehicle

        TrailRenderer[] _tireTrails = _playerInstantiatedCar.GetComponentsInChildren<TrailRenderer>();                              //if vehicle has tiretrails
        Light[] _vehicleLights = _playerInstantiatedCar.GetComponentsInChildren<Light>();                                                  //if vehicle has lights
        // This search runs after the car is instantiated, so the car's own lights are included and
        // lose their flares too.
        Light[] _sceneLights = FindObjectsOfType<Light>();                                                                          //is there any light in the scene

        // LensFlares reads 0 when the key was never written, so flares stay off until the player
        // turns them on.
        if (PlayerPrefs.GetInt("LensFlares") == 0)                        //if player turned off lensflare
        {
            foreach (Light _gameLight in _sceneLights)
            {
                _gameLight.flare = null;          //removing lens flares from the scene lights
            }

            foreach (Camera _gameCamera in FindObjectsOfType<Camera>())
            {
                if (_gameCamera.GetComponent<FlareLayer>())
                    _gameCamera.GetComponent<FlareLayer>().enabled = false;         //removing lens flares from the scene camera
            }
        }

        switch (_gameType)
        {

            case GameType.freeRoamMode:

                _playerInstantiatedCar.AddComponent<PlayerHandler>();       //Adding PlayerHandler script to vehicle, PlayerHandler script is for HUD That means PlayerUI has PlayerHandler Script in it.

                // In the Helicopter scene the camera is not pointed at this car. In every other
                // free-roam scene the prefab must carry a VehicleCameraConfig or these lines
                // throw.
                if (PlayerPrefs.GetString("SceneIndex") != "Helicopter")
                {
                    carCamera.playerCar = _playerInstantiatedCar.transform;           //Caching the player vehicle so that camera system is gonna work properly
                    carCamera.distance = _playerInstantiatedCar.GetComponent<VehicleCameraConfig>().distance;
                    carCamera.height = _playerInstantiatedCar.GetComponent<VehicleCameraConfig>().height;
                    carCamera.reverseCam = _playerInstantiatedCar.GetComponent<VehicleCameraConfig>().reverseCam;
                }

                // The Monster hides the object named Platforms when the scene has one. Every other
                // car leaves it as it is.
                if (carIndex == (int)VehicleList.Vehicle_List.Monster)                    //if buggy is the vehicle we are using, deactivate platforms in the Ghazier Town
                {
                    if (GameObject.Find("Platforms"))
                    {
                        GameObject platform = GameObject.Find("Platforms");
                        platform.SetActive(false);
                    }
                }
                // A missing key reads 0, so the first free-roam play stores 1. PlayerPrefs writes
                // reach disk on Save or on a clean quit.
                int _playCount = PlayerPrefs.GetInt("FreeRoamPlays");   //Caculating the play count
                _playCount++;
                PlayerPrefs.SetInt("FreeRoamPlays", _playCount);
                break;

            case GameType.highwayMode:

                // All three pools receive the player before any Initializing call.
                RoadPooling.Instance.player = _playerInstantiatedCar.transform;             //Caching the player vehicle for traffic and coins
                TrafficPooling.Instance.player = _playerInstantiatedCar.transform;
                CoinsPooling.Instance.player = _playerInstantiatedCar.transform;

                RoadPooling.Instance.Initializing();        //Instantiating the roads in the beginning
                TrafficPooling.Instance.Initializing();     //Instantiating the vehicles in the beginning
                CoinsPooling.Instance.Initializing();       //Instantiating the coins in the beginning

                // ForceMode.Acceleration ignores mass, so every car gets the same push of 250
                // whatever its weight.
                _playerInstantiatedCar.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 250, ForceMode.Acceleration);    //Giving some startup force to player vehicle in the beginning

                // Highway mode needs both a Rigidbody and an RCCCarControllerV2 on the prefab.
                _playerInstantiatedCar.GetComponent<RCCCarControllerV2>().highwayMode = true;           //Increasing the vehicle max speed
                _playerInstantiatedCar.GetComponent<RCCCarControllerV2>().highspeedsteerAngle = 15;     //Adding some more steerAngle to player vehicle while high speeding

                _playerInstantiatedCar.AddComponent<PlayerHandler>();           //Adding PlayerHandler script to vehicle, PlayerHandler script is for HUD That means PlayerUI has PlayerHandler Script in it.

                carCamera.playerCar = _playerInstantiatedCar.transform;         //Caching the player vehicle so that camera system is gonna work properly
                // Highway uses a fixed camera, 7 back and 7 up, instead of the prefab's
                // VehicleCameraConfig.
                carCamera.distance = 7;
                carCamera.height = 7;
                carCamera.reverseCam = false;

                int _highwayPlayCount = PlayerPrefs.GetInt("TotalHighwayPlays");    //Caculating the play count
                _highwayPlayCount++;
                PlayerPrefs.SetInt("TotalHighwayPlays", _highwayPlayCount);

                break;

            case GameType.arenaMode:

                // The scene must contain an ArenaHandler, or the lines below throw.
                ArenaHandler _arenaHandler = FindObjectOfType<ArenaHandler>();                  //Caching the ArenaHandler




                _playerInstantiatedCar.AddComponent<PlayerHandler>();                           //Adding PlayerHandler script to vehicle, PlayerHandler script is for HUD That means PlayerUI has PlayerHandler Script in it.
                _arenaHandler.playerCar = _playerInstantiatedCar;



                carCamera.playerCar = _playerInstantiatedCar.transform;                         //Caching the player vehicle so that camera system is gonna work properly
                carCamera.distance = _playerInstantiatedCar.GetComponent<VehicleCameraConfig>().distance;
                carCamera.height = _playerInstantiatedCar.GetComponent<VehicleCameraConfig>().height;
                carCamera.reverseCam = _playerInstantiatedCar.GetComponent<VehicleCameraConfig>().reverseCam;

                _arenaHandler.SpawnAI();                                                        //Spawning Ai vehicles to start the battle



                int _arenaPlayCount = PlayerPrefs.GetInt("TotalArenaPlays");                    //Caculating the play count
                _arenaPlayCount++;
                PlayerPrefs.SetInt("TotalArenaPlays", _arenaPlayCount);

                break;

        }

        // This runs after the mode setup, so trails and headlights are set on the car in every
        // mode.
        switch (_dayType)
        {

            case DayType.day:

                if (_tireTrails.Length > 0)
                {
                    foreach (TrailRenderer _trail in _tireTrails)
                    {
                        _trail.enabled = false;                                         //Deactivating tiretrains if there is any
                    }
                }


                if (_vehicleLights.Length > 0)
                {
                    foreach (Light _carLight in _vehicleLights)
                    {
                        // Headlights are matched by the exact object name "Head light". Day sets
                        // intensity 0 rather than disabling the Light, and night sets it back to
                        // 1.
                        if (_carLight.transform.name == "Head light")                   //Deactivating vehicle headlights if there is any
                        {
                            _carLight.intensity = 0;
                        }

                    }

                }

                break;

            case DayType.night:                            //for night mode, trails and headlights are turned on and a lightshaft is added

                // DontRequireReceiver lets a car without an EnableNightMode handler spawn without
                // an error.
                _playerInstantiatedCar.SendMessage("EnableNightMode", SendMessageOptions.DontRequireReceiver);

                if (_tireTrails.Length > 0)
                {
                    foreach (TrailRenderer _trail in _tireTrails)
                    {
                        _trail.enabled = true;
                    }
                }


                if (_vehicleLights.Length > 0)
                {
                    foreach (Light _carLight in _vehicleLights)
                    {
                        if (_carLight.transform.name == "Head light")
                        {
                            _carLight.intensity = 1;
                        }

                    }

                }

                // One light shaft is made per headlight and parented to it, so it follows the
                // headlight's position and aim. A missing LightShaft resource leaves lightShaft
                // null, and Instantiate throws here.
                foreach (Light _carLight in _vehicleLights)
                {
                    if (_carLight.name == "Head light")
                    {
                        GameObject _lightShaft = Instantiate(lightShaft, _carLight.transform.position, _carLight.transform.rotation);

                        _lightShaft.transform.parent = _carLight.transform;
                    }
                }


                break;

        }
    }
    public enum GameType                   //Game play modes to chosoe, some moded already have other scripts
    {
        freeRoamMode,           //with no pressure of getting timeout, or collision comes to end
        highwayMode,            //vehicle is always going with some speed, there are coins to collet and traffic to avoid
        arenaMode               //battle against AI vehicles

    }

    public enum DayType                    //Daytypes to chosoe, for now there is only day and night
    {
        day,            //day with no additional effects
        night           //night mode

    }

}
