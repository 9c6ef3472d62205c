/// <summary>
/// A car's spec bars in the garage, each a fraction of a full bar.
/// </summary>
[System.Serializable]
public class CharacterSpecs
{
    public float speed;
    public float accelration;
    public float enginePower;
    public float handling;
}
