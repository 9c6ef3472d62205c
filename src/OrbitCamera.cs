/*
 * Circles a camera around a target at a fixed distance. Each frame the yaw grows by itself and
 * both angles ease toward their targets, then the camera sits distance behind the target along the
 * eased rotation.
 */
using UnityEngine;


public class OrbitCamera : MonoBehaviour
{


    public Transform target;


    public float distance = 10.0f;
    public float xSpeed = 5.0f;
    public float ySpeed = 120.0f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float x = 0.0f;
    public float y = 0.0f;
    public float smoothX;
    public float smoothY;

    void Start()
    {
        var angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void LateUpdate()
    {
        if (target)
        {
            // Yaw advances with no input; with xSpeed 5 that is 0.1 degrees per frame plus 20
            // degrees per second.
            x += xSpeed * 0.02f + 20 * Time.deltaTime;
            smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5);
            smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5);
            // y is clamped after smoothY has already eased toward it, so the clamp takes effect
            // one frame later.
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;



            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// Wraps the angle into ±180 (eulerAngles reports 0..360), then clamps it to [min, max].
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -180F)
            angle += 360F;
        if (angle > 180F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
