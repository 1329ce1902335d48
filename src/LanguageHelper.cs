/// <summary>
/// Holds the keys used to look up localized strings and resolves them against
/// TextLanguageManager.MapText. GetText returns the mapped string only when the manager reports it
/// is initialized and the key is present; otherwise it returns the caller's default. GetErrText
/// does the same for keys built from a numeric error code. The wording shown to players comes from
/// the map, never from these constants, and most of them are public static mutable fields.
/// </summary>
public class LanguageHelper {
	/// <summary>
	/// Each value here is a lookup key; a key absent from MapText yields whatever default the
	/// caller passes.
	/// </summary>
	public static string NOTICE = "notice";
	public static string DAY = "day";
	public static string CHIPS = "chips";
	public static string YES = "yes";
	public static string NO = "no";
	public static string RECEIVE = "receive";
	
	public static string DAILY_GIFT = "daily_gift";
	
	public static string ROOM_NO = "room_no";
	public static string ROOM_BET = "room_bet";
	public static string LOBBY = "lobby";
	public static string UNDO_QUIT = "undo_quit";
	public static string RULE = "rule";
	public static string CHANGE_BET = "change_bet";
	public static string CHANGE_ROOM = "change_room";
	public static string GET = "get";
	public static string SHOW = "show";
	public static string SUBMIT = "submit";
	
	public static string ENTER_CODE = "enter_code";
	
	/// <summary>
	/// HOURLY_GIFT and GIFT_CODE are internal, so only code in the same assembly can use them,
	/// unlike their public neighbours.
	/// </summary>
	internal static string HOURLY_GIFT = "hourly_gift";
	internal static string GIFT_CODE = "gift_code";
	public static string BUY_CHIP = "buy_chip";
	public static string FREE_CHIP = "free_chip";
	public static string SHARE_FB_CODE = "share_fb_code";

	public static string INVITATION = "invitation";
	public static string ACCEPT = "accept";
	public static string REFUSE = "refuse";
	public static string REFUSE_ALL = "refuse_all";

	public static string SEARCH_TABLE = "search_table";
	public static string ENTER_TABLE_ID = "enter_table_id";
	public static string CANCEL = "cancel";
	public static string FIND = "find";

	public static string CREATE_TABLE = "create_table";
	public static string FIVE_PLAYERS = "five_players";
	public static string SEVEN_PLAYERS = "seven_players";
	public static string NINE_PLAYERS = "nine_players";
	public static string SET = "set";
	public static string SHARE_CODE_LINK = "share_code_link";

	public static string FANPAGE = "fanpage";
	public static string GROUP = "group";

	public static string DAILY_LOGIN_RECEIVE_SUCCESS = "daily_login_receive_success";
	/// <summary>
	/// The field name and the key differ, so translation entries must use
	/// "login_daily_receive_gift", not the field name.
	/// </summary>
	public static string DAILY_LOGIN_TITLE = "login_daily_receive_gift";

	public static string DO_YOU_WANT_EXIT_ROOM = "do_you_want_exit_room";
	public static string DO_YOU_WANT_CHANGE_ROOM = "do_you_want_change_room";
	public static string COMING_SOON = "coming_soon";
	public static string YOU_HAVE_RESERVED_EXIT_ROOM = "you_have_reserved_exit_room";
	public static string YOU_HAVE_CANCELED_EXIT_ROOM = "you_have_canceled_exit_room";
	public static string YOU_HAVE_RESERVED_CHANGE_ROOM = "you_have_reserved_change_room";

	/// <summary>
	/// The key is spelled "money_send_inbox", which translation data must match exactly.
	/// </summary>
	public static string MONEY_SENT_INBOX = "money_send_inbox";
	public static string IS_FAST_TABLE = "is_fast_table";

	public static string BUY_CHIP_TO_CONTINUE = "buy_chip_to_continue";
	public static string INVITATION_MSG = "invitation_msg";
	public static string TABLE_NOT_FOUND="table_not_found";

	/// <summary>
	/// This key is upper-case and matches the name of the English template in TextDefined, which
	/// takes the chip amount as {0}.
	/// </summary>
	public static string MSG_RECIEVED_CHIPS_BONUS_NEW_ACC = "MSG_RECIEVED_CHIPS_BONUS_NEW_ACC";

