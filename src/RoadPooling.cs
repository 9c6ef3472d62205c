/*
 * Each frame, moves any road segment the player has passed by more than distance along z forward
 * by 241.4 units. Instance finds the scene's component once and caches it.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoadPooling : MonoBehaviour
{
	private static RoadPooling _Instance;

	public static RoadPooling Instance
	{ get{
			if (_Instance == null)
			{
				_Instance=FindObjectOfType<RoadPooling>();
			}
			return _Instance;
		}
	}

	public Transform player;
	public Transform[] road;

	public float distance=1.0f;
	public int poolableCount=5;
	public int pooledCount = 0;
	public List<GameObject> pooledObjects=new List<GameObject>();

	void Start ()
	{	
	}

	public void Initializing ()
	{
	
	}

	void Update ()
	{
		AnimateObjects ();	
	}

	private void AnimateObjects ()
	{
		for (int i=0; i<road.Length; i++) {
			float z = player.transform.position.z - road [i].position.z;
			// For example, with distance 1, player z 10 and segment z 8, the gap is 2, so the
			// segment moves.
			if (z > distance) {
				road [i].position = new Vector3 (road [i].position.x, road [i].position.y, road [i].position.z + 241.4f);
			}
		}	
	}
}
