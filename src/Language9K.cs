/*
 * Sets localized captions on the betting buttons and on the reward and gift-code labels, once, at
 * Start. Each caption comes from LanguageHelper.GetText, called with a key and an English string.
 * The button keys are the static strings declared here; the reward and gift-code keys come from
 * LanguageHelper. Any unassigned reference is skipped, so a scene can wire only some of them.
 */
using UnityEngine;
using UnityEngine.UI;

public class Language9K : MonoBehaviour
{
    /// <summary>
    /// Lookup keys passed to LanguageHelper.GetText. They are static and not readonly, so any code
    /// can reassign them before Start runs.
    /// </summary>
    public static string FOLD = "9k_bt_fold";
    public static string CALL = "9k_bt_call";
    public static string RAISE = "9k_bt_raise";
    public static string MIN = "9k_bt_min";
    public static string DOUBLE = "9k_bt_double";
    public static string POT = "9k_bt_pot";
    public static string ALLIN = "9k_bt_allin";
    public static string TIP = "9k_bt_tip";

    public Button btnFold;
    public Button btnCall;
    public Button btnRaise;
    public Button btnTipLisa;
    public Button btnMin;
    public Button btnDouble;
    public Button btnPot;
    public Text textDailyReward;
    public Text textHourlyReward;
    public Text textGiftCode;

    void Start()
    {
        // Captions are written only here, so a language change after Start does not refresh them
        // through this component.
        this.onChangeText();
    }

    /// <summary>
    /// Each button's caption goes to the first Text component found among the button's children, so
    /// every assigned button needs a child Text.
    /// </summary>
    private void onChangeText()
    {
        if (this.btnFold != null)
        {
            this.btnFold.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.FOLD, "Fold");
        }

        if (this.btnCall != null)
        {
            this.btnCall.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.CALL, "Call");
        }

        if (this.btnRaise != null)
        {
            this.btnRaise.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.RAISE, "Raise");
        }

        if (this.btnTipLisa != null)
        {
            this.btnTipLisa.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.TIP, "Tip");
        }

        if (this.btnMin != null)
        {
            this.btnMin.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.MIN, "Min");
        }

        if (this.btnDouble != null)
        {
            this.btnDouble.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.DOUBLE, "Double");
        }

        if (this.btnPot != null)
        {
            this.btnPot.GetComponentInChildren<Text>().text = LanguageHelper.GetText(Language9K.POT, "Pot");
        }

        if (this.textDailyReward != null)
        {
            // These three labels are plain Text fields, so their text is set directly instead of
            // through a child component.
            this.textDailyReward.text = LanguageHelper.GetText(LanguageHelper.DAILY_GIFT, "Daily Reward");
        }

        if (this.textHourlyReward != null)
        {
            this.textHourlyReward.text = LanguageHelper.GetText(LanguageHelper.HOURLY_GIFT, "Hourly Reward");
        }

        if (this.textGiftCode != null)
        {
            this.textGiftCode.text = LanguageHelper.GetText(LanguageHelper.GIFT_CODE, "Gift Code");
        }
    }
}
