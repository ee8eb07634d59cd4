/*
 * Runs the card-information scene. It hides the loading backdrop shortly after start and keeps a
 * count of downloaded and saved images. It also toggles twelve card filters and rebuilds the card
 * list through ScrollViewAdapter after each accepted toggle. CardController instances read its
 * counter, BoolFixCrash and LoadPanelON, and call UpdateLoadPanel after each saved image. They
 * call FixCrash once more than 200 images have been counted; that pauses about forty seconds,
 * resets the counters and rebuilds the list. Filter presses are debounced for two seconds through
 * PressFilter, and Escape returns to MainScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// CardController finds this component with GameObject.Find("Main Camera") and
/// GetComponent&lt;CISceneHelper&gt;(), so it has to sit on the object with that name.
/// </summary>
public class CISceneHelper : MonoBehaviour
{
    public GameObject LoadBG;
    /// <summary>
    /// Read from SaveSystem in Start; only the exact value "rus" selects Russian status text, and
    /// any other value, including a missing setting, selects English.
    /// </summary>
    public string Language;
    /// <summary>
    /// True from the first FixCrash call until IEFixCrash finishes. While it is set, FixCrash
    /// returns at once, and CardController ends UpdateRawMiniImage before starting a big-image
    /// download.
    /// </summary>
    public bool BoolFixCrash;
    public GameObject LoadPanel;
    public GameObject CFUText;
    public GameObject DUText;
    /// <summary>
    /// One status label shared by the loading counter and the saving messages; each write replaces
    /// whatever text was there before.
    /// </summary>
    public GameObject counterText;
    public GameObject NoInternetText;
    /// <summary>
    /// Must carry a ScrollViewAdapter, because both ChangeFilter and IEFixCrash reset, clear and
    /// refill the list through it.
    /// </summary>
    public GameObject ScrollView;

    /// <summary>
    /// Detail-view objects that CardController copies in UpdateInfoCard to show the selected card's
    /// big image, text, type and linked card.
    /// </summary>
    public GameObject RawBigImage;
    public GameObject DescriptionPassive;
    public GameObject CardText;
    public GameObject TypeText;
    public GameObject LinkedCard;

    /// <summary>
    /// Highlight images for the twelve filter buttons. A cleared filter makes its image fully
    /// transparent; a set filter uses opaque white for type filters and an orange tone for colour
    /// filters.
    /// </summary>
    public Image ImageButtonHero;
    public Image ImageButtonCreep;
    public Image ImageButtonSpell;
    public Image ImageButtonImprovement;
    public Image ImageButtonItemAtack;
    public Image ImageButtonItemArmor;
    public Image ImageButtonItemHP;
    public Image ImageButtonItemPotion;
    public Image ImageButtonRED;
    public Image ImageButtonBLUE;
    public Image ImageButtonBLACK;
    public Image ImageButtonGREEN;

    /// <summary>
    /// Records whether LoadPanel is moved into view; CardController reads it so it does not call
    /// LoadPanelActive again while the panel is already shown.
    /// </summary>
    public bool LoadPanelON;
    /// <summary>
    /// True only while all twelve filter flags are false. Start sets it to true, which matches the
    /// flags' default false values, and ChangeFilter recomputes it after every accepted toggle.
    /// </summary>
    public bool FilterOFF;
    /// <summary>
    /// Each flag is flipped by ChangeFilter when it receives the string equal to the flag's name,
    /// e.g. "ButtonHero".
    /// </summary>
    public bool ButtonHero;
    public bool ButtonCreep;
    public bool ButtonSpell;
    public bool ButtonImprovement;
    public bool ButtonItemAtack;
    public bool ButtonItemArmor;
    public bool ButtonItemHP;
    public bool ButtonItemPotion;
    public bool ButtonRED, ButtonBLUE, ButtonBLACK, ButtonGREEN;
    /// <summary>
    /// Both counters are reset to zero by IEFixCrash. counter is the number of images downloaded
    /// and saved, raised by CardController; once it passes 200, a card calls FixCrash.
    /// </summary>
    public int counterAll;
    public int counter;

    public int TimerOpenButton;

    /// <summary>
    /// Debounce flag held true by TimerFilter for two seconds; while it is true, ChangeFilter
    /// ignores presses entirely.
    /// </summary>
    bool PressFilter;

    /// <summary>
    /// Reads the language before any status text is written, then schedules the backdrop to be
    /// hidden.
    /// </summary>
    void Start()
    {
        Language = SaveSystem.GetString("language");
        FilterOFF = true;
        TimerOpenButton = 30;
        StartCoroutine(OffLoadBG());
    }

    /// <summary>
    /// Polls the Escape key once per frame.
    /// </summary>
    void Update()
    {
        ButtonBack();
    }

    /// <summary>
    /// Keeps the loading backdrop visible for 1.2 seconds after Start, then deactivates it.
    /// </summary>
    IEnumerator OffLoadBG()
    {
        yield return new WaitForSeconds(1.2f);
        LoadBG.SetActive(false);
    }

    /// <summary>
    /// Called by CardController when more than 200 images have been counted. Many cards can reach
    /// the limit in the same frame, and the BoolFixCrash guard makes sure only one IEFixCrash
    /// starts. The flag stays set until that coroutine clears it about forty seconds later.
    /// </summary>
    public void FixCrash()
    {
        if (BoolFixCrash == true)
        {
            return;
        }
        BoolFixCrash = true;
        Debug.Log("Тормозим все корутины");
        // Only the exact value "rus" chooses the Russian message; every other value falls through
        // to English.
        if (Language == "rus")
        {
            counterText.GetComponent<Text>().text = "Мы сохраняем данные, пожалуйста подождите.";
        }
        else
        {
            counterText.GetComponent<Text>().text = "We are saving data, please wait.";
        }
        StartCoroutine(IEFixCrash());
    }

    /// <summary>
    /// After 20 seconds the counters reset; after 20 more the list is cleared and rebuilt. The
    /// closing StopAllCoroutines also ends a filter debounce still running, so its flag is cleared
    /// first.
    /// </summary>
    IEnumerator IEFixCrash()
    {
        yield return new WaitForSeconds(20f);
        counterAll = 0;
        counter = 0;
        if (Language == "rus")
        {
            counterText.GetComponent<Text>().text = "Поиск новых данных...";
        }
        else
        {
            counterText.GetComponent<Text>().text = "Search for new data...";
        }
        yield return new WaitForSeconds(20f);
        // The same four adapter calls that ChangeFilter makes, in the same order: clear both
        // loading flags, empty the content, then repopulate.
        ScrollView.GetComponent<ScrollViewAdapter>().LoadingSet00 = false;
        ScrollView.GetComponent<ScrollViewAdapter>().LoadingSet01 = false;
        ScrollView.GetComponent<ScrollViewAdapter>().ClearContent();
        ScrollView.GetComponent<ScrollViewAdapter>().UpdateItems();
        BoolFixCrash = false;
        PressFilter = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Called by CardController after each counted image, so the label shows the running total,
    /// e.g. "Loading: 37" after 37 saves. It overwrites any saving or searching message that
    /// FixCrash or IEFixCrash wrote.
    /// </summary>
    public void UpdateLoadPanel()
    {
        counterText.GetComponent<Text>().text = "Loading: " + counter;
    }

    /// <summary>
    /// Shows the panel by moving it to the local origin. The LoadPanelON check turns repeated calls
    /// into no-ops.
    /// </summary>
    public void LoadPanelActive()
    {
        Debug.Log("Панель с инфо вниз!");
        if (LoadPanelON == false)
        {
            LoadPanel.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
            LoadPanelON = true;
        }
    }
    /// <summary>
    /// Hides the panel by moving it 3000 units up instead of deactivating it, and clears
    /// LoadPanelON so the next LoadPanelActive call moves it back.
    /// </summary>
    public void CloseLoadPanel()
    {
        LoadPanel.GetComponent<RectTransform>().localPosition = new Vector3(0f, 3000f, 0f);
        LoadPanelON = false;
    }

    public void Back()
    {
        SceneManager.LoadScene("MainScene");
    }

    /// <summary>
    /// Stops this component's coroutines before reloading, which ends a pending IEFixCrash or
    /// TimerFilter here.
    /// </summary>
    public void ReloadScene()
    {
        StopAllCoroutines();
        SceneManager.LoadScene("CardsInformation");
    }

    /// <summary>
    /// Takes the pressed button's name, e.g. "ButtonRED". A press within two seconds of the last
    /// accepted press is ignored completely. An unknown name toggles nothing, but it still
    /// recomputes FilterOFF and rebuilds the list.
    /// </summary>
    public void ChangeFilter(string newFilter)
    {
        if (PressFilter == false)
        {
            // A coroutine runs synchronously up to its first yield, so PressFilter is already true
            // before the toggling and rebuilding below.
            StartCoroutine(TimerFilter());
            if (newFilter == "ButtonHero")
            {
                if (ButtonHero == true)
                {
                    ButtonHero = false;
                    // Each branch follows the same pattern: a set flag is cleared and its image
                    // made transparent, and a cleared flag is set and its image made visible.
                    ImageButtonHero.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonHero = true;
                    ImageButtonHero.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonCreep")
            {
                if (ButtonCreep == true)
                {
                    ButtonCreep = false;
                    ImageButtonCreep.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonCreep = true;
                    ImageButtonCreep.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonSpell")
            {
                if (ButtonSpell == true)
                {
                    ButtonSpell = false;
                    ImageButtonSpell.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonSpell = true;
                    ImageButtonSpell.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonImprovement")
            {
                if (ButtonImprovement == true)
                {
                    ButtonImprovement = false;
                    ImageButtonImprovement.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonImprovement = true;
                    ImageButtonImprovement.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonItemAtack")
            {
                if (ButtonItemAtack == true)
                {
                    ButtonItemAtack = false;
                    ImageButtonItemAtack.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonItemAtack = true;
                    ImageButtonItemAtack.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonItemArmor")
            {
                if (ButtonItemArmor == true)
                {
                    ButtonItemArmor = false;
                    ImageButtonItemArmor.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonItemArmor = true;
                    ImageButtonItemArmor.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonItemHP")
            {
                if (ButtonItemHP == true)
                {
                    ButtonItemHP = false;
                    ImageButtonItemHP.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonItemHP = true;
                    ImageButtonItemHP.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonItemPotion")
            {
                if (ButtonItemPotion == true)
                {
                    ButtonItemPotion = false;
                    ImageButtonItemPotion.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonItemPotion = true;
                    ImageButtonItemPotion.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                }
            }
            else if (newFilter == "ButtonRED")
            {
                if (ButtonRED == true)
                {
                    ButtonRED = false;
                    ImageButtonRED.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonRED = true;
                    // Colour filters are highlighted in orange (238, 153, 0, 255) rather than the
                    // white used by the type filters.
                    ImageButtonRED.GetComponent<Image>().color = new Color32(238, 153, 0, 255);
                }
            }

            else if (newFilter == "ButtonBLUE")
            {
                if (ButtonBLUE == true)
                {
                    ButtonBLUE = false;
                    ImageButtonBLUE.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonBLUE = true;
                    ImageButtonBLUE.GetComponent<Image>().color = new Color32(238, 153, 0, 255);
                }
            }
            else if (newFilter == "ButtonBLACK")
            {
                if (ButtonBLACK == true)
                {
                    ButtonBLACK = false;
                    ImageButtonBLACK.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonBLACK = true;
                    ImageButtonBLACK.GetComponent<Image>().color = new Color32(238, 153, 0, 255);
                }
            }
            else if (newFilter == "ButtonGREEN")
            {
                if (ButtonGREEN == true)
                {
                    ButtonGREEN = false;
                    ImageButtonGREEN.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
                }
                else
                {
                    ButtonGREEN = true;
                    ImageButtonGREEN.GetComponent<Image>().color = new Color32(238, 153, 0, 255);
                }
            }

            // FilterOFF becomes true only when every one of the twelve flags is false, for example
            // right after the last active filter is turned off.
            if (ButtonHero == false &&
                ButtonCreep == false &&
                ButtonSpell == false &&
                ButtonImprovement == false &&
                ButtonItemAtack == false &&
                ButtonItemArmor == false &&
                ButtonItemHP == false &&
                ButtonItemPotion == false &&
                ButtonRED == false &&
                ButtonBLUE == false &&
                ButtonBLACK == false &&
                ButtonGREEN == false
                )
            {
                FilterOFF = true;
            }
            else
            {
                FilterOFF = false;
            }
            // The adapter is reset and refilled on each accepted press: both loading flags are
            // cleared, the content is emptied, then UpdateItems runs.
            ScrollView.GetComponent<ScrollViewAdapter>().LoadingSet00 = false;
            ScrollView.GetComponent<ScrollViewAdapter>().LoadingSet01 = false;
            ScrollView.GetComponent<ScrollViewAdapter>().ClearContent();
            ScrollView.GetComponent<ScrollViewAdapter>().UpdateItems();
        }
    }
    /// <summary>
    /// Sets PressFilter the moment it starts and clears it after two seconds, which is the debounce
    /// window for ChangeFilter.
    /// </summary>
    IEnumerator TimerFilter()
    {
        PressFilter = true;
        yield return new WaitForSeconds(2f);
        PressFilter = false;
    }

    /// <summary>
    /// Runs every frame from Update; holding Escape loads MainScene, the same scene that Back
    /// loads.
    /// </summary>
    void ButtonBack()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            SceneManager.LoadScene("MainScene");
            return;
        }
    }


}
