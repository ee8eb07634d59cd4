/*
 * Checks the catalogue scene CardsInformationSceneHelper against the saved card tables, and checks
 * the Back and Escape exits of it and of QuizScene. Table reads a table from SaveSystem as
 * integers indexed by card id, so expected names, types and rarities come from the same data the
 * scene draws from. Visible lists which of Card0 to Card245 are active.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatalogueTests : Play
{
    /// <summary>
    /// ValueArmor is stored with '/' between values and every other table with '-'; for example
    /// "0-3-1" becomes {0, 3, 1}, where index 0 belongs to card id 0.
    /// </summary>
    static int[] Table(string key) => SaveSystem.GetString(key).Split(key == "ValueArmor" ? '/' : '-').Select(int.Parse).ToArray();

    static GameObject Part(string card, string part) =>
        Obj(card).transform.Cast<Transform>().Select(t => t.gameObject).First(g => g.name == part);

    static string English(int number) => Obj("Localization").GetComponent<Localization>().localizationEng[number];

    /// <summary>
    /// Checks ids 0 to 245, so a visible Card0 would also show up in the result.
    /// </summary>
    static int[] Visible() => Enumerable.Range(0, 246).Where(id => Active("Card" + id)).ToArray();

    [Fact]
    public void EveryCardShowsItsLayoutNameAndRarity()
    {
        Host.Start("CardsInformationSceneHelper");
        int[] types = Table("TypeCard");
        Assert.Equal(Enumerable.Range(1, 245), Visible());
        Assert.Equal(245, Camera<CardsInformationSceneHelper>().AllCards);
        string Shown(int id, string part) => Part("Card" + id, part).GetComponent<Text>().text;
        Assert.Equal(245, Enumerable.Range(1, 245).Select(id => Shown(id, "NameCard")).Distinct().Count());
        // Ids 43 to 172 each get a distinct basic description.
        Assert.Equal(130, Enumerable.Range(43, 130).Select(id => Shown(id, "BasicDescription")).Distinct().Count());
        foreach (int id in new[] { 1, 31, 43, 44, 45 })
        {
            // Types 1 and 4 use the unit layout; every other type uses the spell layout.
            bool unit = types[id] == 1 || types[id] == 4;
            Assert.Equal(unit, Part("Card" + id, "UnitImg").activeSelf);
            Assert.Equal(!unit, Part("Card" + id, "SpellImg").activeSelf);
            Assert.Equal(English(Table("TextNameCard")[id]), Part("Card" + id, "NameCard").GetComponent<Text>().text);
        }
        Assert.Equal(Table("ValueAtackManaGold")[1].ToString(), Part("Card1", "AtackText").GetComponent<Text>().text);
        Assert.Equal(Table("ValueHp")[1].ToString(), Part("Card1", "HPText").GetComponent<Text>().text);
        int item = Enumerable.Range(43, 3).First(id => types[id] == 5);
        Assert.True(Part("Card" + item, "ValueGold").activeSelf);
        Assert.Equal(English(Table("TextBasicDescription")[item]), Part("Card" + item, "BasicDescription").GetComponent<Text>().text);
        // Rarity values 1 to 3 pick the icon; the stub Resources.Load names each sprite after the
        // requested path.
        Assert.Equal(new[] { null, "CommonIcon", "UncommonIcon", "RareIcon" }[Table("RarityCard")[item]],
            Part("Card" + item, "rarityIcon").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void RussianCatalogueShowsRussianDescriptions()
    {
        Save("language", "rus");
        Host.Start("CardsInformationSceneHelper");
        int number = Table("TextBasicDescription")[43];
        Assert.Equal(Obj("Localization").GetComponent<Localization>().localizationRus[number],
            Part("Card43", "BasicDescription").GetComponent<Text>().text);
    }

    [Fact]
    public void HeroSkillPanelOpensAndCloses()
    {
        Host.Start("CardsInformationSceneHelper");
        Steps("Card1.SpellButton");
        Assert.Equal(new Vector3(0, 0, 0), Pos("PanelSkillInfo"));
        Assert.Equal("Skill1", Text("PanelHeroSpellName"));
        Assert.Equal(English(Table("TextBasicDescription")[1]), Text("PanelHeroSpellDescription"));
        Steps("ExitSkillPanel");
        Assert.Equal(new Vector3(0, 2000, 0), Pos("PanelSkillInfo"));
    }

    [Fact]
    public void FiltersShowTheirTypesAndAllOffShowsEveryCard()
    {
        Host.Start("CardsInformationSceneHelper");
        int[] types = Table("TypeCard");
        var h = Camera<CardsInformationSceneHelper>();
        Steps("press=HeroButton");
        // Hero shows only type 1 cards, and Hero with Spell shows types 1 and 2. Turning both off
        // again shows all 245.
        int[] heroes = Enumerable.Range(0, 246).Where(id => types[id] == 1).ToArray();
        Assert.Equal(heroes, Visible());
        Assert.Equal(heroes.Length, h.AllCards);
        Assert.Equal(new Color32(0, 255, 225, 225), Obj("HeroButton").GetComponent<Image>().color);
        Steps("press=SpellButton");
        Assert.Equal(Enumerable.Range(0, 246).Where(id => types[id] == 1 || types[id] == 2), Visible());
        Steps("press=HeroButton", "press=SpellButton");
        Assert.Equal(Enumerable.Range(1, 245), Visible());
        Assert.Equal(245, h.AllCards);
    }

    [Fact]
    public void SortSwitchesBetweenRowAndGridAndTheGridFollowsTheFilters()
    {
        Host.Start("CardsInformationSceneHelper");
        var grid = Obj("ContentCard").GetComponent<GridLayoutGroup>();
        Steps("press=HeroButton");
        Assert.Equal(42, Camera<CardsInformationSceneHelper>().AllCards);
        Steps("Sort");
        // In grid mode constraintCount is the visible count divided by 5 and rounded up, so 42
        // heroes give ceil(8.4) = 9. Going back to a row sets it to 1.
        Assert.Equal(9, grid.constraintCount);
        Assert.False(Active("SortHorizontal"));
        Assert.True(Active("SortVertical"));
        Steps("press=NeutralButton");
        // Adding Neutral changes AllCards, and the column count follows it.
        Assert.Equal((int)Math.Ceiling(Camera<CardsInformationSceneHelper>().AllCards / 5f), grid.constraintCount);
        Steps("Sort");
        Assert.Equal(1, grid.constraintCount);
        Assert.True(Active("SortHorizontal"));
    }

    [Theory]
    [InlineData("CardsInformationSceneHelper", "Back")]
    [InlineData("CardsInformationSceneHelper", "key=Escape")]
    [InlineData("QuizScene", "Back")]
    [InlineData("QuizScene", "key=Escape")]
    public void BackAndEscapeLeaveForTheMainMenu(string scene, string step)
    {
        Host.Start(scene);
        Steps(step);
        Assert.Equal("MainScene", Engine.LoadedScene);
    }
}
