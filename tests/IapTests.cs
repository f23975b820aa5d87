/*
 * Exercises the quiz reward panel and in-app purchases by driving a Play session with typed
 * commands, then checking UI text and the save held by M_DataManager. QuizAt builds a tutored save
 * with chosen quiz progress and reloads it. Block wires IapManager's loading-block callbacks into
 * a two-flag array, and Paid runs commands with BillingStandIn.PaidForTests switched on. Each
 * purchase test calls Block before its clicks so the flags see every on and off call. The tests
 * then assert that the block appeared at least once and ended off. Restart reloads the same save
 * folder to confirm that granted rewards persist.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class IapTests
{
    /// <summary>
    /// The trailing slash lets child names be appended directly, e.g. quiz + "quizTitleText".
    /// </summary>
    const string quiz = "Canvas/BottomBar/AchievementPanel/QuizPanel/";
    const string shop = "Canvas/BottomBar/ShopPanel/";
    /// <summary>
    /// Expression-bodied, so M_DataManager.Instance is read on each use rather than cached across a
    /// Restart.
    /// </summary>
    static M_DataManager Data => M_DataManager.Instance;
    /// <summary>
    /// Takes the first component of type T whose object is active in the hierarchy, skipping
    /// inactive copies; First throws if there is none.
    /// </summary>
    static T Find<T>() where T : Component => EngineHost.GameObjects.Select(g => g.GetComponent<T>()).First(c => c != null && c.gameObject.activeInHierarchy);

    /// <summary>A tutored player whose save holds that quiz progress and completion flag; the quiz panel open.</summary>
    static Play QuizAt(int tmpProgress, bool tmpComplete)
    {
        // The progress and flag are written into the tutored save before Restart, so the new play
        // loads the scene from that state.
        Play tmpPlay = Play.Tutored();
        // Progress is applied as repeated single steps, e.g. QuizAt(1, true) advances once so the
        // second quiz is current.
        for (int i = 0; i < tmpProgress; i++) Data.OnUpdateNowQuizProgress();
        Data.OnUpdateIsNowQuizComplete(tmpComplete);
        // Restart disposes the first play and returns a new one on the same save; the caller owns
        // the returned play and disposes it.
        tmpPlay = tmpPlay.Restart();
        // The quiz sub tab is clicked after the achievement tab opens its panel; the wait lets the
        // panel settle before texts are read.
        tmpPlay.Run("click Canvas/BottomBar/AchievementTab", "click Canvas/BottomBar/AchievementPanel/QuizTab", "wait 1");
        return tmpPlay;
    }

    /// <summary>Records IapManager's loading block (the scene hangs none): [0] shown now, [1] ever shown.</summary>
    static bool[] Block()
    {
        // Index 0 follows the current on/off state, while index 1 is only ever set to true, so it
        // records that the block appeared at all.
        bool[] tmpBlock = { false, false };
        // These assignments replace IapManager's callbacks; the lambdas capture the array, so the
        // test sees later calls after Block returns.
        IapManager.Instance.loadingBlockOn = () => tmpBlock[0] = tmpBlock[1] = true;
        IapManager.Instance.loadingBlockOff = () => tmpBlock[0] = false;
        return tmpBlock;
    }

    /// <summary>Runs the commands with the billing stand-in switched to paid, then back to unpaid.</summary>
    static string Paid(Play tmpPlay, params string[] lines)
    {
        // The finally block puts PaidForTests back to false even if a command throws, so later
        // tests start unpaid.
        BillingStandIn.PaidForTests = true;
        try { return tmpPlay.Run(lines); }
        finally { BillingStandIn.PaidForTests = false; }
    }

    /// <summary>
    /// Regex.Escape makes the part match literally, and Matches counts non-overlapping hits, e.g.
    /// "OnPurchaseFailed" found 9 times returns 9.
    /// </summary>
    static int Count(string tmpText, string tmpPart) => Regex.Matches(tmpText, Regex.Escape(tmpPart)).Count;

    [Fact]
    public void CompletedQuizPaysItsRewardAndMovesOn()
    {
        using Play tmpPlay = QuizAt(0, true);
        // The panel is found before the claim so that the same instance's thumbnails can be
        // compared afterwards.
        UI_QuizPanel tmpPanel = Find<UI_QuizPanel>();
        Assert.Equal("First quiz", tmpPlay.Text(quiz + "quizTitleText"));
        Assert.Equal("Gather 5 animals", tmpPlay.Text(quiz + "quizDescriptionText"));
        Assert.Equal("10", tmpPlay.Text(quiz + "rewardButtonAmountText"));
        Assert.Equal("Claim", tmpPlay.Text(quiz + "rewardButtonText"));
        // Assert.Same checks reference identity: the aim image must be thumbnail 0 itself for quiz
        // 0.
        Assert.Same(tmpPanel.quizAimImageThumbnail[0], tmpPanel.quizAimImage.sprite);
        Assert.True(tmpPanel.rewardButtonGemImage.activeSelf);
        Assert.False(tmpPanel.rewardButtonHeartImage.activeSelf);

        // Claiming the first quiz on a fresh save takes gems from 0 to 10.
        tmpPlay.Run("click " + quiz + "RewardButton", "wait 1");
        Assert.Equal(10, Data.dbUser.nowGem);
        Assert.Equal("Second quiz", tmpPlay.Text(quiz + "quizTitleText"));
        Assert.Equal("Reward", tmpPlay.Text(quiz + "rewardButtonText"));
        Assert.Same(tmpPanel.quizAimImageThumbnail[1], tmpPanel.quizAimImage.sprite);
        Assert.True(tmpPanel.rewardButtonHeartImage.activeSelf);
        // The second quiz is not complete, so the button refuses the click and Run's output
        // reports it.
        Assert.Contains("not interactable", tmpPlay.Run("click " + quiz + "RewardButton"));

        using Play tmpSecond = tmpPlay.Restart();
        // After a reload, progress 1 with the flag cleared shows that the claim was saved and the
        // panel moved on.
        Assert.Equal(1, Data.dbUser.nowQuizProgress);
        Assert.False(Data.dbUser.isNowQuizComplete);
        Assert.Equal(10, Data.dbUser.nowGem);
    }

    [Fact]
    public void HeartQuizPaysHeartsAndTheLastQuizLeavesComingSoon()
    {
        using Play tmpPlay = QuizAt(1, true);
        tmpPlay.Run("click " + quiz + "RewardButton", "wait 1");
        // Quiz 1 pays hearts into nowCoin, compared by its string form; gems stay at 0.
        Assert.Equal("1000", Data.dbUser.nowCoin.ToString());
        Assert.Equal(0, Data.dbUser.nowGem);

        // The last quiz completes while the panel is closed; reopening it shows the flag.
        Data.OnUpdateIsNowQuizComplete(true);
        // The first click closes the already open achievement panel and the second reopens it, so
        // the panel reads the newly set flag.
        tmpPlay.Run("click Canvas/BottomBar/AchievementTab", "wait 1", "click Canvas/BottomBar/AchievementTab", "wait 1");
        Assert.Equal("Third quiz", tmpPlay.Text(quiz + "quizTitleText"));
        tmpPlay.Run("click " + quiz + "RewardButton", "wait 1");
        // The third quiz pays gems: 0 before, 20 after.
        Assert.Equal(20, Data.dbUser.nowGem);
        Assert.Equal("COMING SOON", tmpPlay.Text(quiz + "quizTitleText"));
        // Past the last quiz the amount label prints no line under show, so Text returns null.
        Assert.Null(tmpPlay.Text(quiz + "rewardButtonAmountText"));
        Assert.True(Find<UI_QuizPanel>().clearImage.activeSelf);
        Assert.Contains("not interactable", tmpPlay.Run("click " + quiz + "RewardButton"));
    }

    [Fact]
    public void UnpaidPurchasesShowPricesGiveNothingAndClearTheBlock()
    {
        using Play tmpPlay = Play.Tutored();
        bool[] tmpBlock = Block();
        tmpPlay.Run("click Canvas/BottomBar/ShopTab", "click " + shop + "PackageTab", "wait 1");
        Assert.Equal("$ 2.99", tmpPlay.Text(shop + "PackagePanel/Package0/priceText"));
        Assert.Equal("$ 15.99", tmpPlay.Text(shop + "PackagePanel/Package3/priceText"));
        // Builds nine clicks: Package0 to Package3, the gem shop tab, then Gem0 to Gem4, and
        // finally a 2 s wait.
        string tmpOut = tmpPlay.Run(Enumerable.Range(0, 4).Select(i => "click " + shop + "PackagePanel/Package" + i)
            .Append("click " + shop + "GemShopTab").Concat(Enumerable.Range(0, 5).Select(i => "click " + shop + "GemShopPanel/Gem" + i)).Append("wait 2").ToArray());
        // One failure per purchase click: 4 packages + 5 gem products = 9.
        Assert.Equal(9, Count(tmpOut, "OnPurchaseFailed"));
        Assert.True(tmpBlock[1]);
        Assert.False(tmpBlock[0]);
        Assert.Equal(0, Data.dbUser.nowGem);
        Assert.Equal("0", Data.dbUser.nowCoin.ToString());
        Assert.Empty(Data.dbUser.nowActiveSpecial);
        Assert.Empty(Data.dbUser.nowActiveEgg);
        // Object 72 is among the objects a package grants, so a count of 0 shows that no package
        // extras were handed out.
        Assert.Equal(0, Data.dbUser.nowObjectCount[72]);
        Assert.Equal(0, Data.dbUser.goldenPackageBuyCount);
    }

    [Fact]
    public void PaidGemProductsGiveTheirGemsThroughTheReceiptPost()
    {
        using Play tmpPlay = Play.Tutored();
        bool[] tmpBlock = Block();
        tmpPlay.Run("click Canvas/BottomBar/ShopTab", "click " + shop + "GemShopTab");
        for (int i = 0; i < 5; i++)
        {
            // Each gain is measured from the count just before the click, so earlier products in
            // the loop don't affect the check.
            int tmpBefore = Data.dbUser.nowGem;
            string tmpOut = Paid(tmpPlay, "click " + shop + "GemShopPanel/Gem" + i, "wait 0.5");
            Assert.Equal(VarList.inAppGemAmount[i], Data.dbUser.nowGem - tmpBefore);
            // The posted receipt must carry the product id, and a token starting "token-<product
            // id>-"; the rest of the token is left unchecked.
            Assert.Contains("\"productId\":\"inapp_gem_" + i + "\",\"token\":\"token-inapp_gem_" + i + "-", tmpOut);
            // The validation gets no reply, yet the gem delta above was still granted.
            Assert.Contains("Receipt validation No Response.", tmpOut);
            Assert.True(tmpBlock[1]);
            Assert.False(tmpBlock[0]);
        }
        using Play tmpSecond = tmpPlay.Restart();
        // After a reload the saved gems equal the sum of all five product amounts.
        Assert.Equal(VarList.inAppGemAmount.Sum(), Data.dbUser.nowGem);
    }

    [Fact]
    public void PaidPackagesGiveGemsHeartsAndTheirExtras()
    {
        using Play tmpPlay = Play.Tutored();
        bool[] tmpBlock = Block();
        tmpPlay.Run("click Canvas/BottomBar/ShopTab", "click " + shop + "PackageTab");
        for (int i = 0; i < 4; i++)
        {
            int tmpGem = Data.dbUser.nowGem;
            // nowCoin is parsed through its string into System.Numerics.BigInteger so the before
            // and after values can be subtracted.
            System.Numerics.BigInteger tmpCoin = System.Numerics.BigInteger.Parse(Data.dbUser.nowCoin.ToString());
            Paid(tmpPlay, "click " + shop + "PackagePanel/Package" + i, "wait 0.1");
            Assert.Equal(VarList.inAppPackageGemAmount[i], Data.dbUser.nowGem - tmpGem);
            // Only a lower bound is asserted: the coin gain must reach at least the package's
            // heart amount.
            Assert.True(System.Numerics.BigInteger.Parse(Data.dbUser.nowCoin.ToString()) - tmpCoin >= VarList.inAppPackageHeartAmount[i]);
            Assert.False(tmpBlock[0]);
            if (i == 1)
            {
                // Package 1 adds exactly one special, which must stand within 1 unit of the board
                // origin in x and y.
                Assert.Single(Data.dbUser.nowActiveSpecial);
                Vector3 tmpPos = O_GameFlow.Instance.activeLiveList[LiveType.SPECIAL][0].transform.position;
                Assert.True(new Vector2(tmpPos.x, tmpPos.y).magnitude < 1f, "special at " + tmpPos);
            }
        }
        // Over all four packages the saved eggs are live indices 0 to 4, in that order.
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Data.dbUser.nowActiveEgg.Select(e => e.liveIndex));
        Assert.Equal(1, Data.dbUser.goldenPackageBuyCount);
        // Objects 72 to 81 (ten in all) are each granted once and flagged as new.
        for (int i = 72; i <= 81; i++)
        {
            Assert.Equal(1, Data.dbUser.nowObjectCount[i]);
            Assert.True(Data.dbUser.isShouldShowNewObject[i]);
        }
        tmpPlay.Run("click Canvas/EditButton", "click Canvas/EditPanel/EditPlantTab", "wait 1");
        // The plant edit panel lists 8 entries with a count of 1.
        Assert.Equal(8, Count(tmpPlay.Run("show Canvas/EditPanel/EditPlantPanel"), "editElementCountText: 1"));
    }

    [Fact]
    public void RestoresEndWithTheBlockOff()
    {
        using Play tmpPlay = Play.Tutored();
        bool[] tmpBlock = Block();
        string tmpOut = tmpPlay.Run("click Canvas/BottomBar/ShopTab", "click " + shop + "GemShopTab", "click " + shop + "GemShopPanel/RestoreButton");
        // On this platform restore fails at once, but the block is still switched on and back off.
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", tmpOut);
        Assert.True(tmpBlock[1]);
        Assert.False(tmpBlock[0]);

        // The direct restore call turns the block on and leaves it on until the 1.2 s wait has
        // passed.
        IapManager.Instance.MakeAndroidRestore();
        Assert.True(tmpBlock[0]);
        tmpPlay.Run("wait 1.2");
        Assert.False(tmpBlock[0]);
        Assert.Equal(0, Data.dbUser.nowGem);
    }

    [Fact]
    public void UnknownProductAndUninitialisedStoreAreRefusedEvenWhenPaid()
    {
        using Play tmpPlay = Play.Tutored();
        bool[] tmpBlock = Block();
        tmpPlay.Run("click Canvas/BottomBar/ShopTab", "click " + shop + "GemShopTab");
        // Overwriting the product id field makes the Gem0 button ask for an id the store rejects,
        // even while paid.
        IapManager.Instance.inapp_gem_0 = "inapp_gem_unknown";
        Assert.Contains("BuyProductID: FAIL. Not purchasing product", Paid(tmpPlay, "click " + shop + "GemShopPanel/Gem0", "wait 0.5"));
        Assert.True(tmpBlock[1]);
        Assert.False(tmpBlock[0]);

        // The store has not answered initialisation.
        IapManager.Instance.OnInitialized(null, null);
        string tmpOut = Paid(tmpPlay, "click " + shop + "GemShopPanel/Gem1", "wait 0.5", "click " + shop + "GemShopPanel/RestoreButton");
        Assert.Contains("BuyProductID FAIL. Not initialized.", tmpOut);
        Assert.Contains("RestorePurchases FAIL. Not initialized.", tmpOut);
        Assert.False(tmpBlock[0]);
        Assert.Equal(0, Data.dbUser.nowGem);
    }
}
