using UnityEngine;

/// <summary>
/// The play camera: stays distance behind and height above the car it follows, looking at it.
/// </summary>
public class VehicleCamera : MonoBehaviour
{
    public Transform playerCar;
    public float distance = 6f;
    public float height = 2f;
    public bool reverseCam;

    void LateUpdate()
    {
        if (!playerCar)
            return;

        transform.position = playerCar.position - playerCar.forward * distance + Vector3.up * height;
        transform.LookAt(playerCar);
    }
}
