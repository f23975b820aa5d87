/*
 * Drives the shop and edit-mode screens through a Play session's text commands (click, wait, drag,
 * tap, show). It checks both what the UI prints and the state held by M_DataManager and
 * O_GameFlow. Most tests first raise owned counts and call Restart, act on the running scene, then
 * restart again on the same save to see what persisted. The helpers read printed fields by regex,
 * find active components, order placed objects by index and read sprite tints. Positions are
 * compared as rounded "x,y" strings and fades as alpha values.
 */
using System.Linq;
using System.Text.RegularExpressions;
using NorvelixLibrary.EnumList;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// EditRow clicks the first row of the edit list; each click places one owned copy of object 0
    /// on the board in the tests below.
    /// </summary>
    const string Shop = "Canvas/BottomBar/ShopPanel/", Edit = "Canvas/EditPanel/", EditRow = "click Canvas/EditPanel/EditLivePanel/0";
    static M_DataManager D => M_DataManager.Instance;

    /// <summary>
    /// Posts with a null sender, so a test changes hearts or gems through the event listeners
    /// rather than writing the balance directly.
    /// </summary>
    static void Post(EVENT_TYPE tmpType, object tmpParam) => M_EventManager.Instance.PostNotification(tmpType, null, tmpParam);

    /// <summary>A text field under the object at that path, as `show` prints it.</summary>
    static string Field(Play tmpPlay, string tmpPath, string tmpField)
    {
        // The group takes the rest of the line after "/field: ", since . stops at a newline; the
        // \r from CRLF output is trimmed, and null comes back when the field is not printed, so an
        // equality assert then fails.
        Match m = Regex.Match(tmpPlay.Run("show " + tmpPath), "/" + tmpField + ": (.*)");
        return m.Success ? m.Groups[1].Value.TrimEnd('\r') : null;
    }

    /// <summary>
    /// Takes the first active-in-hierarchy GameObject that has a T; First throws when there is
    /// none, so a missing component fails the test instead of yielding null.
    /// </summary>
    static T One<T>() where T : Component => EngineHost.GameObjects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).First(c => c != null);
    /// <summary>
    /// Sorted by index, so Board()[1] and the index sequences follow the placement numbering rather
    /// than list order.
    /// </summary>
    static P_Object[] Board() => O_GameFlow.Instance.activeObjectList.OrderBy(o => o.index).ToArray();
    /// <summary>
    /// Rounding to two decimals keeps float noise out of the comparison: a position of (3.0001,
    /// 3.9999) prints as "3,4".
    /// </summary>
    static string At(P_Object o) => System.Math.Round(o.trans.position.x, 2) + "," + System.Math.Round(o.trans.position.y, 2);
    /// <summary>
    /// Reads the child renderer named "Sprite"; its color is what the alpha and tint asserts check.
    /// </summary>
    static Color Tint(Component tmpThing) => tmpThing.gameObject.GetComponentsInChildren<SpriteRenderer>().First(r => r.name == "Sprite").color;

    /// <summary>A saved player who owns tmpCount copies of object 0, started again.</summary>
    static Play Owning(int tmpCount)
    {
        Play tmpPlay = Play.Tutored();
        // Counts are raised on the first run and Restart returns a run on that save, so the test
        // starts owning tmpCount copies with none yet placed.
        for (int i = 0; i < tmpCount; i++) D.OnUpdateNowObjectCount(0);
        return tmpPlay.Restart();
    }

    [Fact]
    public void BuyingADecorationTakesHeartsRaisesThePriceAndAddsItToTheEditList()
    {
        using Play tmpPlay = Play.Tutored();
        string tmpRow = Shop + "LivePanel/0";
        tmpPlay.Run("click Canvas/BottomBar/ShopTab");
        // The row reports hidden at first; after waiting 20 s and pressing create, it shows its
        // name, effect, 0/0 count and price.
        Assert.Contains("hidden", tmpPlay.Run("click " + tmpRow));
        tmpPlay.Run("wait 20", "click Canvas/CreateButton", "wait 1");
        Assert.Equal("Rabbit Burrow", Field(tmpPlay, tmpRow, "elementListLevelText"));
        Assert.Equal("Rabbit income +10%", Field(tmpPlay, tmpRow, "elementListDescriptionText"));
        Assert.Equal("0/0", Field(tmpPlay, tmpRow, "elementListObjectCountText"));
        Assert.Equal("50", Field(tmpPlay, tmpRow, "elementListButtonCoinText"));
        // Sets the balance to 49 whatever it held: with 12 hearts, 49 - 12 = 37 is added. That is
        // one short of the 50 price, so the buy button is not interactable.
        Post(EVENT_TYPE.GAIN_COIN_UI, 49f - float.Parse(D.dbUser.nowCoin.ToString()));
        Assert.Contains("not interactable", tmpPlay.Run("click " + tmpRow));
        // One more heart makes exactly 50; the buy leaves 0, the count reads 0/1 and the price
        // rises 20% to 60.
        Post(EVENT_TYPE.GAIN_COIN_UI, 1f);
        tmpPlay.Run("click " + tmpRow);
        Assert.Equal("0", D.dbUser.nowCoin.ToString());
        Assert.Equal("0/1", Field(tmpPlay, tmpRow, "elementListObjectCountText"));
        Assert.Equal("60", Field(tmpPlay, tmpRow, "elementListButtonCoinText"));
        Assert.True(One<UI_ObjectNewControl>().newObject.activeSelf);

        using Play tmpSecond = tmpPlay.Restart();
        tmpSecond.Run("click Canvas/BottomBar/ShopTab");
        Assert.Equal("0/1", Field(tmpSecond, tmpRow, "elementListObjectCountText"));
        tmpSecond.Run("click Canvas/BottomBar/ShopTab", "click Canvas/EditButton", "wait 1");
        Assert.Equal("1", Field(tmpSecond, Edit + "EditLivePanel/0", "editElementCountText"));
        Assert.True(One<UI_InGameEditElement>().newObject.activeInHierarchy);
    }

    [Fact]
    public void EditModePlacesDragsRemovesAndSavesDecorations()
    {
        using Play tmpPlay = Owning(2);
        tmpPlay.Run("wait 20", "click Canvas/CreateButton", "wait 1");
        // The rabbit is kept to check that edit mode hides creatures (alpha 0) and that leaving it
        // restores alpha 1.
        P_Live tmpLive = O_GameFlow.Instance.activeLiveList[LiveType.ANIMAL][0];
        GameObject tmpRemove = One<UI_InGameUIManager>().removeObjectButton;
        tmpPlay.Run("click Canvas/EditButton", "wait 1");
        Assert.Equal(GameState.EDIT, O_GameFlow.Instance.nowGameState);
        Assert.Equal(0f, Tint(tmpLive).a);
        Assert.Equal("2", Field(tmpPlay, Edit + "EditLivePanel/0", "editElementCountText"));

        // Placing one copy puts it at the origin, selected, shows the remove button and drops the
        // list count from 2 to 1.
        tmpPlay.Run(EditRow, "wait 1");
        P_Object tmpFirst = Board().Single();
        Assert.Equal("0,0", At(tmpFirst));
        Assert.True(tmpFirst.isNowSelect && tmpRemove.activeSelf);
        Assert.Equal("1", Field(tmpPlay, Edit + "EditLivePanel/0", "editElementCountText"));
        // After the drag the first copy reads 3,4; the second placement uses the last owned copy,
        // so the row then reports not interactable.
        tmpPlay.Run("drag 0 0 3 3", EditRow, "wait 1");
        P_Object tmpSecondObject = Board()[1];
        Assert.Equal("3,4", At(tmpFirst));
        Assert.Contains("not interactable", tmpPlay.Run(EditRow));
        // SetColor: the selected one white (red while overlapping), the others translucent.
        Assert.Equal(Color.white, Tint(tmpSecondObject));
        Assert.Equal(VarList.editObjectAlpah, Tint(tmpFirst).a, 3);
        // overlapObject is forced to 1 and SetColor called directly, so the selected copy turns
        // red without a real overlap.
        tmpSecondObject.overlapObject = 1;
        tmpSecondObject.SetColor();
        tmpPlay.Run("wait 1");
        Assert.Equal(Color.red, Tint(tmpSecondObject));

        // A tap away from both copies hides the remove button; tapping 0 0 then selects the second
        // copy, so removal leaves exactly the first.
        tmpPlay.Run("tap 5 -8");
        Assert.False(tmpRemove.activeSelf);
        tmpPlay.Run("tap 0 0", "click Canvas/RemoveObjectButton", "wait 1");
        Assert.Same(tmpFirst, Board().Single());
        // The removed copy goes back to the list count, 0 back to 1.
        Assert.Equal("1", Field(tmpPlay, Edit + "EditLivePanel/0", "editElementCountText"));
        tmpPlay.Run("click " + Edit + "CompleteButton", "wait 1");
        Assert.Equal(GameState.GENERAL, O_GameFlow.Instance.nowGameState);
        Assert.Equal(1f, Tint(tmpLive).a);

        using Play tmpNext = tmpPlay.Restart();
        tmpNext.Run("wait 1");
        Assert.Equal("3,4", At(Board().Single()));
        tmpNext.Run("click Canvas/EditButton", "wait 1");
        Assert.Equal("1", Field(tmpNext, Edit + "EditLivePanel/0", "editElementCountText"));
    }

    [Fact]
    public void ObjectActiveModeFadesDecorationsAndIsKept()
    {
        using Play tmpPlay = Owning(1);
        // One copy is placed and edit mode left, so it is saved and shown at full alpha before
        // active mode is toggled.
        tmpPlay.Run("click Canvas/EditButton", "wait 1", EditRow, "click " + Edit + "CompleteButton", "wait 1");
        Assert.Equal(1f, Tint(Board().Single()).a);
        tmpPlay.Run("click Canvas/ObjectActiveModeButton", "wait 1");
        // The fade is compared to three decimal places; it survives a restart, and a second toggle
        // restores alpha 1.
        Assert.Equal(VarList.activeModeOffObjectAlpah, Tint(Board().Single()).a, 3);

        using Play tmpSecond = tmpPlay.Restart();
        tmpSecond.Run("wait 1");
        Assert.Equal(VarList.activeModeOffObjectAlpah, Tint(Board().Single()).a, 3);
        tmpSecond.Run("click Canvas/ObjectActiveModeButton", "wait 1");
        Assert.Equal(1f, Tint(Board().Single()).a);
    }

    [Fact]
    public void PricesRiseByTypeExceptNestsAndGemPricesSkipGoldenPackageCopies()
    {
        using Play tmpPlay = Play.Tutored();
        // LIVE and RIVER +20% a copy, STRUCTURE and PLANT +30%, nests 25..28 fixed.
        int[] tmpIndex = { 0, 29, 8, 9, 25 };
        // Each row holds the price before the 1st, 2nd and 3rd copy: 50×1.2 = 60, 60×1.2 = 72;
        // 200×1.3 = 260, 260×1.3 = 338; index 25 stays 500.
        int[,] tmpPrice = { { 50, 60, 72 }, { 300, 360, 432 }, { 200, 260, 338 }, { 400, 520, 676 }, { 500, 500, 500 } };
        for (int i = 0; i < tmpIndex.Length; i++)
        {
            for (int k = 0; k < 3; k++)
            {
                Assert.Equal(tmpPrice[i, k], VarList.GetBuyRequireCoin(tmpIndex[i]));
                // The count rises after each check, so the next column sees one more copy owned.
                D.OnUpdateNowObjectCount(tmpIndex[i]);
            }
        }
        // A gem row (object 41, the 14th STRUCTURE row) spends gems; row 9 is the first nest.
        Post(EVENT_TYPE.GAIN_GEM_UI, 10);
        string tmpRow = Shop + "StructurePanel/13";
        // With exactly 10 gems, buying row 13 leaves 0 gems and one copy of object 41; the next
        // price of 15 is then refused.
        tmpPlay.Run("click Canvas/BottomBar/ShopTab", "click " + Shop + "StructureTab", "wait 1", "click " + tmpRow);
        Assert.Equal(0, D.dbUser.nowGem);
        Assert.Equal(1, D.dbUser.nowObjectCount[41]);
        Assert.Equal("15", Field(tmpPlay, tmpRow, "elementListButtonCoinText"));
        Assert.Contains("not interactable", tmpPlay.Run("click " + tmpRow));
        // The nest row's description is compared with the localized text for that key, not a fixed
        // string.
        Assert.Equal(LocalizationManager.instance.GetLocalizedValue("둥지설명"), Field(tmpPlay, Shop + "StructurePanel/9", "elementListDescriptionText"));

        // The golden package gives object 72 without raising its gem price.
        D.OnUpdateGoldenPackageBuyCount();
        // The copy counted after the golden package leaves the gem price at 30; only the next copy
        // lifts it by 5 to 35.
        D.OnUpdateNowObjectCount(72);
        Assert.Equal(30, VarList.GetBuyRequireGem(72));
        D.OnUpdateNowObjectCount(72);
        Assert.Equal(35, VarList.GetBuyRequireGem(72));
    }

    [Fact]
    public void RemovingADecorationRenumbersTheLaterOnes()
    {
        using Play tmpPlay = Owning(3);
        // Three copies are placed and dragged apart; the tap at -3 -4 picks the copy dragged by -3
        // -5, and removing it leaves the others renumbered 0, 1.
        tmpPlay.Run("click Canvas/EditButton", "wait 1", EditRow, "drag 0 0 -3 -5", EditRow, "drag 0 0 3 3", EditRow, "drag 0 0 0 5");
        tmpPlay.Run("tap -3 -4", "click Canvas/RemoveObjectButton", "wait 1");
        Assert.Equal(new[] { 0, 1 }, Board().Select(o => o.index));
        // The saved list in dbUser is renumbered too, not only the board.
        Assert.Equal(new[] { 0, 1 }, D.dbUser.nowActiveObject.Select(o => o.index));
        // Completing saves the renumbered pair, which reloads at 3,4 and 0,6.
        tmpPlay.Run("click " + Edit + "CompleteButton");

        using Play tmpSecond = tmpPlay.Restart();
        tmpSecond.Run("wait 1");
        Assert.Equal(new[] { "3,4", "0,6" }, Board().Select(At));
    }

    [Fact]
    public void PlacementsAndPositionsAreSavedOnlyWhenEditModeIsLeft()
    {
        using Play tmpPlay = Owning(2);
        tmpPlay.Run("click Canvas/EditButton", "wait 1", EditRow, "drag 0 0 3 3", "click " + Edit + "CompleteButton");
        // The second edit session drags and places but is never completed, so the restart shows
        // only the first session: one copy at 3,4 and an active count of 1.
        tmpPlay.Run("click Canvas/EditButton", "wait 1", "drag 3 4 -3 -5", EditRow, "wait 1");

        using Play tmpSecond = tmpPlay.Restart();
        tmpSecond.Run("wait 1");
        Assert.Equal("3,4", At(Board().Single()));
        Assert.Equal(1, D.dbUser.nowActiveObjectCount[0]);
    }
}
