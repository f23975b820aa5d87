using UnityEngine;

/// <summary>
/// CREATE_INTERACTION_TEXT's parameter: the message, its color and how many seconds it shows.
/// </summary>
public class CreateInteractionText
{
    public string text;
    public Color color;
    public float time;

    public CreateInteractionText(string tmpText, Color tmpColor, float tmpTime)
    {
        text = tmpText;
        color = tmpColor;
        time = tmpTime;
    }
}
