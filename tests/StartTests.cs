/*
 * Checks a fresh save's start: zero hearts and gems, 0/5 create charges and the tutorial shown. It
 * plays past the tutorial, then opens a second Play on the first run's data path. That run must
 * show the same hearts, gems, charges and creature list, with no tutorial.
 */
using System.Linq;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Keeps the show lines that start with ANIMAL and cuts each before " at ", so positions do not
    /// enter the comparison; a line without " at " gives IndexOf -1 and Substring throws.
    /// </summary>
    static string Board(Play tmpPlay) => string.Join("\n", tmpPlay.Run("show").Split('\n').Where(l => l.StartsWith("ANIMAL")).Select(l => l.Substring(0, l.IndexOf(" at "))));

    [Fact]
    public void NewPlayerStartsAndReturningPlayerIsRestored()
    {
        using Play tmpPlay = new Play();
        Assert.Equal("0", tmpPlay.Text("Canvas/Coin/coinText"));
        Assert.Equal("0", tmpPlay.Text("Canvas/Gem/gemText"));
        Assert.Equal("0/5", tmpPlay.Text("Canvas/CreateButton/createButtonText"));
        Assert.Contains("Canvas/TutorialPanel/", tmpPlay.Run("show Canvas/TutorialPanel"));

        tmpPlay.Run("click Canvas/TutorialPanel/CompleteButton", "wait 20", "click Canvas/CreateButton", "wait 20");
        string tmpCoin = tmpPlay.Text("Canvas/Coin/coinText");
        string tmpCharges = tmpPlay.Text("Canvas/CreateButton/createButtonText");
        string tmpBoard = Board(tmpPlay);
        Assert.NotEqual("0", tmpCoin);
        Assert.NotEqual("", tmpBoard);

        // A second run on the same save, as the example starts it: its clock goes on from the first.
        tmpPlay.Dispose();
        using Play tmpSecond = new Play(tmpPlay.dataPath);
        Assert.Equal(tmpCoin, tmpSecond.Text("Canvas/Coin/coinText"));
        Assert.Equal("0", tmpSecond.Text("Canvas/Gem/gemText"));
        Assert.Equal(tmpCharges, tmpSecond.Text("Canvas/CreateButton/createButtonText"));
        Assert.Equal(tmpBoard, Board(tmpSecond));
        Assert.DoesNotContain("Canvas/TutorialPanel/", tmpSecond.Run("show Canvas/TutorialPanel"));
    }
}
