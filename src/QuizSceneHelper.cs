/*
 * Runs the quiz scene's two modes: a four-card characteristic quiz and a description quiz, each
 * with a scoring timer and an end-of-round result panel. A menu toggle (ChooseCharacteristic or
 * CorrectDescription) opens a mode and raises the saved play counters, and a start click deals
 * cards through StartChooseCharacteristic or StartChooseDescription, which also start the
 * SliderTimer chain. A correct pick adds a reward and deals again. A wrong pick, the exit button
 * or the timer running out goes through CalculationReward, then the menu toggle, then the close
 * method. Shared bool flags act as one-second locks and once-per-round guards so these methods,
 * which call each other, do not re-enter; counts, best and average scores persist through
 * SaveSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class QuizSceneHelper : MonoBehaviour
{
    public int ChooseCharacteristiccorrectCards;
    /// <summary>
    /// Correct card index from the previous deal, kept so the next deal picks a different index.
    /// </summary>
    public int OldChooseCharacteristiccorrectCards;
    public int DescriptioncorrectCards;
    public int OldDescriptioncorrectCards;
    /// <summary>
    /// True while the characteristic cards are dealt and answerable. It is false during a
    /// reshuffle, and SliderTimer stops then.
    /// </summary>
    public bool OpenCardsCharacteristic;
    public bool OpenCardsDescriptionc;
    /// <summary>
    /// True once a round's timer bar has been shown. A deal with this false starts a new round and
    /// resets FullReward and NumberAnswer; a deal with it true only restarts the bar.
    /// </summary>
    public bool SliderTimeOpen;
    public bool ChooseAQuizOpen;
    public bool BoolTimeOut;
    /// <summary>
    /// Set for one second by TimeOut2. Click, the close methods and the timer's time-out branch all
    /// check it, so it also blocks the re-entrant CloseCard/SelectAnswer calls.
    /// </summary>
    public bool BoolTimeOut2;
    public bool BoolIECalculationReward;
    /// <summary>
    /// Makes CalculationReward run once per round. The deal coroutines clear it when new cards
    /// become answerable.
    /// </summary>
    public bool BoolCalculationReward;
    public bool ChooseDescription;

    public GameObject ChooseAQuiz;
    public GameObject ObjectChooseCharacteristic;
    public GameObject ObjectChooseDescription;
    public GameObject SliderTime;
    public GameObject TextMainImage;
    public GameObject TextCharImage;
    public GameObject ButtonStartChooseCharacteristic;
    public GameObject ButtonStartDescCharacteristic;
    public GameObject Card1;
    public GameObject Card2;
    public GameObject Card3;
    public GameObject Card4;
    public GameObject RewardImg;
    public GameObject RewardUpDown;
    public GameObject LoadBG;
    public GameObject LoadBG2;

    public Button ExitChooseCharacteristic;
    public Button ExitChooseDescription;

    public Text Revard;
    public Text RewardText1;
    public Text RewardText2;
    public Text RewardText3;
    public Text RewardText4;
    public Text RewardText5;

    public GameObject[] QuizCharCards;
    public GameObject[] DescripCards;
    public Text[] Description;
    public int RandomNumCard;
    public int ICorrectDescription;
    /// <summary>
    /// Reward multiplier: it is 1 at the start of a round and grows by one with each correct
    /// answer, and the sum caps it at 10.
    /// </summary>
    public int NumberAnswer;
    public int FullReward = 0;
    public int AverageResult = 0;
    public int OldAverageResult = 0;
    public int ChangeAverageResult = 0;
    public int BestResult = 0;
    int NumberOfQuizzesPlayed;
    int PlayedAQuizCharacteristics;
    int PlayedAQuizDescription;
    /// <summary>
    /// Base reward for the current deal. It is reset to 100 on every deal and drops 0.25 on each
    /// SliderTimer tick.
    /// </summary>
    float DefaultRevard;
    IEnumerator co;

    void Start()
    {
        // Hides the LoadBG cover 1.2 s after the scene starts.
        StartCoroutine(OffLoadBG());

        // Overwrites the "eng" default of the language field with the saved choice. Only "rus"
        // changes anything, by swapping in the two Russian text sprites.
        language = SaveSystem.GetString("language");

        NumberAnswer = 1;
        DefaultRevard = 100;
        ChooseAQuizOpen = true;
        // Only the description flag is set here. SliderTimer needs both open flags true to tick.
        OpenCardsDescriptionc = true;
        // The exit buttons end a round as if the player gave a wrong answer, because the close
        // methods submit answer 0.
        ExitChooseCharacteristic.onClick.AddListener(() =>
        {
            CloseCard();

        });

        ExitChooseDescription.onClick.AddListener(() =>
        {
            CloseCardDescription();
        });

        if(language == "rus")
        {
            TextMainImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("RusTextImg");
            TextCharImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("RusCharText");
        }
    }

    private void Update()
    {
        ButtonBack();
    }

    string language = "eng";

    void CloseCard()
    {
        // Exit and abandon the round. TimeOut2 sets BoolTimeOut2 at once, before its first yield,
        // so the SelectAnswerCharacteristic(0) call reaches CloseCard again but returns at this
        // check. Index 0 never matches the 1 to 4 correct index, so the wrong-answer path runs.
        if (!BoolTimeOut2 && OpenCardsCharacteristic)
        {
            StartCoroutine(TimeOut2());
            SelectAnswerCharacteristic(0);

            SliderTimeOpen = false;

            Card1.GetComponent<Animator>().SetBool("Open", false);
            Card2.GetComponent<Animator>().SetBool("Open", false);
            Card3.GetComponent<Animator>().SetBool("Open", false);
            Card4.GetComponent<Animator>().SetBool("Open", false);
        }
    }

    void CloseCardDescription()
    {
        if (!BoolTimeOut2 && OpenCardsDescriptionc)
        {
            StartCoroutine(TimeOut2());
            SelectAnswerDescription(0);

            DescripCards[1].GetComponent<Animator>().SetBool("Open", false);

            // Clears the four description labels so that no text is left over from the closed
            // round.
            Description[1].text = string.Empty;
            Description[2].text = string.Empty;
            Description[3].text = string.Empty;
            Description[4].text = string.Empty;
        }
    }

    public void CloseButtonStartChooseCharacteristic()
    {
        ButtonStartChooseCharacteristic.gameObject.SetActive(false);
    }
    public void CloseButtonStartDescCharacteristic()
    {
        ButtonStartDescCharacteristic.gameObject.SetActive(false);
    }

    public void Click()
    {
        // Starts a new deal; the one-second TimeOut2 lock stops double clicks from starting two
        // deals.
        if (!BoolTimeOut2 && OpenCardsCharacteristic)
        {
            StartCoroutine(TimeOut2());
            StartCoroutine(StartChooseCharacteristic());
        }
    }

    public void ClickChooseDescription()
    {
        if (!BoolTimeOut2 && OpenCardsDescriptionc)
        {
            StartCoroutine(TimeOut2());
            StartCoroutine(StartChooseDescription());
        }
    }

    IEnumerator StartChooseCharacteristic()
    {
        // Called while cards are open, the first pass marks them closed and plays the close
        // animation. It then waits 1 s and restarts itself, and the second pass sees the flag
        // false, so it deals and reopens. Called while the flag is already false, it deals at
        // once.
        yield return new WaitForSeconds(0.1f);

        if (OpenCardsCharacteristic)
        {
            OpenCardsCharacteristic = false;

            Card1.GetComponent<Animator>().SetBool("Open", false);
            Card2.GetComponent<Animator>().SetBool("Open", false);
            Card3.GetComponent<Animator>().SetBool("Open", false);
            Card4.GetComponent<Animator>().SetBool("Open", false);

            yield return new WaitForSeconds(1f);
            StartCoroutine(StartChooseCharacteristic());
        }

        else
        {
            Card1.GetComponent<Animator>().SetBool("Open", true);
            Card2.GetComponent<Animator>().SetBool("Open", true);
            Card3.GetComponent<Animator>().SetBool("Open", true);
            Card4.GetComponent<Animator>().SetBool("Open", true);

            GenerateCards();
            yield return new WaitForSeconds(0.5f);
            // The cards are marked answerable only after the 0.5 s open animation. At this point
            // the old SliderTimer chain has already stopped on a tick that saw the flag false.
            OpenCardsCharacteristic = true;
            BoolCalculationReward = false;

            if (!SliderTimeOpen)
            {

                SliderTime.gameObject.SetActive(true);
                StartCoroutine(SliderTimer());

                // The bar is reset right after the new chain is started. That chain waits 0.025 s
                // before its first tick, so the tick always starts from 0.
                SliderTime.GetComponent<Slider>().value = 0;
                FullReward = 0;
                NumberAnswer = 1;
                SliderTimeOpen = true;
            }
            else
            {
                StartCoroutine(SliderTimer());
                SliderTime.GetComponent<Slider>().value = 0;
            }
        }
    }

    IEnumerator StartChooseDescription()
    {
        yield return new WaitForSeconds(0.1f);

        // Same two-pass close, wait and reopen sequence as StartChooseCharacteristic, but on the
        // single animated DescripCards[1].
        if (OpenCardsDescriptionc)
        {
            OpenCardsDescriptionc = false;
            DescripCards[1].GetComponent<Animator>().SetBool("Open", false);

            yield return new WaitForSeconds(1f);
            StartCoroutine(StartChooseDescription());
        }

        else
        {
            DescripCards[1].GetComponent<Animator>().SetBool("Open", true);

            GenerateCardChooseDescription();

            yield return new WaitForSeconds(0.5f);
            OpenCardsDescriptionc = true;
            BoolCalculationReward = false;


            if (!SliderTimeOpen)
            {
                SliderTime.gameObject.SetActive(true);
                StartCoroutine(SliderTimer());

                FullReward = 0;
                NumberAnswer = 1;
                SliderTime.GetComponent<Slider>().value = 0;
                SliderTimeOpen = true;
            }
            else
            {
                StartCoroutine(SliderTimer());
                SliderTime.GetComponent<Slider>().value = 0;
            }

        }
    }

    void GenerateCards()
    {
        DefaultRevard = 100;
        int i = 0;
        // Loops until Random.Range(1, 5), which gives 1 to 4, differs from the last correct index,
        // so the same card is never correct twice in a row.
        while (i < 1)
        {
            ChooseCharacteristiccorrectCards = Random.Range(1, 5);
            if (ChooseCharacteristiccorrectCards != OldChooseCharacteristiccorrectCards)
            {
                i = 1;
                OldChooseCharacteristiccorrectCards = ChooseCharacteristiccorrectCards;
            }
        }

        // All four cards get the same IdCard, from 1 to 245; only the correctCards flag tells them
        // apart. QuizCharCards[0] is never used, so the array needs at least five entries.
        RandomNumCard = Random.Range(1, 246);

        for (int x = 1; x < 5; x++)
        {
            if (ChooseCharacteristiccorrectCards == x)
                QuizCharCards[x].GetComponent<CardsHelper>().correctCards = true;
            else
                QuizCharCards[x].GetComponent<CardsHelper>().correctCards = false;

            QuizCharCards[x].GetComponent<CardsHelper>().IdCard = RandomNumCard;
            QuizCharCards[x].GetComponent<CardsHelper>().SettingValues();

        }
    }

    void GenerateCardChooseDescription()
    {
        DefaultRevard = 100;
        Description[1].text = string.Empty;
        Description[2].text = string.Empty;
        Description[3].text = string.Empty;
        Description[4].text = string.Empty;

        int i = 0;
        while (i < 1)
        {
            // Random.Range(1, 5) gives 1 to 4, and it never repeats the last value.
            DescriptioncorrectCards = Random.Range(1, 5);
            if (DescriptioncorrectCards != OldDescriptioncorrectCards)
            {
                i = 1;
                OldDescriptioncorrectCards = DescriptioncorrectCards;
            }
        }

        // The id for this deal is 43 to 172, since the upper bound is exclusive.
        RandomNumCard = Random.Range(43, 173);

        // DescripCards[1] is the only card given correctCards = true and the deal's id here. The
        // answer is then checked against DescriptioncorrectCards, not against a card index.
        DescripCards[1].GetComponent<CardsHelper>().correctCards = true;
        DescripCards[1].GetComponent<CardsHelper>().IdCard = RandomNumCard;
        DescripCards[1].GetComponent<CardsHelper>().SettingValues();

        for (int x = 2; x < 5; x++)
        {
            bool RandomBool = true;

            // Each other card draws ids until one differs from RandomNumCard. They are not checked
            // against each other, so two of them can get the same id.
            while (RandomBool)
            {
                int RandomNum = Random.Range(43, 173);
                if (RandomNum != RandomNumCard)
                {
                    DescripCards[x].GetComponent<CardsHelper>().IdCard = RandomNum;
                    DescripCards[x].GetComponent<CardsHelper>().SettingValues();
                    RandomBool = false;
                }

            }
        }
    }

    public void SelectAnswerDescription(int i)
    {
        if (i == DescriptioncorrectCards)
        {
            // The multiplier caps at 10. For example, with DefaultRevard at 95.5 after 18 ticks
            // and NumberAnswer 3, the sum adds (int)286.5 = 286; from the eleventh answer on it
            // adds DefaultRevard × 10.
            if (NumberAnswer < 11)
            {
                FullReward += (int)(DefaultRevard * NumberAnswer);
            }
            else
            {
                FullReward += (int)(DefaultRevard * 10);
            }

            Revard.text = string.Empty + FullReward;
            NumberAnswer++;
            // The correct answer deals the next cards at once, and the running total stays on
            // screen.
            ClickChooseDescription();
        }
        else
        {
            Debug.Log("Неправильный ответ");

            // Order matters on a wrong answer: the score is recorded, the toggle returns the menu
            // and hides the bar, and the close call clears the labels. That nested close re-enters
            // here with answer 0, and the guards in all three methods stop a second pass.
            CalculationReward();

            CorrectDescription();
            CloseCardDescription();
        }
    }

    public void SelectAnswerCharacteristic(int i)
    {
        if (i == ChooseCharacteristiccorrectCards)
        {
            if (NumberAnswer < 11)
            {
                FullReward += (int)(DefaultRevard * NumberAnswer);
            }
            else
            {
                FullReward += (int)(DefaultRevard * 10);
            }

            Revard.text = string.Empty + FullReward;
            NumberAnswer++;
            Click();
        }
        else
        {
            Debug.Log("Неправильный ответ");

            // Same wrong-answer order as in SelectAnswerDescription. The nested CloseCard
            // re-enters with answer 0 and is stopped by BoolCalculationReward, BoolTimeOut and
            // BoolTimeOut2.
            CalculationReward();

            ChooseCharacteristic();
            CloseCard();
        }
    }

    /// <summary>
    /// Switches between the quiz menu and the characteristic panel, using ChooseAQuizOpen to tell
    /// which is shown. It only acts while the cards are answerable and outside the one-second
    /// TimeOut lock.
    /// </summary>
    public void ChooseCharacteristic()
    {
        if (!BoolTimeOut && OpenCardsCharacteristic)
        {
            StartCoroutine(TimeOut());

            if (ChooseAQuizOpen)
            {
                // Raises the total and per-mode play counters, and reloads BestResult so that
                // CalculationReward compares against the saved best.
                NumberOfQuizzesPlayed = SaveSystem.GetInt("NumberOfQuizzesPlayed");
                NumberOfQuizzesPlayed++;
                SaveSystem.SetInt("NumberOfQuizzesPlayed", NumberOfQuizzesPlayed);

                PlayedAQuizCharacteristics = SaveSystem.GetInt("PlayedAQuizCharacteristics");
                PlayedAQuizCharacteristics++;
                SaveSystem.SetInt("PlayedAQuizCharacteristics", PlayedAQuizCharacteristics);

                BestResult = SaveSystem.GetInt("BestResult");

                SaveSystem.SaveToDisk("Начало викторины");
                ChooseAQuizOpen = false;
                ChooseAQuiz.GetComponent<Animator>().SetBool("Open", false);
                // The panel is moved to the origin before its open animation plays.
                // CChooseCharacteristicOff later moves it off screen again.
                ObjectChooseCharacteristic.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                ObjectChooseCharacteristic.GetComponent<Animator>().SetBool("Open", true);

                ButtonStartChooseCharacteristic.gameObject.SetActive(true);
            }
            else
            {
                ChooseAQuizOpen = true;
                ChooseAQuiz.GetComponent<Animator>().SetBool("Open", true);
                ObjectChooseCharacteristic.GetComponent<Animator>().SetBool("Open", false);

                Revard.text = "0";
                SliderTime.gameObject.SetActive(false);
                SliderTimeOpen = false;

                // Both panels are moved 2000 units up after 0.75 s, so the close animation can
                // finish first.
                StartCoroutine(CChooseCharacteristicOff());
            }
        }
    }

    IEnumerator CChooseCharacteristicOff()
    {
        yield return new WaitForSeconds(0.75f);
        ObjectChooseCharacteristic.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000f, 0);
        ObjectChooseDescription.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000f, 0);
    }

    IEnumerator TimeOut()
    {
        BoolTimeOut = true;
        yield return new WaitForSeconds(1f);
        BoolTimeOut = false;
    }
    IEnumerator TimeOut2()
    {
        BoolTimeOut2 = true;
        yield return new WaitForSeconds(1f);
        BoolTimeOut2 = false;
    }

    public void CorrectDescription()
    {
        if (!BoolTimeOut && OpenCardsDescriptionc)
        {
            StartCoroutine(TimeOut());
            // ChooseDescription true means the description panel is open, so this branch closes
            // it; the else branch opens it and counts the play.
            if (ChooseDescription)
            {
                ChooseDescription = false;
                ChooseAQuiz.GetComponent<Animator>().SetBool("Open", true);
                Revard.text = "0";
                SliderTime.gameObject.SetActive(false);
                SliderTimeOpen = false;
                ObjectChooseDescription.GetComponent<Animator>().SetBool("Open", false);

                StartCoroutine(CChooseCharacteristicOff());
            }
            else
            {
                NumberOfQuizzesPlayed = SaveSystem.GetInt("NumberOfQuizzesPlayed");
                NumberOfQuizzesPlayed++;
                SaveSystem.SetInt("NumberOfQuizzesPlayed", NumberOfQuizzesPlayed);

                PlayedAQuizDescription = SaveSystem.GetInt("PlayedAQuizDescription");
                PlayedAQuizDescription++;
                SaveSystem.SetInt("PlayedAQuizDescription", PlayedAQuizDescription);

                BestResult = SaveSystem.GetInt("BestResult");

                SaveSystem.SaveToDisk("Начало викторины");

                ChooseDescription = true;
                ButtonStartDescCharacteristic.gameObject.SetActive(true);
                ChooseAQuiz.GetComponent<Animator>().SetBool("Open", false);
                ObjectChooseDescription.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
                ObjectChooseDescription.GetComponent<Animator>().SetBool("Open", true);
            }
        }
    }

    IEnumerator SliderTimer()
    {
        // Each tick adds 0.002 + NumberAnswer/4000 to the bar. At NumberAnswer 1 that is 0.00225,
        // so the bar fills after 445 ticks, at least about 11 s. DefaultRevard reaches 0 after 400
        // ticks, so a late correct answer can add a negative amount.
        yield return new WaitForSeconds(0.025f);

        // The chain ends when a flag is false, so closing cards or hiding the bar stops it. Each
        // tick schedules the next, so one chain runs per deal.
        if (SliderTimeOpen && OpenCardsDescriptionc && OpenCardsCharacteristic)
        {
            SliderTime.GetComponent<Slider>().value += 0.002f + NumberAnswer / 4000f;
            DefaultRevard -= 0.25f;

            if (SliderTime.GetComponent<Slider>().value < 1)
            {
                StartCoroutine(SliderTimer());
            }
            else
            {
                Debug.Log("Время вышло!");

                // On time-out the mode is chosen by ChooseDescription. The steps are the same as
                // for a wrong answer, so the score is recorded once and the panel closes.
                if (!BoolTimeOut2 && OpenCardsCharacteristic && !ChooseDescription)
                {
                    CalculationReward();

                    ChooseCharacteristic();
                    CloseCard();
                }
                else if (!BoolTimeOut2 && OpenCardsDescriptionc)
                {
                    CalculationReward();

                    CorrectDescription();
                    CloseCardDescription();
                }
            }
        }
    }

    void CalculationReward()
    {
        // Builds the result panel once per round. FullReward is compared with the best score
        // loaded when the quiz was opened, and the field BestResult is not updated here.
        if (!BoolCalculationReward)
        {
            BoolCalculationReward = true;

            // A new best wins over the tier messages below, so a record round shows text 231 and
            // not its score tier.
            if (BestResult < FullReward)
            {
                RewardText1.GetComponent<LocalizationHere>().numberText = 231;
                RewardText1.GetComponent<LocalizationHere>().localHere();

                SaveSystem.SetInt("BestResult", FullReward);
            }
            else if (FullReward < 1000)
            {
                // Score tiers: under 1000, under 10000, under 30000 and under 60000, each with its
                // own text; anything higher gets text 230.
                RewardText1.GetComponent<LocalizationHere>().numberText = 220;
                RewardText1.GetComponent<LocalizationHere>().localHere();
            }
            else if (FullReward < 10000)
            {
                RewardText1.GetComponent<LocalizationHere>().numberText = 221;
                RewardText1.GetComponent<LocalizationHere>().localHere();
            }
            else if (FullReward < 30000)
            {
                RewardText1.GetComponent<LocalizationHere>().numberText = 222;
                RewardText1.GetComponent<LocalizationHere>().localHere();
            }
            else if (FullReward < 60000)
            {
                RewardText1.GetComponent<LocalizationHere>().numberText = 223;
                RewardText1.GetComponent<LocalizationHere>().localHere();
            }
            else if (FullReward >= 60000)
            {
                RewardText1.GetComponent<LocalizationHere>().numberText = 230;
                RewardText1.GetComponent<LocalizationHere>().localHere();
            }

            // These two labels get their localized captions here. IECalculationReward adds the
            // numbers to them after 0.33 s.
            RewardText2.GetComponent<LocalizationHere>().numberText = 232;
            RewardText2.GetComponent<LocalizationHere>().localHere();
            RewardText3.GetComponent<LocalizationHere>().numberText = 233;
            RewardText3.GetComponent<LocalizationHere>().localHere();

            AverageResult = SaveSystem.GetInt("AverageResult");
            // With no saved average, which reads as 0, the round's own score is used, so the first
            // round gives a change of 0.
            if (AverageResult == 0)
                AverageResult = FullReward;

            OldAverageResult = AverageResult;

            // Integer average of the old average and this round. For example, saved 1000 and
            // FullReward 3001 give 4001 / 2 = 2000, a change of +1000.
            AverageResult = (AverageResult + FullReward) / 2;
            SaveSystem.SetInt("AverageResult", AverageResult);
            SaveSystem.SaveToDisk("Викторина");

            ChangeAverageResult = AverageResult - OldAverageResult;
            // A zero change counts as up: the up arrow and the green colour.
            if (ChangeAverageResult >= 0)
            {
                RewardUpDown.GetComponent<Image>().sprite = Resources.Load<Sprite>("upArrow");
                RewardText4.GetComponent<Text>().color = new Color32(89, 219, 93, 255);
            }
            else if (ChangeAverageResult < 0)
            {
                RewardUpDown.GetComponent<Image>().sprite = Resources.Load<Sprite>("downArrow");
                RewardText4.GetComponent<Text>().color = new Color32(219, 169, 89, 255);
            }

            // Random.Range(1, 5) gives 1 to 4, so one of the four closing texts 226 to 229 is
            // picked every time.
            int RandomTextSpecial = Random.Range(1, 5);

            if (RandomTextSpecial == 1)
            {
                RewardText5.GetComponent<LocalizationHere>().numberText = 226;
            }
            else if (RandomTextSpecial == 2)
            {
                RewardText5.GetComponent<LocalizationHere>().numberText = 227;
            }
            else if (RandomTextSpecial == 3)
            {
                RewardText5.GetComponent<LocalizationHere>().numberText = 228;
            }
            else if (RandomTextSpecial == 4)
            {
                RewardText5.GetComponent<LocalizationHere>().numberText = 229;
            }

            RewardText5.GetComponent<LocalizationHere>().localHere();


            RewardText4.text = string.Empty + ChangeAverageResult;
            StartCoroutine(IECalculationReward());
            RewardImg.GetComponent<Animator>().SetBool("Open", true);
        }
    }

    IEnumerator IECalculationReward()
    {
        // Waits so the labels' localized text is set before the numbers are added to it. Then it
        // zeroes the round totals, and the 1 s lock stops a second call from adding them again.
        if (!BoolIECalculationReward)
        {
            BoolIECalculationReward = true;
            yield return new WaitForSeconds(0.33f);
            RewardText2.text += FullReward;
            RewardText3.text += AverageResult;
            AverageResult = 0;
            FullReward = 0;
            ChangeAverageResult = 0;
            yield return new WaitForSeconds(1f);
            BoolIECalculationReward = false;
        }
    }

    public void CloseCalculationReward()
    {
        RewardImg.GetComponent<Animator>().SetBool("Open", false);
    }

    /// <summary>
    /// Escape works like the Back button: the loading cover is shown, then MainScene loads. GetKey
    /// is true on every frame the key is held.
    /// </summary>
    void ButtonBack()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            LoadBG2.SetActive(true);
            SceneManager.LoadScene("MainScene");
        }
    }
    public void Back()
    {
        LoadBG2.SetActive(true);
        SceneManager.LoadScene("MainScene");
    }

    IEnumerator OffLoadBG()
    {
        yield return new WaitForSeconds(1.2f);
        LoadBG.SetActive(false);
    }
}
