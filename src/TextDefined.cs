/// <summary>
/// Holds English literals for labels and messages as read-only static strings. Several are
/// composite format strings whose {0} and {1} are filled by string.Format. TEXT_LABEL_PROMOTE_CHIP
/// also embeds rich-text markup.
/// </summary>
public class TextDefined
{
	public static readonly string TITLE_PROFILE = "PROFILE";
	public static readonly string TEXT_BTN_LABEL_CONTINUE = "CONTINUE";
	public static readonly string TEXT_BTN_LABEL_LOGIN_FACEBOOK = "Login with Facebook";
	public static readonly string TEXT_BTN_LABEL_CONTINUE_FACEBOOK = "Continue with Facebook";
	public static readonly string TEXT_LABEL_ONLINE = "Online";
	public static readonly string TEXT_LABEL_OFFLINE = "Offline";
	/// <summary>
	/// {0} receives the name of the language being offered.
	/// </summary>
	public static readonly string TEXT_MSG_CHANGE_LANGUAGE = "Would you like to change the game languague to {0}?";
	public static readonly string TEXT_MSG_ASK_IS_FAST = "Do you want to set game is fast?";
	public static readonly string TEXT_LABEL_NOTE_CHANGE_NAME_FREE = "You have 1 free time to edit name";
	public static readonly string TEXT_LABEL_NOTE_CHANGE_NAME_GOLD = "Spent 1000 chips to edit name";
	/// <summary>
	/// {0} receives the chip amount.
	/// </summary>
	public static readonly string TEXT_MSG_RECIEVED_CHIPS = "Congratulations! You got {0} chips";
	public static readonly string TEXT_MSG_RECIEVED_CHIPS_BONUS_NEW_ACC = "Congratulations! You got {0} chips for new account";
	public static readonly string TEXT_MSG_ENTER_NAME = "Please enter new name";
	/// <summary>
	/// {0} appears inside a strikethrough tag in one colour, and {1} is followed by a percent sign,
	/// enlarged by eight points and coloured.
	/// </summary>
	public static readonly string TEXT_LABEL_PROMOTE_CHIP = "<s color=#ff0000A0> {0} </s> + <color=#FFD927FF><size=+8>{1}%</color>";
}
