/*
 * Tests eggs, nests, hatching and river fish. Each test first builds a save with given creatures
 * and objects, then restarts so the scene loads it. It then drags, taps and waits through Play
 * commands. Save turns auto create and merge off, so creature counts change only through the
 * test's own actions. EggAndNest adds egg 0 at (-3, 0) and a nest at (3, 0). Assertions read both
 * O_GameFlow's live scene lists and the saved dbUser records. Some tests restart with a clock
 * offset to check that hatch time runs on across a quit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using NorvelixLibrary.EnumList;

public class RiverTests
{
    static M_DataManager D => M_DataManager.Instance;
    /// <summary>
    /// Returns the live list itself, so checks made after later commands see its current contents.
    /// </summary>
    static List<P_Live> Lives(LiveType tmpType) => O_GameFlow.Instance.activeLiveList[tmpType];
    /// <summary>
    /// Expected texts are resolved through the loaded localization, so they match whatever language
    /// the scene uses.
    /// </summary>
    static string L(string tmpKey) => LocalizationManager.instance.GetLocalizedValue(tmpKey);
    /// <summary>
    /// Unlike the IapTests helper, this takes the first component of type T whether or not its
    /// object is active.
    /// </summary>
    static T Find<T>() where T : Component => EngineHost.GameObjects.Select(g => g.GetComponent<T>()).First(x => x != null);
    /// <summary>
    /// Invariant formatting keeps the decimal point a "." whatever the current culture, e.g. (-3,
    /// 2.5) becomes "-3 2.5".
    /// </summary>
    static string Drag(Vector3 a, Vector3 b) => FormattableString.Invariant($"drag {a.x} {a.y} {b.x} {b.y}");

    /// <summary>A tutored player's save (auto create and merge off): the given creatures, and a nest (object 25) at (3, 0) if asked.</summary>
    static Play Save(int tmpTreeLevel, bool tmpIsNest, params (LiveType, int, float, float)[] tmpLives)
    {
        Play tmpPlay = Play.Tutored();
        // With auto create and merge off, the creature counts the tests assert come only from the
        // save and the test's actions.
        D.OnUpdateIsAutoCreate(false);
        D.OnUpdateIsAutoMerge(false);
        D.OnUpdateNowHomeTreeLevel(tmpTreeLevel);
        foreach ((LiveType t, int i, float x, float y) in tmpLives) D.OnUpdateNowActiveLive(t, i, new Vector3(x, y));
        if (tmpIsNest)
        {
            // The nest's count is raised before it is placed, and EditComplete then commits the
            // placement.
            D.OnUpdateNowObjectCount(25);
            D.OnUpdateNowActiveObject(25, new Vector3(3f, 0f));
            D.EditComplete();
        }
        // The save is written to the first play and loaded by the restarted one, which the caller
        // disposes.
        return tmpPlay.Restart();
    }

    /// <summary>
    /// Tree level 1 plus the nest, with the egg appended after the given animals.
    /// </summary>
    static Play EggAndNest(params (LiveType, int, float, float)[] tmpAnimals) => Save(1, true, tmpAnimals.Append((LiveType.EGG, 0, -3f, 0f)).ToArray());

    static void AssertParts(string[] tmpCounts, bool[] tmpEnough)
    {
        UI_InGameUIEggClickElement tmpPanel = Find<UI_InGameUIEggClickElement>();
        for (int i = 0; i < tmpCounts.Length; i++)
        {
            // Each part reads "owned/needed" and is white when enough are owned, red otherwise.
            Assert.Equal(tmpCounts[i], tmpPanel.nestElementCountText[i].text);
            Assert.Equal(tmpEnough[i] ? Color.white : Color.red, tmpPanel.nestElementCountText[i].color);
            // Each part icon must be the animal thumbnail for recipe 0's resourceLiveIndex at that
            // position.
            Assert.Same(UI_InGameUIManager.LiveThumbnail[LiveType.ANIMAL][D.mixRecipeInfo[0].resourceLiveIndex[i]], tmpPanel.nestElementPartsImage[i].sprite);
        }
    }

    [Fact]
    public void TappingAnEggShowsItsRecipe()
    {
        using Play tmpPlay = EggAndNest();
        // Dropping the egg on empty ground opens no egg panel, so the name label prints no line
        // under show.
        tmpPlay.Run(Drag(new Vector3(-3f, 0f), new Vector3(-3f, 2f)));
        Assert.Null(tmpPlay.Text("Canvas/EggClickPanel/nestElementNameText"));

        tmpPlay.Run("tap -3 2");
        Assert.Equal(L("부화이름0") + " " + L("알"), tmpPlay.Text("Canvas/EggClickPanel/nestElementNameText"));
        // With no animals owned, every part is 0 and red.
        AssertParts(new[] { "0/3", "0/2", "0/1" }, new[] { false, false, false });
    }

    [Fact]
    public void RecipeCountsOwnedCreaturesOfEachPart()
    {
        // Recipe 0 needs 3 of animal 0, 2 of animal 1, 1 of animal 2; animal 3 and special 1 count for none.
        using Play tmpPlay = EggAndNest((LiveType.ANIMAL, 0, 0f, 5f), (LiveType.ANIMAL, 0, 1f, 5f), (LiveType.ANIMAL, 0, 2f, 5f),
            (LiveType.ANIMAL, 1, 0f, 7f), (LiveType.ANIMAL, 3, 2f, 7f), (LiveType.SPECIAL, 1, -4f, 7f));
        tmpPlay.Run("tap -3 0");
        // Three of animal 0 meets 3/3 (white); one of animal 1 gives 1/2 and none of animal 2
        // gives 0/1 (both red).
        AssertParts(new[] { "3/3", "1/2", "0/1" }, new[] { true, false, false });
    }

    [Fact]
    public void EggOnANestHatchesASpecial()
    {
        using Play tmpPlay = EggAndNest();
        // Dropping the egg on the nest removes it from the scene and the save and records egg 0 on
        // the nest.
        tmpPlay.Run(Drag(new Vector3(-3f, 0f), new Vector3(3f, 0f)));
        Assert.Empty(Lives(LiveType.EGG));
        Assert.Empty(D.dbUser.nowActiveLive[LiveType.EGG]);
        Assert.Equal(0, D.dbUser.nowActiveObject[0].activeEggIndex);

        tmpPlay.Run("tap 3 0");
        Assert.Equal(L("부화이름0") + L("둥지"), tmpPlay.Text("Canvas/EggPanel/eggElementNameText"));
        Assert.Equal("60 " + L("초"), tmpPlay.Text("Canvas/EggPanel/eggElementTimeText"));
        RectTransform tmpGauge = Find<UI_InGameUIEggElement>().eggElementGaugeFront.rectTransform;
        float tmpWidth = tmpGauge.sizeDelta.x;
        // The hatch button refuses while time remains.
        Assert.Contains("refused", tmpPlay.Run("click Canvas/EggPanel/HatchButton"));
        tmpPlay.Run("wait 20");
        Assert.Equal("40 " + L("초"), tmpPlay.Text("Canvas/EggPanel/eggElementTimeText"));
        // 40 of 60 s remain, so the gauge should be about 0.67 of its starting width, checked in
        // 0.6 to 0.7.
        Assert.InRange(tmpGauge.sizeDelta.x, tmpWidth * 0.6f, tmpWidth * 0.7f);

        // 20 + 41 = 61 s passes the 60 s hatch time, so this click hatches.
        tmpPlay.Run("wait 41", "click Canvas/EggPanel/HatchButton");
        P_Live tmpSpecial = Assert.Single(Lives(LiveType.SPECIAL));
        Assert.Equal(0, tmpSpecial.liveIndex);
        // Special 0 is saved at level 1.
        Assert.Equal(1, D.dbUser.nowLiveLevel[LiveType.SPECIAL][0]);
        Assert.Null(tmpPlay.Text("Canvas/EggPanel/eggElementNameText"));

        using Play tmpSecond = tmpPlay.Restart();
        Assert.Equal(0, Assert.Single(Lives(LiveType.SPECIAL)).liveIndex);
        // After a reload the nest holds no egg (-1), and tapping it opens no egg panel.
        Assert.Equal(-1, ((O_Nest)O_GameFlow.Instance.activeObjectList[0]).activeEggIndex);
        tmpSecond.Run("tap 3 0");
        Assert.Null(tmpSecond.Text("Canvas/EggPanel/eggElementNameText"));
    }

    [Fact]
    public void HatchTimeRunsOnAcrossARestart()
    {
        // No using here, because Restart disposes this play and the variable is reassigned to the
        // new one.
        Play tmpPlay = EggAndNest();
        tmpPlay.Run(Drag(new Vector3(-3f, 0f), new Vector3(3f, 0f)), "wait 10");
        // 10 s in play plus 20 s on the clock between plays, so 30 of 60 s remain.
        tmpPlay = tmpPlay.Restart(20);
        tmpPlay.Run("tap 3 0");
        Assert.Equal("30 " + L("초"), tmpPlay.Text("Canvas/EggPanel/eggElementTimeText"));
        Assert.Contains("refused", tmpPlay.Run("click Canvas/EggPanel/HatchButton"));

        using Play tmpSecond = tmpPlay.Restart(40);
        tmpSecond.Run("tap 3 0");
        Assert.Equal("", tmpSecond.Run("click Canvas/EggPanel/HatchButton"));
        Assert.Single(Lives(LiveType.SPECIAL));
    }

    [Fact]
    public void FishEggsTravelThenHatchIntoPayingGoldFish()
    {
        using Play tmpPlay = Save(VarList.riverUnlockLevel, false);
        List<(Component, object)> tmpDiscovered = new List<(Component, object)>(), tmpPaid = new List<(Component, object)>();
        // Both listeners record the sender and parameter, so later checks can match them to this
        // egg.
        M_EventManager.Instance.AddListener(EVENT_TYPE.FIRST_DISCOVERY_ANIMAL, (e, s, p) => tmpDiscovered.Add((s, p)));
        M_EventManager.Instance.AddListener(EVENT_TYPE.GAIN_COIN_UI, (e, s, p) => tmpPaid.Add((s, p)));

        // Half a second short of the creation interval nothing exists yet; the following 2 s wait
        // crosses it.
        tmpPlay.Run("wait " + (VarList.GetFishCreateSpeed() - 0.5f));
        Assert.Empty(Lives(LiveType.FISH));
        tmpPlay.Run("wait 2");
        O_FishEgg tmpEgg = Assert.IsType<O_FishEgg>(Assert.Single(Lives(LiveType.FISH)));
        // A new fish egg can't be moved while it travels, and its fourth child sprite is drawn at
        // alpha 0.4.
        Assert.False(tmpEgg.isMovePossible);
        Assert.Equal(0.4f, tmpEgg.transform.GetChild(3).GetComponent<SpriteRenderer>().color.a, 3);
        Assert.Equal("1/" + VarList.GetMaxFishCount(), tmpPlay.Text("Canvas/FishCount/liveCountText"));

        // Once its path duration elapses the egg becomes movable and posts a first discovery for
        // the gold fish.
        tmpPlay.Run("wait " + tmpEgg.path.duration);
        Assert.True(tmpEgg.isMovePossible);
        Assert.Contains(tmpDiscovered, x => x.Item1 == tmpEgg && x.Item2.Equals(new KeyValuePair<LiveType, int>(LiveType.FISH, (int)LIVE.FISH_GOLD)));
        float tmpY = tmpEgg.trans.position.y;
        tmpPlay.Run("wait " + (D.fishInfo[0].createCoinDelayTime + 0.5f));
        // After the coin delay the fish has not risen, and a GAIN_COIN_UI event with a positive
        // amount came from it.
        Assert.True(tmpEgg.trans.position.y <= tmpY);
        Assert.Contains(tmpPaid, x => x.Item1 == tmpEgg && (float)x.Item2 > 0f);
        Assert.NotEqual("0", tmpPlay.Text("Canvas/Coin/coinText"));
    }

    [Fact]
    public void GoldFishMergeIntoAFishThatSwimsRestsAndIsDragged()
    {
        using Play tmpPlay = Save(VarList.riverUnlockLevel, false, (LiveType.FISH, 0, -2f, -5f), (LiveType.FISH, 0, 2f, -5f));
        // Dragging one index-0 fish onto the other merges them into a single index-1 fish, both in
        // the scene and in the save.
        tmpPlay.Run(Drag(Lives(LiveType.FISH)[0].trans.position, Lives(LiveType.FISH)[1].trans.position));
        O_Fish tmpFish = Assert.IsType<O_Fish>(Assert.Single(Lives(LiveType.FISH)));
        Assert.Equal(1, tmpFish.liveIndex);
        Assert.Equal(1, Assert.Single(D.dbUser.nowActiveLive[LiveType.FISH]).liveIndex);
        Assert.Equal("1/" + VarList.GetMaxFishCount(), tmpPlay.Text("Canvas/FishCount/liveCountText"));

        // Taken below the board's bottom edge, it turns back up; it swims and rests by turns.
        tmpPlay.Run(Drag(tmpFish.trans.position, new Vector3(0f, -12f)));
        List<Vector3> tmpPath = new List<Vector3>();
        // Samples 20 positions 0.5 s apart; equal and unequal neighbour pairs show that the fish
        // both rests and swims.
        for (int i = 0; i < 20; i++) { tmpPlay.Run("wait 0.5"); tmpPath.Add(tmpFish.trans.position); }
        Assert.True(tmpPath.Last().y > O_GameFlow.Instance.cameraBottomRight.position.y);
        Assert.Contains(tmpPath.Zip(tmpPath.Skip(1)), x => x.First != x.Second);
        Assert.Contains(tmpPath.Zip(tmpPath.Skip(1)), x => x.First == x.Second);

        // A drag saves the new position, checked to one decimal place.
        tmpPlay.Run(Drag(tmpFish.trans.position, new Vector3(3f, -6f)));
        J_ActiveLiveInfo tmpSaved = D.dbUser.nowActiveLive[LiveType.FISH][0];
        Assert.Equal(3f, tmpSaved.posX, 1);
        Assert.Equal(-6f, tmpSaved.posY, 1);
    }

    [Fact]
    public void FishEggsComeOnlyWithTheRiverOpenAndUnderTheMaxFishCount()
    {
        using Play tmpPlay = Save(VarList.riverUnlockLevel - 1, false, (LiveType.FISH, 0, -3f, -5f), (LiveType.FISH, 0, 3f, -5f));
        // Below the unlock level no egg comes even after a full interval, so the count stays at
        // the two saved fish.
        tmpPlay.Run("wait " + (VarList.GetFishCreateSpeed() + 1f));
        Assert.Equal(2, Lives(LiveType.FISH).Count);

        // Raising the level during play, with no restart, lets the next interval bring an egg.
        D.OnUpdateNowHomeTreeLevel(VarList.riverUnlockLevel);
        tmpPlay.Run("wait " + VarList.GetFishCreateSpeed());
        Assert.Equal(3, Lives(LiveType.FISH).Count);
        Assert.False(Lives(LiveType.FISH).Last().isMovePossible);

        // At the maximum (3) none comes.
        tmpPlay.Run("wait " + VarList.GetFishCreateSpeed());
        // Starting from 3, a further interval adds nothing.
        Assert.Equal(VarList.GetMaxFishCount(), Lives(LiveType.FISH).Count);
    }
}
