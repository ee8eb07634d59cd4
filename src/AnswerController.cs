/*
 * Converts a fixed set of HTML-style span and break tags in card_text into Unity rich-text tags,
 * then shows the result in this GameObject's Text component. FixText does the rewriting and then
 * calls LoadAnswer to display the text.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class AnswerController : MonoBehaviour {

    /// <summary>
    /// Serves as both input and output: FixText rewrites it in place and LoadAnswer displays it. It
    /// must be non-null before FixText runs, or IndexOf throws.
    /// </summary>
    public string card_text;

    /// <summary>
    /// The five span openers only match these exact strings, quotes and semicolons included. Each
    /// one maps to the new* tag with the same color name.
    /// </summary>
    private string boldText = "<span style='font-weight:bold;color:#ffffff;'>";
    private string TextBlue = "<span style='font-weight:bold;color:#2f7492;'>";
    private string TextBlack = "<span style='font-weight:bold;color:#736e80;'>";
    private string TextRed = "<span style='font-weight:bold;color:#c2352d;'>";
    private string TextGreen = "<span style='font-weight:bold;color:#479036;'>";
    private string Line = "<br/>";
    private string LineUpper = "<BR/>";
    private string LineNoSlash = "<br>";
    private string newLine = "\n";

    private string newBoldText = "<b><color=orange>";
    private string newTextBlue = "<b><color=blue>";
    private string newTextBlack = "<b><color=grey>";
    private string newTextRed = "<b><color=red>";
    private string newTextGreen = "<b><color=green>";
    private string spanText = "</span>";
    private string newSpanText = "</color></b>";
    

    public void FixText()
    {
        // Each pass converts at most one opener style, the first one found in the else-if order.
        // Several passes let text that mixes styles convert more than one.
        for (int i = 0; i < 4; i++)
        {
            if (card_text.IndexOf(boldText) > -1)
            {
                card_text = card_text.Replace(boldText, newBoldText);

                // Replaces every closing span at once, so passes for other styles later find none
                // left to rewrite.
                card_text = card_text.Replace(spanText, newSpanText);

            }
            else if (card_text.IndexOf(TextBlue) > -1)
            {
                card_text = card_text.Replace(TextBlue, newTextBlue);

                card_text = card_text.Replace(spanText, newSpanText);

            }
            else if (card_text.IndexOf(TextBlack) > -1)
            {
                card_text = card_text.Replace(TextBlack, newTextBlack);

                card_text = card_text.Replace(spanText, newSpanText);

            }
            else if (card_text.IndexOf(TextRed) > -1)
            {
                card_text = card_text.Replace(TextRed, newTextRed);

                card_text = card_text.Replace(spanText, newSpanText);

            }
            else if (card_text.IndexOf(TextGreen) > -1)
            {
                card_text = card_text.Replace(TextGreen, newTextGreen);

                card_text = card_text.Replace(spanText, newSpanText);

            }
            // For example, "<span style='font-weight:bold;color:#2f7492;'>Hi</span><br/>" becomes
            // "<b><color=blue>Hi</color></b>\n" after one pass.
            if (card_text.IndexOf(Line) > -1)
            {
                card_text = card_text.Replace(Line, newLine);
            }
            if (card_text.IndexOf(LineUpper) > -1)
            {
                card_text = card_text.Replace(LineUpper, newLine);
            }
            if (card_text.IndexOf(LineNoSlash) > -1)
            {
                card_text = card_text.Replace(LineNoSlash, newLine);
            }
        }
        LoadAnswer();
    }

    void LoadAnswer() {

        // Needs a Text component on the same GameObject.
        GetComponent<Text>().text = card_text;

    }
}
