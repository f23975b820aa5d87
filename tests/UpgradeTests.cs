/*
 * Tests creature, special and home-tree upgrades through a Play session. It covers heart or gem
 * prices, refusals, the shown texts and the effects on pay, counts, the create gauge, auto actions
 * and the river. Saved writes balances and all seven home-tree levels on a tutored run, and tests
 * call Restart so the new run loads them. Most tests restart once more to check that levels
 * persist. The last test calls VarList price functions directly and traces their rounding across
 * levels.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using NorvelixLibrary.EnumList;
using BigInt = Keiwando.BigInteger.BigInteger;

public class UpgradeTests
{
    const string Up = "Canvas/BottomBar/UpgradePanel/", Tree = "Canvas/BottomBar/HomeTreePanel/";
    /// <summary>
    /// Each names the first cloned upgrade row in the animal and special panels.
    /// </summary>
    const string Rabbit = Up + "AnimalPanel/UpgradeElement(Clone)", Phoenix = Up + "SpecialPanel/UpgradeElement(Clone)";
    /// <summary>
    /// The seven home-tree row names, matching the seven levels that Saved sets.
    /// </summary>
    static readonly string[] Rows = { "MaxAnimalCount", "MaxCreateCount", "GaugeSpeed", "AutoCreate", "AutoMerge", "MaxFishCount", "FishCreateSpeed" };

    static M_DataManager Data => M_DataManager.Instance;
    /// <summary>
    /// Invariant culture keeps a dot decimal in "wait" arguments whatever the machine's culture, so
    /// 6.85 is never sent as "6,85".
    /// </summary>
    static string S(float f) => f.ToString(CultureInfo.InvariantCulture);
    static System.Collections.Generic.List<string> Lines(string tmpText, string tmpWhat) => tmpText.Split('\n').Where(l => l.Contains(tmpWhat)).ToList();
    /// <summary>
    /// True when the click's output mentions refused.
    /// </summary>
    static bool Refused(Play tmpPlay, string tmpPath) => tmpPlay.Run("click " + tmpPath).Contains("refused");

    /// <summary>A save made for a test: hearts, gems, the home-tree level and all seven upgrades at one level.</summary>
    static Play Saved(string tmpCoin, int tmpGem, int tmpTreeLevel, int tmpLevel)
    {
        // The values are written on the tutored run, which is returned as it is; callers Restart
        // it so the UI starts from them.
        Play tmpPlay = Play.Tutored();
        Data.OnUpdateNowCoin(new BigInt(tmpCoin));
        Data.OnUpdateNowGem(tmpGem);
        Data.OnUpdateNowHomeTreeLevel(tmpTreeLevel);
        Data.OnUpdateNowHomeTreeMaxAnimalCountLevel(tmpLevel);
        Data.OnUpdateNowHomeTreeMaxCreateCountLevel(tmpLevel);
        Data.OnUpdateNowHomeTreeGaugeSpeedLevel(tmpLevel);
        Data.OnUpdateNowHomeTreeAutoCreateLevel(tmpLevel);
        Data.OnUpdateNowHomeTreeAutoMergeLevel(tmpLevel);
        Data.OnUpdateNowHomeTreeMaxFishCountLevel(tmpLevel);
        Data.OnUpdateNowHomeTreeFishCreateSpeedLevel(tmpLevel);
        return tmpPlay;
    }

    [Fact]
    public void CreatureUpgradeTakesHeartsRaisesTheLevelAndThePay()
    {
        using Play tmpPlay = Play.Tutored();
        tmpPlay.Run("click Canvas/BottomBar/UpgradeTab");
        Assert.DoesNotContain("elementListLevelText", tmpPlay.Run("show " + Up.TrimEnd('/')));
        // The rabbit found while the panel is closed; only its row shows, refused at once with no hearts.
        tmpPlay.Run("click Canvas/BottomBar/UpgradeTab", "wait 8", "click Canvas/CreateButton", "wait 4", "click Canvas/BottomBar/UpgradeTab");
        // With no hearts the 10-heart price is refused at once, and only this one row is listed.
        Assert.True(Refused(tmpPlay, Rabbit));
        Assert.Single(Lines(tmpPlay.Run("show " + Up.TrimEnd('/')), "elementListLevelText"));
        Assert.Equal("Lv. 1 Rabbit", tmpPlay.Text(Rabbit + "/elementListLevelText"));
        Assert.Equal("5", tmpPlay.Text(Rabbit + "/elementListHeartText"));
        Assert.Equal("/5", tmpPlay.Text(Rabbit + "/elementListTimeText"));
        Assert.Equal("Income +2.5", tmpPlay.Text(Rabbit + "/elementListButtonEffectText"));
        Assert.Equal("10", tmpPlay.Text(Rabbit + "/elementListButtonCoinText"));

        // Two pays of 5 make the price.
        tmpPlay.Run("wait 6.2");
        Assert.Equal("10", Data.dbUser.nowCoin.ToString());
        tmpPlay.Run("click " + Rabbit);
        Assert.Equal("0", Data.dbUser.nowCoin.ToString());
        Assert.Equal(2, Data.dbUser.nowLiveLevel[LiveType.ANIMAL][0]);
        Assert.Equal(7.5f, O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL].Single().gainCoinAmount);
        Assert.Equal("7.5", tmpPlay.Text(Rabbit + "/elementListHeartText"));
        Assert.Equal("11", tmpPlay.Text(Rabbit + "/elementListButtonCoinText"));

        object tmpShown = null;
        // The listener keeps the event parameter, so the info button can be checked to pass the
        // rabbit's own liveInfo entry.
        M_EventManager.Instance.AddListener(EVENT_TYPE.CLICK_SHOW_BOOK, (t, s, p) => tmpShown = p);
        tmpPlay.Run("click " + Rabbit + "/InfoButton");
        Assert.Same(Data.liveInfo[LiveType.ANIMAL][0], tmpShown);

        using Play tmpSecond = tmpPlay.Restart();
        tmpSecond.Run("click Canvas/BottomBar/UpgradeTab");
        Assert.Equal("Lv. 2 Rabbit", tmpSecond.Text(Rabbit + "/elementListLevelText"));
    }

    [Fact]
    public void CreatureRowFollowsPlacedAndRemovedLikedDecorations()
    {
        Play tmpFirst = Play.Tutored();
        // One decoration is owned before the restart, so it can be placed in edit mode.
        Data.OnUpdateNowObjectCount(0);
        using Play tmpPlay = tmpFirst.Restart();
        // Placed before the upgrade panel is first opened, so the row starts after the placing.
        tmpPlay.Run("wait 8", "click Canvas/CreateButton", "wait 1", "click Canvas/EditButton", "wait 1", "click Canvas/EditPanel/EditLivePanel/0", "wait 1");
        tmpPlay.Run("click Canvas/BottomBar/UpgradeTab", "wait 0.1");
        // The liked decoration adds 10%: 5 × 1.1 = 5.5. After it is removed the row reads +0% and
        // 5.
        Assert.Equal("+10%", tmpPlay.Text(Rabbit + "/elementListBonusText"));
        Assert.Equal("5.5", tmpPlay.Text(Rabbit + "/elementListHeartText"));
        // Touching the board closes the panel; opening it again shows the row as it is.
        tmpPlay.Run("tap 0 0", "click Canvas/RemoveObjectButton", "wait 1", "click Canvas/BottomBar/UpgradeTab");
        Assert.Equal("+0%", tmpPlay.Text(Rabbit + "/elementListBonusText"));
        Assert.Equal("5", tmpPlay.Text(Rabbit + "/elementListHeartText"));
    }

    [Fact]
    public void SpecialUpgradeTakesGemsAtTheRiseTableStep()
    {
        Play tmpFirst = Play.Tutored();
        // Special 0 is unlocked at level 1 with 12 gems and 1000 hearts, all saved before Restart.
        Data.OnUpdateNowLiveLevel(LiveType.SPECIAL, 0, 1);
        Data.OnUpdateNowGem(12);
        Data.OnUpdateNowCoin(new BigInt("1000"));
        using Play tmpPlay = tmpFirst.Restart();
        tmpPlay.Run("click Canvas/BottomBar/UpgradeTab", "click " + Up + "SpecialTab");
        Assert.Equal("Lv. 1 Phoenix", tmpPlay.Text(Phoenix + "/elementListLevelText"));
        Assert.Equal("5", tmpPlay.Text(Phoenix + "/elementListButtonCoinText"));
        // Level 1 costs 5 gems: 12 - 5 = 7 and hearts stay 1000. The next price of 10 is more than
        // 7, so it is refused.
        tmpPlay.Run("click " + Phoenix);
        Assert.Equal(7, Data.dbUser.nowGem);
        Assert.Equal("1000", Data.dbUser.nowCoin.ToString());
        Assert.Equal(2, Data.dbUser.nowLiveLevel[LiveType.SPECIAL][0]);
        Assert.Equal("10", tmpPlay.Text(Phoenix + "/elementListButtonCoinText"));
        Assert.True(Refused(tmpPlay, Phoenix));
    }

    [Fact]
    public void HomeTreeUpgradesReachTheirUsers()
    {
        // Tree level riverUnlockLevel makes the fish rows usable; the two rabbits placed next give
        // the 2 in 2/12.
        Play tmpFirst = Saved("100000", 100, VarList.riverUnlockLevel, 1);
        Data.OnUpdateNowActiveLive(LiveType.ANIMAL, 0, new Vector3(-3f, 3f, 0f));
        Data.OnUpdateNowActiveLive(LiveType.ANIMAL, 0, new Vector3(3f, 3f, 0f));
        // A minute away fills the create button (5/5).
        using Play tmpPlay = tmpFirst.Restart(60);
        Assert.Equal("5/5", tmpPlay.Text("Canvas/CreateButton/createButtonText"));
        tmpPlay.Run("click Canvas/BottomBar/HomeTreeTab", "click " + Tree + "FishCreateSpeed", "click " + Tree + "MaxFishCount", "click " + Tree + "MaxCreateCount");
        // Time is taken just before GaugeSpeed is bought. The later wait runs to 6.85 s after it:
        // past a 6.75 s gauge but short of 7 s, so 6/6 shows only with the faster gauge.
        float tmpGaugeStart = Time.time;
        foreach (string tmpRow in new[] { "GaugeSpeed", "MaxAnimalCount", "AutoCreate", "AutoMerge" }) tmpPlay.Run("click " + Tree + tmpRow);

        // Five heart prices total 1000 + 1000 + 200 + 150 + 100 = 2450, leaving 97550; gems drop
        // from 100 to 90.
        Assert.Equal((100000 - 1000 - 1000 - 200 - 150 - 100).ToString(), Data.dbUser.nowCoin.ToString());
        Assert.Equal(90, Data.dbUser.nowGem);
        Assert.Equal("Lv. 2", tmpPlay.Text(Tree + "MaxAnimalCount/elementListLevelText"));
        Assert.Equal("Now 12", tmpPlay.Text(Tree + "MaxAnimalCount/elementListHeartText"));
        Assert.Equal("150", tmpPlay.Text(Tree + "MaxAnimalCount/elementListButtonCoinText"));
        Assert.Equal("2/12", tmpPlay.Text("Canvas/AnimalCount/liveCountText"));
        Assert.Equal("0/4", tmpPlay.Text("Canvas/FishCount/liveCountText"));
        // MaxCreateCount raised the charge limit to 6, so the full 5 charges now read 5/6.
        Assert.Equal("5/6", tmpPlay.Text("Canvas/CreateButton/createButtonText"));

        // The gauge (6.75 s, not 7) refills the new slot.
        tmpPlay.Run("wait " + S(tmpGaugeStart + 6.85f - Time.time));
        Assert.Equal("6/6", tmpPlay.Text("Canvas/CreateButton/createButtonText"));

        // At 29 s, not 30: auto-create adds a rabbit, auto-merge joins two, the river sends an egg.
        tmpPlay.Run("wait " + S(29.6f - Time.time));
        string tmpBoard = tmpPlay.Run("show");
        // A liveIndex 1 rabbit shows a merge happened; one liveIndex 0 rabbit remains, and one
        // fish came from the river.
        Assert.Contains("ANIMAL liveIndex 1", tmpBoard);
        Assert.Single(Lines(tmpBoard, "ANIMAL liveIndex 0"));
        Assert.Single(O_GameFlow.Instance.activeLiveList[LiveType.FISH]);

        using Play tmpSecond = tmpPlay.Restart();
        tmpSecond.Run("click Canvas/BottomBar/HomeTreeTab");
        // After the restart all seven rows still read Lv. 2.
        foreach (string tmpRow in Rows) Assert.Equal("Lv. 2", tmpSecond.Text(Tree + tmpRow + "/elementListLevelText"));
    }

    [Fact]
    public void HomeTreeUpgradesStopAtTheTreeLevelsCapAndAtTheTablesLast()
    {
        // Nothing to pay with: every row is refused; the river's rows are hidden below its level.
        using (Play tmpPoor = Play.Tutored())
        {
            tmpPoor.Run("click Canvas/BottomBar/HomeTreeTab");
            // With nothing to pay, each row is refused; the MaxFishCount click also reports hidden
            // while the tree is below the river's level.
            foreach (string tmpRow in Rows) Assert.True(Refused(tmpPoor, Tree + tmpRow));
            Assert.Contains("hidden", tmpPoor.Run("click " + Tree + "MaxFishCount"));
        }

        // Tree level 15 allows level 16: the text asks for the next tree level, the price stays.
        Play tmpCapped = Saved("100000000", 1000, 15, 16).Restart();
        tmpCapped.Run("click Canvas/BottomBar/HomeTreeTab");
        foreach (string tmpRow in Rows)
        {
            Assert.Equal("Needs home tree level 16", tmpCapped.Text(Tree + tmpRow + "/elementListButtonEffectText"));
            Assert.NotEqual("MAX", tmpCapped.Text(Tree + tmpRow + "/elementListButtonCoinText"));
            Assert.True(Refused(tmpCapped, Tree + tmpRow));
        }
        // The refused clicks left the level at 16.
        Assert.Equal(16, Data.dbUser.nowHomeTreeGaugeSpeedLevel);
        tmpCapped.Dispose();

        // Tree level 20 allows 21, the table's last: one more each, then both read as maximum.
        using Play tmpPlay = Saved("100000000", 1000, 20, 20).Restart();
        tmpPlay.Run("click Canvas/BottomBar/HomeTreeTab");
        foreach (string tmpRow in Rows)
        {
            // From level 20 each row buys once to 21; both texts then read MAX and the next click
            // is refused.
            tmpPlay.Run("click " + Tree + tmpRow);
            Assert.Equal("Lv. 21", tmpPlay.Text(Tree + tmpRow + "/elementListLevelText"));
            Assert.Equal("MAX", tmpPlay.Text(Tree + tmpRow + "/elementListButtonEffectText"));
            Assert.Equal("MAX", tmpPlay.Text(Tree + tmpRow + "/elementListButtonCoinText"));
            Assert.True(Refused(tmpPlay, Tree + tmpRow));
        }
        // At level 21 the rows show their last values: 50 animals and a 2 s gauge.
        Assert.Equal("Now 50", tmpPlay.Text(Tree + "MaxAnimalCount/elementListHeartText"));
        Assert.Equal("Now 2 s", tmpPlay.Text(Tree + "GaugeSpeed/elementListHeartText"));
    }

    [Fact]
    public void PricesRiseWithTheBumpCompoundingAndFixedGemSteps()
    {
        using Play tmpPlay = new Play();
        // Hearts: 8 % a level, truncated; a rise lost to truncation becomes +1.
        Assert.Equal(new[] { 10, 11, 12, 13, 14, 15 }, Enumerable.Range(1, 6).Select(l => VarList.GetUpgradeRequireCoin(LiveType.ANIMAL, 0, l)));
        // 640 × 1.08 = 691.2 → 691; 691 × 1.08 = 746.28 → 746.
        Assert.Equal(new[] { 640, 691, 746 }, Enumerable.Range(1, 3).Select(l => VarList.GetUpgradeRequireCoin(LiveType.ANIMAL, 3, l)));
        // Specials: gems, start price plus the rise table's 5 a level.
        Assert.Equal(new[] { 15, 20, 25 }, Enumerable.Range(1, 3).Select(l => VarList.GetUpgradeRequireGem(LiveType.SPECIAL, 2, l)));
        // Home tree: hearts compound by the table's rate (truncated), gems rise by a fixed step.
        int[] tmpHearts = new int[5], tmpGems = new int[5];
        for (int l = 1; l <= 5; l++)
        {
            // Each pass sets both levels and then reads their prices, so index l - 1 holds the
            // price at level l.
            Data.OnUpdateNowHomeTreeMaxAnimalCountLevel(l);
            Data.OnUpdateNowHomeTreeAutoMergeLevel(l);
            tmpHearts[l - 1] = VarList.GetMaxAnimalCountUpgradeRequireCoin();
            tmpGems[l - 1] = VarList.GetAutoMergeUpgradeRequireGem();
        }
        // 100 × 1.5 = 150, × 1.5 = 225, 337.5 → 337, 337 × 1.5 = 505.5 → 505; gems rise 5 a level.
        Assert.Equal(new[] { 100, 150, 225, 337, 505 }, tmpHearts);
        Assert.Equal(new[] { 5, 10, 15, 20, 25 }, tmpGems);
    }
}
