using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns the arena's AI cars and, once every one of them is destroyed or inactive, starts the
/// player's win.
/// </summary>
public class ArenaHandler : MonoBehaviour
{
    public GameObject playerCar;
    public GameObject[] aiCars;
    public Transform[] spawnPoints;

    private List<GameObject> spawnedCars = new List<GameObject>();
    private bool won;

    public void SpawnAI()
    {
        for (int i = 0; i < aiCars.Length; i++)
        {
            spawnedCars.Add(Instantiate(aiCars[i], spawnPoints[i].position, spawnPoints[i].rotation));
        }
    }

    void Update()
    {
        if (won || spawnedCars.Count == 0)
            return;

        foreach (GameObject car in spawnedCars)
        {
            if (car && car.activeInHierarchy)
                return;
        }
        // Started once, on the player's own PlayerHandler.
        won = true;
        playerCar.GetComponent<PlayerHandler>().StartCoroutine("GameWin");
    }
}
