using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-over canvas's total label.
/// </summary>
public class DisplayTotal : MonoBehaviour
{
    public void Display(int total)
    {
        GetComponent<Text>().text = total.ToString();
    }
}
