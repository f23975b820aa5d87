/*
 * Checks the bottom bar panels, the new-item markers, the river unlock panel and the loading
 * screen. It also checks reward icons, camera pan and zoom, and several animated decorations. Go
 * resolves a slash path by taking an active root object by name and then calling Transform.Find
 * for the rest. Shown tests activeInHierarchy, On tests activeSelf, and C builds a click on the
 * bottom bar. Post sends events straight through M_EventManager with a null sender, so reactions
 * can be triggered without the UI. Wait commands advance time, sometimes in many small steps, to
 * sample values as animations run.
 */
using System.Collections.Generic;
using System.Linq;
using NorvelixLibrary.EnumList;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScreenTests
{
    const string bar = "Canvas/BottomBar/", ach = bar + "AchievementPanel/";
    static M_DataManager Data => M_DataManager.Instance;

    static GameObject Go(string path)
    {
        // Split at the first slash only, e.g. "Canvas/BottomBar/ShopTab" gives "Canvas" and
        // "BottomBar/ShopTab".
        string[] p = path.Split('/', 2);
        // Only an active root with no parent matches; First throws if there is none.
        Transform r = EngineHost.GameObjects.First(g => g.transform.parent == null && g.name == p[0] && g.activeSelf).transform;
        // If Find returns null, reading gameObject throws, which fails the test at that path.
        return (p.Length > 1 ? r.Find(p[1]) : r).gameObject;
    }

    static bool Shown(string path) => Go(path).activeInHierarchy;
    /// <summary>
    /// On reads only the object's own flag, so a marker inside a closed panel still counts as on.
    /// </summary>
    static bool On(string path) => Go(path).activeSelf;
    static string C(string path) => "click " + bar + path;
    static Image Img(string path) => Go(path).GetComponent<Image>();
    /// <summary>
    /// Passes when the vectors are within 0.05; the message shows the actual position.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) => Assert.True((e - a).magnitude < 0.05f, a.ToString());
    static void Post(EVENT_TYPE e, object param = null) => M_EventManager.Instance.PostNotification(e, null, param);

    [Fact]
    public void BottomTabsOpenCloseAndSwap()
    {
        using Play tmpPlay = Play.Tutored();
        Image tmpShade = Img(bar + "NavShadow"), tmpIcon = Img(bar + "ShopTab/icon");
        tmpPlay.Run(C("ShopTab"), "wait 1");
        Assert.True(Shown(bar + "ShopPanel") && tmpShade.gameObject.activeSelf);
        // When open, the shop panel rests at y 0, the shade sits at alpha 0.7 and the tab icon
        // uses the "pressed" sprite.
        Assert.Equal((0f, 0.7f, "pressed"), (Go(bar + "ShopPanel").transform.localPosition.y, System.MathF.Round(tmpShade.color.a, 2), tmpIcon.sprite.name));

        tmpPlay.Run(C("UpgradeTab"), "wait 1");
        Assert.True(Shown(bar + "UpgradePanel") && !Shown(bar + "ShopPanel"));
        // Swapping tabs moves the shop panel to y -1500 and passes the pressed icon to the upgrade
        // tab.
        Assert.Equal(-1500f, Go(bar + "ShopPanel").transform.localPosition.y, 1);
        Assert.True(tmpIcon.sprite.name != "pressed" && Img(bar + "UpgradeTab/icon").sprite.name == "pressed");

        tmpPlay.Run(C("UpgradeTab"), "wait 1");
        // Clicking the open tab again closes its panel and hides the shade.
        Assert.False(Shown(bar + "UpgradePanel") || tmpShade.gameObject.activeSelf);

        // Tapping the board at (3, -3) closes the open book panel.
        tmpPlay.Run(C("BookTab"), "wait 1", "tap 3 -3", "wait 1");
        Assert.False(Shown(bar + "BookPanel") || tmpShade.gameObject.activeSelf);
    }

    [Fact]
    public void SubTabsSwitchInBothModes()
    {
        using Play tmpPlay = Play.Tutored();
        string s = "ShopPanel/";
        tmpPlay.Run(C("ShopTab"), "wait 1");
        Assert.True(Shown(bar + s + "LivePanel"));
        // Clicking the same sub tab twice leaves it shown.
        tmpPlay.Run(C(s + "StructureTab"), C(s + "StructureTab"));
        Assert.True(Shown(bar + s + "StructurePanel") && !Shown(bar + s + "LivePanel"));
        // Closing and reopening the shop keeps the last sub tab selected.
        tmpPlay.Run(C("ShopTab"), "wait 1", C("ShopTab"), "wait 1");
        Assert.True(Shown(bar + s + "StructurePanel") && !Shown(bar + s + "LivePanel"));

        // Toggle mode: the open tab closes, another swaps.
        Go(bar + "AchievementPanel").GetComponent<P_TapParent>().isOnlyType = false;
        tmpPlay.Run(C("AchievementTab"), "wait 1", "click " + ach + "GoalsTab");
        Assert.True(Shown(ach + "GoalsPanel") && !Shown(ach + "QuizPanel"));
        tmpPlay.Run("click " + ach + "GoalsTab");
        Assert.False(Shown(ach + "GoalsPanel"));
        tmpPlay.Run("click " + ach + "DailyTab");
        Assert.True(Shown(ach + "DailyPanel"));
    }

    [Fact]
    public void BuyAndCreationLightTheNewMarkers()
    {
        using Play tmpFirst = Play.Tutored();
        // The coins are saved and then loaded by the restart, so the shop purchase below can be
        // afforded.
        Data.OnUpdateNowCoin(new Keiwando.BigInteger.BigInteger("1000000"));
        using Play tmpPlay = tmpFirst.Restart();
        // A fresh save lights none of the three markers.
        Assert.False(Shown(bar + "AchievementTab/new") || Shown(bar + "BookTab/new") || Shown("Canvas/EditButton/new"));

        // Creating a creature marks the book tab and the animal book, but not the fish book.
        tmpPlay.Run("wait 20", "click Canvas/CreateButton", "wait 1");
        Assert.True(Shown(bar + "BookTab/new") && On(bar + "BookPanel/BookANIMAL/new") && !On(bar + "BookPanel/BookFISH/new"));
        // Daily achievement 0 advances to 1, yet the achievement tab stays unmarked.
        Assert.True(Data.dbUser.nowDayAchievementProgress[0].nowProgressValue == 1 && !Shown(bar + "AchievementTab/new"));

        tmpPlay.Run(C("ShopTab"), "wait 1", C("ShopPanel/LivePanel/0"), "wait 1");
        // Buying the first live item marks the edit button and the achievement tab, with the goals
        // and daily markers but not the quiz one.
        Assert.True(Shown("Canvas/EditButton/new") && Shown(bar + "AchievementTab/new"));
        Assert.True(On(ach + "GoalsTab/new") && On(ach + "DailyTab/new") && !On(ach + "QuizTab/new"));

        // The book marker is checked again when its panel hides at start.
        using Play tmpAgain = tmpPlay.Restart();
        Assert.True(Shown(bar + "BookTab/new"));
    }

    [Fact]
    public void QuizMarkerFromSaveAndDailyAchievementsClearOnNewDate()
    {
        using Play tmpFirst = Play.Tutored(null, new System.DateTime(2024, 5, 1, 12, 0, 0));
        Data.OnUpdateIsNowQuizComplete(true);
        // Sets the quiz flag and daily achievement 2's progress to 1 before the reloads below.
        Data.OnUpdateNowDayAchievementProgress_ProgressValue(2, 1);
        using Play tmpSame = tmpFirst.Restart(60);
        Assert.Equal(1, Data.dbUser.nowDayAchievementProgress[2].nowProgressValue);
        Assert.True(On(ach + "DailyTab/new") && On(ach + "QuizTab/new"));
        using Play tmpNext = tmpSame.Restart(86400);
        Assert.Equal(0, Data.dbUser.nowDayAchievementProgress[2].nowProgressValue);
        Assert.True(!On(ach + "DailyTab/new") && On(bar + "AchievementTab/new"));
    }

    [Fact]
    public void RiverUnlockPanelFollowsTreeLevelAndQuiz()
    {
        string r = bar + "HomeTreePanel/";
        // Open means both fish stats are shown and the lock label is off.
        bool Open() => On(r + "MaxFishCount") && On(r + "FishCreateSpeed") && !On(r + "RiverUnlock/RiverLocked");
        Color Shade() => Img(r + "RiverUnlock").color;
        using Play tmpFirst = Play.Tutored();
        tmpFirst.Run(C("HomeTreeTab"), "wait 1");
        // On a fresh save the panel is closed, its shade is fully transparent and the lock label
        // prints nothing.
        Assert.False(Open());
        Assert.Equal(0f, Shade().a);
        Assert.Null(tmpFirst.Text(r + "RiverUnlock/RiverLocked"));

        // One quiz step, reloaded, turns the shade gray and shows the lock text.
        Data.OnUpdateNowQuizProgress();
        using Play tmpQuiz = tmpFirst.Restart();
        tmpQuiz.Run(C("HomeTreeTab"), "wait 1");
        Assert.False(Open());
        Assert.Equal(Color.gray, Shade());
        Assert.Equal("River opens at home tree level 15", tmpQuiz.Text(r + "RiverUnlock/RiverLocked"));

        Data.OnUpdateNowHomeTreeLevel(VarList.riverUnlockLevel);
        // Raising the level and posting LEVEL_UP opens the panel without a restart and turns the
        // shade white.
        Post(EVENT_TYPE.LEVEL_UP);
        Assert.True(Open());
        Assert.Equal(Color.white, Shade());

        Data.OnUpdateNowHomeTreeLevel(VarList.riverUnlockLevel + 1);
        using Play tmpHigh = tmpQuiz.Restart();
        Assert.True(Open());
    }

    [Fact]
    public void SpecialTabShowsEmptyNoticeWithoutSpecials()
    {
        string u = "UpgradePanel/";
        using Play tmpFirst = Play.Tutored();
        tmpFirst.Run(C("UpgradeTab"), "wait 1", C(u + "SpecialTab"), "wait 1");
        // With no specials the notice is shown; switching to the animal tab turns it off.
        Assert.True(Shown(bar + u + "SpecialPanel/EmptyNotice"));
        tmpFirst.Run(C(u + "AnimalTab"));
        Assert.False(On(bar + u + "SpecialPanel/EmptyNotice"));

        // One saved special at level 1, reloaded, keeps the notice off.
        Data.OnUpdateNowActiveLive(LiveType.SPECIAL, 0, Vector3.zero);
        Data.OnUpdateNowLiveLevel(LiveType.SPECIAL, 0, 1);
        using Play tmpPlay = tmpFirst.Restart();
        tmpPlay.Run(C("UpgradeTab"), "wait 1", C(u + "SpecialTab"), "wait 1");
        Assert.True(Shown(bar + u + "SpecialPanel") && !On(bar + u + "SpecialPanel/EmptyNotice"));
    }

    [Fact]
    public void LoadingScreenFillsFadesAndLinksInstagram()
    {
        using Play tmpPlay = new Play();
        UI_FakeLoading tmpLoading = Go("LoadingCanvas").GetComponent<UI_FakeLoading>();
        tmpPlay.Run("wait 1.5");
        Assert.True(tmpLoading.canvas.enabled);
        // After 1.5 s the bar is part filled, 0.6 to 0.9.
        Assert.InRange(tmpLoading.loadingBarFront.fillAmount, 0.6f, 0.9f);
        Assert.Equal("OpenURL https://www.instagram.com/explore/tags/for_rest", tmpPlay.Run("click LoadingCanvas/InstaButton").Trim());
        tmpPlay.Run("wait 1.6");
        // By 3.1 s the bar is full, and half a second later the canvas is off and the tag text is
        // fully faded.
        Assert.Equal(1f, tmpLoading.loadingBarFront.fillAmount);
        tmpPlay.Run("wait 0.5");
        Assert.True(!tmpLoading.canvas.enabled && tmpLoading.tagText.color.a == 0f);
    }

    [Fact]
    public void RewardIconsFlyToTheirCounterThenHide()
    {
        using Play tmpPlay = Play.Tutored();
        Transform tmpHearts = Go("Canvas/RewardPanel/HeartPanel").transform;
        // A true parameter shows hearts and keeps the gem panel off.
        Post(EVENT_TYPE.SHOW_GET_REWARD, true);
        tmpPlay.Run("wait 0.1");
        Assert.True(tmpHearts.gameObject.activeSelf && !On("Canvas/RewardPanel/GemPanel"));
        tmpPlay.Run("wait 0.95");
        Assert.False(tmpHearts.gameObject.activeSelf);
        // After 1.05 s the heart panel is hidden, and each heart has ended within 0.05 of the coin
        // counter.
        for (int i = 0; i < tmpHearts.childCount; i++) Near(Go("Canvas/Coin").transform.position, tmpHearts.GetChild(i).position);

        // A false parameter shows the gem panel instead.
        Post(EVENT_TYPE.SHOW_GET_REWARD, false);
        tmpPlay.Run("wait 0.1");
        Assert.True(On("Canvas/RewardPanel/GemPanel") && !tmpHearts.gameObject.activeSelf);
    }

    [Fact]
    public void DragPansTheCameraAndDoubleTapZooms()
    {
        using Play tmpPlay = Play.Tutored();
        Camera tmpCamera = Go("Main Camera").GetComponent<Camera>();
        Transform tmpCam = tmpCamera.transform;
        float tmpSize = VarList.GetCameraSize(1);
        Assert.Equal(tmpSize, tmpCamera.orthographicSize);
        // Dragging from (0, 0) to (2, 1) moves the camera the opposite way, to (-2, -1) at z -10,
        // and closes the open shop panel.
        tmpPlay.Run("wait 4", C("ShopTab"), "wait 1", "drag 0 0 2 1", "wait 0.5");
        Near(new Vector3(-2f, -1f, -10f), tmpCam.position);
        Assert.False(Shown(bar + "ShopPanel"));

        Vector3 tmpBefore = tmpCam.position;
        tmpPlay.Run("doubletap 1 1", "wait 1");
        // The first double tap halves the size and centres on the tapped point.
        Assert.Equal(tmpSize * 0.5f, tmpCamera.orthographicSize, 2);
        Near(new Vector3(1f, 1f, -10f), tmpCam.position);
        // A second double tap restores the full size and the earlier position.
        tmpPlay.Run("doubletap 0 0", "wait 1");
        Assert.Equal(tmpSize, tmpCamera.orthographicSize, 2);
        Near(tmpBefore, tmpCam.position);

        // A new touch on the board halts a running zoom.
        tmpPlay.Run("doubletap 1 1", "tap 4 4", "wait 1");
        // A tap right after the double tap halts the zoom, so the size ends at least 0.5 away from
        // both the half and the full size.
        Assert.InRange(tmpCamera.orthographicSize, tmpSize * 0.5f + 0.5f, tmpSize - 0.5f);
    }

    [Fact]
    public void FollowIconRocksOverHappyCreature()
    {
        using Play tmpFirst = Play.Tutored();
        // Object 0 at the origin and animal 0 beside it at (0.5, 0), both saved before the reload.
        Data.OnUpdateNowActiveObject(0, Vector3.zero);
        Data.EditComplete();
        Data.OnUpdateNowActiveLive(LiveType.ANIMAL, 0, new Vector3(0.5f, 0f));
        Data.OnUpdateNowLiveLevel(LiveType.ANIMAL, 0, 1);
        using Play tmpPlay = tmpFirst.Restart();
        P_Live tmpLive = O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL][0];
        tmpPlay.Run("wait 4.5");
        // After 4.5 s the animal is in happy time, with its follow icon under emotionPivot and
        // visible.
        Assert.True(tmpLive.isNowHappyTime);
        Transform tmpIcon = tmpLive.followIcon.transform;
        SpriteRenderer tmpSprite = tmpIcon.GetComponent<SpriteRenderer>();
        Assert.True(tmpIcon.parent == tmpLive.emotionPivot && tmpSprite.enabled);
        float tmpAngle = tmpIcon.rotation.eulerAngles.z;
        tmpPlay.Run("wait 0.5");
        // Half a second later the icon's z angle has changed.
        Assert.NotEqual(tmpAngle, tmpIcon.rotation.eulerAngles.z);

        Post(EVENT_TYPE.CHANGE_CAPTURE_MODE, true);
        // Capture mode hides the icon's sprite, and leaving capture mode shows it again.
        Assert.False(tmpSprite.enabled);
        Post(EVENT_TYPE.CHANGE_CAPTURE_MODE, false);
        Assert.True(tmpSprite.enabled);

        tmpPlay.Run("click Canvas/EditButton", "wait 1");
        // Edit mode leaves the sprite enabled but at alpha 0.
        Assert.Equal(0f, tmpSprite.color.a);
    }

    [Fact]
    public void RainDropsFallSplashOnTheBoardAndAreReused()
    {
        using Play tmpPlay = Play.Tutored();
        O_Rain tmpRain = EngineHost.GameObjects.First(g => g.name == "Rain").GetComponent<O_Rain>();
        List<string> tmpStates = new List<string>();
        float tmpTop = 0f;
        // 10 s a frame at a time: a drop a second, each gone within 1.8 s.
        for (int i = 0; i < 300; i++)
        {
            tmpPlay.Run("wait 0.0333");
            // No state while the rain object is inactive; "splash" while its drop child is active,
            // otherwise "fall".
            string s = !tmpRain.gameObject.activeSelf ? null : tmpRain.rainDropObject.activeSelf ? "splash" : "fall";
            if (s == "fall") tmpTop = System.Math.Max(tmpTop, tmpRain.transform.position.y);
            if (s == "splash") Assert.InRange(tmpRain.transform.position.y, -10f, 10f);
            // A state is added only when it differs from the last, so a run of frames collapses to
            // one entry.
            if (s != null && (tmpStates.Count == 0 || tmpStates[^1] != s)) tmpStates.Add(s);
        }
        // From above the view (its top is at 11), splashed on the board, back in the pool, reused.
        Assert.True(tmpTop > 11f);
        Assert.Equal(new[] { "fall", "splash", "fall", "splash" }, tmpStates.Take(4));
        // Exactly two O_Rain objects exist in the scene after the 300 frames.
        Assert.Equal(2, EngineHost.GameObjects.Count(g => g.GetComponent<O_Rain>() != null));
    }

    [Fact]
    public void ButtonBobsAndFishShuttlesInItsDecoration()
    {
        using Play tmpFirst = Play.Tutored();
        // The first RIVER-type object is placed at (0, -8) and saved, then loaded by the restart.
        Data.OnUpdateNowActiveObject(Data.objectInfo.First(x => x.objectType == ObjectType.RIVER).objectIndex, new Vector3(0f, -8f));
        Data.EditComplete();
        using Play tmpPlay = tmpFirst.Restart();
        Transform tmpButton = Go("Canvas/GainGemButton").transform;
        // FishInObject is looked up on the first active object, which here is the river just
        // placed.
        Transform tmpFish = O_GameFlow.Instance.activeObjectList[0].transform.Find("FishInObject");
        float[] y = new float[300], x = new float[300];
        for (int i = 0; i < 300; i++)
        {
            tmpPlay.Run("wait 0.05");
            (y[i], x[i]) = (tmpButton.localPosition.y, tmpFish.localPosition.x);
        }
        // Over 15 s (300 × 0.05) the button's y spans 0 to 10 and the fish's x spans 0 to 1,
        // rounded to two places.
        Assert.Equal(new[] { 0f, 10f, 0f, 1f }, new[] { y.Min(), y.Max(), x.Min(), x.Max() }.Select(v => System.MathF.Round(v, 2)));
    }

    [Fact]
    public void CameraSizeAndSkill2Rules()
    {
        // Sizes for levels 1, 14, 15 and 30 are 11, 50, 80 and 80, so the size stays at 80 from
        // level 15 on.
        Assert.Equal(new[] { 11, 50, 80, 80 }, new[] { 1, 14, 15, 30 }.Select(VarList.GetCameraSize));

        // Skill 2 picks only from the run of discovered animals from index 0.
        using Play tmpPlay = Play.Tutored();
        // With no animals discovered, the result is index 0.
        Assert.Equal(0, VarList.GetSkill2LiveIndex());
        Data.OnUpdateNowLiveLevel(LiveType.ANIMAL, 0, 1);
        Data.OnUpdateNowLiveLevel(LiveType.ANIMAL, 2, 1);
        // Animals 0 and 2 are discovered but 1 is not, so the run stops at 0 and all 50 draws give
        // 0.
        Assert.All(Enumerable.Range(0, 50), i => Assert.Equal(0, VarList.GetSkill2LiveIndex()));
        Data.OnUpdateNowLiveLevel(LiveType.ANIMAL, 1, 1);
        int[] tmpCount = new int[4];
        for (int i = 0; i < 3000; i++) tmpCount[VarList.GetSkill2LiveIndex()]++;
        // With 0 to 2 discovered, 3000 draws never give 3, give 1 more than 10 times and give 2
        // more than 2800 times.
        Assert.True(tmpCount[3] == 0 && tmpCount[1] > 10 && tmpCount[2] > 2800);
    }
}
