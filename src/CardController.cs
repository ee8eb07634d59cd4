/*
 * Loads and shows one card's images and text, caching downloads as JPG files under
 * Application.persistentDataPath. In the card-information scene, UpdateInfoCard binds the detail
 * views held by CISceneHelper, tints the card and converts its HTML-style text to Unity rich text.
 * It then starts UpdateRawMiniImage, which reads or downloads the mini image. If the big image is
 * not cached and LoadData is on, it opens the load panel and calls UpdateBigImg to show the big
 * image, the description and any linked card. Each successful download with LoadData on raises
 * CISceneHelper.counter and is written by IESaveImg; above 200, FixCrash is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardController : MonoBehaviour
{
    /// <summary>
    /// Nullable colour flags, checked in the order black, green, red, blue; the first one equal to
    /// true sets the tint. null and false leave the Image colour unchanged.
    /// </summary>
    public bool? is_black { get; set; } = null;
    public bool? is_green { get; set; } = null;
    public bool? is_red { get; set; } = null;
    public bool? is_blue { get; set; } = null;

    /// <summary>
    /// Set by UpdateInfoCard. In UpdateRawBigImg only the true branch runs the FixCrash check
    /// before downloading.
    /// </summary>
    public bool CardInformationScene;

    /// <summary>
    /// Only UpdateInfoCard assigns this in code. Any download saved by another path, such as
    /// PackSimulatorLoadCard, needs it to already refer to an object carrying CISceneHelper.
    /// </summary>
    [SerializeField] GameObject SceneHelper;

    [SerializeField] GameObject RawBigImage;

    [SerializeField] GameObject CardText;
    [SerializeField] GameObject TypeText;
    [SerializeField] GameObject DescriptionPassive;

    [SerializeField] GameObject LinkedCard;

    [SerializeField] Text NameCard;
    [SerializeField] RawImage RawMiniImage;

    /// <summary>
    /// Shared buffer for encoded and read image bytes; IESaveImg, LoadImg and IEPackSimulator each
    /// overwrite it.
    /// </summary>
    [SerializeField] byte[] bytes;

    public int IdCard;
    public string Language;


    public string SNameCard;
    /// <summary>
    /// Base of each cache file name: the mini image is &lt;name&gt;Mini.jpg and the big one is
    /// &lt;name&gt;Big&lt;Language&gt;.jpg. For example, "Card1" with "rus" gives Card1Bigrus.jpg.
    /// </summary>
    public string SDefaultNameCard;
    /// <summary>
    /// URLs passed to WWW for the mini and big downloads.
    /// </summary>
    public string SRawMiniImage;
    public string SRawBigImage;

    public string Scardtext;
    public string NewScardtext;
    /// <summary>
    /// URL and cache name of the linked card's big image, used only when CardType is "Hero".
    /// </summary>
    public string SLinkedCardImg;

    public string CardType;
    public string SLinkedCardName;

    public string ref_type;

    public string sub_type;
    
    /// <summary>
    /// Pairs used by FixText: each span opener maps to the rich-text opener with the matching
    /// prefix, the closing span maps to "&lt;/color&gt;&lt;/b&gt;", and both &lt;br/&gt; spellings
    /// map to a newline.
    /// </summary>
    private string boldText = "<span style='font-weight:bold;color:#ffffff;'>";
    private string TextBlue = "<span style='font-weight:bold;color:#2f7492;'>";
    private string TextBlack = "<span style='font-weight:bold;color:#736e80;'>";
    private string Line = "<br/>";
    private string LineUpper = "<BR/>";
    private string newLine = "\n";
    private string newBoldText = "<b><color=orange>";
    private string newTextBlue = "<b><color=blue>";
    private string newTextBlack = "<b><color=gray>";
    private string spanText = "</span>";
    private string newSpanText = "</color></b>";

    /// <summary>
    /// Read from SaveSystem in Start. When it is false, nothing is counted or saved, and
    /// UpdateRawMiniImage does not go on to the big image.
    /// </summary>
    public bool LoadData;

    /// <summary>
    /// Language becomes part of the big-image cache name, so each language keeps its own big
    /// images, while mini images are shared.
    /// </summary>
    public void Start()
    {
        Language = SaveSystem.GetString("language");
        LoadData = SaveSystem.GetBool("LoadData");
    }

    /// <summary>
    /// Stops only this card's coroutines, such as pending downloads, saves or the linked-card
    /// fetch.
    /// </summary>
    public void StopCor()
   {
        StopAllCoroutines();
   }

    /// <summary>
    /// Entry point in the card-information scene; it needs an active object named "Main Camera"
    /// that carries CISceneHelper. If more than 200 images are counted and no recovery is running,
    /// it calls FixCrash instead of loading this card's images.
    /// </summary>
    public void UpdateInfoCard()
    {
        CardInformationScene = true;
        SceneHelper = GameObject.Find("Main Camera");
        RawBigImage = SceneHelper.GetComponent<CISceneHelper>().RawBigImage;
        DescriptionPassive = SceneHelper.GetComponent<CISceneHelper>().DescriptionPassive;
        CardText = SceneHelper.GetComponent<CISceneHelper>().CardText;
        TypeText = SceneHelper.GetComponent<CISceneHelper>().TypeText;
        LinkedCard = SceneHelper.GetComponent<CISceneHelper>().LinkedCard;
        NameCard.text = SNameCard;
        if (is_black == true)
        {
            GetComponent<Image>().color = new Color32(49, 42, 45, 210);
        }
        else if (is_green == true)
        {
            GetComponent<Image>().color = new Color32(89, 118, 63, 210);
        }
        else if (is_red == true)
        {
            GetComponent<Image>().color = new Color32(143, 55, 47, 180);
        }
        else if (is_blue == true)
        {
            GetComponent<Image>().color = new Color32(34, 95, 127, 180);
        }
        // The text is converted here, before any view receives Scardtext.
        FixText();
        if (SceneHelper.GetComponent<CISceneHelper>().counter > 200 && SceneHelper.GetComponent<CISceneHelper>().BoolFixCrash == false)
        {
            SceneHelper.GetComponent<CISceneHelper>().FixCrash();
        }
        else
        {
            StartCoroutine(UpdateRawMiniImage());
        }
    }

    /// <summary>
    /// Rewrites Scardtext in place. Only one span style is converted, chosen in the order white,
    /// blue, gray, but the closing replacement turns every &lt;/span&gt; into
    /// &lt;/color&gt;&lt;/b&gt;. For example, "&lt;span
    /// style='font-weight:bold;color:#ffffff;'&gt;Stun&lt;/span&gt;" becomes
    /// "&lt;b&gt;&lt;color=orange&gt;Stun&lt;/color&gt;&lt;/b&gt;". Both line-break spellings are
    /// converted independently of the span style.
    /// </summary>
    public void FixText()
    {
        if (Scardtext.IndexOf(boldText) > -1)
        {
            NewScardtext = Scardtext.Replace(boldText, newBoldText);
            Scardtext = NewScardtext;
            NewScardtext = Scardtext.Replace(spanText, newSpanText);
            Scardtext = NewScardtext;
        }
        else if (Scardtext.IndexOf(TextBlue) > -1)
        {
            NewScardtext = Scardtext.Replace(TextBlue, newTextBlue);
            Scardtext = NewScardtext;
            NewScardtext = Scardtext.Replace(spanText, newSpanText);
            Scardtext = NewScardtext;
        }
        else if (Scardtext.IndexOf(TextBlack) > -1)
        {
            NewScardtext = Scardtext.Replace(TextBlack, newTextBlack);
            Scardtext = NewScardtext;
            NewScardtext = Scardtext.Replace(spanText, newSpanText);
            Scardtext = NewScardtext;
        }
        if (Scardtext.IndexOf(Line) > -1)
        {
            NewScardtext = Scardtext.Replace(Line, newLine);
            Scardtext = NewScardtext;
        }
        if (Scardtext.IndexOf(LineUpper) > -1)
        {
            NewScardtext = Scardtext.Replace(LineUpper, newLine);
            Scardtext = NewScardtext;
        }
    }

    /// <summary>
    /// Shows the mini image from cache or network first. Then, if the big image is missing and
    /// LoadData is on, it opens the load panel and starts the big download, unless a FixCrash
    /// recovery is running.
    /// </summary>
    IEnumerator UpdateRawMiniImage()
    {
        yield return new WaitForSeconds(0.1f);

        // The mini cache name has no language part, so one mini file serves every language.
        string path = Application.persistentDataPath + "/" + SDefaultNameCard + "Mini.jpg";
        if (System.IO.File.Exists(path) == false)
        {
            WWW www = new WWW(SRawMiniImage);
            yield return www;
            Texture2D texture = www.texture;
            RawMiniImage.texture = texture;
            // Images are counted and saved only when the "LoadData" setting is on and the download
            // worked; otherwise each visit downloads them again.
            if (LoadData == true && www.error == null)
            {
                SceneHelper.GetComponent<CISceneHelper>().counter++;
                SceneHelper.GetComponent<CISceneHelper>().UpdateLoadPanel();
                SaveImg(SDefaultNameCard, "Mini", "", texture);
            }
        }
        else
        {
            LoadImg(SDefaultNameCard, "Mini");
        }
        string pathBig = Application.persistentDataPath + "/" + SDefaultNameCard + "Big" + Language + ".jpg";
        if (System.IO.File.Exists(pathBig) == false && LoadData == true)
        {
            if (SceneHelper.GetComponent<CISceneHelper>().LoadPanelON == false)
            {
                SceneHelper.GetComponent<CISceneHelper>().LoadPanelActive();
            }
            if (SceneHelper.GetComponent<CISceneHelper>().BoolFixCrash)
            {
                yield break;
            }
            UpdateBigImg();
        }
    }

    /// <summary>
    /// The mini path passes an empty Language, which leaves the language out of the file name.
    /// </summary>
    void SaveImg(string NameCards, string Size, string Language, Texture2D texture)
    {
        StartCoroutine(IESaveImg(NameCards, Size, Language, texture));
    }

    /// <summary>
    /// Encodes the texture to JPG after a short delay and writes it under the same name the loaders
    /// read. An empty encoding deletes that file and starts the matching download again:
    /// UpdateBigImg for "Big", UpdateRawMiniImage for "Mini".
    /// </summary>
    IEnumerator IESaveImg(string NameCards, string Size, string Language, Texture2D texture)
    {
        yield return new WaitForSeconds(0.01f);
        bytes = texture.EncodeToJPG();

        if (bytes != null)
        {
            if (Size == "Big")
            {
                if (bytes.Length == 0)
                {
                    Debug.Log(NameCards + Size + " Изображение битое!");
                    // The Language parameter, not the field, forms the name here; big-image
                    // callers pass the field's current value.
                    System.IO.File.Delete(Application.persistentDataPath + "/" + NameCards + Size + Language + ".jpg");
                    UpdateBigImg();
                }
                else
                {
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + NameCards + Size + Language + ".jpg", bytes);
                }
            }
            else if (Size == "Mini")
            {
                if (bytes.Length == 0)
                {
                    Debug.Log(NameCards + Size + " Изображение битое!");
                    System.IO.File.Delete(Application.persistentDataPath + "/" + NameCards + Size + ".jpg");
                    StartCoroutine(UpdateRawMiniImage());
                }
                else
                {
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + NameCards + Size + ".jpg", bytes);
                }
            }
        }
        else
        {
            Debug.Log("у карточки " + NameCards + " не проходит загрузка изображения");
        }

    }

    /// <summary>
    /// Reads a cached image. "Big" uses the language-specific name and "Mini" the shared one. For
    /// "Big" it also fills the description and linked-card views, the same way UpdateRawBigImg does
    /// after a download.
    /// </summary>
    void LoadImg(string NameCards, string Size)
    {
        if (Size == "Big")
        {
            bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + NameCards + Size + Language + ".jpg");
            // An empty file is deleted and fetched again, and no texture is built from it.
            if (bytes.Length == 0)
            {
                Debug.Log(NameCards + Size + " Изображение битое!");
                System.IO.File.Delete(Application.persistentDataPath + "/" + NameCards + Size + Language + ".jpg");
                UpdateBigImg();
                return;
            }
        }
        if (Size == "Mini")
        {
            bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + NameCards + Size + ".jpg");
            if (bytes.Length == 0)
            {
                Debug.Log(NameCards + Size + " Изображение битое!");
                System.IO.File.Delete(Application.persistentDataPath + "/" + NameCards + Size + ".jpg");
                StartCoroutine(UpdateRawMiniImage());
                return;
            }

        }

        // The 1x1 size is only a starting size; LoadImage resizes the texture to the decoded
        // image.
        Texture2D texture = new Texture2D(1, 1);
        texture.LoadImage(bytes);
        if (Size == "Mini")
        {
            RawMiniImage.texture = texture;
        }
        else if (Size == "Big")
        {
            RawBigImage.GetComponent<RawImage>().texture = texture;
            // Empty card text hides the whole description panel; otherwise the card text and
            // ref_type are shown.
            if (Scardtext == "")
            {
                DescriptionPassive.gameObject.SetActive(false);
            }
            else
            {
                DescriptionPassive.gameObject.SetActive(true);
                CardText.GetComponent<Text>().text = Scardtext;
                TypeText.GetComponent<Text>().text = ref_type;
            }

            // Only "Hero" cards show a linked card; its big image comes from the network when it
            // is not cached in the current language.
            if (CardType != "Hero")
            {
                LinkedCard.gameObject.SetActive(false);
            }
            else if (System.IO.File.Exists(Application.persistentDataPath + "/" + SLinkedCardName + "Big" + Language + ".jpg") == false)
            {
                LinkedCard.gameObject.SetActive(true);
                StartCoroutine(UpdateLinkedCard());
            }
            else
            {
                // The linked card's cached big image in the current language is used without any
                // network request.
                Texture2D textureLnk = new Texture2D(1, 1);
                bytes = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + SLinkedCardName + "Big" + Language + ".jpg");
                textureLnk.LoadImage(bytes);
                LinkedCard.gameObject.SetActive(true);
                LinkedCard.GetComponent<RawImage>().texture = textureLnk;
            }
        }
    }

    /// <summary>
    /// Downloads and shows the linked card's big image. Unlike the other downloads, this one is
    /// neither counted nor saved.
    /// </summary>
    IEnumerator UpdateLinkedCard()
    {
        WWW www = new WWW(SLinkedCardImg);
        yield return www;
        LinkedCard.GetComponent<RawImage>().texture = www.texture;
    }

    /// <summary>
    /// Also called by LoadImg and IESaveImg to fetch the big image again after an empty cache file
    /// was found or produced.
    /// </summary>
    public void UpdateBigImg()
    {
        StartCoroutine(UpdateRawBigImg());
    }
    /// <summary>
    /// Uses the cache file when it exists. Otherwise it downloads the image, counts and saves it
    /// when LoadData is on, and fills the big image, description and linked-card views.
    /// </summary>
    IEnumerator UpdateRawBigImg()
    {
        string path = Application.persistentDataPath + "/" + SDefaultNameCard + "Big" + Language + ".jpg";
        if (System.IO.File.Exists(path) == false)
        {
            if (CardInformationScene == true)
            {
                // An active recovery or a counter above 200 starts FixCrash once, but the download
                // below still goes ahead for this card.
                if (SceneHelper.GetComponent<CISceneHelper>().BoolFixCrash == true || SceneHelper.GetComponent<CISceneHelper>().counter > 200)
                {
                    if (SceneHelper.GetComponent<CISceneHelper>().BoolFixCrash == false)
                    {
                        SceneHelper.GetComponent<CISceneHelper>().FixCrash();
                    }
                }
                WWW www = new WWW(SRawBigImage);
                yield return www;
                Texture2D texture = www.texture;
                if (LoadData == true && www.error == null)
                {
                    SceneHelper.GetComponent<CISceneHelper>().counter++;
                    SceneHelper.GetComponent<CISceneHelper>().UpdateLoadPanel();
                    SaveImg(SDefaultNameCard, "Big", Language, texture);
                }
                // Shown even when the download failed, as with the mini image.
                RawBigImage.GetComponent<RawImage>().texture = texture;
                if (Scardtext == "")
                {
                    DescriptionPassive.gameObject.SetActive(false);
                }
                else
                {
                    DescriptionPassive.gameObject.SetActive(true);
                    CardText.GetComponent<Text>().text = Scardtext;
                    TypeText.GetComponent<Text>().text = ref_type;
                }

                if (CardType != "Hero")
                {
                    LinkedCard.gameObject.SetActive(false);
                }
                else
                {
                    LinkedCard.gameObject.SetActive(true);
                    StartCoroutine(UpdateLinkedCard());
                }
            }
            else
            {
                WWW www = new WWW(SRawBigImage);
                yield return www;
                Texture2D texture = www.texture;
                if (LoadData == true && www.error == null)
                {
                    SceneHelper.GetComponent<CISceneHelper>().counter++;
                    SceneHelper.GetComponent<CISceneHelper>().UpdateLoadPanel();
                    SaveImg(SDefaultNameCard, "Big", Language, texture);
                }
                RawBigImage.GetComponent<RawImage>().texture = texture;
                if (Scardtext == "")
                {
                    DescriptionPassive.gameObject.SetActive(false);
                }
                else
                {
                    DescriptionPassive.gameObject.SetActive(true);
                    CardText.GetComponent<Text>().text = Scardtext;
                    TypeText.GetComponent<Text>().text = ref_type;
                }

                if (CardType != "Hero")
                {
                    LinkedCard.gameObject.SetActive(false);
                }
                else
                {
                    LinkedCard.gameObject.SetActive(true);
                    StartCoroutine(UpdateLinkedCard());
                }
            }
        }
        else
        {
            LoadImg(SDefaultNameCard, "Big");
        }
    }

    /// <summary>
    /// Puts the big image on this object's own RawImage rather than the detail view, with no text
    /// or linked card.
    /// </summary>
    public void PackSimulatorLoadCard()
    {
        StartCoroutine(IEPackSimulator());
    }

    IEnumerator IEPackSimulator()
    {
        string path = Application.persistentDataPath + "/" + SDefaultNameCard + "Big" + Language + ".jpg";
        Texture2D texture = new Texture2D(1, 1);
        if (System.IO.File.Exists(path) == false)
        {
            WWW www = new WWW(SRawBigImage);
            yield return www;
            texture = www.texture;
            GetComponent<RawImage>().texture = texture;
            if (LoadData == true && www.error == null)
            {
                SceneHelper.GetComponent<CISceneHelper>().counter++;
                SceneHelper.GetComponent<CISceneHelper>().UpdateLoadPanel();
                SaveImg(SDefaultNameCard, "Big", Language, texture);
            }
        }
        else
        {
            // An empty cached file is not deleted or fetched again on this path, unlike in
            // LoadImg.
            bytes = System.IO.File.ReadAllBytes(path);
            texture.LoadImage(bytes);
            GetComponent<RawImage>().texture = texture;
        }

    }
}
