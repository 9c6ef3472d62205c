/*
 * Loads one player vehicle prefab per Vehicle_List member from Resources at Awake, storing them by
 * enum position, and exposes the scene's VehicleList through a lazily found static instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class VehicleList : MonoBehaviour
{
    /// <summary>
    /// Member order sets the playerCars index, so reordering members remaps every index.
    /// </summary>
    internal enum Vehicle_List
    {
        Sahin,Rebel,PD,Travis,
        Chief,Jeep1,Jeep2,Iceberg,
        Monster,Medic,Cicada,BigFootGreen,
        BigFootBlue,BigfootYellow,Chopper,Bull,
        Tiger,Helicopter
    }
    private static VehicleList _Instance;
    internal GameObject[] playerCars;
    internal VehicleList.Vehicle_List _vehicleList;
    public static VehicleList Instance
    {
        get
        {
            if (_Instance==null)
            {
                _Instance = FindObjectOfType<VehicleList>();
            }
            return _Instance;
        }
    }
    void Awake()
    {
        playerCars = new GameObject[Enum.GetValues(typeof(VehicleList.Vehicle_List)).Length];
        for (int i = 0; i < playerCars.Length; i++)
        {
            // Each member is implicitly numbered from 0, so i names member i; a prefab missing
            // under that name leaves a null entry.
            playerCars[i] =  Resources.Load("PlayerVehicles/"+Enum.GetName(typeof(VehicleList.Vehicle_List), i), typeof(GameObject)) as GameObject;
        }
    }
}
