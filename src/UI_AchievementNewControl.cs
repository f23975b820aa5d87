/*
 * Shows the new badges for daily achievements, achievements and quiz, and turns on the main badge
 * if any of the three is set.
 */
using UnityEngine;
using NorvelixLibrary.EnumList;

public class UI_AchievementNewControl : MonoBehaviour {
	public GameObject mainAchievementNewImage;
	public GameObject quizNewImage;
	public GameObject achievementNewImage;
	public GameObject dayAchievementNewImage;
	public UI_InGameAchievementPanelParent dayAchievement, achievement;


	void InitEventListener() {
		M_EventManager.Instance.AddListener(EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, OnEvent);
	}

	public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null) {
		switch (eventType) {
		case EVENT_TYPE.CHECK_NEW_ACHIEVEMENT:
			OnCheckNewAchievement();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Registers for CHECK_NEW_ACHIEVEMENT and checks once right away, so the badges are correct
	/// before the first event arrives.
	/// </summary>
	void Start() {
		InitEventListener();
		OnCheckNewAchievement();
	}

	public void OnCheckNewAchievement() {
		dayAchievementNewImage.SetActive(dayAchievement.IsNew());
		achievementNewImage.SetActive(achievement.IsNew());
		quizNewImage.SetActive(M_DataManager.Instance.dbUser.isNowQuizComplete);

		mainAchievementNewImage.SetActive(dayAchievement.IsNew() || achievement.IsNew() || M_DataManager.Instance.dbUser.isNowQuizComplete);
	}

}
