/*
 * Shows one news item in the menu, picked by numberNews from the stored news string for the saved
 * language. Start splits that string and takes the item's icon, title and body. An item whose icon
 * field is "0", or whose language has no stored news, is deactivated. Clicking runs ShowNewsText,
 * which writes the body into MainSceneHelper's NewsText and moves its NewsTextPanel into view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class NewsHelper : MonoBehaviour {

    [SerializeField]
    private GameObject SceneHelper;

    [SerializeField]
    private int numberNews;
    public Text NameNews;
    [SerializeField]
    private string TextNews;
    [SerializeField]
    private string language;
    public string IconNews;
    [SerializeField]
    private string RuNews;
    [SerializeField]
    private string EnNews;

    private string[] substrings;

    private char delimiter;

    void Start () {
        language = SaveSystem.GetString("language");

        RuNews = PlayerPrefs.GetString("RuNews");
        EnNews = PlayerPrefs.GetString("EnNews");
        ReceivingInformation ();
	}

    private void Update()
    {
        
    }

    private void ReceivingInformation ()
    {
        

        // In the test below, && binds tighter than ||, so it reads as rus with empty RuNews, or
        // eng with empty EnNews.
        delimiter = '|';

        // No stored news for the language yet splits into one empty field; the item is then an
        // unused slot.
        if (language == "rus" && RuNews == "" || language == "eng" && EnNews == "")
        {
            IconNews = "0";
        }
        else if (language == "rus")
        {
            substrings = RuNews.Split(delimiter);
            // Item n uses fields 3n-2, 3n-1 and 3n; for example, item 2 uses fields 4, 5 and 6.
            // Field 0 is the version, so items are numbered from 1.
            IconNews = substrings[(numberNews * 3) - 2];
            NameNews.text = substrings[(numberNews*3) - 1];
            TextNews = substrings[numberNews*3];
        }
        else if (language == "eng")
        {
            substrings = EnNews.Split(delimiter);
            IconNews = substrings[(numberNews * 3) - 2];
            NameNews.text = substrings[(numberNews * 3) - 1];
            TextNews = substrings[numberNews * 3];
        }

        // For a language other than rus or eng no branch above runs, and IconNews keeps its
        // Inspector value.
        if (IconNews == "0")
        {
            gameObject.SetActive(false);
        }



    }

    public void OnClickNews()
    {
        StartCoroutine(ShowNewsText());
        
    }

    /// <summary>
    /// After the first 0.1 second wait the text is set while the panel sits at y 2400. Only after
    /// the second wait is the text cleared, set again, and the panel moved to the origin. Each step
    /// looks up MainSceneHelper on SceneHelper again.
    /// </summary>
    IEnumerator ShowNewsText()
    {
        SceneHelper.GetComponent<MainSceneHelper>().NewsText.text = string.Empty;
        yield return new WaitForSeconds(0.1f);
        SceneHelper.GetComponent<MainSceneHelper>().NewsText.text = TextNews;
        SceneHelper.GetComponent<MainSceneHelper>().NewsTextPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 2400, 0);
        yield return new WaitForSeconds(0.1f);
        SceneHelper.GetComponent<MainSceneHelper>().NewsText.text = string.Empty;
        SceneHelper.GetComponent<MainSceneHelper>().NewsText.text = TextNews;
        SceneHelper.GetComponent<MainSceneHelper>().NewsTextPanel.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
    }
}
