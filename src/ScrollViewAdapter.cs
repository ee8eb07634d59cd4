/*
 * Downloads two card sets in parallel coroutines, started from Start through UpdateItems. Each
 * listed card that passes the CISceneHelper filters on Main Camera becomes a CardController entry
 * under Content. An entry's texts and images are picked for the saved language, and a card's
 * references to others in the same set can supply its text or, for heroes, a linked card. The
 * filters and language are read when a set's download finishes, not when it starts.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Fills the card list from the card-set service: sets "00" and "01" are fetched from CardSetURL
/// and every Hero, Creep, Spell, Improvement or Item card that the CISceneHelper filters let
/// through gets an entry made from ItemPrefab under Content.
/// </summary>
public class ScrollViewAdapter : MonoBehaviour
{
    public string CardSetURL;
    public GameObject Content;
    public GameObject ItemPrefab;

    public bool LoadingSet00;
    public bool LoadingSet01;

    void Start()
    {
        UpdateItems();
    }

    public void UpdateItems()
    {
        // Each flag is set before its download starts, so a second call made while the flag is
        // true starts nothing for that set; this class never clears the flags.
        if (LoadingSet00 == false)
        {
            LoadingSet00 = true;
            StartCoroutine(LoadSet("00"));
        }
        if (LoadingSet01 == false)
        {
            LoadingSet01 = true;
            StartCoroutine(LoadSet("01"));
        }
    }

    public void ClearContent()
    {
        foreach (Transform child in Content.transform)
        {
            // Each child's coroutines are stopped through its CardController before the child is
            // destroyed.
            child.GetComponent<CardController>().StopCor();
            Destroy(child.gameObject);
        }
    }

    IEnumerator LoadSet(string set)
    {
        WWW www = new WWW(CardSetURL + set);
        // Yielding the WWW resumes the coroutine once the download is done; the reply is read as
        // JSON of the shape card_set.card_list.
        yield return www;
        List<CardData> cards = JsonConvert.DeserializeObject<CardSetReply>(www.text).card_set.card_list;
        CISceneHelper filters = GameObject.Find("Main Camera").GetComponent<CISceneHelper>();
        string language = SaveSystem.GetString("language");

        foreach (CardData card in cards)
        {
            if (!Listed(card) || !Passes(filters, card))
            {
                continue;
            }
            GameObject item = Instantiate(ItemPrefab, Content.transform);
            // Entries are named by their English name, which must be present in card_name; the
            // controller also keeps that name as its default name.
            item.name = card.card_name["english"];
            CardController controller = item.GetComponent<CardController>();
            controller.IdCard = card.card_id;
            controller.SNameCard = InLanguage(card.card_name, language);
            controller.SDefaultNameCard = card.card_name["english"];
            controller.SRawMiniImage = InLanguage(card.mini_image, language);
            controller.SRawBigImage = InLanguage(card.large_image, language);
            controller.Scardtext = InLanguage(card.card_text, language);
            controller.CardType = card.card_type;
            controller.sub_type = card.sub_type;
            controller.is_red = card.is_red;
            controller.is_blue = card.is_blue;
            controller.is_black = card.is_black;
            controller.is_green = card.is_green;
            // References are resolved only within this set's list, and ids that are not found are
            // skipped.
            foreach (CardReference reference in card.references)
            {
                CardData referenced = cards.Find(c => c.card_id == reference.card_id);
                if (referenced == null)
                {
                    continue;
                }
                // The first ability reference with text fills an empty card text and records its
                // ref_type; once the text is set, later ability references are ignored. A
                // reference used here is not also checked as a Hero includes link.
                if (controller.Scardtext == "" && (reference.ref_type == "passive_ability" || reference.ref_type == "active_ability"))
                {
                    controller.Scardtext = InLanguage(referenced.card_text, language);
                    controller.ref_type = reference.ref_type;
                }
                else if (card.card_type == "Hero" && reference.ref_type == "includes")
                {
                    controller.SLinkedCardName = referenced.card_name["english"];
                    controller.SLinkedCardImg = InLanguage(referenced.large_image, language);
                }
            }
            // Called only after every field of the entry has been set.
            controller.UpdateInfoCard();
        }
    }

    static bool Listed(CardData card)
    {
        return card.card_type == "Hero" || card.card_type == "Creep" || card.card_type == "Spell" || card.card_type == "Improvement" || card.card_type == "Item";
    }

    /// <summary>
    /// The type group and the colour group must both pass, and a group with no button on lets every
    /// card through. With ButtonHero and ButtonRED on, a red Hero passes, a blue Hero fails on
    /// colour and a red Spell fails on type. Items are matched by sub_type, so an Item with none of
    /// the four sub_types fails once any type button is on.
    /// </summary>
    static bool Passes(CISceneHelper f, CardData card)
    {
        if (f.FilterOFF)
        {
            return true;
        }
        bool anyType = f.ButtonHero || f.ButtonCreep || f.ButtonSpell || f.ButtonImprovement || f.ButtonItemAtack || f.ButtonItemArmor || f.ButtonItemHP || f.ButtonItemPotion;
        bool item = card.card_type == "Item";
        bool typePasses = !anyType
            || (card.card_type == "Hero" && f.ButtonHero)
            || (card.card_type == "Creep" && f.ButtonCreep)
            || (card.card_type == "Spell" && f.ButtonSpell)
            || (card.card_type == "Improvement" && f.ButtonImprovement)
            || (item && card.sub_type == "Weapon" && f.ButtonItemAtack)
            || (item && card.sub_type == "Armor" && f.ButtonItemArmor)
            || (item && card.sub_type == "Accessory" && f.ButtonItemHP)
            || (item && card.sub_type == "Consumable" && f.ButtonItemPotion);
        bool anyColour = f.ButtonRED || f.ButtonBLUE || f.ButtonBLACK || f.ButtonGREEN;
        bool colourPasses = !anyColour
            || (card.is_red && f.ButtonRED)
            || (card.is_blue && f.ButtonBLUE)
            || (card.is_black && f.ButtonBLACK)
            || (card.is_green && f.ButtonGREEN);
        return typePasses && colourPasses;
    }

    /// <summary>
    /// "rus" reads the russian entry, any other language the english one; a missing entry falls
    /// back to english, then default.
    /// </summary>
    static string InLanguage(Dictionary<string, string> entries, string language)
    {
        string value;
        // A field absent from the JSON stays null and gives an empty string. With language rus and
        // no russian or english key, an entry holding default gives that value.
        if (entries == null)
        {
            return "";
        }
        if (language == "rus" && entries.TryGetValue("russian", out value))
        {
            return value;
        }
        if (entries.TryGetValue("english", out value) || entries.TryGetValue("default", out value))
        {
            return value;
        }
        return "";
    }

    /// <summary>
    /// These classes mirror the reply's JSON; Json.NET binds each field to the key with the same
    /// name.
    /// </summary>
    public class CardSetReply
    {
        public CardSet card_set;
    }

    public class CardSet
    {
        public List<CardData> card_list;
    }

    public class CardData
    {
        public int card_id;
        public string card_type;
        public string sub_type;
        public Dictionary<string, string> card_name;
        public Dictionary<string, string> card_text;
        public Dictionary<string, string> mini_image;
        public Dictionary<string, string> large_image;
        public bool is_red, is_blue, is_black, is_green;
        /// <summary>
        /// Starts empty, so a card without a references key loops over nothing.
        /// </summary>
        public List<CardReference> references = new List<CardReference>();
    }

    public class CardReference
    {
        public int card_id;
        public string ref_type;
    }
}
