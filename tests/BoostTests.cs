/*
 * Checks the paid boosts (party time, the two creation buffs and the free-gem button) by driving a
 * Play session with text commands and reading the data singleton and on-screen texts. A click
 * counts as accepted or refused from the text Run gives back. Waits let game time pass, while
 * pauses and Restart calls test how each cooldown carries over time away and a reload. Gems and
 * discoveries go in through the game's event manager rather than the save. The static helpers look
 * up the current scene objects on each call, so they still work after a Restart.
 */
using System;
using System.Linq;
using UnityEngine;
using NorvelixLibrary.EnumList;
using Xunit;

public class BoostTests
{
    const string party = "Canvas/PartyTime", buff1 = "Canvas/CreateBuff1", buff2 = "Canvas/CreateBuff2", freeGem = "Canvas/GainGemButton";
    static M_DataManager Data => M_DataManager.Instance;
    /// <summary>
    /// Scans every game object for a T on an active object that passes the filter; First throws
    /// when nothing matches, which fails the test at that point.
    /// </summary>
    static T Find<T>(Func<T, bool> tmpWhere = null) where T : Component => EngineHost.GameObjects.Select(g => g.GetComponent<T>()).First(c => c != null && c.gameObject.activeInHierarchy && (tmpWhere == null || tmpWhere(c)));
    static UI_InGameCreateButton Create => Find<UI_InGameCreateButton>();
    static UI_InGameCreateBuffElement Buff(int i) => Find<UI_InGameCreateBuffElement>(b => b.createIndex == i);
    /// <summary>
    /// Counts saved animal records, not board objects; Discover uses it as the new record's index,
    /// which puts that record at the end of the list.
    /// </summary>
    static int Animals => Data.dbUser.nowActiveLive[LiveType.ANIMAL].Count;

    /// <summary>Gems through the wallet's own event, as any reward gives them.</summary>
    static void Gems(Play tmpPlay, int n)
    {
        M_EventManager.Instance.PostNotification(EVENT_TYPE.GAIN_GEM_UI, null, n);
        // The tenth of a second lets the game run before the caller asserts.
        tmpPlay.Run("wait 0.1");
    }

    /// <summary>An animal found for the first time, as a merge would make it.</summary>
    static void Discover(Play tmpPlay, int tmpLiveIndex)
    {
        M_EventManager.Instance.PostNotification(EVENT_TYPE.CREATE_ANIMAL, null, new CreateLive(LiveType.ANIMAL, Animals, tmpLiveIndex, Vector3.zero, true, false));
        tmpPlay.Run("wait 0.1");
    }

    static bool Refused(Play tmpPlay, string tmpPath) => tmpPlay.Run("click " + tmpPath).Contains("refused");

    [Fact]
    public void PartyTimeSpendsEachNewChargeAtOnceThenTheGaugeSlowsAgain()
    {
        using Play tmpPlay = Play.Tutored();
        // The click turns auto-create off, so new animals come from party time rather than the
        // auto gauge.
        tmpPlay.Run("click Canvas/AutoCreateButton", "wait 4");
        // One gem short of the price is refused, and the single extra gem makes it affordable;
        // nowGem of 0 afterwards shows that exactly the price was taken.
        Gems(tmpPlay, VarList.partyTimeRequireGem - 1);
        Assert.True(Refused(tmpPlay, party));
        Gems(tmpPlay, 1);
        Assert.False(Refused(tmpPlay, party));
        tmpPlay.Run("wait 2");
        Assert.Equal(0, Data.dbUser.nowGem);
        Assert.True(Create.partyBackImage.gameObject.activeSelf);
        // At least one animal per partyTimeEffectSec over about 1.5 s of party, and at most 10,
        // the board's animal limit.
        Assert.InRange(Animals, (int)(1.5f / VarList.partyTimeEffectSec), 10);

        // Past the party, auto-merge frees a spot; a spent charge then takes the normal gauge time.
        tmpPlay.Run("wait " + VarList.partyTimeEffectTime);
        Assert.False(Create.partyBackImage.gameObject.activeSelf);
        // The auto-merge wait frees a board spot, the click spends one of five charges, then 3 s
        // pass.
        tmpPlay.Run("wait " + (VarList.GetAutoMerge() + 1), "click Canvas/CreateButton", "wait 3");
        Assert.Equal("4/5", tmpPlay.Text("Canvas/CreateButton/createButtonText"));
        // With 3 s already gone since the click, this wait ends GetGaugeSpeed + 0.5 s after it:
        // one full gauge at normal speed, so the count is back to 5/5.
        tmpPlay.Run("wait " + (VarList.GetGaugeSpeed() - 2.5f));
        Assert.Equal("5/5", tmpPlay.Text("Canvas/CreateButton/createButtonText"));
    }

