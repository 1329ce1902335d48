/*
 * Sets the captions of the poker action buttons, the auto-action labels and the reward and
 * gift-code labels to localized text, once, when the component starts. Each button's caption is
 * the first Text found on the button or its children. Each lookup goes through
 * LanguageHelper.GetText with an English fallback, so the controls still show readable words when
 * a key is untranslated or the text map is not ready. Fields left unassigned in the inspector are
 * skipped, so one component can serve scenes that contain only some of these controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageController : MonoBehaviour {

	public Button btnFold;
	public Button btnCall;
	public Button btnRaise;
	public Button btnTipLisa;
	public Button btnMin;
	public Button btnDouble;
	public Button btnPot;
	public Button btnAllIn;
	public Button btnShow;
	public Button btnGet;
	public Button btnSubmit;
	public Text textAutoFold;
	public Text textAutoCall;
	public Text textAutoAllIn;
	public Text textDailyReward;
	public Text textHourlyReward;
	public Text textGiftCode;
	public Text textInputCode;
	public Text textFreeChip;
	public Text textGiftFbShareCode;



	// Use this for initialization
	void Start () {
		// The shown code calls onChangeText only here, so captions are filled once at Start and
		// are not refreshed by later changes to the text map.
		onChangeText ();
	}





	void  onChangeText() {
		// Only the Button reference is null-checked; an assigned button is expected to carry a
		// Text on itself or a descendant to receive the caption.
		if(btnFold != null)
			btnFold.GetComponentInChildren<Text>().text = LanguageHelper.GetText(FOLD, "Fold");
		if(btnCall != null)
			btnCall.GetComponentInChildren<Text>().text = LanguageHelper.GetText(CALL, "Call");
		if(btnRaise != null)
			btnRaise.GetComponentInChildren<Text>().text = LanguageHelper.GetText(RAISE, "Raise");
		if(btnTipLisa != null)
			btnTipLisa.GetComponentInChildren<Text>().text = LanguageHelper.GetText(TIP, "Tip");
		if(btnMin != null)
			btnMin.GetComponentInChildren<Text>().text = LanguageHelper.GetText(MIN, "Min");
		if(btnDouble != null)
			btnDouble.GetComponentInChildren<Text>().text = LanguageHelper.GetText(DOUBLE, "Double");
		if(btnPot != null)
			btnPot.GetComponentInChildren<Text>().text = LanguageHelper.GetText(POT, "Pot");
		if(btnAllIn != null)
			btnAllIn.GetComponentInChildren<Text>().text = LanguageHelper.GetText(ALLIN, "All In");
		// Show, Get and Submit take their keys from LanguageHelper, while the game actions above
		// use this class's own key fields.
		if(btnShow != null)
			btnShow.GetComponentInChildren<Text>().text = LanguageHelper.GetText(LanguageHelper.SHOW, "Show");
		if(btnGet != null)
			btnGet.GetComponentInChildren<Text>().text = LanguageHelper.GetText(LanguageHelper.GET, "Get");
		if(btnSubmit != null)
			btnSubmit.GetComponentInChildren<Text>().text = LanguageHelper.GetText(LanguageHelper.SUBMIT, "Submit");
		// The auto-action labels reuse the same keys as the matching buttons, so a toggle and its
		// button always read the same word.
		if(textAutoFold != null)
			textAutoFold.text = LanguageHelper.GetText(FOLD, "Fold");
		if(textAutoCall != null)
			textAutoCall.text = LanguageHelper.GetText(CALL, "Call");
		if(textAutoAllIn != null)
			textAutoAllIn.text = LanguageHelper.GetText(ALLIN, "All In");
		if(textDailyReward != null)
			textDailyReward.text = LanguageHelper.GetText(LanguageHelper.DAILY_GIFT, "Daily Reward");
		if(textHourlyReward != null)
			textHourlyReward.text = LanguageHelper.GetText(LanguageHelper.HOURLY_GIFT, "Hourly Reward");
		if(textGiftCode != null)
			textGiftCode.text = LanguageHelper.GetText(LanguageHelper.GIFT_CODE, "Gift Code");
		if(textInputCode != null)
			textInputCode.text = LanguageHelper.GetText(LanguageHelper.ENTER_CODE , "Enter code");
		if(textFreeChip != null)
			textFreeChip.text = LanguageHelper.GetText(LanguageHelper.FREE_CHIP, "Free chip");
		if(textGiftFbShareCode != null)
			textGiftFbShareCode.text = LanguageHelper.GetText(LanguageHelper.SHARE_FB_CODE , "Facebook Share Code");
	}

	/// <summary>
	/// These are MapText keys, not display text; being public static and not readonly, any code can
	/// reassign them before onChangeText reads them.
	/// </summary>
	public static string FOLD = "9k_bt_fold";
	public static string CALL = "9k_bt_call";
	public static string RAISE = "9k_bt_raise";
	public static string MIN = "9k_bt_min";
	public static string DOUBLE = "9k_bt_double";
	public static string POT = "9k_bt_pot";
	public static string ALLIN = "9k_bt_allin";
	public static string TIP = "9k_bt_tip";




}
