/*
 * Drives the main menu scene. Start reads saved settings, fills the hint texts and profile fields,
 * and picks up the stored news version for the saved language. Most buttons toggle a panel by
 * moving its RectTransform between a hidden spot at y 2000 and a fixed visible spot, and a private
 * bool per panel holds which of the two it is at. Data posts the profile and news version to
 * DataURL, and ReplyFunc stores a newer news reply in PlayerPrefs for a later Start to read.
 * SendFeedback posts the feedback form to feedbackURL, and LangueChange saves a new language and
 * loads another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class MainSceneHelper : MonoBehaviour
{
    
    /// <summary>
    /// Start and SaveLocalDataChange both write "Save Local Data: " followed by the LoadData flag
    /// into this label.
    /// </summary>
    public Text SaveLocalData;

    public Text TextMidlle1;
    public Text TextMidlle2;
    public Text TextMidlle3;

    public GameObject PanelDisclaimer;

    /// <summary>
    /// Open state of each toggled panel. Each starts false, so the first call of its control method
    /// shows the panel. Each flag must match its panel's position, because the next call acts on
    /// the flag alone.
    /// </summary>
    private bool option = false;
    private bool Information = false;
    private bool PatchNote = false;
    private bool FAQ = false;
    private bool feedback = false;
    private bool pnull = false;
    private bool newsopen = false;
    private bool ProfileOpen = false;
    
    [SerializeField]
    private string DataURL;
    [SerializeField]
    private string feedbackURL;
    /// <summary>
    /// Start overwrites this with SystemInfo.deviceUniqueIdentifier, so any Inspector value is
    /// replaced. It is sent with both the data form and the feedback form.
    /// </summary>
    [SerializeField]
    private string hwid;
    /// <summary>
    /// Taken from field 0 of the stored news in Start and sent by Data; ReplyFunc stores a reply
    /// only when the reply's field 0 is larger. For a language other than rus or eng, Start leaves
    /// this at its serialized value.
    /// </summary>
    [SerializeField]
    private int versionnews;

    public Text NewsText;
    public Text FeedbackText;
    public Text FeedbackEmail;

    private string language;

    /// <summary>
    /// Shared by Start and ReplyFunc. Each split replaces the array, so after a reply it holds the
    /// reply's fields, not the stored news.
    /// </summary>
    [SerializeField]
    private string[] substrings;
    private char delimiter;

    public GameObject LoadBG;
    public GameObject LoadBG2;

    public GameObject OptionPanel;
    public GameObject LangPanel;
    public GameObject NewsTextPanel;
    public GameObject InformationPanel;
    public GameObject PatchNotePanel;
    public GameObject FAQPanelControl;
    public GameObject FeedbackPanel;
    public GameObject FeedbacksentPanel;
    public GameObject PanelNull;

    public GameObject MainContent;
    public GameObject News;
    public GameObject PanelProfile;

    /// <summary>
    /// Read once in Start. ReplyFunc writes new replies only to PlayerPrefs, so these copies keep
    /// the old news until the next Start.
    /// </summary>
    public string RuNews;
    public string EnNews;
    public string ReplyText;

    public string SFeedbackText;
    public string SFeedbackEmail;

    /// <summary>
    /// Computed once in Start. Data saves this value, so the saved time is when the scene started,
    /// not when Data was called.
    /// </summary>
    private int currentTime;
    private int lastUpdateData;

    public Text YourNickname;
    public Text NumberOfQuizzesPlayed;
    public Text PlayedAQuizCharacteristics;
    public Text PlayedAQuizDescription;
    public Text AverageResult;
    public Text BestResult;

    /// <summary>
    /// Read in Start and only sent by Data; this class never changes it.
    /// </summary>
    private int LaunchNumber;
    /// <summary>
    /// Mirrors the saved flag. SaveLocalDataChange flips the saved value and then reloads this
    /// field from it.
    /// </summary>
    public bool LoadData;

    void Start()
    {
        LaunchNumber = SaveSystem.GetInt("LaunchNumber");

        // Must be read before MiddleText, which branches on it, and before the news version is
        // chosen below.
        language = SaveSystem.GetString("language");

        MiddleText();

        // Stored news and server replies both separate their fields with '|'.
        delimiter = '|';

        RuNews = PlayerPrefs.GetString("RuNews");
        EnNews = PlayerPrefs.GetString("EnNews");

        // Only rus and eng have stored news. Field 0 must be empty or an integer string, or
        // Convert.ToInt32 throws and the rest of Start does not run. For example, stored news
        // beginning "3|" gives versionnews 3.
        if (language == "rus")
        {
            substrings = RuNews.Split(delimiter);
            // No stored news yet splits into one empty field, read as version 0.
            versionnews = substrings[0] == "" ? 0 : Convert.ToInt32(substrings[0]);
        }
        else if (language == "eng")
        {
            substrings = EnNews.Split(delimiter);
            versionnews = substrings[0] == "" ? 0 : Convert.ToInt32(substrings[0]);
        }

        // Seconds since 3 Feb 2018 UTC. An int holds about 68 years of
        // seconds, so this cast stays in range until the 2080s.
        currentTime = (int)((DateTime.UtcNow - new DateTime(2018, 2, 3)).TotalSeconds);

        lastUpdateData = SaveSystem.GetInt("LastUpdateData");

        hwid = SystemInfo.deviceUniqueIdentifier;


        // StartCoroutine returns at the first yield, so the rest of Start runs now and LoadBG is
        // hidden 1.2 seconds later.
        StartCoroutine(OffLoadBG());

        // Data later sends these Text values, so the form carries what the profile panel shows.
        ProfileUpdate();

        LoadData = SaveSystem.GetBool("LoadData");

        SaveLocalData.text = "Save Local Data: " + LoadData;
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Fills the three hint texts for the saved language; unknown codes get English. Some branches
    /// still show English sentences where no translation was written.
    /// </summary>
    private void MiddleText()
    {
        string nl = "\n";
        if (language == "rus")
        {
            TextMidlle1.text = "Приложение находится в открытом бета-тесте." + nl + "Приложение использует интернет соединение для отображения информации!" + nl + "Вы можете включить(true) 'Save Local Data' в настройках(верхний левый угл экрана) -тогда приложение скачает все изображения и будет хранить их локально.";
            
            TextMidlle2.text = "Скорость работы приложения зависит от качества вашего интернет соединения!" + nl + "Если вы включите 'Save Local Data'(true) - то при первой загрузке данных приложение может 'закрыться' - если такое произойдёт -перезапустите его!" + nl + "Если у вас есть вопросы или предложения напишите нам в нашей группе в ВК!";
            
            TextMidlle3.text = "P.s. положительные отзывы на 'Google Play Market' - очень мотивируют нас!" + nl + "Спасибо вам за это! :)";
        }
        else if (language == "ger")
        {
            TextMidlle1.text = "Die Anwendung befindet sich im offenen Betatest." + nl + "Die Anwendung verwendet die Internetverbindung zum Anzeigen von Informationen!" + nl + "You can turn on (true) 'Save Local Data' in the settings (top left corner of the screen) - then the application will download all the images and store them locally.";

            TextMidlle2.text = "Die Geschwindigkeit der Anwendung hängt von der Qualität Ihrer Internetverbindung ab!" + nl +"Wenn Sie 'Save Local Data' aktivieren (true), kann die Anwendung beim ersten Laden der Daten 'schließen' - in diesem Fall - starten Sie sie neu!" + nl + "Wenn Sie Fragen oder Anregungen haben, schreiben Sie uns in unserer Gruppe in VK!";

            TextMidlle3.text = "P.s. Positive Bewertungen auf dem 'Google Play Market' - motivieren uns sehr!" + nl + "Danke für das! :)";
        }
        else if (language == "fre")
        {
            TextMidlle1.text = "L'application est en version bêta ouverte." + nl + "L'application utilise la connexion Internet pour afficher des informations!" + nl + "Vous pouvez activer (true) 'Save Local Data' dans les paramètres (coin supérieur gauche de l'écran). L'application téléchargera ensuite toutes les images et les enregistrera localement.";

            TextMidlle2.text = "La vitesse de l'application dépend de la qualité de votre connexion Internet!" + nl + "Si vous activez 'Save Local Data' (true), alors la première fois que les données sont chargées, l'application peut 'fermer' - si cela se produit, redémarrez-la!" + nl + "Si vous avez des questions ou des suggestions, écrivez-nous dans notre groupe à VK!";

            TextMidlle3.text = "P.s. Commentaires positifs sur le 'Google Play Market' - nous motivent beaucoup!" + nl + "Merci pour ça! :)";
        }
        else if (language == "spa")
        {
            TextMidlle1.text = "La aplicación está en prueba beta abierta." + nl + "La aplicación utiliza la conexión a Internet para mostrar información!" + nl + "Puede activar (true) 'Save Local Data' en la configuración (esquina superior izquierda de la pantalla), luego la aplicación descargará todas las imágenes y las almacenará localmente.";

            TextMidlle2.text = "¡La velocidad de la aplicación depende de la calidad de su conexión a Internet!" + nl + "Si activa 'Save Local Data' (true), la primera vez que se cargan los datos, la aplicación puede 'cerrar'; si esto sucede, ¡reinícielo!" + nl + "Si tiene alguna pregunta o sugerencia, ¡escríbenos a nuestro grupo en VK!";

            TextMidlle3.text = "P.s. Opiniones positivas sobre el 'Google Play Market' - ¡muy motivados!" + nl + "¡Gracias por eso! :)";
        }
        else if (language == "ita")
        {
            TextMidlle1.text = "The application is in open beta test." + nl + "The application uses the Internet connection to display information!" + nl + "You can turn on (true) 'Save Local Data' in the settings (top left corner of the screen) - then the application will download all the images and store them locally.";

            TextMidlle2.text = "The speed of the application depends on the quality of your Internet connection!" + nl + "If you turn on 'Save Local Data' (true), then the first time the data is loaded, the application can 'close' - if this happens - restart it!" + nl + "If you have any questions or suggestions write to us in our group in VK!";

            TextMidlle3.text = "P.s. Positive reviews on the 'Google Play Market' - very motivate us!" + nl + "Thank you for that! :)";
        }
        else if (language == "kor")
        {
            TextMidlle1.text = "The application is in open beta test." + nl + "The application uses the Internet connection to display information!" + nl + "You can turn on (true) 'Save Local Data' in the settings (top left corner of the screen) - then the application will download all the images and store them locally.";

            TextMidlle2.text = "The speed of the application depends on the quality of your Internet connection!" + nl + "If you turn on 'Save Local Data' (true), then the first time the data is loaded, the application can 'close' - if this happens - restart it!" + nl + "If you have any questions or suggestions write to us in our group in VK!";

            TextMidlle3.text = "P.s. Positive reviews on the 'Google Play Market' - very motivate us!" + nl + "Thank you for that! :)";
        }
        else if (language == "chi")
        {
            TextMidlle1.text = "The application is in open beta test." + nl + "The application uses the Internet connection to display information!" + nl + "You can turn on (true) 'Save Local Data' in the settings (top left corner of the screen) - then the application will download all the images and store them locally.";

            TextMidlle2.text = "The speed of the application depends on the quality of your Internet connection!" + nl + "If you turn on 'Save Local Data' (true), then the first time the data is loaded, the application can 'close' - if this happens - restart it!" + nl + "If you have any questions or suggestions write to us in our group in VK!";

            TextMidlle3.text = "P.s. Positive reviews on the 'Google Play Market' - very motivate us!" + nl + "Thank you for that! :)";
        }
        else if (language == "jap")
        {
            TextMidlle1.text = "このアプリケーションはオープンベータテスト中です。" + nl + "アプリケーションは情報を表示するためにインターネット接続を使用します。" + nl + "設定（画面の左上隅）で 'Save Local Data' をオン（真）にすると、アプリケーションはすべての画像をダウンロードしてローカルに保存します。";
   
            TextMidlle2.text = "アプリケーションの速度は、インターネット接続の品質によって異なります。" + nl + "'Save Local Data'（true）をオンにすると、データが初めてロードされたときに、アプリケーションは「閉じる」ことができます。" + nl + "ご質問やご提案がありましたら、VKのグループでお問い合わせください！";

            TextMidlle3.text = "P.s. ポジティブなレビュー 'Google Play Market' - 非常に私たちの動機！" + nl + "有難うございます！ :)";
        }
        else
        {
            TextMidlle1.text = "The application is in open beta test." + nl + "The application uses the Internet connection to display information!" + nl + "You can turn on (true) 'Save Local Data' in the settings (top left corner of the screen) - then the application will download all the images and store them locally.";

            TextMidlle2.text = "The speed of the application depends on the quality of your Internet connection!" + nl + "If you turn on 'Save Local Data' (true), then the first time the data is loaded, the application can 'close' - if this happens - restart it!" + nl + "If you have any questions or suggestions write to us in our group in VK!";

            TextMidlle3.text = "P.s. Positive reviews on the 'Google Play Market' - very motivate us!" + nl + "Thank you for that! :)";
        }
    }

    public void PanelDisclaimerOff()
    {
        PanelDisclaimer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Writes the opposite of the current flag, saves to disk, then reads it back, so LoadData and
    /// the label show what SaveSystem holds and not only the value just computed.
    /// </summary>
    public void SaveLocalDataChange()
    {
        if (LoadData == true)
        {
            SaveSystem.SetBool("LoadData", false);
            SaveSystem.SaveToDisk("Устанавливаем LoadData в false");
            LoadData = SaveSystem.GetBool("LoadData");
            SaveLocalData.text = "Save Local Data: " + LoadData;
        }
        else
        {
            SaveSystem.SetBool("LoadData", true);
            SaveSystem.SaveToDisk("Устанавливаем LoadData в true");
            LoadData = SaveSystem.GetBool("LoadData");
            SaveLocalData.text = "Save Local Data: " + LoadData;
        }
    }

    /// <summary>
    /// BestResult is stored as an int, and concatenating it to string.Empty turns it into text for
    /// the label.
    /// </summary>
    private void ProfileUpdate()
    {
        YourNickname.text = SaveSystem.GetString("YourNickname");
        NumberOfQuizzesPlayed.text = SaveSystem.GetString("NumberOfQuizzesPlayed");
        PlayedAQuizCharacteristics.text = SaveSystem.GetString("PlayedAQuizCharacteristics");
        PlayedAQuizDescription.text = SaveSystem.GetString("PlayedAQuizDescription");
        AverageResult.text = SaveSystem.GetString("AverageResult");
        BestResult.text = string.Empty + SaveSystem.GetInt("BestResult");
    }

    /// <summary>
    /// Moves the profile panel between y 2000 and the origin, and ProfileOpen records which one.
    /// </summary>
    public void ProfileControl()
    {
        if (ProfileOpen)
        {
            PanelProfile.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            ProfileOpen = false;
        }
        else 
        {
            PanelProfile.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            ProfileOpen = true;
        }
    }

    private void LoadNews() 
    {

    }

    /// <summary>
    /// Runs from Start and removes the loading cover after a fixed 1.2 second wait, without
    /// checking whether anything has finished loading.
    /// </summary>
    IEnumerator OffLoadBG()
    {
        yield return new WaitForSeconds(1.2f);
        LoadBG.SetActive(false);
    }

    /// <summary>
    /// LoadBG2 is activated before LoadScene, so the cover is up while the scene is replaced. The
    /// three GoTo methods differ only in the scene name.
    /// </summary>
    public void GoTOCardsInformation()
    {
        LoadBG2.SetActive(true);
        SceneManager.LoadScene("CardsInformation");
    }

    public void GoTOPackSimulator()
    {
        LoadBG2.SetActive(true);
        SceneManager.LoadScene("PackSimulator");
    }

    public void GoToQUIZ()
    {
        LoadBG2.SetActive(true);
        SceneManager.LoadScene("QuizScene");
    }

    public void PanelNullControl()
    {
        if (pnull)
        {
            PanelNull.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            pnull = false;
        } 
        else
        {
            PanelNull.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            pnull = true;
        }
    }

    /// <summary>
    /// After each call, the MainContent animator's MS_MC_Open bool is the inverse of option.
    /// Opening the options sets it to false, and closing sets it back to true.
    /// </summary>
    public void OptionControl()
    {
        
        if (option)
        
        {
            MainContent.GetComponent<Animator>().SetBool("MS_MC_Open", true);
            OptionPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            option = false;
        }
        
        else
        {
            
            MainContent.GetComponent<Animator>().SetBool("MS_MC_Open", false);
            OptionPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
            option = true;
        }
        
    }

    /// <summary>
    /// Sets two animators: MS_N_Open follows newsopen and MS_MC_Open gets the inverse. The news
    /// object is shown at (-544, -88) and hidden at y 2000.
    /// </summary>
    public void NewsControl()
    {
        if (newsopen)

        {
            News.GetComponent<Animator>().SetBool("MS_N_Open", false);
            MainContent.GetComponent<Animator>().SetBool("MS_MC_Open", true);
            News.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            newsopen = false;
        }

        else
        {
            News.GetComponent<Animator>().SetBool("MS_N_Open", true);
            MainContent.GetComponent<Animator>().SetBool("MS_MC_Open", false);
            News.GetComponent<RectTransform>().localPosition = new Vector3(-544, -88, 0);
            newsopen = true;
        }

    }

    /// <summary>
    /// Uses the same toggle pattern. Information shows at (0, -401).
    /// </summary>
    public void InformationControl()
    {
        if (Information)
        {
            InformationPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            Information = false;
        }
        else 
        {
            InformationPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, -401, 0);
            Information = true;
        }
    }

    /// <summary>
    /// Opens a fixed external address through Application.OpenURL; nothing here waits on it or
    /// checks it.
    /// </summary>
    public void VkControl()
    {
        Application.OpenURL("https://community.example/app-group");
    }

    /// <summary>
    /// Patch notes show at (605, 316), and FAQControl below uses the mirrored x of -605 at the same
    /// height.
    /// </summary>
    public void PatchNoteControl()
    {
        if (PatchNote)
        {
            PatchNotePanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            PatchNote = false;
        }
        else
        {
            PatchNotePanel.GetComponent<RectTransform>().localPosition = new Vector3(605, 316, 0);
            PatchNote = true;
        }
    }

    public void FAQControl()
    {
        if (FAQ)
        {
            FAQPanelControl.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            FAQ = false;
        }
        else
        {
            FAQPanelControl.GetComponent<RectTransform>().localPosition = new Vector3(-605, 316, 0);
            FAQ = true;
        }
    }

    /// <summary>
    /// Only activates the panel; this class never deactivates LangPanel. LangueChange leaves the
    /// scene instead.
    /// </summary>
    public void LangPanelOn()
    {
        LangPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Feedback shows at (0, -90).
    /// </summary>
    public void FeedBackControl()
    {
        if (feedback)
        {
            FeedbackPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
            feedback = false;
        }
        else
        {
            FeedbackPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, -90, 0);
            feedback = true;
        }
    }

    /// <summary>
    /// NewsHelper.ShowNewsText fills NewsText and moves NewsTextPanel to the origin. This hides the
    /// panel again, clears the text and puts NewsText back at (522, -41).
    /// </summary>
    public void OffNewsText()
    {
        NewsTextPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
        NewsText.GetComponent<RectTransform>().localPosition = new Vector3(522, -41, 0);
        NewsText.text = string.Empty;
    }

    /// <summary>
    /// The parameter hides the language field, so this object's field and texts keep the old
    /// language. The new value is written to disk before the scene load, so code that reads it
    /// after the load sees it.
    /// </summary>
    public void LangueChange(string language)
    {
        SaveSystem.SetString("language", language);
        SaveSystem.SaveToDisk("Смена языка на: " + language);
        SceneManager.LoadScene("ZeroScene");
    }

    /// <summary>
    /// Copies the input texts before clearing them, so the form carries what was typed. The WWW
    /// request is never yielded on, so the confirmation panel shows at once and hides 1.2 seconds
    /// later whatever the request's outcome.
    /// </summary>
    public void SendFeedback()
    {
        SFeedbackText = FeedbackText.text;
        SFeedbackEmail = FeedbackEmail.text;

        WWWForm form = new WWWForm();

        form.AddField("hwid", hwid);
        form.AddField("FeedbackEmail", SFeedbackEmail);
        form.AddField("FeedbackText", SFeedbackText);

        WWW www = new WWW(feedbackURL, form);

        FeedbacksentPanel.SetActive(true);

        FeedbackEmail.text = string.Empty;
        FeedbackText.text = string.Empty;

        StartCoroutine(OffFeedbacksentPanel());
    }

    IEnumerator OffFeedbacksentPanel() 
    {
        yield return new WaitForSeconds(1.2f);
        FeedbacksentPanel.SetActive(false);
    }


    /// <summary>
    /// LastUpdateData is saved before the post, whether or not the request later succeeds. The form
    /// carries the device id, language, stored news version, the profile texts as shown and
    /// LaunchNumber, and ReplyFunc handles the answer.
    /// </summary>
    public void Data()
    {
        SaveSystem.SetInt("LastUpdateData", currentTime);
        SaveSystem.SaveToDisk("Обновление новостей");
        WWWForm form = new WWWForm();

        form.AddField("hwid", hwid);
        form.AddField("language", language);
        form.AddField("versionnews", versionnews);

        form.AddField("YourNickname", YourNickname.text);
        form.AddField("NumberOfQuizzesPlayed", NumberOfQuizzesPlayed.text);
        form.AddField("PlayedAQuizCharacteristics", PlayedAQuizCharacteristics.text);
        form.AddField("PlayedAQuizDescription", PlayedAQuizDescription.text);
        form.AddField("AverageResult", AverageResult.text);
        form.AddField("BestResult", BestResult.text);
        form.AddField("LaunchNumber", LaunchNumber);
        


        WWW www = new WWW(DataURL, form);

        StartCoroutine(ReplyFunc(www));
    }


    /// <summary>
    /// Yielding on the WWW pauses this coroutine until the request finishes.
    /// </summary>
    IEnumerator ReplyFunc(WWW www) 
    {

        yield return www;
        ReplyText = www.text;

        // The reply is split before the "nope" check, so substrings is replaced even for that
        // reply.
        delimiter = '|';
        substrings = ReplyText.Split(delimiter);

        Debug.Log("Ответ от сервера: " + www.text);

        if (www.text != "nope")
        {
            Debug.Log("Новости обновляются");
            // The reply needs at least 62 fields, with field 0 and field 61 as integer strings, or
            // this line throws and the coroutine ends. Because && short-circuits, field 61 is read
            // only when field 0 is newer. For example, with versionnews 3, a reply whose field 0
            // is "4" and field 61 is "64" is stored, and a field 0 of "3" is not.
            if ((versionnews < Convert.ToInt32(substrings[0])) && (Convert.ToInt32(substrings[61]) == 64))
            {
                

                // Stored under the current language's key, and not stored for any other language.
                // versionnews is not raised here, so a second Data call in the same scene still
                // compares against the old version.
                if (language == "rus")
                {
                    PlayerPrefs.SetString("RuNews", www.text);
                }
                else if (language == "eng")
                {
                    PlayerPrefs.SetString("EnNews", www.text);
                }
            }

        }
        else
        {
            // A "nope" reply is only logged, and stored news is left as it was.
            Debug.Log("У нас актуальные новости!");
        }
    }

}
