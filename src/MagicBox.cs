using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prize box: shows the player's total on its label and plays its opening animation.
/// </summary>
public class MagicBox : MonoBehaviour
{
    public void DisplayScore(int score)
    {
        GetComponentInChildren<Text>().text = score.ToString();
    }

    void AnimateBox()
    {
        GetComponent<Animator>().Play("Open");
    }
}
