/*
 * Checks the card list scene CardsInformation and the pack scene against the card data. Each test
 * starts a scene through Host, drives it with Steps strings or direct calls on the CISceneHelper,
 * and uses Engine.Run to pass game time. It then reads object names, texts, colours, positions,
 * picture sizes and files under DataPath. Picture sizes come from the stub Texture2D, whose size
 * is the byte count it was given. Save calls made before Host.Start set up the Russian cases and
 * the cases that save pictures to files.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CardListTests : Play
{
    /// <summary>
    /// Returns the names of Content's children in child order, which is the order the list shows;
    /// Transform enumeration walks the GameObject's children list.
    /// </summary>
    static string[] Entries() =>
        Obj("Content").transform.Cast<Transform>().Select(t => t.gameObject.name).ToArray();

    static CardController Entry(string name) => Obj(name).GetComponent<CardController>();

    /// <summary>
    /// Returns the byte length of the picture held by the object's RawImage, since the stub
    /// Texture2D's size is the length of the bytes it was given.
    /// </summary>
    static int Bytes(GameObject go) => ((Texture2D)go.GetComponent<RawImage>().texture).size;

    [Fact]
    public void ListLoadsBothSetsWithNamesTintsRichTextAndPictures()
    {
        Host.Start("CardsInformation");
        Assert.Equal(new[] { "Axe", "Berserker's Call", "Crystal Maiden", "Frostbite", "Melee Creep", "Necrophos", "Death Pulse",
            "Selemene's Favor", "Broadsword", "Leather Armor", "Blink Dagger", "Healing Salve" }, Entries());
        Assert.Equal("Axe", Obj("Axe").transform.Cast<Transform>().First().GetComponent<Text>().text);
        Assert.Equal(new Color32(143, 55, 47, 180), Obj("Axe").GetComponent<Image>().color);
        Assert.Equal(new Color32(89, 118, 63, 210), Obj("Selemene's Favor").GetComponent<Image>().color);
        Assert.Equal("<b><color=orange>Axe</color></b> battles each enemy neighbor.\nDraw a card.", Entry("Berserker's Call").Scardtext);
        Assert.Equal("Deal <b><color=gray>2 damage</color></b> to a unit.", Entry("Death Pulse").Scardtext);
        Assert.True(Bytes(Obj("Axe").transform.Cast<Transform>().Last().gameObject) > 0);
        // Without the LoadData preference the list shows pictures but writes no Mini file; the
        // saving test below sets LoadData and finds the file.
        Assert.False(File.Exists(Path.Combine(DataPath, "AxeMini.jpg")));
    }

    [Fact]
    public void RussianListReadsTheRussianEntries()
    {
        Save("language", "rus");
        Host.Start("CardsInformation");
        Assert.Equal("Акс", Entry("Axe").SNameCard);
        Assert.EndsWith("img/axe_large_ru.jpg", Entry("Axe").SRawBigImage);
        Assert.EndsWith("img/crystal_maiden_large.jpg", Entry("Crystal Maiden").SRawBigImage);
        Assert.Equal("После атаки на Акса наносит 2 урона соседям.", Entry("Axe").Scardtext);
    }

    [Fact]
    public void TypeAndColourFiltersCombine()
    {
        Host.Start("CardsInformation");
        // Filters combine as follows. Hero alone gives the three heroes, and adding Red narrows
        // the list to Axe. Dropping Hero then leaves every red card, Axe and Berserker's Call.
        // Dropping Red as well turns FilterOFF on and restores all 12 entries.
        Steps("ChangeFilter(ButtonHero)");
        Assert.Equal(new[] { "Axe", "Crystal Maiden", "Necrophos" }, Entries());
        // A pressed type toggle reads white, while the pressed Red toggle reads orange.
        Assert.Equal(new Color32(255, 255, 255, 255), Obj("ButtonHero").GetComponent<Image>().color);
        Steps("ChangeFilter(ButtonRED)");
        Assert.Equal(new[] { "Axe" }, Entries());
        Assert.Equal(new Color32(238, 153, 0, 255), Obj("ButtonRED").GetComponent<Image>().color);
        Steps("ChangeFilter(ButtonHero)");
        Assert.Equal(new[] { "Axe", "Berserker's Call" }, Entries());
        Steps("ChangeFilter(ButtonRED)");
        Assert.True(Camera<CISceneHelper>().FilterOFF);
        Assert.Equal(12, Entries().Length);
    }

    [Theory]
    [InlineData("ButtonItemAtack", "Broadsword")]
    [InlineData("ButtonItemArmor", "Leather Armor")]
    [InlineData("ButtonItemHP", "Blink Dagger")]
    [InlineData("ButtonItemPotion", "Healing Salve")]
    [InlineData("ButtonCreep", "Melee Creep")]
    [InlineData("ButtonImprovement", "Selemene's Favor")]
    public void EachTypeToggleListsItsKind(string toggle, string card)
    {
        Host.Start("CardsInformation");
        // Each type toggle on its own narrows the list to the single card of that kind in the
        // data.
        Steps($"ChangeFilter({toggle})");
        Assert.Equal(new[] { card }, Entries());
    }

    [Fact]
    public void SecondPressWithinTwoSecondsIsIgnoredAndAnUnknownNameOnlyRebuilds()
    {
        Host.Start("CardsInformation");
        CISceneHelper h = Camera<CISceneHelper>();
        // Calls go straight to the helper so that their timing is exact. The Hero press comes one
        // second after Spell and is dropped, so after three more seconds only the three spells
        // remain.
        h.ChangeFilter("ButtonSpell");
        Engine.Run(1);
        h.ChangeFilter("ButtonHero");
        Engine.Run(3);
        Assert.Equal(new[] { "Berserker's Call", "Frostbite", "Death Pulse" }, Entries());
        // A name that matches no toggle changes no filter, so the same spells come back and
        // ButtonSpell stays set.
        Steps("ChangeFilter(ButtonNothing)");
        Assert.Equal(new[] { "Berserker's Call", "Frostbite", "Death Pulse" }, Entries());
        Assert.True(h.ButtonSpell);
    }

    [Fact]
    public void BigImageFillsTheDetailPanel()
    {
        Host.Start("CardsInformation");
        // Axe's big picture brings a passive description and a linked card. Crystal Maiden hides
        // the passive block, and Frostbite shows it with no linked card.
        Steps("Axe.UpdateBigImg");
        Assert.True(Bytes(Obj("RawBigImage")) > 0);
        Assert.True(Active("DescriptionPassive"));
        Assert.Equal("After Axe is attacked, deal 2 damage to each enemy neighbor.", Text("CardText"));
        Assert.Equal("passive_ability", Text("TypeText"));
        Assert.True(Active("LinkedCard"));
        Assert.True(Bytes(Obj("LinkedCard")) > 0);
        Steps("Crystal Maiden.UpdateBigImg");
        Assert.False(Active("DescriptionPassive"));
        Steps("Frostbite.UpdateBigImg");
        Assert.True(Active("DescriptionPassive"));
        Assert.False(Active("LinkedCard"));
    }

    [Fact]
    public void SavedPicturesAreCountedThenLoadedFromFiles()
    {
        // With LoadData saved, the first start counts 24 pictures with the load panel at the
        // origin and writes Mini and Big files. The restart finds those files, keeps counter at 0
        // and parks the panel at y 3000.
        Save("LoadData", "True");
        Host.Start("CardsInformation");
        Assert.Equal(new Vector3(0, 0, 0), Pos("LoadPanel"));
        Assert.Equal(24, Camera<CISceneHelper>().counter);
        Assert.Equal("Loading: 24", Text("counterText"));
        Assert.True(File.Exists(Path.Combine(DataPath, "AxeMini.jpg")));
        Assert.True(File.Exists(Path.Combine(DataPath, "AxeBig.jpg")));

        Restart("CardsInformation");
        Assert.Equal(0, Camera<CISceneHelper>().counter);
        Assert.Equal(new Vector3(0, 3000, 0), Pos("LoadPanel"));
        Assert.True(Bytes(Obj("Axe").transform.Cast<Transform>().Last().gameObject) > 0);
        Steps("Axe.UpdateBigImg");
        Assert.Equal(0, Camera<CISceneHelper>().counter);
        Assert.True(Bytes(Obj("RawBigImage")) > 0);
        Assert.Equal("After Axe is attacked, deal 2 damage to each enemy neighbor.", Text("CardText"));
        Assert.True(Bytes(Obj("LinkedCard")) > 0);

        // After the linked card's saved big picture is deleted and the card is hidden,
        // UpdateBigImg shows it again with a non-empty picture.
        File.Delete(Path.Combine(DataPath, "Berserker's CallBig.jpg"));
        Obj("LinkedCard").SetActive(false);
        Steps("Axe.UpdateBigImg");
        Assert.True(Active("LinkedCard"));
        Assert.True(Bytes(Obj("LinkedCard")) > 0);

        File.Delete(Path.Combine(DataPath, "AxeMini.jpg"));
        // Port 1 on the local host normally has no listener, so this download fails; nothing is
        // saved as AxeMini.jpg, and counter stays at 0.
        Steps("Axe.SRawMiniImage=http://127.0.0.1:1/axe_mini.jpg", "Axe.UpdateInfoCard");
        Assert.False(File.Exists(Path.Combine(DataPath, "AxeMini.jpg")));
        Assert.Equal(0, Camera<CISceneHelper>().counter);
    }

    [Fact]
    public void RussianBigPicturesAreSavedPerLanguage()
    {
        Save("LoadData", "True");
        Save("language", "rus");
        Host.Start("CardsInformation");
        // Big pictures in Russian are saved with the language appended to the file name, and the
        // plain name is not written.
        Assert.True(File.Exists(Path.Combine(DataPath, "AxeBigrus.jpg")));
        Assert.False(File.Exists(Path.Combine(DataPath, "AxeBig.jpg")));
    }

    [Fact]
    public void FixCrashPausesResetsAndRebuilds()
    {
        Host.Start("CardsInformation");
        CISceneHelper h = Camera<CISceneHelper>();
        // Non-zero counters make the reset visible.
        h.counter = 7;
        h.counterAll = 9;
        Steps("FixCrash");
        Assert.Equal("We are saving data, please wait.", Text("counterText"));
        // The reset lands between 16.5 and 17.1 seconds after FixCrash; at that point both
        // counters drop to 0 and the text changes.
        Engine.Run(16.5);
        Assert.Equal(7, h.counter);
        Engine.Run(0.6);
        Assert.Equal(0, h.counter);
        Assert.Equal(0, h.counterAll);
        Assert.Equal("Search for new data...", Text("counterText"));
        GameObject before = Obj("Axe");
        // The two presses are 2.5 seconds apart. The first shows the three heroes on freshly
        // created entries, and the second clears the filter and restores all 12.
        Engine.Run(19);
        h.ChangeFilter("ButtonHero");
        Engine.Run(1.5);
        Assert.False(h.BoolFixCrash);
        Assert.NotSame(before, Obj("Axe"));
        Assert.Equal(3, Entries().Length);
        Engine.Run(1);
        h.ChangeFilter("ButtonHero");
        Engine.Run(1);
        Assert.Equal(12, Entries().Length);
    }

    [Fact]
    public void LoadPanelMovesInAndOut()
    {
        Host.Start("CardsInformation");
        // LoadPanelActive brings the panel to the origin, and CloseLoadPanel returns it to y 3000.
        Steps("LoadPanelActive");
        Assert.Equal(new Vector3(0, 0, 0), Pos("LoadPanel"));
        Assert.True(Camera<CISceneHelper>().LoadPanelON);
        Steps("CloseLoadPanel");
        Assert.Equal(new Vector3(0, 3000, 0), Pos("LoadPanel"));
    }

    [Theory]
    [InlineData("ReloadScene", "CardsInformation")]
    [InlineData("Back", "MainScene")]
    [InlineData("key=Escape", "MainScene")]
    public void LeavingTheList(string step, string scene)
    {
        Host.Start("CardsInformation");
        Steps(step);
        Assert.Equal(scene, Engine.LoadedScene);
    }

    [Fact]
    public void PackCardShowsItsBigPictureFromTheServerThenFromTheSavedFile()
    {
        Host.Start("PackSimulator");
        Steps("PackCard1.PackSimulatorLoadCard");
        // The first pack card matches the length of data/blank.jpg beside the build. A three-byte
        // file is then written under Berserker's Call's big name, and the second card shows
        // exactly those 3 bytes, so the saved file is used in place of a download.
        Assert.Equal(File.ReadAllBytes(Path.Combine(System.AppContext.BaseDirectory, "data", "blank.jpg")).Length, Bytes(Obj("PackCard1")));
        File.WriteAllBytes(Path.Combine(DataPath, "Berserker's CallBig.jpg"), new byte[] { 1, 2, 3 });
        Steps("PackCard2.PackSimulatorLoadCard");
        Assert.Equal(3, Bytes(Obj("PackCard2")));
    }
}
