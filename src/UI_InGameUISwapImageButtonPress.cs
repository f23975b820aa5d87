using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Swaps its image between the pressed and the unpressed sprite.
/// </summary>
public class UI_InGameUISwapImageButtonPress : MonoBehaviour
{
    public Image image;
    public Sprite pressSprite;
    public Sprite inpressSprite;

    public void PressControl(bool tmpIsPress)
    {
        if (tmpIsPress) { image.sprite = pressSprite; }
        else { image.sprite = inpressSprite; }
    }
}
