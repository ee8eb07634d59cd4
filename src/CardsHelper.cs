/*
 * Fills in one card view for a card catalogue and a quiz from delimited lists kept in SaveSystem,
 * and in the catalogue scene hooks the card into five type filter buttons. In catalogue mode,
 * Start takes the card's index from the object name and counts the card on the scene helper. After
 * a 0.3 second delay it registers the filter listeners and calls SettingValues. SettingValues
 * resets the view through DefaultCards, reads the entry at IdCard from each list and hands the
 * parsed fields to CalculationOfProperties. That method hides type 0, builds a unit layout for
 * types 1 and 4 and a spell layout for types 2, 3 and 5. In quiz mode a card without correctCards
 * shows randomly drawn wrong numbers, and spell-layout cards feed their description texts into the
 * QuizSceneHelper's Description slots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using System.Text.RegularExpressions;

public class CardsHelper : MonoBehaviour
{
    /// <summary>
    /// Scene mode flags: Start acts only on SceneCardsInformation, while SceneQuizCharacteristics
    /// and correctCards steer CalculationOfProperties. With correctCards false in quiz mode, the
    /// numbers shown are drawn at random so that they differ from the stored ones.
    /// </summary>
    public bool SceneCardsInformation, ScenePackSimulator, SceneQuizCharacteristics, correctCards;

    /// <summary>
    /// Index parsed from the object name in Start; if the name has no digits it keeps its inspector
    /// value.
    /// </summary>
    public int AutomaticIdCard;

    /// <summary>
    /// Position of this card in every delimited list read by SettingValues; an index past the end
    /// of any list throws IndexOutOfRangeException there.
    /// </summary>
    public int IdCard;

    /// <summary>
    /// Shared by the splits in SettingValues, which sets it to '-' first, switches to '/' only for
    /// the armour list and then switches back to '-'.
    /// </summary>
    private char delimiter;

    /// <summary>
    /// Per-card copies of the five filter toggles. Every card adds its own listener to the same
    /// buttons, so one click flips the flag on every registered card and the copies stay in step.
    /// </summary>
    public bool Activated, activHeroButton, activSpellButton, activImprovementButton, activNeutralButton, activItemButton;

    public GameObject SceneHelper, SpellImg, UnitImg, ImgCard, ImageArmor, SkillBorder, SkillImage, IconCard, ItemIcon, GoldIcon, rarityIcon, ImgDescription, IconSpec;

    public Text ManaCard, NameCard, ValueGold, AtackText, ArmorText, HPText, HeroSpellName, HeroSpellSecondary, HeroSpellDescription, BasicDescription, SecondaryDescription;

    /// <summary>
    /// Raw lists from SaveSystem, one entry per card.
    /// </summary>
    private string STypeCard, SSpeciesCard, SNameImgCard, SValueAtackManaGold, SValueArmor, SValueHp, STextNameCard, STextBasicDescription, STextSecondaryDescription, SNameIconCard, SNameIconSpellHero,
        SRarityCard;

    public string NameImgCard, TextSecondaryDescription, NameIconCard, NameIconSpellHero;

    /// <summary>
    /// Parsed entry for IdCard. ValueAtackManaGold is attack for types 1 and 4, mana for types 2
    /// and 3 and gold for type 5. The Text fields hold localization numbers, except that type 4
    /// prints TextBasicDescription as its mana and hero cards print TextSecondaryDescription as raw
    /// text.
    /// </summary>
    public int TypeCard, SpeciesCard, ValueAtackManaGold, ValueArmor, ValueHp, TextNameCard, TextBasicDescription, RarityCard;

    void Start()
    {
        if (SceneCardsInformation)
        {
            // The first run of digits anywhere in the name is taken, so a name such as "Card (12)"
            // gives index 12.
            Match match = Regex.Match(gameObject.name, @"\d{1,}");
            if (match.Success) {
                AutomaticIdCard = Convert.ToInt32(match.Value);
            }
            IdCard = AutomaticIdCard;
            StartCoroutine(StartAwake());
            SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards++;
        }
        else if (ScenePackSimulator)
        {

        }
        else if (SceneQuizCharacteristics)
        {

        }
    }

    private IEnumerator StartAwake()
    {
        // SettingValues runs only after this delay, so for 0.3 seconds the card keeps whatever its
        // prefab shows.
        yield return new WaitForSeconds(0.3f);
        FilterSetup();
        SettingValues();
        // An empty slot was counted at Start but stays hidden.
        if (TypeCard == 0)
        {
            SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards--;
        }
    }

    void Update()
    {

    }

    /// <summary>
    /// Handles a click on filter button i (1 hero, 2 spell, 3 improvement, 4 neutral, 5 item). It
    /// flips the matching flag and tints that button, with red 0 marking it on and red 255 off. The
    /// card then shows itself when the flag for its own type is on and hides otherwise, so several
    /// active filters give the union of their types. Each showing adds one to AllCards and calls
    /// SortFilter; hiding changes neither.
    /// </summary>
    private void Button(int i)
    {
        if (i == 1)
        {
            if (activHeroButton)
            {
                activHeroButton = false;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().HeroButton.GetComponent<Image>().color = new Color32(255, 255, 225, 225);
            }
            else
            {
                activHeroButton = true;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().HeroButton.GetComponent<Image>().color = new Color32(0, 255, 225, 225);
            }
        }
        else if (i == 2)
        {
            if (activSpellButton)
            {
                activSpellButton = false;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().SpellButton.GetComponent<Image>().color = new Color32(255, 255, 225, 225);
            }
            else
            {
                activSpellButton = true;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().SpellButton.GetComponent<Image>().color = new Color32(0, 255, 225, 225);
            }
        }
        else if (i == 3)
        {
            if (activImprovementButton)
            {
                activImprovementButton = false;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().ImprovementButton.GetComponent<Image>().color = new Color32(255, 255, 225, 225);
            }
            else
            {
                activImprovementButton = true;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().ImprovementButton.GetComponent<Image>().color = new Color32(0, 255, 225, 225);
            }
        }
        else if (i == 4)
        {
            if (activNeutralButton)
            {
                activNeutralButton = false;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().NeutralButton.GetComponent<Image>().color = new Color32(255, 255, 225, 225);
            }
            else
            {
                activNeutralButton = true;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().NeutralButton.GetComponent<Image>().color = new Color32(0, 255, 225, 225);
            }
        }
        else if (i == 5)
        {
            if (activItemButton)
            {
                activItemButton = false;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().ItemButton.GetComponent<Image>().color = new Color32(255, 255, 225, 225);
            }
            else
            {
                activItemButton = true;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().ItemButton.GetComponent<Image>().color = new Color32(0, 255, 225, 225);
            }
        }
        // Example: a type 2 card with only the hero filter on is hidden by the type 2 branch below
        // and is shown again once spell is turned on as well.
        if (TypeCard == 1)
        {
            if (activHeroButton)
            {
                SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards++;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().SortFilter();
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        if (TypeCard == 2)
        {
            if (activSpellButton)
            {
                gameObject.SetActive(true);
                SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards += 1;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().SortFilter();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        if (TypeCard == 3)
        {
            if (activImprovementButton)
            {
                gameObject.SetActive(true);
                SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards += 1;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().SortFilter();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        if (TypeCard == 4)
        {
            if (activNeutralButton)
            {
                gameObject.SetActive(true);
                SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards += 1;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().SortFilter();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        if (TypeCard == 5)
        {
            if (activItemButton)
            {
                gameObject.SetActive(true);
                SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards += 1;
                SceneHelper.GetComponent<CardsInformationSceneHelper>().SortFilter();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        // With all filters off every card but the empty slots is shown again, so turning off the
        // last filter returns to the full catalogue.
        if(TypeCard != 0 && !activHeroButton && !activSpellButton && !activImprovementButton && !activNeutralButton && !activItemButton)
        {
            gameObject.SetActive(true);
            SceneHelper.GetComponent<CardsInformationSceneHelper>().AllCards += 1;
            SceneHelper.GetComponent<CardsInformationSceneHelper>().SortFilter();
        }
    }

    /// <summary>
    /// Reads all twelve lists afresh on every call and parses the entry at IdCard. Convert.ToInt32
    /// throws FormatException on an empty or non-numeric entry, such as one left by two adjacent
    /// separators. Because '-' splits most lists, their numeric entries can hold no minus sign.
    /// </summary>
    public void SettingValues()
    {
        DefaultCards();
        STypeCard = SaveSystem.GetString("TypeCard");
        SSpeciesCard = SaveSystem.GetString("SpeciesCard");
        SNameImgCard = SaveSystem.GetString("NameImgCard");
        SValueAtackManaGold = SaveSystem.GetString("ValueAtackManaGold");
        SValueArmor = SaveSystem.GetString("ValueArmor");
        SValueHp = SaveSystem.GetString("ValueHp");
        STextNameCard = SaveSystem.GetString("TextNameCard");
        STextBasicDescription = SaveSystem.GetString("TextBasicDescription");
        STextSecondaryDescription = SaveSystem.GetString("TextSecondaryDescription");
        SNameIconCard = SaveSystem.GetString("NameIconCard");
        SNameIconSpellHero = SaveSystem.GetString("NameIconSpellHero");
        SRarityCard = SaveSystem.GetString("RarityCard");

        delimiter = '-';
        // Example: with "0-1-4" stored and IdCard 2, the split gives {"0","1","4"} and TypeCard
        // becomes 4.
        string[] TypeCardArray = STypeCard.Split(delimiter);
        TypeCard = Convert.ToInt32(TypeCardArray[IdCard]);
        string[] SpeciesCardArray = SSpeciesCard.Split(delimiter);
        SpeciesCard = Convert.ToInt32(SpeciesCardArray[IdCard]);
        string[] NameImgCardArray = SNameImgCard.Split(delimiter);
        NameImgCard = NameImgCardArray[IdCard];
        string[] ValueAtackManaGoldArray = SValueAtackManaGold.Split(delimiter);
        ValueAtackManaGold = Convert.ToInt32(ValueAtackManaGoldArray[IdCard]);
        // The armour list is split on '/' instead; CalculationOfProperties shows the armour badge
        // only for values above 0.
        delimiter = '/';
        string[] ValueArmorArray = SValueArmor.Split(delimiter);
        ValueArmor = Convert.ToInt32(ValueArmorArray[IdCard]);
        delimiter = '-';
        string[] ValueHpArray = SValueHp.Split(delimiter);
        ValueHp = Convert.ToInt32(ValueHpArray[IdCard]);
        string[] TextNameCardArray = STextNameCard.Split(delimiter);
        TextNameCard = Convert.ToInt32(TextNameCardArray[IdCard]);
        string[] TextBasicDescriptionArray = STextBasicDescription.Split(delimiter);
        TextBasicDescription = Convert.ToInt32(TextBasicDescriptionArray[IdCard]);
        string[] TextSecondaryDescriptionArray = STextSecondaryDescription.Split(delimiter);
        // Kept as a string because hero cards display it directly, while types 2 to 5 convert it
        // with Convert.ToInt32 and so need a number there.
        TextSecondaryDescription = TextSecondaryDescriptionArray[IdCard];
        string[] NameIconCardArray = SNameIconCard.Split(delimiter);
        // The value "0" in this list or the next one means no icon.
        NameIconCard = NameIconCardArray[IdCard];
        string[] NameIconSpellHeroArray = SNameIconSpellHero.Split(delimiter);
        NameIconSpellHero = NameIconSpellHeroArray[IdCard];
        string[] RarityCardArray = SRarityCard.Split(delimiter);
        RarityCard = Convert.ToInt32(RarityCardArray[IdCard]);
        CalculationOfProperties();
    }

    /// <summary>
    /// Registers the five filter listeners and marks the card as Activated. It is called once per
    /// card from StartAwake; AddListener stacks, so a second call would run Button twice per click.
    /// </summary>
    private void FilterSetup()
    {
        Activated = true;
        SceneHelper.GetComponent<CardsInformationSceneHelper>().HeroButton.onClick.AddListener(() => { Button(1); });
        SceneHelper.GetComponent<CardsInformationSceneHelper>().SpellButton.onClick.AddListener(() => { Button(2); });
        SceneHelper.GetComponent<CardsInformationSceneHelper>().ImprovementButton.onClick.AddListener(() => { Button(3); });
        SceneHelper.GetComponent<CardsInformationSceneHelper>().NeutralButton.onClick.AddListener(() => { Button(4); });
        SceneHelper.GetComponent<CardsInformationSceneHelper>().ItemButton.onClick.AddListener(() => { Button(5); });
    }

    /// <summary>
    /// Builds the visible card from the parsed fields on top of the reset done by DefaultCards.
    /// TypeCard picks the layout: 0 hides the object, and any value other than 0 to 5 leaves
    /// everything hidden except possibly the rarity icon. Sprites are loaded by name through
    /// Resources.Load, so a name with no matching resource leaves the Image without a sprite.
    /// </summary>
    private void CalculationOfProperties()
    {
        if (TypeCard == 0)
        {
            gameObject.SetActive(false);
        }

        if (TypeCard == 1 || TypeCard == 4)
        {
            UnitImg.gameObject.SetActive(true);
            // Species 1 to 4 choose the background; any other species leaves the background sprite
            // as it was.
            if (SpeciesCard == 1)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("RedUnitBG");
            }
            else if (SpeciesCard == 2)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("BlueUnitBG");
            }
            else if (SpeciesCard == 3)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("BlackUnitBG");
            }
            else if (SpeciesCard == 4)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("GreenUnitBG");
            }
            UnitImg.GetComponent<Image>().sprite = Resources.Load<Sprite>(NameImgCard);

            AtackText.gameObject.SetActive(true);
            AtackText.text = string.Empty + ValueAtackManaGold;
            // Quiz decoy: the loop draws from 0 to 14, since Range excludes its upper bound for
            // ints, until a draw differs from the true attack. It writes each draw, so the last
            // one shown is always wrong. Example: true attack 3, draws 3 then 8 leave "8". A true
            // value outside 0 to 14 ends the loop on the first draw.
            if (SceneQuizCharacteristics && correctCards == false)
            {
                bool here = true;
                while (here)
                {
                    int i = UnityEngine.Random.Range(0, 15);
                    if (i != ValueAtackManaGold)
                    {
                        here = false;
                    }
                    AtackText.text = string.Empty + i;
                }
            }

            if (ValueArmor > 0)
            {
                ImageArmor.gameObject.SetActive(true);
                ArmorText.text = string.Empty + ValueArmor;
                // Same decoy loop with draws from 1 to 9, reached only when the card has armour.
                if (SceneQuizCharacteristics && correctCards == false)
                {
                    bool here = true;
                    while (here)
                    {
                        int i = UnityEngine.Random.Range(1, 10);
                        if (i != ValueArmor)
                        {
                            here = false;
                        }
                        ArmorText.text = string.Empty + i;
                    }
                }
            }

            HPText.gameObject.SetActive(true);
            HPText.text = string.Empty + ValueHp;
            // HP decoy, drawing from 0 to 14 as for attack.
            if (SceneQuizCharacteristics && correctCards == false)
            {
                bool here = true;
                while (here)
                {
                    int i = UnityEngine.Random.Range(0, 15);
                    if (i != ValueHp)
                    {
                        here = false;
                    }
                    HPText.text = string.Empty + i;
                }
            }

            NameCard.gameObject.SetActive(true);
            // The name is a localization number handed to LocalizationHere and applied by its
            // localHere call.
            NameCard.GetComponent<LocalizationHere>().numberText = TextNameCard;
            NameCard.GetComponent<LocalizationHere>().localHere();

            if (NameIconCard != "0")
            {
                IconCard.gameObject.SetActive(true);
                IconCard.GetComponent<Image>().sprite = Resources.Load<Sprite>(NameIconCard);
                // Unit layout puts the icon left of and above the centre of its parent; the spell
                // layout below uses a different position.
                IconCard.GetComponent<RectTransform>().localPosition = new Vector3(-156, 290, 0);
            }

            if (TypeCard == 1)
            {
                if (NameIconSpellHero != "0")
                {
                    SkillBorder.gameObject.SetActive(true);
                    SkillImage.GetComponent<Image>().sprite = Resources.Load<Sprite>(NameIconSpellHero);
                    // The skill name shown is the icon's resource name itself, and the secondary
                    // line is the raw TextSecondaryDescription string; SpellButton later copies
                    // these texts into the scene's skill panel.
                    HeroSpellName.text = NameIconSpellHero;
                    HeroSpellSecondary.text = TextSecondaryDescription;
                    HeroSpellDescription.GetComponent<LocalizationHere>().numberText = TextBasicDescription;
                    HeroSpellDescription.GetComponent<LocalizationHere>().localHere();
                }
            }

           

            if (TypeCard == 4)
            {
                ManaCard.gameObject.SetActive(true);
                // For type 4 the mana badge shows the TextBasicDescription number itself rather
                // than a localized text.
                ManaCard.text = string.Empty + TextBasicDescription;

                if (Convert.ToInt32(TextSecondaryDescription) != 0)
                {
                    ImgDescription.gameObject.SetActive(true);
                    // Alpha 180 makes the description backing translucent; DefaultCards restores
                    // full opacity on the next SettingValues call.
                    ImgDescription.GetComponent<Image>().color = new Color32(255, 255, 225, 180);
                    BasicDescription.GetComponent<LocalizationHere>().numberText = Convert.ToInt32(TextSecondaryDescription);
                    BasicDescription.GetComponent<LocalizationHere>().localHere();
                }
            }
        }

        if (TypeCard == 2 || TypeCard == 3 || TypeCard == 5)
        {
            SpellImg.gameObject.SetActive(true);
            if (SpeciesCard == 1)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("RedSpellBG");
            }
            else if (SpeciesCard == 2)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("BlueSpellBG");
            }
            else if (SpeciesCard == 3)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("BlackSpellBG");
            }
            else if (SpeciesCard == 4)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("GreenSpellBG");
            }
            else if (SpeciesCard == 5 || SpeciesCard == 6 || SpeciesCard == 7 || SpeciesCard == 8)
            {
                ImgCard.GetComponent<Image>().sprite = Resources.Load<Sprite>("ItemBG");
            }
            SpellImg.GetComponent<Image>().sprite = Resources.Load<Sprite>(NameImgCard);

            if (TypeCard == 2 || TypeCard == 3)
            {
                ManaCard.gameObject.SetActive(true);
                ManaCard.text = string.Empty + ValueAtackManaGold;
            }

            if (TypeCard == 5)
            {
                ValueGold.gameObject.SetActive(true);
                ValueGold.text = string.Empty + ValueAtackManaGold;
                if (SceneQuizCharacteristics && correctCards == false)
                {
                    bool here = true;
                    while (here)
                    {
                        // Gold decoy, drawing from 1 to 24.
                        int i = UnityEngine.Random.Range(1, 25);
                        if (i != ValueAtackManaGold)
                        {
                            here = false;
                        }
                        ValueGold.text = string.Empty + i;
                    }
                }
            }

            // Mana decoy, drawing from 1 to 7. It also runs for type 5, whose ManaCard was hidden
            // by DefaultCards and is not shown here, so only types 2 and 3 display it.
            if (SceneQuizCharacteristics && correctCards == false)
            {
                bool here = true;
                while (here)
                {
                    int i = UnityEngine.Random.Range(1, 8);
                    if (i != ValueAtackManaGold)
                    {
                        here = false;
                    }
                    ManaCard.text = string.Empty + i;
                }
            }

            NameCard.gameObject.SetActive(true);
            NameCard.GetComponent<LocalizationHere>().numberText = TextNameCard;
            NameCard.GetComponent<LocalizationHere>().localHere();

            ImgDescription.gameObject.SetActive(true);
            BasicDescription.GetComponent<LocalizationHere>().numberText = TextBasicDescription;
            BasicDescription.GetComponent<LocalizationHere>().localHere();

            // With ChooseDescription set, the correct card moves its localized text into the
            // Description slot at DescriptioncorrectCards and shows "?" in its place. Every other
            // card writes into the first empty slot among indices 1 to 4; setting i to 5 ends the
            // search, and with no empty slot the text goes nowhere. Slot 0 is never searched.
            if (SceneQuizCharacteristics && SceneHelper.GetComponent<QuizSceneHelper>().ChooseDescription)
            {
                if (correctCards)
                {
                    SceneHelper.GetComponent<QuizSceneHelper>().Description[SceneHelper.GetComponent<QuizSceneHelper>().DescriptioncorrectCards].text = BasicDescription.text;
                    BasicDescription.text = "?";
                }
                else
                {
                    for (int i = 1; i < 5; i++)
                    {
                        if(SceneHelper.GetComponent<QuizSceneHelper>().Description[i].text == string.Empty)
                        {
                            SceneHelper.GetComponent<QuizSceneHelper>().Description[i].text = BasicDescription.text;
                            i = 5;
                        }
                    }
                }
            }

            if (Convert.ToInt32(TextSecondaryDescription) != 0)
            {
                SecondaryDescription.GetComponent<LocalizationHere>().numberText = Convert.ToInt32(TextSecondaryDescription);
                SecondaryDescription.GetComponent<LocalizationHere>().localHere();
                // Clearing here also removes the "?" set above for the correct card when that card
                // has a secondary description.
                if (SceneQuizCharacteristics && SceneHelper.GetComponent<QuizSceneHelper>().ChooseDescription)
                {
                    BasicDescription.text = string.Empty;
                }
            }

            if (NameIconCard != "0")
            {
                IconCard.gameObject.SetActive(true);
                IconCard.GetComponent<Image>().sprite = Resources.Load<Sprite>(NameIconCard);
                // Spell layout puts the icon right of the centre of its parent.
                IconCard.GetComponent<RectTransform>().localPosition = new Vector3(153, 8.9f, 0);
            }

            IconSpec.gameObject.SetActive(true);
            if(TypeCard == 2)
            {
                IconSpec.GetComponent<Image>().sprite = Resources.Load<Sprite>("IconSpell");
            }
            else if(TypeCard == 3)
            {
                IconSpec.GetComponent<Image>().sprite = Resources.Load<Sprite>("IconImprovement");
            }
            else if(TypeCard == 5)
            {
                // Species 5 to 8 map to the attack, armour, HP and potion item icons; any other
                // species keeps the previous IconSpec sprite.
                if(SpeciesCard == 5)
                {
                    IconSpec.GetComponent<Image>().sprite = Resources.Load<Sprite>("IconAtackItem");
                }
                else if (SpeciesCard == 6)
                {
                    IconSpec.GetComponent<Image>().sprite = Resources.Load<Sprite>("IconArmorItem");
                }
                else if (SpeciesCard == 7)
                {
                    IconSpec.GetComponent<Image>().sprite = Resources.Load<Sprite>("IconHPitem");
                }
                else if (SpeciesCard == 8)
                {
                    IconSpec.GetComponent<Image>().sprite = Resources.Load<Sprite>("Iconpotion");
                }
            }
        }
        // DefaultCards does not hide rarityIcon, so rarity 0 leaves it in whatever state it had.
        // Values 1 to 3 pick a sprite, and higher values show the icon with its previous sprite.
        // The icon sits lower on spell layouts than on unit layouts.
        if (RarityCard > 0)
        {
            rarityIcon.gameObject.SetActive(true);
            if (RarityCard == 1)
            {
                rarityIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("CommonIcon");
            }
            else if (RarityCard == 2)
            {
                rarityIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("UncommonIcon");
            }
            else if (RarityCard == 3)
            {
                rarityIcon.GetComponent<Image>().sprite = Resources.Load<Sprite>("RareIcon");
            }

            if(TypeCard == 1 || TypeCard == 4)
            {
                rarityIcon.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-0.7f, -237, 0);
            }
            else
            {
                rarityIcon.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(-0.7f, -306.4f, 0);
            }
        }
    }

    /// <summary>
    /// Copies this card's hero skill texts into the scene helper's labels and moves PanelSkillInfo
    /// to the origin of its parent. Only hero cards with a skill icon get these texts in
    /// CalculationOfProperties, so on any other card the copied texts are whatever the labels held
    /// before.
    /// </summary>
    public void SpellButton()
    {
        SceneHelper.GetComponent<CardsInformationSceneHelper>().HeroSpellName.text = HeroSpellName.text;
        SceneHelper.GetComponent<CardsInformationSceneHelper>().HeroSpellSecondary.text = HeroSpellSecondary.text;
        SceneHelper.GetComponent<CardsInformationSceneHelper>().HeroSpellDescription.text = HeroSpellDescription.text;
        SceneHelper.GetComponent<CardsInformationSceneHelper>().PanelSkillInfo.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Sets the optional parts back to hidden and empty, so that SettingValues can run again on the
    /// same object without leftovers from the previous card. rarityIcon, the background sprite and
    /// texts such as ArmorText, ManaCard and ValueGold are not reset here; they are overwritten
    /// only when the new card uses them.
    /// </summary>
    private void DefaultCards()
    {
        ImgDescription.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        AtackText.text = string.Empty;
        HPText.text = string.Empty;
        BasicDescription.text = string.Empty;
        SecondaryDescription.text = string.Empty;
        UnitImg.gameObject.SetActive(false);
        SpellImg.gameObject.SetActive(false);
        AtackText.gameObject.SetActive(false);
        ImageArmor.gameObject.SetActive(false);
        HPText.gameObject.SetActive(false);
        NameCard.gameObject.SetActive(false);
        ManaCard.gameObject.SetActive(false);
        IconCard.gameObject.SetActive(false);
        SkillBorder.gameObject.SetActive(false);
        ImgDescription.gameObject.SetActive(false);
        IconSpec.gameObject.SetActive(false);
        ValueGold.gameObject.SetActive(false);
    }
}
