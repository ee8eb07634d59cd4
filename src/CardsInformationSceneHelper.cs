using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System;

public class CardsInformationSceneHelper : MonoBehaviour
{
    //All GameObject
    public GameObject LoadBG;
    public GameObject LoadBG2;
    public GameObject PanelSkillInfo;
    public GameObject SortHorizontal;
    public GameObject SortVertical;
    public GameObject ContentCard;
   
    public int AllCards;

    //Filter
    public UnityEngine.UI.Button HeroButton;
    public UnityEngine.UI.Button SpellButton;
    public UnityEngine.UI.Button ImprovementButton;
    public UnityEngine.UI.Button NeutralButton;
    public UnityEngine.UI.Button ItemButton;
    
    private bool SortHorizont;

    //Panel Skill
    public Text HeroSpellName;
    public Text HeroSpellSecondary;
    public Text HeroSpellDescription;


    // Start is called before the first frame update
    void Start()
    {
        // The screen opens in single-row mode, so the first Sort call switches to the grid.
        SortHorizont = true;
        StartCoroutine(OffLoadBG());
    }

    // Update is called once per frame
    void Update()
    {
        ButtonBack();
    }
    
    //Filter
    public void SetFilter()
    {
        AllCards = 0;
    }

    //Load Screen Logic
    IEnumerator OffLoadBG()
    {
        // WaitForSeconds follows Time.timeScale, so the overlay stays up longer if time is slowed.
        yield return new WaitForSeconds(1.2f);
        LoadBG.SetActive(false);
    }

    //Exitures Skill Panel
    public void ExitSkillPanel()
    {
        // Moves the panel off screen instead of deactivating it, so it stays active.
        PanelSkillInfo.GetComponent<RectTransform>().localPosition = new Vector3(0, 2000, 0);
    }

    //Escape
    void ButtonBack()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            LoadBG2.SetActive(true);
            SceneManager.LoadScene("MainScene");
            return;
        }
    }

    //Back
    public void Back()
    {
        LoadBG2.SetActive(true);
        SceneManager.LoadScene("MainScene");
    }

    //Sort
    public void Sort()
    {
        if (SortHorizont == true)
        {
            SortHorizontal.gameObject.SetActive(false);
            SortVertical.gameObject.SetActive(true);

            // Rounds up like SortFilter: 0 cards gives 0, 5 gives 1, 12 gives 3.
            ContentCard.GetComponent<GridLayoutGroup>().constraintCount = (AllCards + 4) / 5;
            
            SortHorizont = false;
        }
        else
        {
            SortHorizontal.gameObject.SetActive(true);
            SortVertical.gameObject.SetActive(false);

            ContentCard.GetComponent<GridLayoutGroup>().constraintCount = 1;

            SortHorizont = true;
        }
    }

    public void SortFilter()
    {
        // Only resize while the grid is shown; the single-row layout keeps a count of 1.
        if (SortHorizont == false) {

            // Divide by 5f so the fraction survives; with integer division 12 cards would give 2
            // instead of 3. Rounds up so a partial group still gets its own slot: 2.4 becomes 3,
            // and 0 cards gives 0.
            ContentCard.GetComponent<GridLayoutGroup>().constraintCount = (int)Math.Ceiling(AllCards / 5f);
        }
    }
}
