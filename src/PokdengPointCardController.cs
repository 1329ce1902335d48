/*
 * Shows a seat's result text: either the point total followed by a localized label that falls back
 * to "Point", or a card-type text from LanguageHelper.
 */
using UnityEngine;
using UnityEngine.UI;

public class PokdengPointCardController : MonoBehaviour {

    public Text txViewPoint;
    string shan_tx_point_card = "Point";
	void Awake()
	{
		if(TextLanguageManager.IsInitialized && TextLanguageManager.MapText.ContainsKey(ShanKeyLanguage.shan_tx_point_card))
		{
			shan_tx_point_card = TextLanguageManager.MapText[ShanKeyLanguage.shan_tx_point_card];
		}
	}
	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
			
	}

    public void viewPointCard(int pointCard)
    {
        // E.g. 7 shows "7 Point" when no translation is loaded.
        txViewPoint.text = pointCard + " " + shan_tx_point_card;
    }
    public void viewCardsType(string type)
    {
        txViewPoint.text = LanguageHelper.GetText(type, type);
    }
}