    [Fact]
    public void CreationBuffSwitchesTheCreateButtonWhileItCountsDown()
    {
        using Play tmpPlay = Play.Tutored();
        tmpPlay.Run("wait 8");
        Gems(tmpPlay, VarList.createBuffRequireGem[0]);
        // Buff 1 stays locked, and its click is refused, until animal 2 has been discovered, even
        // with its gems in hand.
        Assert.True(Buff(1).buttonLock.activeSelf);
        Assert.True(Refused(tmpPlay, buff1));
        Discover(tmpPlay, 2);
        // Discovering animal 2 unlocks buff 1 only.
        Assert.False(Buff(1).buttonLock.activeSelf);
        Assert.True(Buff(2).buttonLock.activeSelf);

        tmpPlay.Run("click " + buff1, "wait 1.5");
        Assert.Equal(0, Data.dbUser.nowGem);
        // The create button now makes animal 2 and shows its second gauge frame instead of the
        // first.
        Assert.Equal(2, Create.liveIndex);
        Assert.True(Create.createGaugeFrontCase[1].gameObject.activeSelf);
        Assert.False(Create.createGaugeFrontCase[0].gameObject.activeSelf);
        Assert.Equal("11:59", tmpPlay.Text(buff1 + "/elementListImage/timeHourText") + ":" + tmpPlay.Text(buff1 + "/elementListImage/timeMinuteText"));
        tmpPlay.Run("click Canvas/CreateButton", "wait 0.1");
        Assert.Equal(2, Data.dbUser.nowActiveLive[LiveType.ANIMAL].Last().liveIndex);
        tmpPlay.Run("wait 60");
        // A minute of play lowers the minute text by one.
        Assert.Equal("58", tmpPlay.Text(buff1 + "/elementListImage/timeMinuteText"));

        using Play tmpSecond = tmpPlay.Restart(60);
        // The buff survives the reload, and the 60 s given to Restart count against it, taking the
        // minutes from 58 to 57.
        Assert.Equal(2, Create.liveIndex);
        Assert.Equal("57", tmpSecond.Text(buff1 + "/elementListImage/timeMinuteText"));
        // Pausing for the buff's whole cooldown ends it: the button goes back to animal 0 and the
        // first gauge frame, and the countdown text is gone.
        tmpSecond.Run("pause " + VarList.createBuffCooltime[0], "wait 0.2");
        Assert.Equal(0, Create.liveIndex);
        Assert.True(Create.createGaugeFrontCase[0].gameObject.activeSelf);
        Assert.Null(tmpSecond.Text(buff1 + "/elementListImage/timeMinuteText"));
    }

    [Fact]
    public void FreeGemGivesGemsThenLocksForItsCooldownAlsoAfterPause()
    {
        using Play tmpPlay = Play.Tutored();
        UI_GainGemCoolTimeControl tmpCool = Find<UI_GainGemCoolTimeControl>();
        tmpPlay.Run("click " + freeGem, "wait 1");
        // Starting from no gems, one click shows exactly afterAdsRewardGem.
        Assert.Equal(VarList.afterAdsRewardGem.ToString(), tmpPlay.Text("Canvas/Gem/gemText"));
        // 1 s of play has passed, so the finish time lies at most 2 s short of the full cooldown.
        Assert.InRange((Data.dbUser.gainGemFinshTime - EngineHost.Now).TotalSeconds, VarList.gainGemCooltime - 2, VarList.gainGemCooltime);
        float tmpFill = tmpCool.image.fillAmount;
        Assert.True(tmpCool.image.enabled);
        tmpPlay.Run("pause " + (VarList.gainGemCooltime / 2), "wait 1");
        // Half the cooldown spent away lowers the fill by more than 0.4, so the gauge follows the
        // remaining time and not only time in play.
        Assert.True(tmpCool.image.fillAmount < tmpFill - 0.4f);
        Assert.True(Refused(tmpPlay, freeGem));
        // Elapsed is now 1 + half + 1 + (half - 4) = cooldown - 2 s, so the button is still
        // locked.
        tmpPlay.Run("wait " + (VarList.gainGemCooltime / 2 - 4));
        Assert.True(Refused(tmpPlay, freeGem));
        // Three more seconds make it cooldown + 1 s: the gauge hides and the button works again.
        tmpPlay.Run("wait 3");
        Assert.False(tmpCool.image.enabled);
        Assert.False(Refused(tmpPlay, freeGem));
    }

