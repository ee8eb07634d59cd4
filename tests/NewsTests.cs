/*
 * Checks the news and feedback flow against the server that StandInServer runs. The Data step
 * fetches news for the saved language and stores it under a per-language key along with an update
 * time. Later starts build news items from that stored value, and feedback posts end up in the
 * server's log file. The stored news is a pipe-separated string that opens with a count; the tests
 * check its prefix, or the whole string when nothing should change.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class NewsTests : Play
{
    [Fact]
    public void FreshInstallInEnglishStartsAndUpdatesTheNews()
    {
        Save("language", "eng");
        Host.Start("MainScene");
        Assert.False(Active("LoadBG"));
        Assert.Equal("Save Local Data: False", Text("SaveLocalData"));
        // On a fresh install none of the 20 news items is active, since nothing has been fetched
        // yet.
        Assert.DoesNotContain(Enumerable.Range(1, 20), i => Active("NewsItem" + i));
        Steps("Data");
        Assert.StartsWith("3|1|Stand-in server is up|", PlayerPrefs.GetString("EnNews"));
        // A nonzero LastUpdateData shows the fetch recorded when it ran.
        Assert.NotEqual(0, SaveSystem.GetInt("LastUpdateData"));
        // Items are built only at start, so a restart is needed before the fetched news shows; the
        // stored count of 3 shows the third item and hides the fourth.
        Restart("MainScene");
        Assert.Equal("Card list", Text("NameNews2"));
        Assert.True(Active("NewsItem3"));
        Assert.False(Active("NewsItem4"));
    }

    [Fact]
    public void RussianNewsIsStoredUnderRuNews()
    {
        Save("language", "rus");
        Host.Start("MainScene");
        Steps("Data");
        Assert.StartsWith("3|1|Сервер-заглушка работает|", PlayerPrefs.GetString("RuNews"));
        // Russian replies go to RuNews only, and EnNews stays empty.
        Assert.Equal("", PlayerPrefs.GetString("EnNews"));
    }

    [Fact]
    public void CurrentNewsGetsNopeAndChangesNothing()
    {
        Save("language", "eng");
        // Builds a stored string with a leading 3, twenty title and text entries and a trailing
        // 64; with this already stored, the reply is nope and the stored value must stay as it
        // was.
        string current = "3" + string.Concat(Enumerable.Repeat("|1|Old|old text", 20)) + "|64";
        PlayerPrefs.SetString("EnNews", current);
        Host.Start("MainScene");
        Steps("Data");
        Assert.Equal("nope", Camera<MainSceneHelper>().ReplyText);
        Assert.Equal(current, PlayerPrefs.GetString("EnNews"));
    }

    [Fact]
    public void ShortReplyStoresNothing()
    {
        Save("language", "eng");
        string reply = Path.Combine(DataPath, "short.txt");
        File.WriteAllText(reply, "9|1|Title|Text|64");
        Host.Start("MainScene");
        // DataURL is a private instance field, so reflection points it at a local file holding a
        // five-field reply; that reply ends up in ReplyText, but EnNews stays empty.
        typeof(MainSceneHelper).GetField("DataURL", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .SetValue(Camera<MainSceneHelper>(), "file://" + reply);
        Steps("Data");
        Assert.Equal("9|1|Title|Text|64", Camera<MainSceneHelper>().ReplyText);
        Assert.Equal("", PlayerPrefs.GetString("EnNews"));
    }

    [Fact]
    public void NewsItemShowsItsTextAndOffNewsTextHidesIt()
    {
        Save("language", "eng");
        Host.Start("MainScene");
        Steps("Data");
        Restart("MainScene");
        // The restart first builds the items from stored news; clicking the second item fills
        // NewsText and moves its panel to the origin.
        Steps("NewsItem2.OnClickNews");
        Assert.Equal("The card list loads two card sets from the stand-in server.", Text("NewsText"));
        Assert.Equal(new Vector3(0, 0, 0), Pos("NewsTextPanel"));
        Steps("OffNewsText");
        Assert.Equal(new Vector3(0, 2000, 0), Pos("NewsTextPanel"));
    }

    [Fact]
    public void FeedbackReachesTheServerLogAndClearsTheFields()
    {
        Host.Start("MainScene");
        Steps("FeedbackText.text=Cards load slowly", "FeedbackEmail.text=me@example.org");
        Camera<MainSceneHelper>().SendFeedback();
        Assert.True(Active("FeedbacksentPanel"));
        Assert.Equal("", Text("FeedbackText"));
        Assert.Equal("", Text("FeedbackEmail"));
        // The sent panel is still shown after 1.0 seconds and gone after 1.3, so it hides within
        // that window.
        Engine.Run(1.0);
        Assert.True(Active("FeedbacksentPanel"));
        Engine.Run(0.3);
        Assert.False(Active("FeedbacksentPanel"));
        // Each log line holds the device id, email and text as tab-separated key=value pairs
        // ending in a newline.
        Assert.Contains($"hwid={SystemInfo.deviceUniqueIdentifier}\tFeedbackEmail=me@example.org\tFeedbackText=Cards load slowly\n", File.ReadAllText(FeedbackLog));
    }

    [Fact]
    public void EmptyFeedbackIsSentTheSameWay()
    {
        Host.Start("MainScene");
        // Existing lines are counted first, because every test in the process writes to the same
        // log and the new line lands at that index.
        int before = File.Exists(FeedbackLog) ? File.ReadAllLines(FeedbackLog).Length : 0;
        Steps("SendFeedback");
        Assert.EndsWith("\tFeedbackEmail=\tFeedbackText=", File.ReadAllLines(FeedbackLog)[before]);
    }
}
