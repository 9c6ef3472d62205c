using UnityEngine;

/// <summary>
/// The highway scene's settings that each player car copies: near-miss clips and the traffic layer.
/// </summary>
public class HighwayHandler : MonoBehaviour
{
    private static HighwayHandler _Instance;
    public static HighwayHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<HighwayHandler>();
            }
            return _Instance;
        }
    }

    public AudioClip[] nearMissClips;
    public LayerMask trafficCarsLayer;
}
