using UnityEngine;

/// <summary>
/// A creature's emotion bubble: the bubble and the emotion drawn in it.
/// </summary>
public class O_EmotionBubble : MonoBehaviour {
	public SpriteRenderer bubbleRenderer;
	public SpriteRenderer emotionRenderer;
}
