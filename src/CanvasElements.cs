using UnityEngine;

/// <summary>
/// Marks the play HUD's canvas, where near-miss labels are placed.
/// </summary>
public class CanvasElements : MonoBehaviour
{
}
