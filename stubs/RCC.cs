// Stand-in for the car-physics asset that the game drives its cars with, which is outside code
// that can't be had: a plain drive from the arrow keys, with no wheel or engine physics.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public bool canControl = true;
    public bool highwayMode;
    public float highspeedsteerAngle;
    // Top speed in km/h; highway mode raises it by half.
    public float maxspeed = 120f;
    // Meters per second gained each second at full throttle, and sideways speed at full steer.
    public float acceleration = 8f;
    public float steerSpeed = 5f;

    // km/h, from the Rigidbody's velocity.
    public float speed => GetComponent<Rigidbody>().velocity.magnitude * 3.6f;

    void Update()
    {
        if (!canControl)
            return;
        Rigidbody body = GetComponent<Rigidbody>();
        float topSpeed = (highwayMode ? maxspeed * 1.5f : maxspeed) / 3.6f;
        float forwardSpeed = Mathf.Clamp(Vector3.Dot(body.velocity, transform.forward) + Input.GetAxis("Vertical") * acceleration * Time.deltaTime, -topSpeed / 4f, topSpeed);
        body.velocity = transform.forward * forwardSpeed + transform.right * (Input.GetAxis("Horizontal") * steerSpeed);
    }

    public void StartEngineSound() => GetComponent<AudioSource>().Play();

    // Both messages take the car out of the player's control.
    void DisableController() => canControl = false;
    void Crashed() => canControl = false;
}

public class RCCWheelSkidmarks : MonoBehaviour
{
    public bool oilMarks;
}

public class RCCSkidmarks : MonoBehaviour
{
}
