/*
 * Checks creating, paying, merging and saving animals by driving a Play session with text commands
 * and comparing screen texts, live board objects and saved records. Manual gives a fresh tutored
 * player with both auto gauges off. Board writes a chosen set of animals and charges into the
 * save, then restarts so the game loads them. AssertSavedMatchesBoard is the shared check after a
 * board change: same count, matching kinds, and saved indexes that run from 0 without gaps.
 * Restart is used throughout to show that each change also reached the save.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using NorvelixLibrary.EnumList;

public class CreatureTests
{
    const string Charges = "Canvas/CreateButton/createButtonText", Coin = "Canvas/Coin/coinText", PerSecond = "Canvas/CoinPerSecond/coinPerSecondText";
    const string Row = "Canvas/BottomBar/UpgradePanel/AnimalPanel/UpgradeElement(Clone)/elementListLevelText";

    static M_DataManager Data => M_DataManager.Instance;
    static List<P_Live> Animals => O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL];
    static List<J_ActiveLiveInfo> Saved => Data.dbUser.nowActiveLive[LiveType.ANIMAL];
    static void Post(EVENT_TYPE tmpType, object tmpParam) => M_EventManager.Instance.PostNotification(tmpType, null, tmpParam);
    /// <summary>
    /// Invariant culture keeps the decimal point a dot, so drag commands read the same under any
    /// locale.
    /// </summary>
    static string At(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);

    // A tutored new player with both auto gauges switched off by their toggles.
    static Play Manual()
    {
        Play tmpPlay = Play.Tutored();
        tmpPlay.Run("click Canvas/AutoCreateButton", "click Canvas/AutoMergeButton");
        return tmpPlay;
    }

    // A save made for a test: these animals on the board, the given charges, auto-merge off.
    static Play Board(int tmpCharges, params int[] tmpLiveIndex)
    {
        Play tmpPlay = Play.Tutored();
        // Five animals to a row, rows 3 apart going down from y = 5: the sixth (Saved.Count 5)
        // goes to (-4, 2). These go into the save, not onto the board.
        foreach (int i in tmpLiveIndex) Data.OnUpdateNowActiveLive(LiveType.ANIMAL, i, new Vector3(-4f + 2f * (Saved.Count % 5), 5f - 3f * (Saved.Count / 5), 0f));
        Data.OnUpdateNowCreateAnimalOnce(tmpCharges);
        Data.OnUpdateIsAutoMerge(false);
        // Restart makes the game load the edited save; tests use the returned session.
        return tmpPlay.Restart();
    }

    static void AssertSavedMatchesBoard()
    {
        Assert.Equal(Animals.Count, Saved.Count);
        // Each board animal's index must point at a saved record of the same kind, and the
        // records' own indexes must run 0, 1, 2 in order.
        foreach (P_Live tmpLive in Animals) Assert.Equal(tmpLive.liveIndex, Saved[tmpLive.index].liveIndex);
        for (int i = 0; i < Saved.Count; i++) Assert.Equal(i, Saved[i].index);
    }

    [Fact]
    public void ChargeMakesAnAnimalThatIsSaved()
    {
        using Play tmpPlay = Manual();
        Assert.Equal("0/" + VarList.GetMaxCreateCount(), tmpPlay.Text(Charges));
        tmpPlay.Run("wait " + (VarList.GetGaugeSpeed() + 0.1f).ToString(CultureInfo.InvariantCulture));
        // One gauge of GetGaugeSpeed plus 0.1 s gives one charge, and 5 is the shown maximum.
        Assert.Equal("1/5", tmpPlay.Text(Charges));

        tmpPlay.Run("click Canvas/BottomBar/UpgradeTab");
        // No row lists an animal before the first one exists.
        Assert.Null(tmpPlay.Text(Row));
        tmpPlay.Run("click Canvas/CreateButton");
        // Single fails unless the click made exactly one animal.
        Vector3 tmpPos = Animals.Single().transform.position;
        Assert.Equal("0/5", tmpPlay.Text(Charges));
        Assert.Contains("ANIMAL liveIndex 0 index 0", tmpPlay.Run("show"));
        Assert.Equal("Lv. 1 Rabbit", tmpPlay.Text(Row));

        using Play tmpSecond = tmpPlay.Restart();
        Assert.Equal("0/5", tmpSecond.Text(Charges));
        // Animals move about, so the reloaded one need only lie within 0.3 of where it was.
        Assert.True(Vector2.Distance(tmpPos, Animals.Single().transform.position) < 0.3f);
    }

    [Fact]
    public void NoChargeOrFullBoardMakesNoAnimal()
    {
        using (Play tmpPlay = Manual())
        {
            tmpPlay.Run("click Canvas/CreateButton");
            // A refused click turns the count red; half a second later it is plain again.
            Assert.Equal("0/5 (red)", tmpPlay.Text(Charges));
            Assert.Empty(Animals);
            Assert.Equal("No creations left", tmpPlay.Text("Canvas/InteractionText"));
            tmpPlay.Run("wait 0.5");
            Assert.Equal("0/5", tmpPlay.Text(Charges));
        }
        // Full board: neither the button nor auto-create (on) adds one.
        using Play tmpFull = Board(1, Enumerable.Repeat(0, VarList.GetMaxAnimalCount()).ToArray());
        // All 10 spots hold rabbits, with one charge, and auto-create is left on.
        Assert.Equal("10/10", tmpFull.Text("Canvas/AnimalCount/liveCountText"));
        // The refusal flashes the animal count, not the fish count.
        tmpFull.Run("click Canvas/CreateButton");
        Assert.Equal("10/10 (red)", tmpFull.Text("Canvas/AnimalCount/liveCountText"));
        Assert.Equal("0/3", tmpFull.Text("Canvas/FishCount/liveCountText"));
        // 31 s at one charge per 7 s refill 1 charge to 5, yet no animal is added and the red
        // flash has gone.
        tmpFull.Run("wait 31");
        Assert.Equal("10/10", tmpFull.Text("Canvas/AnimalCount/liveCountText"));
        Assert.Equal(10, Animals.Count);
        Assert.Equal("5/5", tmpFull.Text(Charges));
    }

    [Fact]
    public void OfflineChargesOnePerSevenSecondsCapped()
    {
        using Play tmpPlay = Manual();
        tmpPlay.Run("pause 20.5", "wait 0.2");
        // 20.5 s away at one charge per 7 s gives 2 charges, since 20.5 / 7 is 2.9, rounded down.
        Assert.Equal("2/5", tmpPlay.Text(Charges));
        // The charges gained away are kept, so a quick restart still shows them.
        using Play tmpSecond = tmpPlay.Restart();
        Assert.Equal("2/5", tmpSecond.Text(Charges));
        using Play tmpThird = tmpSecond.Restart(70);
        // 70 s away would give 10 charges; the cap keeps it at 5.
        Assert.Equal("5/5", tmpThird.Text(Charges));
    }

    [Fact]
    public void CreaturesPayHeartsAndRateFollowsBoard()
    {
        using Play tmpPlay = Board(0, 0, 0);
        tmpPlay.Run("wait 0.1");
        // With two rabbits, the shown rate is their pay summed and divided by 5, one payment per 5
        // s each.
        Assert.Equal((2 * VarList.GetCreateCoin(LiveType.ANIMAL, 0, 1) / 5).ToString(), tmpPlay.Text(PerSecond));

        // Two leave, one of the next kind comes; merged at once, before they wander under the golden fruit.
        tmpPlay.Run("drag " + At(Animals[1].transform.position) + " " + At(Animals[0].transform.position), "wait 0.1");
        float tmpPay = VarList.GetCreateCoin(LiveType.ANIMAL, 1, 1);
        Assert.Equal((tmpPay / 5).ToString(), tmpPlay.Text(PerSecond));
        tmpPlay.Run("wait 10.2");
        // One animal of the next kind pays tmpPay, and 10.2 s covers two payments, so the wallet
        // holds twice that.
        Assert.Equal((2 * tmpPay).ToString(), tmpPlay.Text(Coin));
        Assert.Equal((2 * tmpPay).ToString(), Data.dbUser.nowCoin.ToString());
    }

    [Fact]
    public void HappyObjectRaisesPay()
    {
        using Play tmpPlay = Play.Tutored();
        Data.OnUpdateNowActiveLive(LiveType.ANIMAL, 0, Vector3.zero);
        Data.OnUpdateNowActiveObject(0, new Vector3(3f, 0f, 0f));
        Data.EditComplete();
        // Animal 0 at the origin and object 0 three units to its right are written into the save;
        // auto-create off keeps that animal alone.
        Data.OnUpdateIsAutoCreate(false);
        using Play tmpSecond = tmpPlay.Restart();
        tmpSecond.Run("wait 20.5");
        // Each payment is raised by happyEffect per cent, 20.5 s gives four payments, and the
        // shown coin drops the fraction.
        float tmpPay = VarList.GetCreateCoin(LiveType.ANIMAL, 0, 1) * (1 + Data.objectInfo[0].happyEffect * 0.01f);
        Assert.Equal(((int)(4 * tmpPay)).ToString(), tmpSecond.Text(Coin));
    }

    [Fact]
    public void WalletNeverBelowZeroSavedAndRefreshesButtons()
    {
        using Play tmpFirst = Play.Tutored();
        // A level for animal 0 is saved before the reload, so the upgrade tab has a row whose
        // button can be checked.
        Data.OnUpdateNowLiveLevel(LiveType.ANIMAL, 0, 1);
        using Play tmpPlay = tmpFirst.Restart();
        tmpPlay.Run("click Canvas/BottomBar/UpgradeTab");
        Button tmpParty = EngineHost.GameObjects.Select(g => g.GetComponent<UI_InGamePartyTimeElement>()).First(x => x != null).elementListButton;
        Button tmpUpgrade = EngineHost.GameObjects.Select(g => g.GetComponent<UI_InGameUIUpgradeElement>()).First(x => x != null && x.gameObject.activeInHierarchy).elementListButton;
        Assert.False(tmpParty.interactable || tmpUpgrade.interactable);
        Post(EVENT_TYPE.GAIN_COIN_UI, 1000f);
        Post(EVENT_TYPE.GAIN_GEM_UI, 30);
        // The buttons change as soon as the gains are posted, with no wait; the texts are read
        // only after 2 s.
        Assert.True(tmpParty.interactable && tmpUpgrade.interactable);
        tmpPlay.Run("wait 2");
        Assert.Equal("1000", tmpPlay.Text(Coin));
        Assert.Equal("30", tmpPlay.Text("Canvas/Gem/gemText"));

        Post(EVENT_TYPE.GAIN_GEM_UI, -10);
        // 20 gems left no longer pay for party time.
        Assert.False(tmpParty.interactable);
        Post(EVENT_TYPE.GAIN_COIN_UI, -5000f);
        Post(EVENT_TYPE.GAIN_GEM_UI, -50);
        // Losses larger than the wallet leave 0 coins and 0 gems, never a negative total.
        Assert.False(tmpUpgrade.interactable);
        tmpPlay.Run("wait 2");
        Assert.Equal("0", tmpPlay.Text(Coin));
        Assert.Equal("0", tmpPlay.Text("Canvas/Gem/gemText"));

        Post(EVENT_TYPE.GAIN_COIN_UI, 7f);
        Post(EVENT_TYPE.GAIN_GEM_UI, 4);
        using Play tmpSecond = tmpPlay.Restart();
        // Gains after that start from 0, and the reload reads 7 and 4 back from the save.
        Assert.Equal("7", tmpSecond.Text(Coin));
        Assert.Equal("4", tmpSecond.Text("Canvas/Gem/gemText"));
    }

    [Fact]
    public void DragMergesIntoTheNextAnimal()
    {
        using Play tmpPlay = Board(0, 0, 0);
        tmpPlay.Run("drag " + At(Animals[1].transform.position) + " " + At(Animals[0].transform.position));
        // Dropping one rabbit on the other leaves a single animal of the next kind, with level 1
        // recorded for that kind.
        Assert.Equal(1, Animals.Single().liveIndex);
        Assert.Equal(1, Data.dbUser.nowLiveLevel[LiveType.ANIMAL][1]);
        AssertSavedMatchesBoard();
        using Play tmpSecond = tmpPlay.Restart();
        Assert.Equal(1, Animals.Single().liveIndex);
    }

    [Fact]
    public void AutoGaugesActAndTogglesAreKept()
    {
        using Play tmpPlay = Board(1, 0, 0);
        // Auto-merge is switched on and auto-create stays on: the two rabbits merge into animal 1,
        // and a charge makes a new rabbit.
        tmpPlay.Run("click Canvas/AutoMergeButton", "wait " + (VarList.GetAutoMerge() + 0.5f).ToString(CultureInfo.InvariantCulture));
        Assert.Equal(new[] { 0, 1 }, Animals.Select(l => l.liveIndex).OrderBy(x => x));
        Assert.Equal("4/5", tmpPlay.Text(Charges));
        Assert.Equal("Auto create", tmpPlay.Text("Canvas/AutoCreateButton/autoCreateGaugeText"));
        AssertSavedMatchesBoard();

        // Both toggles go off; their state is saved, so after the reload they read Off and 31 s
        // change nothing.
        tmpPlay.Run("click Canvas/AutoCreateButton", "click Canvas/AutoMergeButton");
        using Play tmpSecond = tmpPlay.Restart();
        Assert.Equal("Off", tmpSecond.Text("Canvas/AutoCreateButton/autoCreateGaugeText"));
        Assert.Equal("Off", tmpSecond.Text("Canvas/AutoMergeButton/autoMergeGaugeText"));
        tmpSecond.Run("wait 31");
        Assert.Equal(2, Animals.Count);
    }

    [Fact]
    public void RemovalRenumbersLaterAnimals()
    {
        // The merged pair lies before and after the animal that stays.
        using Play tmpPlay = Board(0, 0, 1, 0);
        // The third animal is dropped on the first; the one between them stays.
        tmpPlay.Run("drag " + At(Animals[2].transform.position) + " " + At(Animals[0].transform.position));
        // The two left are renumbered 0 and 1 with no gap.
        Assert.Equal(new[] { 0, 1 }, Animals.Select(l => l.index).OrderBy(x => x));
        AssertSavedMatchesBoard();
        P_Live tmpKept = Animals.First(l => l.index == 0);
        // Moving the kept animal writes its new x into its saved record.
        tmpPlay.Run("drag " + At(tmpKept.transform.position) + " 4 -8");
        Assert.Equal(4f, Saved[0].posX, 0.2f);
        Assert.Equal(1, Saved[1].liveIndex);
    }
}
