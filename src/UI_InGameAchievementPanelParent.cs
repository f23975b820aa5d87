using System.Collections.Generic;
using UnityEngine;
using NorvelixLibrary.EnumList;

/// <summary>
/// Keeps the progress of the achievements, or of the daily ones, which restart on a new date.
/// </summary>
public class UI_InGameAchievementPanelParent : MonoBehaviour
{
    public bool isDayAchievement;

    private M_DataManager dataManager;

    private void Awake()
    {
        dataManager = M_DataManager.Instance;
    }

    void Start()
    {
        M_EventManager.Instance.AddListener(isDayAchievement ? EVENT_TYPE.UPDATE_DAY_ACHIEVEMENT : EVENT_TYPE.UPDATE_ACHIEVEMENT, OnEvent);

        CheckNewDay();
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this);
    }

    public void OnEvent(EVENT_TYPE eventType, Component sender, object param = null)
    {
        OnUpdateAchievement((KeyValuePair<int, int>)param);
    }

    /// <summary>
    /// Key = achievement index, Value = progress to add.
    /// </summary>
    private void OnUpdateAchievement(KeyValuePair<int, int> param)
    {
        if (isDayAchievement)
        {
            CheckNewDay();
            dataManager.OnUpdateNowDayAchievementProgress_ProgressValue(param.Key, dataManager.dbUser.nowDayAchievementProgress[param.Key].nowProgressValue + param.Value);
        }
        else
        {
            dataManager.OnUpdateNowAchievementProgress_ProgressValue(param.Key, dataManager.dbUser.nowAchievementProgress[param.Key].nowProgressValue + param.Value);
        }
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CHECK_NEW_ACHIEVEMENT, this);
    }

    /// <summary>
    /// The date is kept as a short date string, so any other string means a new day.
    /// </summary>
    private void CheckNewDay()
    {
        if (isDayAchievement && dataManager.dbUser.lastDayAchievementDate != UnbiasedTime.Instance.Now().ToShortDateString())
        {
            dataManager.OnUpdateNowDayAchievementClear();
            dataManager.OnUpdateLastDayAchievementDate();
        }
    }

    /// <summary>
    /// True when one of them has reached the goal of its saved level; one past its last level has none.
    /// </summary>
    public bool IsNew()
    {
        J_AchievementInfo[] tmpInfo = isDayAchievement ? dataManager.dayAchievementInfo : dataManager.achievementInfo;
        J_ActiveAchievementInfo[] tmpProgress = isDayAchievement ? dataManager.dbUser.nowDayAchievementProgress : dataManager.dbUser.nowAchievementProgress;
        for (int i = 0; i < tmpInfo.Length; i++)
        {
            int tmpLevel = tmpProgress[i].nowLevel;
            if (tmpLevel < tmpInfo[i].goalValue.Length && tmpProgress[i].nowProgressValue >= tmpInfo[i].goalValue[tmpLevel]) return true;
        }
        return false;
    }
}
