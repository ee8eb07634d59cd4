/*
 * Drives the main menu scene through Host and Engine and checks what it shows: when the loading
 * overlay hides, hint and profile texts read from saved values, panel positions toggled by their
 * controls, animator flags, a language switch that lasts across a restart, the scene buttons and
 * the link control. Each test starts in the empty data folder that Play gives it. Saved values
 * therefore come only from Save calls, or from earlier steps that Restart carries over from disk.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MainMenuTests : Play
{
    [Fact]
    public void MenuOpensWithHintsProfileAndSettingThenDropsTheOverlay()
    {
        // Save writes each value to disk before the scene starts, so the profile texts asserted
        // below must come from what the menu reads at load.
        Save("NumberOfQuizzesPlayed", "3");
        Save("AverageResult", "1250");
        Save("BestResult", "4000");
        // The scene is loaded through Engine directly instead of Host.Start, so time can be
        // advanced by hand and the overlay checked partway through the load.
        Engine.SceneLoader = Scenes.Load;
        Engine.LoadScene("MainScene");
        // After 1.0 seconds LoadBG is still up, and after 0.4 more (1.4 in total) it is gone, so
        // it hides somewhere in that window.
        Engine.Run(1.0);
        Assert.True(Active("LoadBG"));
        Engine.Run(0.4);
        Assert.False(Active("LoadBG"));
        Assert.StartsWith("The application is in open beta test.", Text("TextMidlle1"));
        Assert.StartsWith("The speed of the application", Text("TextMidlle2"));
        Assert.StartsWith("P.s. Positive reviews", Text("TextMidlle3"));
        Assert.Equal("3", Text("NumberOfQuizzesPlayed"));
        Assert.Equal("1250", Text("AverageResult"));
        Assert.Equal("4000", Text("BestResult"));
        // No SaveLocalData value was saved, so the default reads False.
        Assert.Equal("Save Local Data: False", Text("SaveLocalData"));
    }

    [Fact]
    public void SaveLocalDataChangeLastsToTheNextStartAndFlipsBack()
    {
        Host.Start("MainScene");
        Steps("SaveLocalDataChange");
        // Restart copies the data folder and starts again, so True here shows the toggle was
        // written to disk and not only held in memory.
        Restart("MainScene");
        Assert.Equal("Save Local Data: True", Text("SaveLocalData"));
        Steps("SaveLocalDataChange");
        Assert.Equal("Save Local Data: False", Text("SaveLocalData"));
    }

    /// <summary>
    /// Each row gives a control, the panel it moves and the panel's local position once open; the
    /// second press always returns the panel to (0, 2000, 0).
    /// </summary>
    [Theory]
    [InlineData("ProfileControl", "PanelProfile", 0, 0)]
    [InlineData("InformationControl", "InformationPanel", 0, -401)]
    [InlineData("PatchNoteControl", "PatchNotePanel", 605, 316)]
    [InlineData("FAQControl", "FAQPanelControl", -605, 316)]
    [InlineData("FeedBackControl", "FeedbackPanel", 0, -90)]
    [InlineData("PanelNullControl", "PanelNull", 0, 0)]
    [InlineData("OptionControl", "OptionPanel", 0, 0)]
    [InlineData("NewsControl", "News", -544, -88)]
    public void EachPanelOpensAndClosesAgain(string control, string panel, float x, float y)
    {
        Host.Start("MainScene");
        Steps(control);
        Assert.Equal(new Vector3(x, y, 0), Pos(panel));
        Steps(control);
        Assert.Equal(new Vector3(0, 2000, 0), Pos(panel));
    }

    [Fact]
    public void OptionsAndNewsDriveTheMenuAnimators()
    {
        Host.Start("MainScene");
        // The same MainContent animator is read before and after each step, so the asserts see its
        // flag change.
        Animator content = Obj("MainContent").GetComponent<Animator>();
        Steps("OptionControl");
        Assert.False(content.GetBool("MS_MC_Open"));
        // OptionControl is pressed again to close options before News opens; main content stays
        // closed while News is open and reopens only when News closes.
        Steps("OptionControl", "NewsControl");
        Assert.True(Obj("News").GetComponent<Animator>().GetBool("MS_N_Open"));
        Assert.False(content.GetBool("MS_MC_Open"));
        Steps("NewsControl");
        Assert.False(Obj("News").GetComponent<Animator>().GetBool("MS_N_Open"));
        Assert.True(content.GetBool("MS_MC_Open"));
    }

    [Fact]
    public void DisclaimerLanguagePanelAndNewsTextSwitches()
    {
        Host.Start("MainScene");
        // NewsText is given a text first, so the empty string asserted below shows that
        // OffNewsText cleared it.
        Steps("PanelDisclaimerOff", "LangPanelOn", "NewsText.text=old", "OffNewsText");
        Assert.False(Active("PanelDisclaimer"));
        Assert.True(Active("LangPanel"));
        Assert.Equal(new Vector3(0, 2000, 0), Pos("NewsTextPanel"));
        Assert.Equal(new Vector3(522, -41, 0), Pos("NewsText"));
        Assert.Equal("", Text("NewsText"));
    }

    [Fact]
    public void LanguageChangeSavesAsksForZeroSceneAndTheNextStartIsRussian()
    {
        Host.Start("MainScene");
        // Choosing a language ends the running scene and asks for ZeroScene; the Russian texts
        // after Restart show the choice was saved to disk.
        Steps("LangueChange(rus)");
        Assert.Equal("ZeroScene", Engine.LoadedScene);
        Assert.True(Host.Ended);
        Restart("MainScene");
        Assert.StartsWith("Приложение находится в открытом бета-тесте.", Text("TextMidlle1"));
        Assert.Equal("Почему так мало вопросов в FAQ?", Text("FAQ195"));
    }

    /// <summary>
    /// Spanish gets its own hint while Italian gets the English one, and both show the English FAQ
    /// text.
    /// </summary>
    [Theory]
    [InlineData("spa", "¡La velocidad")]
    [InlineData("ita", "The speed")]
    public void OtherLanguagesGetTheirHintsAndEnglishLocalizedTexts(string language, string hint)
    {
        Save("language", language);
        Host.Start("MainScene");
        Assert.StartsWith(hint, Text("TextMidlle2"));
        Assert.Equal("Why so few questions in the FAQ?", Text("FAQ195"));
    }

    [Theory]
    [InlineData("GoTOCardsInformation", "CardsInformation")]
    [InlineData("GoTOPackSimulator", "PackSimulator")]
    [InlineData("GoToQUIZ", "QuizScene")]
    public void SceneButtonsShowTheLoaderAndLoadTheirScene(string button, string scene)
    {
        Host.Start("MainScene");
        // The button handlers are public methods on the camera's MainSceneHelper, called by
        // reflection using the name from the row.
        Camera<MainSceneHelper>().GetType().GetMethod(button).Invoke(Camera<MainSceneHelper>(), null);
        Assert.True(Active("LoadBG2"));
        // The second loader overlay is shown at once, but the scene switch happens only after one
        // more frame.
        Engine.RunFrame();
        Assert.Equal(scene, Engine.LoadedScene);
        Assert.NotNull(GameObject.Find("Main Camera"));
    }

    [Fact]
    public void VkControlPrintsItsAddress()
    {
        Host.Start("MainScene");
        var output = new StringWriter();
        // Console output is redirected for the step and restored in finally, so a failing step
        // cannot leave later tests writing into this buffer.
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { Steps("VkControl"); }
        finally { Console.SetOut(console); }
        Assert.Contains("OpenURL: https://community.example/app-group", output.ToString());
    }
}
