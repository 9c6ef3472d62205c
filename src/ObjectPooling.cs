using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What TrafficPooling and CoinsPooling share: their prefabs placed on lanes ahead of the player
/// and, as RoadPooling does with road pieces, each one the player has passed moved ahead again.
/// </summary>
public class ObjectPooling : MonoBehaviour
{
	public Transform player;
	public GameObject[] prefabs;
	// The x of each lane; prefab i goes on lane i modulo the lane count.
	public float[] lanes;
	public float spacing = 40f;
	public float distance = 10f;
	public List<GameObject> pooledObjects = new List<GameObject>();

	public void Initializing ()
	{
		for (int i = 0; i < prefabs.Length; i++) {
			Vector3 position = new Vector3 (lanes [i % lanes.Length], player.position.y, player.position.z + spacing * (i + 1));
			pooledObjects.Add (Instantiate (prefabs [i], position, Quaternion.identity));
		}
	}

	void Update ()
	{
		for (int i = 0; i < pooledObjects.Count; i++) {
			Transform pooled = pooledObjects [i].transform;
			// Positive when the object is behind the player along z.
			if (player.position.z - pooled.position.z > distance) {
				// Moves ahead of all the others, and a collected, inactive one comes back.
				pooled.position = new Vector3 (pooled.position.x, pooled.position.y, pooled.position.z + spacing * pooledObjects.Count);
				pooled.gameObject.SetActive (true);
			}
		}
	}
}
