/*
 * Holds the quick-chat phrases as one static list of localized strings, indexed 0 to 20 in the
 * order written.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChatConstantData : MonoBehaviour
{
    /// <summary>
    /// The initializer runs once, when the class is first used, so each phrase is fetched through
    /// LanguageHelper.GetText in the language active at that moment. A later language switch does
    /// not refresh the list; it would have to be rebuilt or reassigned. The list itself is mutable
    /// and shared by every caller.
    /// </summary>
    public static List<string> listContentChat = new List<string>()
   {
        LanguageHelper.GetText(LanguageHelper.CHAT_BEAUTIFUL_CARDS),
        LanguageHelper.GetText(LanguageHelper.CHAT_BAD_CARDS),
        LanguageHelper.GetText(LanguageHelper.CHAT_THANK_YOU),
        LanguageHelper.GetText(LanguageHelper.CHAT_WELL_PLAY),
        LanguageHelper.GetText(LanguageHelper.CHAT_CONGRATULATION),
        LanguageHelper.GetText(LanguageHelper.CHAT_LOL),
        LanguageHelper.GetText(LanguageHelper.CHAT_SO_LUCK),
        LanguageHelper.GetText(LanguageHelper.CHAT_AWFUL),
        LanguageHelper.GetText(LanguageHelper.CHAT_SORRY),
        LanguageHelper.GetText(LanguageHelper.CHAT_UNLUCKY),
        LanguageHelper.GetText(LanguageHelper.CHAT_IWIN),
        LanguageHelper.GetText(LanguageHelper.CHAT_WISH_YOU_A_FUN_GAME),
        LanguageHelper.GetText(LanguageHelper.CHAT_SO_COOL),
        LanguageHelper.GetText(LanguageHelper.CHAT_HAVE_FUN),
        LanguageHelper.GetText(LanguageHelper.CHAT_HI_EVERYONE),
        LanguageHelper.GetText(LanguageHelper.CHAT_HURRY_UP),
        LanguageHelper.GetText(LanguageHelper.CHAT_UNLUCKY_DAY),
        LanguageHelper.GetText(LanguageHelper.CHAT_WAIT_FOR_THE_NEXT_GAME),
        LanguageHelper.GetText(LanguageHelper.CHAT_INCREDIBLE_SKILL),
        LanguageHelper.GetText(LanguageHelper.CHAT_CALM_DOWN),
        LanguageHelper.GetText(LanguageHelper.CHAT_PLEASE_CONTINUE_PLAYING)
   };
}
