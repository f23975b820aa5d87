/*
 * Plays a timed loading screen as a coroutine. It resets and shows the canvas elements, fills the
 * bar over 3 s, fades everything out over 0.5 s and then hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class UI_FakeLoading : MonoBehaviour {
	public Text instaTest1, tipText;
	public Canvas canvas;

	public Text tagText;
	public Image loadingBarFront, loadingBarBack, instaButtonImage;
	public Image instaContent;
	public Sprite[] instaContentList;

	public Coroutine cor;

	bool isNowPlay;

	/// <summary>
	/// isNowPlay makes a call during a running sequence finish at once without doing anything.
	/// </summary>
	public IEnumerator StartLoading() {
		if (isNowPlay == false) {
			isNowPlay = true;

			instaButtonImage.transform.localScale = Vector3.one;
			// A punch scale with 5 yoyo loops, which is killed once the bar has filled.
			instaButtonImage.transform.DOPunchScale(Vector3.one * 0.1f, 0.6f, 2, 1f).SetLoops(5, LoopType.Yoyo);
			instaContent.sprite = instaContentList[Random.Range(0, instaContentList.Length)];

			loadingBarFront.fillAmount = 0f;

			//Down
			instaTest1.DOFade(1f, 0f);
			tipText.DOFade(1f, 0f);
			instaContent.DOFade(1f, 0f);
			instaButtonImage.DOFade(1f, 0f);

			loadingBarBack.DOFade(1f, 0f);
			loadingBarFront.DOFade(1f, 0f);
			tagText.DOFade(1f, 0f);

			// All alphas are set to full before the canvas is enabled, with one frame on each side
			// of the enable.
			yield return null;
			canvas.enabled = true;
			yield return null;

			loadingBarFront.DOFillAmount(1f, 3f);
			yield return new WaitForSeconds(3f);

			//Up
			instaTest1.DOFade(0f, 0.5f);
			tipText.DOFade(0f, 0.5f);
			instaContent.DOFade(0f, 0.5f);
			instaButtonImage.DOFade(0f, 0.5f);

			loadingBarBack.DOFade(0f, 0.5f);
			loadingBarFront.DOFade(0f, 0.5f);
			tagText.DOFade(0f, 0.5f);

			instaButtonImage.transform.DOKill();

			yield return new WaitForSeconds(0.5f);

			canvas.enabled = false;
			cor = null;
			isNowPlay = false;
		}
	}
}
