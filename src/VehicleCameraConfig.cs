using UnityEngine;

/// <summary>
/// Each car's own camera settings, which the spawner hands to the VehicleCamera outside highways.
/// </summary>
public class VehicleCameraConfig : MonoBehaviour
{
    public float distance = 6f;
    public float height = 2f;
    public bool reverseCam;
}
