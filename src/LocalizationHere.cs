/*
 * Fills this object's Text component with one entry from the Localization object's string arrays,
 * picked by the index numberText. The saved "language" value chooses the array: "rus" reads
 * localizationRus and every other value reads localizationEng. Awake runs the lookup after a 0.3
 * second wait. localHere does the same lookup at once and can be called again after the language
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalizationHere : MonoBehaviour {

	public int numberText;

    public string localization;
    GameObject local;

	void Awake() 
	{
		StartCoroutine(localHereDelayed()); 
	}

	IEnumerator localHereDelayed() 
    {
	 yield return new WaitForSeconds(0.3f);
	// GameObject.Find returns null when no active object has this name, and the GetComponent call
	// below would then throw.
	local = GameObject.Find("Localization");
    localization = SaveSystem.GetString("language");
    if (localization == "eng")
		{
			GetComponent<Text>().text = local.GetComponent<Localization>().localizationEng[numberText];
		}
		else if(localization == "rus") 
		{
			GetComponent<Text>().text = local.GetComponent<Localization>().localizationRus[numberText];
		}else 
        {
            GetComponent<Text>().text = local.GetComponent<Localization>().localizationEng[numberText];
        }
    }

    public void localHere()
    {
		localization = SaveSystem.GetString("language");
		local = GameObject.Find("Localization");
		if (localization == "eng")
		{
			GetComponent<Text>().text = local.GetComponent<Localization>().localizationEng[numberText];
		}
		else if (localization == "rus")
		{
			GetComponent<Text>().text = local.GetComponent<Localization>().localizationRus[numberText];
		}
		else
		{
			GetComponent<Text>().text = local.GetComponent<Localization>().localizationEng[numberText];
		}
	}

}