    [Fact]
    public void PartyAndFreeGemCooldownsSurvivePauseAndRestart()
    {
        using Play tmpPlay = Play.Tutored();
        Gems(tmpPlay, 2 * VarList.partyTimeRequireGem);
        // Both boosts start together; 11 s pass, 10 of them away.
        tmpPlay.Run("click " + party, "click " + freeGem, "pause 10", "wait 1");
        // Gems for a second party remain, so this refusal comes from the party's cooldown.
        Assert.True(Refused(tmpPlay, party));
        Assert.True(Create.partyBackImage.gameObject.activeSelf);

        using Play tmpSecond = tmpPlay.Restart(20);
        // After a reload 20 s later, both cooldowns still hold and the party is still showing.
        Assert.True(Refused(tmpSecond, party));
        Assert.True(Refused(tmpSecond, freeGem));
        tmpSecond.Run("wait 1");
        Assert.True(Create.partyBackImage.gameObject.activeSelf);

        using Play tmpThird = tmpSecond.Restart(VarList.partyTimeCooltime - 30);
        // Time since the clicks is now 11 + 20 + 1 + (partyTimeCooltime - 30) + 1 =
        // partyTimeCooltime + 3 s, so the party and both cooldowns are over.
        tmpThird.Run("wait 1");
        Assert.False(Create.partyBackImage.gameObject.activeSelf);
        Assert.False(Refused(tmpThird, freeGem));
        Assert.False(Refused(tmpThird, party));
    }

    [Fact]
    public void BuffEndResetsTheCreateButtonOnlyWhenItStillShowsThatAnimal()
    {
        using Play tmpPlay = Play.Tutored();
        Discover(tmpPlay, 2);
        Discover(tmpPlay, 4);
        // Gems for both buffs, so the refusals below come from the one-buff rule and not the
        // price.
        Gems(tmpPlay, VarList.createBuffRequireGem[0] + VarList.createBuffRequireGem[1]);
        tmpPlay.Run("click " + buff2, "wait 0.1");
        Assert.Equal(4, Create.liveIndex);
        // Only one buff at a time: the other waits while the button holds an animal.
        Assert.True(Refused(tmpPlay, buff1));

        // A save where buff 1 ends in 10 s while buff 2 goes on.
        Data.OnUpdateCreateBuffFinshTime(1, EngineHost.Now.AddSeconds(10));
        using Play tmpSecond = tmpPlay.Restart();
        // Buff 2's animal still holds the button after the reload.
        Assert.Equal(4, Create.liveIndex);
        tmpSecond.Run("wait 11");
        // Buff 1 has ended by now, but the button shows buff 2's animal, so it is left alone.
        Assert.Equal(4, Create.liveIndex);
        tmpSecond.Run("pause " + VarList.createBuffCooltime[1], "wait 0.2");
        // When buff 2 ends, the button drops back to animal 0, and buff 1 can be bought again.
        Assert.Equal(0, Create.liveIndex);
        Assert.False(Refused(tmpSecond, buff1));
    }

    [Fact]
    public void BuffCountdownRoundsMinutesUp()
    {
        using Play tmpPlay = Play.Tutored();
        // Each case sets buff 1's end directly: 7170 s is 1 h 59 min 30 s, which rounds up to
        // 02:00; 10 s rounds up to 00:01; 36330 s (10 h 5 min 30 s) rounds up to 10:06.
        foreach ((int tmpSeconds, string tmpShown) in new[] { (7170, "02:00"), (10, "00:01"), (36330, "10:06") })
        {
            Data.OnUpdateCreateBuffFinshTime(1, EngineHost.Now.AddSeconds(tmpSeconds));
            // The zero-second pause lets no time pass away, and the 0.2 s wait changes none of
            // these rounded minutes.
            tmpPlay.Run("pause 0", "wait 0.2");
            Assert.Equal(tmpShown, tmpPlay.Text(buff1 + "/elementListImage/timeHourText") + ":" + tmpPlay.Text(buff1 + "/elementListImage/timeMinuteText"));
        }
    }
}
