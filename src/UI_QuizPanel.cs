/*
 * Shows the current quiz from the saved progress index and pays its reward. UpdatePanel runs on
 * every enable and after each payout; once progress passes the last quiz, it shows a finished
 * state with the button disabled. The reward button is enabled only while the current quiz is
 * marked complete. ClickReward starts RewardCor, which pays the reward, advances progress, clears
 * the completion flag and redraws the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using NorvelixLibrary.EnumList;

public class UI_QuizPanel : MonoBehaviour
{
    public Sprite[] quizAimImageThumbnail;
    public Image quizAimImage;
    public GameObject clearImage;
    public Text quizTitleText;
    public Text quizDescriptionText;
    public Button rewardButton;
    public Image rewardButtonBackImage;
    public Text rewardButtonText;
    public Text rewardButtonAmountText;
    public GameObject rewardButtonGemImage, rewardButtonHeartImage;


    M_DataManager dataManager;
    /// <summary>
    /// Awake runs before OnEnable, so dataManager is set before the first UpdatePanel.
    /// </summary>
    void Awake()
    {
        dataManager = M_DataManager.Instance;
    }

    private void OnEnable()
    {
        UpdatePanel();
    }
    public void UpdatePanel()
    {
        int tmpNowQuizProgress = dataManager.dbUser.nowQuizProgress;
        // The default value is only taken in the finished state, where tmpInfo is not read.
        J_QuizInfo tmpInfo = tmpNowQuizProgress < dataManager.quizInfo.Length ? dataManager.quizInfo[tmpNowQuizProgress] : default(J_QuizInfo);

        if (tmpNowQuizProgress >= dataManager.quizInfo.Length)
        {
            quizTitleText.text = "COMING SOON";
            quizDescriptionText.text = "COMING SOON";
            rewardButton.interactable = false;
            rewardButtonText.gameObject.SetActive(false);
            rewardButtonAmountText.gameObject.SetActive(false);
            clearImage.SetActive(true);
        }
        else
        {
            Sprite tmpSprite = quizAimImageThumbnail[tmpNowQuizProgress];
            // Fits the sprite into a square of side quizThumbnailSize while keeping its aspect
            // ratio. A sprite 500 wide and 1000 tall becomes 125 by 250; one 1000 wide and 500
            // tall becomes 250 by 125.
            if (tmpSprite.textureRect.height > tmpSprite.textureRect.width)
            {
                quizAimImage.rectTransform.sizeDelta = new Vector2(VarList.quizThumbnailSize * tmpSprite.textureRect.width / tmpSprite.textureRect.height, VarList.quizThumbnailSize);
            }
            else
            {
                quizAimImage.rectTransform.sizeDelta = new Vector2(VarList.quizThumbnailSize, VarList.quizThumbnailSize * tmpSprite.textureRect.height / tmpSprite.textureRect.width);
            }
            quizAimImage.sprite = tmpSprite;
        
            quizTitleText.text = LocalizationManager.instance.GetLocalizedValue("퀴즈이름" + tmpNowQuizProgress);
            quizDescriptionText.text = LocalizationManager.instance.GetLocalizedValue("퀴즈설명" + tmpNowQuizProgress);

            rewardButtonText.gameObject.SetActive(true);
            rewardButtonAmountText.gameObject.SetActive(true);
            rewardButtonAmountText.text = tmpInfo.rewardAmount.ToString();

            // Heart rewards show the heart icon; all others show the gem icon.
            if (tmpInfo.isHeartReward)
            {
                rewardButtonGemImage.SetActive(false);
                rewardButtonHeartImage.SetActive(true);
            }
            else
            {
                rewardButtonGemImage.SetActive(true);
                rewardButtonHeartImage.SetActive(false);
            }

            if (dataManager.dbUser.isNowQuizComplete)
            {
                rewardButton.interactable = true;
                rewardButtonText.text = LocalizationManager.instance.GetLocalizedValue("달성하기");
            }
            else
            {
                rewardButton.interactable = false;
                rewardButtonText.text = LocalizationManager.instance.GetLocalizedValue("보상");
            }
        }
    }
    public IEnumerator RewardCor()
    {
        M_EventManager.Instance.PostNotification(EVENT_TYPE.SHOW_WHITE_COVER_EFFECT, this);
        // Waits one frame after the cover effect is posted before paying out.
        yield return null;

        int tmpNowQuizProgress = dataManager.dbUser.nowQuizProgress;
        // Progress is read here, not at click time. The button is only enabled while progress is
        // inside quizInfo, so the index is in range.
        J_QuizInfo tmpInfo = dataManager.quizInfo[tmpNowQuizProgress];
     
        // Heart rewards are posted through the coin event as a float, and gem rewards through the
        // gem event as an int.
        if (tmpInfo.isHeartReward)
        {
            M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_COIN_UI, this, (float)tmpInfo.rewardAmount);
        }
        else
        {
            M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, this, tmpInfo.rewardAmount);
        }

        // Progress advances and the flag clears before UpdatePanel, so the redraw shows the next
        // quiz with its button disabled.
        dataManager.OnUpdateNowQuizProgress();
        dataManager.OnUpdateIsNowQuizComplete(false);

        M_EventManager.Instance.PostNotification(EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this);

        UpdatePanel();
    }

    public void ClickReward()
    {
        M_SoundManager.Instance.gain.Play();
        // Locked at once, so a second tap before RewardCor redraws the panel pays nothing.
        rewardButton.interactable = false;
        StartCoroutine(RewardCor());
    }

}
