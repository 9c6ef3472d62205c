/*
 * Drives the showroom's buy and select interface every frame from the car index held by Showroom.
 * Update reads that index and the saved coin balance, then fills the four stat bars from Spec. It
 * then works out whether the shown car is forbidden under Showroom's mode flags and whether it is
 * owned, and shows or hides the select, buy and warning objects to match. BuyVehicle spends the
 * balance cached by the latest Update and writes a per-index ownership key, which the next Update
 * picks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowroomHandler : MonoBehaviour
{
    private static ShowroomHandler _Instance;



    public int[] arenaForbiddenCarIDs;

    public int[] highwayForbiddenCarIDs;

    public int[] helicopterAllowedCarIDs;

    public int[] FreeForbiddenCarIDs;

    public GameObject selectButton;

    public GameObject cantSelectThisVehicle;

    public GameObject buyThisVehicle;

    public GameObject notEnoughCoins;

    public Text priceLabel;

    [SerializeField] Image Speed;
    [SerializeField] Image Acceleration;
    [SerializeField] Image Engine;
    [SerializeField] Image Handling;

    public CharacterSpecs[] Spec;

    private int playerCoins;
    private int carIndex;

    public int[] vehiclePrices;

    private bool forbidden;

    public Camera showroomCamera;

    public static ShowroomHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<ShowroomHandler>();
            return _Instance;
        }
    }

    void Awake()
    {

        // Car 0 is marked owned on first run, so the ownership check in Update passes for it even
        // before any purchase.
        if (!PlayerPrefs.HasKey("OwnedCarIndex0"))
        {
            PlayerPrefs.SetInt("OwnedCarIndex0", 1);
        }

    }

    void OnEnable()
    {

        // This runs each time the object is enabled, so the lens flare setting is re-read on every
        // return to the showroom; 0 means off.
        if (PlayerPrefs.GetInt("LensFlares") == 0)
            showroomCamera.GetComponent<FlareLayer>().enabled = false;
        else
            showroomCamera.GetComponent<FlareLayer>().enabled = true;
    }

    void Update()
    {

        carIndex = Showroom.Instance.carIndex;
        BusSpec(carIndex);
        playerCoins = PlayerPrefs.GetInt("PlayerCoins");


        if (Showroom.Instance.arenaMode || Showroom.Instance.FreeMode)
        {

            // Every non-matching entry clears forbidden, and only a match stops the loop, so a
            // match anywhere leaves it set. With IDs {2,5} and car 5, entry 2 clears it and entry
            // 5 sets it. An empty array leaves last frame's state.
            for (int i = 0; i < arenaForbiddenCarIDs.Length; i++)
            {
                if (carIndex == arenaForbiddenCarIDs[i])
                {

                    forbidden = true;
                    cantSelectThisVehicle.SetActive(true);
                    break;
                }
                else
                {

                    forbidden = false;
                    cantSelectThisVehicle.SetActive(false);
                }

            }

        }
        else if (!Showroom.Instance.highwayMode)
        {

            // Reached only when none of arena, free or highway is set, so the car starts out
            // unrestricted before the helicopter check.
            forbidden = false;
            cantSelectThisVehicle.SetActive(false);

        }

        if (Showroom.Instance.highwayMode)
        {

            for (int i = 0; i < highwayForbiddenCarIDs.Length; i++)
            {
                if (carIndex == highwayForbiddenCarIDs[i])
                {

                    forbidden = true;
                    cantSelectThisVehicle.SetActive(true);
                    break;
                }
                else
                {
                    forbidden = false;
                    cantSelectThisVehicle.SetActive(false);

                }

            }

        }
        else if (!Showroom.Instance.arenaMode)
        {

            forbidden = false;
            cantSelectThisVehicle.SetActive(false);

        }

        // This runs last and overrides the earlier checks with an allow-list: only listed indices
        // are selectable. An empty list changes nothing.
        if (Showroom.Instance.HeliMode)
        {

            for (int i = 0; i < helicopterAllowedCarIDs.Length; i++)
            {

                if (carIndex == helicopterAllowedCarIDs[i])
                {

                    forbidden = false;
                    cantSelectThisVehicle.SetActive(false);
                    break;
                }
                else if (carIndex != helicopterAllowedCarIDs[i])
                {

                    forbidden = true;
                    cantSelectThisVehicle.SetActive(true);
                }


            }
        }


        // Any stored value under the key counts as owned. Being forbidden hides only the select
        // button and never shows the buy button.
        if (PlayerPrefs.HasKey("OwnedCarIndex" + carIndex) || PlayerPrefs.GetString("UNLOCKALL", "false") == "true")
        {

            buyThisVehicle.gameObject.SetActive(false);

            if (!forbidden)
            {
                selectButton.SetActive(true);
            }
            else
            {
                selectButton.SetActive(false);
            }

        }
        else
        {

            buyThisVehicle.gameObject.SetActive(true);
            selectButton.SetActive(false);
            // vehiclePrices is indexed by the car index, so it needs an entry for every car.
            priceLabel.text = vehiclePrices[carIndex].ToString();

        }
    }
    public void UnlockAll()
    {

        if (PlayerPrefs.GetString("UNLOCKALL", "false") == "true")
        {
            buyThisVehicle.SetActive(false);
        }

    }

    public void BuyVehicle()
    {

        // playerCoins is the balance cached by the latest Update, not read again here.
        if (playerCoins >= vehiclePrices[carIndex])
        {

            notEnoughCoins.SetActive(false);
            PlayerPrefs.SetInt("OwnedCarIndex" + carIndex, 1);
            PlayerPrefs.SetInt("PlayerCoins", playerCoins - vehiclePrices[carIndex]);

        }
        else
        {
            notEnoughCoins.SetActive(true);
            // Shows the shortfall, for example a price of 500 with 320 coins reads 180.
            notEnoughCoins.GetComponentInChildren<Text>().text = "You have to earn " + (vehiclePrices[carIndex] - playerCoins).ToString() + " tokens too. Or you can buy tokens from here!";

        }
    }



    /// <summary>
    /// Spec needs an entry for every car index, and each stat is used directly as a fill amount,
    /// which Unity clamps to the range 0 to 1.
    /// </summary>
    public void BusSpec(int index)
    {
        Speed.fillAmount = Spec[index].speed;
        Acceleration.fillAmount = Spec[index].accelration;
        Engine.fillAmount = Spec[index].enginePower;
        Handling.fillAmount = Spec[index].handling;
    }
}
