using UnityEngine;

/// <summary>
/// Keeps exactly one showroom car, found by the Player tag, and cycles through VehicleList's cars.
/// </summary>
public class Showroom : MonoBehaviour
{
    private static Showroom _Instance;

    internal GameObject[] playerCars;  //I will be spawning vehicles so I defined the empty array

    internal int carIndex;   //spawning every vehicle one by on with one click

    public Transform spawnTransform;  //I predefined vehicle spawn area

    public bool arenaMode;  //controlling the game mode
    public bool highwayMode;  //controlling the game mode
    public bool FreeMode;  //controlling the game mode
    public bool HeliMode;  //controlling the game mode

    private GameObject currentCar; //keeps the current vehicle that is in showroom, so there is only one vehicle in showroom at once

    /// <summary>
    /// Seconds since the last next or previous press. Presses less than 0.5 s apart are ignored.
    /// </summary>
    private float coolDownTime;  //To prevent spamming bug in game

    public static Showroom Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<Showroom>();
            return _Instance;
        }
    }

    void Start()
    {
        playerCars = VehicleList.Instance.playerCars;    //here we assign the vehicles to the array


        currentCar = GameObject.FindGameObjectWithTag("Player"); //we determine the first vehicle for showroom
        // The car already in the scene is treated as index 0, so the first next press shows index
        // 1.
        carIndex = 0;  //and setting the start index, which if you look at vehicle manager list, gives us the first vehicle that we found

    }

    void Update()
    {
        // The three checks run in order every frame and each sets its own flags, so a later match
        // wins. A scene named in none of them leaves all four flags false.
        if (PlayerPrefs.GetString("SceneIndex") == "Arena" || PlayerPrefs.GetString("SceneIndex") == "Town_FreeRide" || PlayerPrefs.GetString("SceneIndex") == "Village_FreeRide")
        {
            arenaMode = true;  //arena and free ride scenes share the same vehicle restrictions
            FreeMode = true;  //arena and free ride scenes share the same vehicle restrictions
            highwayMode = false;
            HeliMode = false;
        }
        else
        {
            arenaMode = false;

            FreeMode = false;
        }

        if (PlayerPrefs.GetString("SceneIndex") == "Town_Highway" || PlayerPrefs.GetString("SceneIndex") == "Village_Highway" || PlayerPrefs.GetString("SceneIndex") == "Desert_Highway" || PlayerPrefs.GetString("SceneIndex") == "Jungle_Highway")
        {
            highwayMode = true;
            arenaMode = false;
            HeliMode = false;
        }
        else
        {
            highwayMode = false;
        }

        if (PlayerPrefs.GetString("SceneIndex") == "Helicopter")
        {
            arenaMode = false;
            highwayMode = false;
            HeliMode = true;
        }
        else
        {
            HeliMode = false;
        }

        coolDownTime += Time.deltaTime;  //To prevent spamming bug in game
    }

    public void SpawnCar()
    {
        // SpawnCar checks the cooldown but does not reset it. Only the index buttons reset it.
        if (coolDownTime < 0.5f)  //To prevent spamming bug in game
            return;

        // Destroy takes effect at the end of the frame, so the old car still exists while the new
        // one spawns.
        currentCar = GameObject.FindGameObjectWithTag("Player");    //care taken about only one vehicle has to be in showroom

        if (currentCar)
        {
            Destroy(currentCar);  //if there is a vehicle in a showroom, destroy it
        }

        currentCar = Instantiate(playerCars[carIndex], spawnTransform.position, spawnTransform.rotation); //spawn at the predefined place

        // Without DontRequireReceiver, Unity logs an error if the spawned prefab has no
        // DisableController handler.
        currentCar.SendMessage("DisableController");  //Failsafe mechanism, if vehicle has context of control, deactivate
        ShowroomHandler.Instance.notEnoughCoins.SetActive(false);  //all of the spawn functions is calculating coins, so everytime decativate the message of ''not enough coins''
    }
    public void positiveCarIndex() //what to do if player pressed ''next car'' button
    {

        if (coolDownTime < 0.5f)  //To prevent spamming bug in game
            return;

        // Wraps around: with 5 cars, next from index 4 goes to 0.
        if (carIndex < playerCars.Length - 1)  //increase the index by one and spawn it
        {
            carIndex++;
        }

        else  //if the index is in the maxed, start all over again
        {
            carIndex = 0;
        }

        SpawnCar();  //spawn if the car

        coolDownTime = 0;   //to prevent spamming bug in game
    }

    public void negativeCarIndex()  //what to do if player pressed ''previous car'' button
    {
        if (coolDownTime < 0.5f) //to prevent spamming bug in game
            return;

        if (carIndex > 0)  //if index is more than 0, decrease the car by one 
        {
            carIndex--;
        }

        else  //if the index is at 0, wrap around to the last vehicle
        {
            // Previous from index 0 goes to the last car, index 4 of 5.
            carIndex = playerCars.Length - 1;
        }

        SpawnCar();

        coolDownTime = 0;  //to prevent spamming bug in game
    }
}
