/*
 * Each frame, tilts the object 90 degrees on x and copies the root's yaw.
 */
using UnityEngine;

public class ProjectorRotation : MonoBehaviour
{
	void Start(){
	
	}
	void Update(){
		transform.eulerAngles = new Vector3 (90,transform.root.eulerAngles.y,0);
	}
}
