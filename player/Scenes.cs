// The host's part: builds each scene from the project's components, as the scene files would hold
// them (scenes and art are not in the repository). SERVER_URL gives the scenes' addresses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Maps each scene name to the method that builds its objects; the name
    /// CardsInformationSceneHelper is built by Catalogue.
    /// </summary>
    static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
    {
        { "MainScene", MainScene },
        { "CardsInformation", CardsInformation },
        { "PackSimulator", PackSimulator },
        { "QuizScene", QuizScene },
        { "CardsInformationSceneHelper", Catalogue },
    };

    /// <summary>
    /// The address ends with a slash, so the scenes append paths such as data, feedback, cardset/
    /// and img/ directly.
    /// </summary>
    public static string ServerUrl => Environment.GetEnvironmentVariable("SERVER_URL") ?? "http://127.0.0.1:5080/";

    /// <summary>
    /// ZeroScene counts as known for Program's first-argument check even though it has no builder,
    /// so loading it prints the end message and sets Host.Ended.
    /// </summary>
    public static bool Known(string scene) => Builders.ContainsKey(scene) || scene == "ZeroScene";

    public static void Load(string scene)
    {
        Console.WriteLine("Scene loaded: " + scene);
        if (Builders.TryGetValue(scene, out Action build))
        {
            build();
            return;
        }
        Console.WriteLine(scene + " is not built by this player; it ends here.");
        Host.Ended = true;
    }

    /// <summary>
    /// Builds the main menu around a MainSceneHelper on Main Camera. Objects that start hidden are
    /// either made inactive or, for panels, parked at y = 2000.
    /// </summary>
    static void MainScene()
    {
        Obj("Localization").AddComponent<Localization>();
        GameObject camera = Obj("Main Camera");
        var h = camera.AddComponent<MainSceneHelper>();
        // DataURL and feedbackURL are set through Set, which reaches non-public fields; the other
        // members are assigned directly.
        Set(h, "DataURL", ServerUrl + "data");
        Set(h, "feedbackURL", ServerUrl + "feedback");
        h.SaveLocalData = Label("SaveLocalData");
        h.TextMidlle1 = Label("TextMidlle1");
        h.TextMidlle2 = Label("TextMidlle2");
        h.TextMidlle3 = Label("TextMidlle3");
        h.PanelDisclaimer = Obj("PanelDisclaimer");
        h.LoadBG = Obj("LoadBG");
        h.LoadBG2 = Obj("LoadBG2", null, false);
        h.OptionPanel = Panel("OptionPanel");
        h.LangPanel = Obj("LangPanel", null, false);
        h.NewsTextPanel = Panel("NewsTextPanel");
        h.NewsText = Label("NewsText", h.NewsTextPanel);
        h.NewsText.transform.localPosition = new Vector3(522, -41, 0);
        h.InformationPanel = Panel("InformationPanel");
        h.PatchNotePanel = Panel("PatchNotePanel");
        h.FAQPanelControl = Panel("FAQPanelControl");
        // FAQ194 to FAQ201: eight texts whose localization number equals the number in their name.
        for (int i = 194; i <= 201; i++)
            Localized("FAQ" + i, i, h.FAQPanelControl);
        h.FeedbackPanel = Panel("FeedbackPanel");
        h.FeedbackText = Label("FeedbackText", h.FeedbackPanel);
        h.FeedbackEmail = Label("FeedbackEmail", h.FeedbackPanel);
        h.FeedbacksentPanel = Obj("FeedbacksentPanel", null, false);
        h.PanelNull = Panel("PanelNull");
        h.MainContent = Obj("MainContent");
        // MainContent and News get an Animator, so Screen prints their animator flags.
        h.MainContent.AddComponent<Animator>();
        h.News = Panel("News");
        h.News.AddComponent<Animator>();
        for (int i = 1; i <= 20; i++)
        {
            var item = Obj("NewsItem" + i, h.News).AddComponent<NewsHelper>();
            Set(item, "numberNews", i);
            Set(item, "SceneHelper", camera);
            item.NameNews = Label("NameNews" + i, item.gameObject);
        }
        h.PanelProfile = Panel("PanelProfile");
        h.YourNickname = Label("YourNickname", h.PanelProfile);
        h.NumberOfQuizzesPlayed = Label("NumberOfQuizzesPlayed", h.PanelProfile);
        h.PlayedAQuizCharacteristics = Label("PlayedAQuizCharacteristics", h.PanelProfile);
        h.PlayedAQuizDescription = Label("PlayedAQuizDescription", h.PanelProfile);
        h.AverageResult = Label("AverageResult", h.PanelProfile);
        h.BestResult = Label("BestResult", h.PanelProfile);
    }

    /// <summary>The card list: CISceneHelper, its filter images and detail panel, and the ScrollView with the entry prefab.</summary>
    static void CardsInformation()
    {
        // The card list shares ListHelper's load objects with the pack simulator.
        CISceneHelper h = ListHelper();
        // Every public Image field of CISceneHelper gets an object named after the field, minus
        // its first five characters, the length of "Image": a field ImageRed would give an object
        // Red. The fully transparent colour makes Screen print it.
        foreach (FieldInfo f in typeof(CISceneHelper).GetFields().Where(f => f.FieldType == typeof(Image)))
        {
            Image image = Obj(f.Name.Substring("Image".Length)).AddComponent<Image>();
            image.color = new Color32(0, 0, 0, 0);
            f.SetValue(h, image);
        }
        // These fields hold GameObjects, so the label's object is stored rather than its Text.
        h.CFUText = Label("CFUText").gameObject;
        h.DUText = Label("DUText").gameObject;
        h.NoInternetText = Label("NoInternetText").gameObject;
        h.RawBigImage = Obj("RawBigImage");
        h.RawBigImage.AddComponent<RawImage>();
        h.DescriptionPassive = Obj("DescriptionPassive");
        h.CardText = Label("CardText", h.DescriptionPassive).gameObject;
        h.TypeText = Label("TypeText", h.DescriptionPassive).gameObject;
        h.LinkedCard = Obj("LinkedCard");
        h.LinkedCard.AddComponent<RawImage>();

        // The entry prefab sits under an inactive Prefabs object, so it stays out of play and
        // Screen marks it inactive. The entries that ScrollViewAdapter makes from it go under
        // Content.
        GameObject prefab = Obj("CardEntry", Obj("Prefabs", null, false));
        prefab.AddComponent<Image>();
        var entry = prefab.AddComponent<CardController>();
        Set(entry, "NameCard", Label("NameCard", prefab));
        Set(entry, "RawMiniImage", Obj("RawMiniImage", prefab).AddComponent<RawImage>());
        // Clicking an entry calls its own CardController's UpdateBigImg.
        prefab.AddComponent<Button>().onClick.AddListener(entry.UpdateBigImg);

        h.ScrollView = Obj("ScrollView");
        var adapter = h.ScrollView.AddComponent<ScrollViewAdapter>();
        adapter.CardSetURL = ServerUrl + "cardset/";
        adapter.Content = Obj("Content", h.ScrollView);
        adapter.ItemPrefab = prefab;
    }

    /// <summary>A few pack cards whose names and big-image addresses are scene values.</summary>
    static void PackSimulator()
    {
        // Three cards with fixed names and big-image addresses under img/, each with Main Camera,
        // which carries the CISceneHelper, as its SceneHelper.
        CISceneHelper h = ListHelper();
        string[] names = { "Axe", "Berserker's Call", "Blink Dagger" };
        string[] images = { "axe_large.jpg", "berserkers_call_large.jpg", "blink_dagger_large.jpg" };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject card = Obj("PackCard" + (i + 1));
            card.AddComponent<RawImage>();
            var controller = card.AddComponent<CardController>();
            Set(controller, "SceneHelper", h.gameObject);
            controller.SDefaultNameCard = names[i];
            controller.SRawBigImage = ServerUrl + "img/" + images[i];
        }
    }

    static CISceneHelper ListHelper()
    {
        // Placed on Main Camera because ScrollViewAdapter looks the filters up on the object of
        // that name.
        var h = Obj("Main Camera").AddComponent<CISceneHelper>();
        h.LoadBG = Obj("LoadBG");
        h.LoadPanel = Obj("LoadPanel");
        // The load panel starts parked at y = 3000.
        h.LoadPanel.transform.localPosition = new Vector3(0, 3000, 0);
        h.counterText = Label("counterText", h.LoadPanel).gameObject;
        return h;
    }

    /// <summary>The card catalogue: a card per table id, and filter buttons that call SetFilter before the cards' listeners.</summary>
    static void Catalogue()
    {
        Obj("Localization").AddComponent<Localization>();
        GameObject camera = Obj("Main Camera");
        var h = camera.AddComponent<CardsInformationSceneHelper>();
        h.LoadBG = Obj("LoadBG");
        h.LoadBG2 = Obj("LoadBG2", null, false);
        h.PanelSkillInfo = Panel("PanelSkillInfo");
        h.HeroSpellName = Label("PanelHeroSpellName", h.PanelSkillInfo);
        h.HeroSpellSecondary = Label("PanelHeroSpellSecondary", h.PanelSkillInfo);
        h.HeroSpellDescription = Label("PanelHeroSpellDescription", h.PanelSkillInfo);
        h.SortHorizontal = Obj("SortHorizontal");
        h.SortVertical = Obj("SortVertical", null, false);
        h.ContentCard = Obj("ContentCard");
        // The grid starts with one column, which Screen prints as columns=1.
        h.ContentCard.AddComponent<GridLayoutGroup>().constraintCount = 1;
        // SetFilter is added to each button here, before any card exists, so it comes first in
        // that button's listener list.
        h.HeroButton = FilterButton("HeroButton", h);
        h.SpellButton = FilterButton("SpellButton", h);
        h.ImprovementButton = FilterButton("ImprovementButton", h);
        h.NeutralButton = FilterButton("NeutralButton", h);
        h.ItemButton = FilterButton("ItemButton", h);
        // One card is made per dash-separated part of the saved TypeCard table: a value a-b-c
        // gives Card0 to Card2.
        int ids = SaveSystem.GetString("TypeCard").Split('-').Length;
        for (int id = 0; id < ids; id++)
            Card("Card" + id, h.ContentCard, camera).SceneCardsInformation = true;
    }

    static Button FilterButton(string name, CardsInformationSceneHelper h)
    {
        GameObject go = Obj(name);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(h.SetFilter);
        return button;
    }

    /// <summary>The quiz: four characteristic cards, four description cards and their answers, the reward texts and the slider.</summary>
    static void QuizScene()
    {
        Obj("Localization").AddComponent<Localization>();
        GameObject camera = Obj("Main Camera");
        var q = camera.AddComponent<QuizSceneHelper>();
        q.OpenCardsCharacteristic = true;
        q.ChooseAQuiz = Animated(Obj("ChooseAQuiz"));
        q.ObjectChooseCharacteristic = Animated(Panel("ObjectChooseCharacteristic"));
        q.ObjectChooseDescription = Animated(Panel("ObjectChooseDescription"));
        q.SliderTime = Obj("SliderTime", null, false);
        q.SliderTime.AddComponent<Slider>();
        q.TextMainImage = Obj("TextMainImage");
        q.TextMainImage.AddComponent<Image>();
        q.TextCharImage = Obj("TextCharImage");
        q.TextCharImage.AddComponent<Image>();
        q.ButtonStartChooseCharacteristic = Obj("ButtonStartChooseCharacteristic", null, false);
        q.ButtonStartDescCharacteristic = Obj("ButtonStartDescCharacteristic", null, false);
        // The arrays are sized five so the loop can fill indices 1 to 4 as the card numbers; index
        // 0 stays null.
        q.QuizCharCards = new GameObject[5];
        q.DescripCards = new GameObject[5];
        q.Description = new Text[5];
        for (int i = 1; i <= 4; i++)
        {
            // Each round makes a characteristic card, a description card and a description label
            // with the same number. Both cards are animated and point at the camera.
            CardsHelper card = Card("Card" + i, q.ObjectChooseCharacteristic, camera);
            card.SceneQuizCharacteristics = true;
            q.QuizCharCards[i] = Animated(card.gameObject);
            card = Card("DescripCard" + i, q.ObjectChooseDescription, camera);
            card.SceneQuizCharacteristics = true;
            q.DescripCards[i] = Animated(card.gameObject);
            q.Description[i] = Label("Description" + i, q.ObjectChooseDescription);
        }
        // Card1 to Card4 are the same objects as QuizCharCards[1] to [4], not copies.
        q.Card1 = q.QuizCharCards[1];
        q.Card2 = q.QuizCharCards[2];
        q.Card3 = q.QuizCharCards[3];
        q.Card4 = q.QuizCharCards[4];
        q.RewardImg = Animated(Obj("RewardImg"));
        q.RewardUpDown = Obj("RewardUpDown", q.RewardImg);
        q.RewardUpDown.AddComponent<Image>();
        q.Revard = Label("Revard");
        // The reward texts get localization number 0, except RewardText4, which is a plain label.
        q.RewardText1 = Localized("RewardText1", 0, q.RewardImg);
        q.RewardText2 = Localized("RewardText2", 0, q.RewardImg);
        q.RewardText3 = Localized("RewardText3", 0, q.RewardImg);
        q.RewardText4 = Label("RewardText4", q.RewardImg);
        q.RewardText5 = Localized("RewardText5", 0, q.RewardImg);
        q.LoadBG = Obj("LoadBG");
        q.LoadBG2 = Obj("LoadBG2", null, false);
        q.ExitChooseCharacteristic = Obj("ExitChooseCharacteristic").AddComponent<Button>();
        q.ExitChooseDescription = Obj("ExitChooseDescription").AddComponent<Button>();
        GameObject answer = Obj("Answer");
        answer.AddComponent<Text>();
        answer.AddComponent<AnswerController>();
    }

    /// <summary>
    /// Text fields of CardsHelper with these names also get a LocalizationHere, without a number
    /// being set.
    /// </summary>
    static readonly string[] Localizable = { "NameCard", "HeroSpellDescription", "BasicDescription", "SecondaryDescription" };

    /// <summary>A card of the catalogue or the quiz with every element CardsHelper uses.</summary>
    static CardsHelper Card(string name, GameObject parent, GameObject camera)
    {
        GameObject go = Obj(name, parent);
        var card = go.AddComponent<CardsHelper>();
        card.SceneHelper = camera;
        // Builds one child per public field, by type: each GameObject field except SceneHelper
        // becomes an object with an Image, and each Text field becomes a label. SceneHelper is
        // skipped because it already holds the camera and would otherwise be overwritten.
        foreach (FieldInfo f in typeof(CardsHelper).GetFields())
        {
            if (f.FieldType == typeof(GameObject) && f.Name != "SceneHelper")
            {
                GameObject part = Obj(f.Name, go);
                part.AddComponent<Image>();
                f.SetValue(card, part);
            }
            else if (f.FieldType == typeof(Text))
            {
                Text text = Label(f.Name, go);
                if (Localizable.Contains(f.Name))
                    text.gameObject.AddComponent<LocalizationHere>();
                f.SetValue(card, text);
            }
        }
        return card;
    }

    /// <summary>
    /// The object is parented before it is deactivated. Only objects asked to be inactive get
    /// SetActive(false); the rest keep the default.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        if (!active)
            go.SetActive(false);
        return go;
    }

    /// <summary>A panel the code hides by moving it to y = 2000, where it starts.</summary>
    static GameObject Panel(string name, GameObject parent = null)
    {
        GameObject go = Obj(name, parent);
        // Only localPosition is set, so a panel placed under a parent sits 2000 above that parent.
        go.transform.localPosition = new Vector3(0, 2000, 0);
        return go;
    }

    /// <summary>
    /// Returns the same object so the call can wrap Obj or Panel inline.
    /// </summary>
    static GameObject Animated(GameObject go)
    {
        go.AddComponent<Animator>();
        return go;
    }

    static Text Label(string name, GameObject parent = null) => Obj(name, parent).AddComponent<Text>();

    static Text Localized(string name, int number, GameObject parent)
    {
        Text text = Label(name, parent);
        text.gameObject.AddComponent<LocalizationHere>().numberText = number;
        return text;
    }

    /// <summary>
    /// Finds public or non-public instance fields on the target's type. If no field has that name,
    /// GetField returns null and the call throws NullReferenceException.
    /// </summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