	public static string PLEASE_ENTER_NEW_NAME = "please_enter_new_name";
	public static string CHANGE_NAME = "change_name";
	public static string ENTER_NAME = "enter_name";
	public static string ONE_FREE_TIME_EDIT_NAME = "one_free_time_edit_name";


	/// <summary>
	/// As with several keys below, the stored key differs from the field name, so match translation
	/// data against the value.
	/// </summary>
	public static string NOT_DEALER_IN_TABLE = "you_are_not_a_dealer";
	public static string FAILED_TO_CHANGE_TABLE_BET = "failed_to_change_table_bet";
	public static string SUCCESS_TO_CHANGE_TABLE_BET = "success_to_change_table_bet";

	public static string SHARE_CODE_FB_FAILED = "cannot_share_this_code_to_facebook";
	public static string LEVEL_UP_VIP = "level_up_vip";

	public static string CHAT_BEAUTIFUL_CARDS = "chat_beautiful_cards";
	public static string CHAT_BAD_CARDS = "chat_bad_cards";
	public static string CHAT_THANK_YOU = "chat_thank_you";
	public static string CHAT_WELL_PLAY = "chat_well_play";
	public static string CHAT_CONGRATULATION = "chat_congratulation";
	public static string CHAT_LOL = "chat_lol";
	public static string CHAT_SO_LUCK= "chat_so_luck";
	public static string CHAT_AWFUL= "chat_awful";
	public static string CHAT_SORRY= "chat_sorry";
	public static string CHAT_UNLUCKY= "chat_unlucky";
	public static string CHAT_IWIN= "chat_iwin";
	public static string CHAT_WISH_YOU_A_FUN_GAME= "chat_wish_you_a_fun_game";
	public static string CHAT_SO_COOL= "chat_so_cool";
	public static string CHAT_HAVE_FUN= "chat_have_fun";
	public static string CHAT_HI_EVERYONE= "chat_hi_everyone";
	public static string CHAT_HURRY_UP= "chat_hurry_up";
	public static string CHAT_UNLUCKY_DAY= "chat_unlucky_day";
	public static string CHAT_WAIT_FOR_THE_NEXT_GAME= "chat_wait_for_the_next_game";
	public static string CHAT_INCREDIBLE_SKILL= "chat_incredible_skill";
	public static string CHAT_CALM_DOWN= "chat_calm_down";
	public static string CHAT_PLEASE_CONTINUE_PLAYING= "chat_please_continue_playing";
	public static string YOU_HAVE_BEEN_KICK_BY_ROOM_OWNER = "you_have_been_kick_by_room_owner";
	public static string KICK = "kick";
	public static string ENTER_YOUR_TEXT = "enter_your_text";
	public static string password_not_match = "password_not_match";
	
	/// <summary>
	/// Uses the key itself as the fallback, so a missing translation shows the raw key; for
	/// example, GetText(LOBBY) returns "lobby".
	/// </summary>
	public static string GetText(string key) { return GetText(key, key); }
	/// <summary>
	/// When the manager is not initialized, the method returns defaultText at once. When it is
	/// initialized but the key is absent, control falls through to the final return. Either way,
	/// the result is defaultText.
	/// </summary>
	public static string GetText(string key, string defaultText) {
		if(TextLanguageManager.IsInitialized) {
			if(TextLanguageManager.MapText.ContainsKey(key))
				return TextLanguageManager.MapText[key];
		} else {
			return defaultText;
		}
		return defaultText;
	}
	public static string GetErrText(int errorCode, string defaultText) {
		// The key is "error_" followed by the code in decimal; for example, code 5 gives "error_5"
		// and code -3 gives "error_-3".
		string key = "error_" + errorCode;
		// Log.Info is conditional on ENABLE_LOG, so without that symbol this whole call, including
		// building the string, is removed.
		Log.Info ("GetErrText=" + key);
		if(TextLanguageManager.IsInitialized) {
			if(TextLanguageManager.MapText.ContainsKey(key))
				return TextLanguageManager.MapText[key];
		} else {
			return defaultText;
		}
		return defaultText;
	}
}
