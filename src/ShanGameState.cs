/*
 * Runs the client side of one Shan card table in Unity. It listens for SmartFox extension
 * responses, turns each command into card, chip, countdown and button actions on sibling
 * components, and sends the player's choices back as extension requests. Awake takes the shared
 * connection, registers OnExtensionResponse and asks for table info. Update pumps SmartFox events
 * so responses are handled on the main thread, and OnDestroy unregisters the listener. A round
 * moves through state-change messages plus dealing, extra-card, show and payout messages, and
 * longer visual sequences run as coroutines that share the dealer id, my card point, the
 * shown-player list and the shown3Card flag, all cleared by ResetRound when a new game starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Awake sets Instance to the instance that wakes last. It fetches the five Shan helper components
/// with GetComponent, so they must sit on the same GameObject as this one.
/// </summary>
public class ShanGameState : MonoBehaviour {
    public static ShanGameState Instance;

    private SmartFox sfs;
    public GameObject dealerBank;

    /// <summary>
    /// Player ids whose hands were revealed early this round, by a shan or three-card show. The
    /// draw-card state stops their countdowns, and showWinLoseUser skips them at the final payout.
    /// ResetRound clears the list.
    /// </summary>
    private List<int> listPlayerIdShowed = new List<int>();

    private ShanPlayerManager shanPlayerManager;
    private ShanDistributeCard shanDistributeCard;
    private ShanButtonController shanButtonController;
    private ShanFunction shanFunction;
    private ShanChipManager shanChipManager;

    /// <summary>
    /// Dealer's player id. It is -1 until table info or a change-dealer message sets it, and
    /// onDealerBet updates the dealer's money only once it is 0 or more.
    /// </summary>
    public int playerIdDealer = -1;

    private Dictionary<int, GameObject> mapStackCardUser;

    /// <summary>
    /// Last game state this client received, from a state message, dealing or table info.
    /// getGameState falls back to it when the room variable is missing or -1.
    /// </summary>
    private int gameState;

    public GameObject ingameNotifyPrefab;

    public Canvas CanvasPopup;
    public GameObject popupNotice;

    /// <summary>
    /// Handshake flag for SendGetTableInfo. It is set false before the request and set true by the
    /// table-info response, which releases the coroutine's WaitUntil.
    /// </summary>
    private bool success;

    [HideInInspector] public SFSArray listUserIsPlaying = new SFSArray();
    /// <summary>
    /// Number of entries in listUserIsPlaying. It stays -1 until a table-info response carries a
    /// non-null arrPlayerUserId.
    /// </summary>
    public int userIsPlayingCount = -1;

    public int pointCardPlayerMe = -1;

    /// <summary>
    /// Set when a three-card show reveals my own hand, and reset at game start. While true,
    /// payBackAllUser does not replay the dealer's card reveal.
    /// </summary>
    public bool shown3Card;

    /// <summary>
    /// Handle of the pending point reveal, kept so StopShowPointOneCardUp can cancel it mid-wait.
    /// </summary>
    private Coroutine showPointOneCardUpCoroutine;

    private void Awake() {
        Instance = this;
        // Without an initialized connection the scene switches and sfs stays null, which is why
        // Start, Update and OnDestroy each check sfs first. Otherwise the listener is registered
        // before the table-info request goes out, so the reply reaches OnExtensionResponse.
        if (SmartFoxConnection.IsInitialized) {
            sfs = SmartFoxConnection.Connection;
        } else {
            SceneManager.LoadScene("AwakeScene");
            return;
        }

        mapStackCardUser = new Dictionary<int, GameObject>();

        shanPlayerManager = this.GetComponent<ShanPlayerManager>();
        shanDistributeCard = this.GetComponent<ShanDistributeCard>();
        shanButtonController = this.GetComponent<ShanButtonController>();
        shanFunction = this.GetComponent<ShanFunction>();
        shanChipManager = this.GetComponent<ShanChipManager>();
        sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_GETTABLEINFO, new SFSObject(), sfs.LastJoinedRoom));
    }

    /// <summary>
    /// Requests table info and yields until the CMD_DECK_TABLEINFO response sets success. With no
    /// connection, success is set immediately, so the WaitUntil passes on its first check instead
    /// of waiting forever.
    /// </summary>
    public IEnumerator SendGetTableInfo() {
        success = false;

        if (sfs != null) {
            sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_GETTABLEINFO, new SFSObject(), sfs.LastJoinedRoom));
        } else success = true;

        yield return new WaitUntil(() => success == true);
    }

    // Use this for initialization
    private void Start() {
        // Creates an empty GameObject at the main chip position to serve as the dealer's chip
        // anchor. It also hides the bet buttons until the player-bet state shows them.
        if (sfs == null) return;
        shanChipManager.ChipDealer = new GameObject();
        Vector3 chipDealer = shanPlayerManager.getPosMainChip();
        shanChipManager.ChipDealer.transform.position = chipDealer;
        shanButtonController.onHideButtonBet();
    }

    // Update is called once per frame
    private void Update() {
        // SmartFox holds incoming events until ProcessEvents is called, so calling it every frame
        // is what makes OnExtensionResponse run, on Unity's main thread where scene objects may be
        // changed.
        if (sfs != null) {
            sfs.ProcessEvents();
        }
    }

    private void OnDestroy() {
        // Removes the same delegate Awake added, so the shared connection stops calling into this
        // destroyed component.
        if (sfs != null) sfs.RemoveEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    /*
     * Process response from server
     */

    private void OnExtensionResponse(BaseEvent evt) {
        // Every extension reply carries a command name in cmd and an SFSObject in params. The
        // room-change command is handled before anything else: it removes every listener on the
        // shared connection, not only this one, and loads the loading scene.
        string cmd = (string) evt.Params["cmd"];
        SFSObject dataObject = (SFSObject) evt.Params["params"];
        // The error code is read for every command. Kick commands bypass it, while any other
        // command with a non-zero code is dropped before the dispatch chain below.
        var errorCode = dataObject.GetInt("err_code");

        if (cmd.Equals(ConstantData.USER_CHANGE_ROOM)) {
            Debug.Log("Load new deck");
            sfs.RemoveAllEventListeners();
            SceneManager.LoadScene("LoadingScene");
            return;
        }

        if (cmd.Equals(ConstantData.EXT_BEING_KICKED)) {
            Debug.Log("Youre kicked");
            IsKicked();
        } else if (cmd.Equals(ConstantData.EXT_KICK_USER)) {
            int errCode = dataObject.GetInt(ConstantData.EXT_ERROR_CODE);
            if (errCode == 0) Debug.Log("Kick Success");
            else Debug.Log("Kick Fail" + errCode);
        } else {
            if (errorCode != 0) {
                return;
            }
        }


        //Change game state
        if (cmd == ShanUtils.CMD_DECK_CHANGESTATE) {
            // State messages wrap the new state and a countdown in seconds inside data. The local
            // gameState is written before branching, so getGameState sees the new value when the
            // room variable is absent.
            var dataFromSever = (SFSObject) dataObject.GetSFSObject("data");
            var state = dataFromSever.GetInt(ShanUtils.PARAM_GAMESTATE);
            var timeCountDown = dataFromSever.GetInt(ShanUtils.PARAM_DOWNTIME);
            gameState = state;
            // A new game clears the three-card flag and the kicked-user ids, then runs two
            // coroutines side by side: a table-info request and startGame, which resets the
            // previous round's cards, chips and buttons.
            if (state == ShanUtils.STATE_MSG_STARTGAME) {
                shown3Card = false;
                ShanPlayerManager.Instance.userIdKicked.Clear();
                StartCoroutine(SendGetTableInfo());
                StartCoroutine(startGame());
            } else if (gameState == ShanUtils.STATE_MSG_DEALER_BET) {
                StartCoroutine(onDealerBet());
            } else if (gameState == ShanUtils.STATE_MSG_PLAYER_BET) {
                // The countdown is passed on as the bet window length; see onPlayerBet for how it
                // is shortened.
                StartCoroutine(onPlayerBet(timeCountDown));
            } else if (state == ShanUtils.STATE_MSG_STOPGAME) {

                StartCoroutine(endGame());
            } else if (gameState == ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD) {
                //coutdown user ko phai dealer
                shanPlayerManager.startCountDownUserNotDealer(timeCountDown);

                // In the draw state my last card is revealed on the countdown. A hand point of 8
                // or 9 stops my countdown right away, and every player already shown also has
                // their countdown stopped.
                shanDistributeCard.onShowLastCardMeWithTime(timeCountDown, sfs.MySelf.PlayerId);
                if (pointCardPlayerMe >= 0) {
                    if (pointCardPlayerMe == 8 || pointCardPlayerMe == 9) {
                        shanPlayerManager.stopCountDown(sfs.MySelf);
                    }
                }

                foreach (var PlayerId in listPlayerIdShowed) {
                    shanPlayerManager.stopCountDownByPlayerId(PlayerId);
                }

                // For a non-dealer, a button choice picked before this state arrived is sent now.
                // Index 1 requests another card if still allowed, index 2 cancels drawing, and any
                // other index sends nothing.
                if (!shanFunction.isDealer(sfs.MySelf)) {
                    if (shanButtonController.getIndexButtonSelect() == 1) {
                        if (isAlowGetMoreCard()) {
                            sendGetMoreCardToServer();
                        }
                    } else if (shanButtonController.getIndexButtonSelect() == 2) {
                        sendCancelGetCard();
                    }
                }
            } else if (gameState == ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN) {
                shanPlayerManager.startCountDownUserDealer(timeCountDown);
                if (shanFunction.isDealer(sfs.MySelf)) {
                    if (shanDistributeCard.isAllUser2Card()) shanButtonController.onHideShow3Card();
                    if (shanDistributeCard.isAllUser3Card(playerIdDealer)) shanButtonController.onHideShow3Card();
                    if (shanButtonController.getIndexButtonSelect() == 1) {
                        if (isAlowGetMoreCard()) {
                            sendGetMoreCardToServer();
                        }
                    } else if (shanButtonController.getIndexButtonSelect() == 0) {
                        sendShowUser3Card();
                    } else if (shanButtonController.getIndexButtonSelect() == 2) {
                        sendShowHandAll();
                    }
                } else {
                    // Non-dealers lose the draw button once the dealer's turn begins.
                    shanButtonController.onHideGetMoreCardPlayer();
                }
            }

            // After any state message the card buttons are refreshed for the state that
            // getGameState reports.
            onHideButtonStateChange();
        }

        //Deal cards
        else if (cmd == ShanUtils.CMD_DECK_DEALING) {
            // Dealing has no state message of its own, so the local state is set to the dealing
            // state here.
            gameState = ShanUtils.STATE_MSG_DEALCARDS;
            StartCoroutine(distribuCard(dataObject));
        }

        //Add 1 more card
        else if (cmd == ShanUtils.CMD_DECK_NEXTCARD) {
            addOneMoreCard(dataObject);
        }

        //Change dealer
        else if (cmd == ShanUtils.CMD_DECK_CHANGE_DEALER) {
            StartCoroutine(changeDealer(dataObject));
        } else if (cmd == ShanUtils.CMD_DECK_ALL_PLAYER_BET) {
            // Batch of bets. Chips are drawn only for players not yet in mapPlayerMoneyBetDrawed,
            // so a bet already drawn from a single CMD_DECK_PLAYER_BET message is not drawn twice.
            // Every listed player's money display is still refreshed.
            var data = (SFSObject) dataObject.GetSFSObject("data");
            var arrBet = (SFSArray) data.GetSFSArray("arrBet");
            for (int i = 0; i < arrBet.Size(); i++) {
                var user = (SFSObject) arrBet.GetElementAt(i);
                var playerId = user.GetInt("playerId");
                var moneyBet = user.GetLong("amount");
                if (!shanChipManager.mapPlayerMoneyBetDrawed.ContainsKey(playerId)) {
                    onDrawChipBetPlayer(playerId, moneyBet);
                }
                
                shanPlayerManager.updateMoneyUser(playerId);
            }

            // Bet chip buttons are refreshed against the last locally stored state.
            shanButtonController.onHideBtChipChangeState(gameState);
        } 
        
        //Player Bet
        else if (cmd == ShanUtils.CMD_DECK_PLAYER_BET) {
            // Single bet message, using the same guard against drawing the same player's chips
            // twice as the batch message.
            var data = (SFSObject) dataObject.GetSFSObject("data");
            int playerId = data.GetInt("playerId");
            long moneyBet = data.GetLong("amount");
            
            if (!shanChipManager.mapPlayerMoneyBetDrawed.ContainsKey(playerId)) {
                onDrawChipBetPlayer(playerId, moneyBet);
            }
            shanPlayerManager.updateMoneyUser(playerId);
        }

        else if (cmd == ShanUtils.CMD_DECK_EXCEPTION) {
            Debug.Log("error:" + dataObject.ToJson());
        }

        else if (cmd == ShanUtils.CMD_DECK_TABLEINFO) {
            // Table info refreshes the playing-user list; when the array comes back null, the
            // previous count is kept. success is set before the table is redrawn, which releases
            // any waiting SendGetTableInfo coroutine.
            var data = (SFSObject) dataObject.GetSFSObject("data");
            listUserIsPlaying = (SFSArray) data.GetSFSArray("arrPlayerUserId");
            if (listUserIsPlaying != null) {
                userIsPlayingCount = listUserIsPlaying.Size();
            }

            success = true;
            onViewTableInfo(dataObject);
        } else if (cmd == ShanUtils.CMD_DECK_SHOW_USER_3CARD) {
            // The three-card show, show-all and shan messages each start their own reveal;
            // show-all also settles payouts.
            StartCoroutine(startShow3Card(dataObject));
        } else if (cmd == ShanUtils.CMD_DECK_SHOW_ALL) {
            showAllUserAndPayback(dataObject);
        } else if (cmd == ShanUtils.CMD_DECK_SHOW_SHAN) {
            StartCoroutine(showShanUser(dataObject));
        } else if (cmd == ShanUtils.CMD_USER_CONNECTION_STATE) {
            // connection state messages are ignored here
        } else if (cmd.Equals(ConstantData.EXT_AUTO_NOTIFY_INGAME)) {
            OnExtAutoNotifyIngame(dataObject);
        } else if (cmd == HiloUtils.CMD_DECK_USER_SUGGEST) {
            InviteController.Instance.onGetUserSuggest(dataObject);
        } else if (cmd == ShanUtils.CMD_DECK_COUNTDOWN_DEALER) {
            onCountDownDealer(dataObject);
        } else if (cmd == ShanUtils.CMD_DECK_STOP_COUNTDOWN_DEALER) {
            onStopCountDown();
        } else if (cmd == ShanUtils.CMD_DECK_BREAK_GAME) {
            StartCoroutine(onBreakGame(dataObject));
        } else if (cmd == ShanUtils.CMD_DECK_CLEAR_GAME)
        {
            // Clearing the game only resets the dealt cards; chips, buttons and countdowns are
            // left as they are.
            shanDistributeCard.Reset();
        }
    }
    
    public void IsKicked()
    {
        var message = LanguageHelper.GetText(LanguageHelper.YOU_HAVE_BEEN_KICK_BY_ROOM_OWNER,
            "You are kicked by room's owner");
        DeckMenu.Instance.ShowNotice(message);
    }
    
    
    private IEnumerator onBreakGame(SFSObject dataObject)
    {
        // When a game breaks off, cards are cleared first. If the dealer withdraws money, the bank
        // chips fly back to the dealer's seat when it has a non-zero position. Then the dealer's
        // money updates, the countdown hides, the bank shows 0, and the bank chips are cleared
        // after the end of the frame. One second later all chips are reset, whether or not money
        // came back.
        shanDistributeCard.Reset();
        var data = (SFSObject)dataObject.GetSFSObject("data");
        int dealerId = data.GetInt("dealerId");
        long moneyBack = data.GetLong("dealerWithdrawMoney");
        if (moneyBack > 0)
        {
            Vector3 posDes = shanPlayerManager.getPosPlayerByPlayerId(dealerId);
            if (posDes != Vector3.zero)
            {
                shanChipManager.onDrawMoneyBankBackToDealer(moneyBack, posDes);
            }

            shanPlayerManager.updateMoneyUser(dealerId);

            CountDownDealer.Instance.onHideCountDown();
            shanButtonController.onViewMoneyBank(0);
            yield return new WaitForEndOfFrame();
            shanChipManager.clearChipBank();
        }

        yield return new WaitForSeconds(1);
        shanChipManager.Reset();
    }

    private void onStopCountDown()
    {
        shanPlayerManager.stopCountDownUserDealer();
    }
    
    private void onCountDownDealer(SFSObject dataObject)
    {
        // Restarts the dealer countdown from the server's downtime value.
        var data = (SFSObject) dataObject.GetSFSObject("data");
        int downTime = data.GetInt(ShanUtils.PARAM_DOWNTIME);
        shanPlayerManager.startCountDownUserDealer(downTime);
    }
    
    /// <summary>
    /// Function show 3 cards of user's player
    /// </summary>
    /// <param name="dataObject">params data</param>
    private IEnumerator showShanUser(SFSObject dataObject) {
        // Messages about my own player id are ignored here. For another player, the card values
        // are collected in message order and animated at their seat. The id joins
        // listPlayerIdShowed, so the draw state stops their countdown and the payout skips their
        // win/lose label. The point appears one second after the animation starts.
        var data = (SFSObject) dataObject.GetSFSObject("data");
        int playerId = data.GetInt("playerId");
        if (playerId != sfs.MySelf.PlayerId) {
            int pointCard = data.GetInt("total");
            var cardsArray = (SFSArray) data.GetSFSArray("cards");
            var listCardIndex = new List<int>();
            for (int i = 0; i < cardsArray.Size(); i++) {
                var cradObj = (SFSObject) cardsArray.GetElementAt(i);
                int value = cradObj.GetInt("value");
                listCardIndex.Add(value);
            }

            bool isMe = false;

            var posPlayer = shanPlayerManager.getPosPlayerByPlayerId(playerId);
            shanDistributeCard.animationShowCardNew(playerId, listCardIndex, posPlayer, isMe);
            
            listPlayerIdShowed.Add(playerId);
            yield return new WaitForSeconds(1);
            shanDistributeCard.viewPointCard(posPlayer, pointCard, false, playerId);
        }
    }


    /// <summary>
    /// Function show all card user and result 
    /// </summary>
    /// <param name="dataObject">params data</param>
    private void showAllUserAndPayback(SFSObject dataObject) {

        Debug.Log("Show All Card");
        
        // The shown3Card check here only changes the log line; the reveal that depends on it is in
        // payBackAllUser.
        if (shown3Card)
            Debug.Log("Off Card + Off Update Point");
        else
            Debug.Log("Normal");
        
        // The draw buttons and all countdowns stop. The end-game array is then split into a single
        // dealer entry and the player list, and these are handed, along with the dealer's
        // withdrawal amount, to payBackAllUser.
        shanButtonController.onHideGetMoreCard();
        var data = (SFSObject) dataObject.GetSFSObject("data");
        var endGameArrInfo = (SFSArray) data.GetSFSArray("endGameArrInfo");
        var dealerWithdrawMoney = data.GetLong("dealerWithdrawMoney");

        List<PlayerEndInfoEntity> listEndInfo = new List<PlayerEndInfoEntity>();
        PlayerEndInfoEntity playerDealer = null;
        for (int i = 0; i < endGameArrInfo.Size(); i++) {
            var playerEndInfo = (SFSObject) endGameArrInfo.GetElementAt(i);
            var playerEntity = new PlayerEndInfoEntity(playerEndInfo);
            // Entries flagged as errors or with playerId 0 are ignored. The dealer entry is kept
            // apart from the players. If there is no dealer entry, playerDealer stays null and the
            // dealer's steps are skipped.
            if (!playerEntity.isError && playerEntity.playerId != 0) {
                if (playerEntity.isDealer) {
                    playerDealer = playerEntity;
                } else {
                    listEndInfo.Add(playerEntity);
                }
            }
        }

        shanPlayerManager.stopCountDownAll();
        StartCoroutine(payBackAllUser(listEndInfo, playerDealer, dealerWithdrawMoney));
    }

    /// <summary>
    /// Plays the end of the round in a fixed order. First the dealer's hand is shown, unless
    /// shown3Card is set or there is no dealer. One second later every player's hand and win/lose
    /// result appear. After another second each payout plays one second apart, and the dealer's
    /// leftover refund comes last. The reveal coroutines are started without being awaited, so the
    /// fixed waits here set the pacing.
    /// </summary>
    private IEnumerator payBackAllUser(List<PlayerEndInfoEntity> listEndInfo, PlayerEndInfoEntity playerDealer,
        long moneyBackDealer) {
        //user dealer hien truoc
        Vector3 posPlayer = playerDealer == null ? Vector3.zero : shanPlayerManager.getPosPlayerByPlayerId(playerDealer.playerId);
        if (!shown3Card && playerDealer != null) {
            StartCoroutine(showCardUser(playerDealer, posPlayer));
        }

        yield return new WaitForSeconds(1f);
        //user player hien sau
        shanButtonController.onHideGetMoreCard();
        foreach (PlayerEndInfoEntity playerEndInfo in listEndInfo) {
            posPlayer = shanPlayerManager.getPosPlayerByPlayerId(playerEndInfo.playerId);
            StartCoroutine(showCardUser(playerEndInfo, posPlayer));
        }

        foreach (PlayerEndInfoEntity playerEndInfo in listEndInfo) {
            posPlayer = shanPlayerManager.getPosPlayerByPlayerId(playerEndInfo.playerId);
            StartCoroutine(showWinLoseUser(playerEndInfo, posPlayer));
        }

        yield return new WaitForSeconds(1f);
        shanDistributeCard.hideWinCloseAnim();
        // OrderBy on the bool puts losers (false) before winners and keeps list order within each
        // group, so losing bets move to the bank before winners are paid. Example: [win A, lose B,
        // win C] settles in the order B, A, C.
        var sortedListEndInfo = listEndInfo.OrderBy(o => o.isPlayerWin).ToList();
        //thanh toán tiền cho player
        foreach (PlayerEndInfoEntity playerEndInfo in sortedListEndInfo) {
            long chipPlayerBetted = shanChipManager.getChipBetedByPlayer(playerEndInfo.playerId);
            posPlayer = shanPlayerManager.getPosPlayerByPlayerId(playerEndInfo.playerId);
            // A winner gets the bet chips back plus a payout chip stack of money. resultAdds
            // compares money with the chips bet: money 200 on a 100 bet gives 100 and shows the
            // add label, while money 100 on a 100 bet gives 0 and shows the return label. Both
            // labels receive money itself, not the difference.
            if (playerEndInfo.isPlayerWin) {
                shanChipManager.onDrawChipBetBackToUser(playerEndInfo.playerId, posPlayer);
                shanChipManager.onPayBackToUser(posPlayer, playerEndInfo.money);
                long resultAdds = playerEndInfo.money - chipPlayerBetted;
                if (resultAdds > 0) {
                    shanDistributeCard.onShowMoneyResultAdd(posPlayer, playerEndInfo.money);
                } else {
                    shanDistributeCard.onShowMoneyResultReturn(posPlayer, playerEndInfo.money);
                }
            } else {
                shanChipManager.onDrawChipBetToBank(playerEndInfo.playerId);
                shanDistributeCard.onShowMoneyResultSub(posPlayer, playerEndInfo.money);
            }
            // The bank total and this player's balance refresh after each payout, before the
            // one-second pause.
            shanButtonController.onViewMoneyBank(playerEndInfo.bankMoney);
            shanPlayerManager.updateMoneyUser(playerEndInfo.playerId);
            yield return new WaitForSeconds(1f);
        }

        // trả tiền chip thừa cho dealer
        if (moneyBackDealer > 0 && playerDealer != null) {
            yield return new WaitForSeconds(1);
            var posDes = shanPlayerManager.getPosPlayerByPlayerId(playerDealer.playerId);
            if (posDes != Vector3.zero) {
                shanChipManager.onDrawMoneyBankBackToDealer(moneyBackDealer, posDes);
            }

            if (shanFunction.isDealer(sfs.MySelf)) {
                ShanAnimationController.Instance.startAniChipFail();
            }
            shanPlayerManager.updateMoneyUser(playerDealer.playerId);
            shanButtonController.onViewMoneyBank(0);
        }

        yield return null;
    }

    private IEnumerator showWinLoseUser(PlayerEndInfoEntity playerEndInfo, Vector3 posPlayer) {
        if (!listPlayerIdShowed.Contains(playerEndInfo.playerId)) {
            bool isMe = false;
            if (playerEndInfo.playerId == sfs.MySelf.PlayerId) {
                isMe = true;
            }

            if (playerEndInfo.isPlayerWin) {
                if (isMe) {
                    ShanAnimationController.Instance.startAniMeWin();
                } else {
                    if (posPlayer != Vector3.zero) {
                        shanDistributeCard.viewYouWin(posPlayer, isMe);
                    }
                }
            } else {
                if (isMe) {
                    ShanAnimationController.Instance.startAniMeLose();
                    shanDistributeCard.viewMeLose();
                } else {
                    if (posPlayer != Vector3.zero) {
                        shanDistributeCard.viewYouLose(posPlayer, playerEndInfo.playerId, isMe);
                    }
                }
            }
        }

        yield return null;
    }


    private IEnumerator showCardUser(PlayerEndInfoEntity playerEndInfo, Vector3 posPlayer) {
        // My own hand animates at my card position, while other players' hands animate at their
        // seat position.
        bool isMe = false;
        if (playerEndInfo.playerId == sfs.MySelf.PlayerId) {
            isMe = true;
        }

        if (isMe) {
            var posShowCard = shanPlayerManager.getPosCardByPlayerId(playerEndInfo.playerId);
            shanDistributeCard.animationShowCardNew(playerEndInfo.playerId, playerEndInfo.listCardIndex, posShowCard,
                isMe);
        } else {
            shanDistributeCard.animationShowCardNew(playerEndInfo.playerId, playerEndInfo.listCardIndex, posPlayer,
                isMe);
        }

        yield return new WaitForSeconds(shanDistributeCard.TimeAnimaShowCard);
        // After TimeAnimaShowCard, another player's point and countNhanWin chip view appear only
        // when their seat position is non-zero. My point updates the existing display instead.
        if (playerEndInfo.playerId != sfs.MySelf.PlayerId) {
            if (posPlayer != Vector3.zero) {
                Debug.Log("viewPointCard showCardUser " + playerEndInfo.pointCard);
                shanDistributeCard.viewPointCard(posPlayer, playerEndInfo.pointCard, false, playerEndInfo.playerId);
                shanDistributeCard.viewXCountChip(posPlayer, isMe, playerEndInfo.countNhanWin);
            }
        } else {
            shanDistributeCard.updatePointCard(playerEndInfo.playerId, playerEndInfo.pointCard);
            shanDistributeCard.viewXCountChip(posPlayer, isMe, playerEndInfo.countNhanWin);
        }

        // For me, the hand selector is hidden after a second TimeAnimaShowCard wait.
        if (isMe) {
            yield return new WaitForSeconds(shanDistributeCard.TimeAnimaShowCard);
            shanDistributeCard.handSelectCard.SetActive(false);
        }


        yield return null;
    }

    private IEnumerator startShow3Card(SFSObject dataObject) {
        // Handles a three-card show for one player, and sets shown3Card when that player is me.
        var data = (SFSObject) dataObject.GetSFSObject("data");
        int playerId = data.GetInt("playerId");
        var pointCard = data.GetInt("total");
        var listCardSFSarray = (SFSArray) data.GetSFSArray("playerCards");
        var listCardIndex = new List<int>();
        for (int i = 0; i < listCardSFSarray.Size(); i++) {
            var cradObj = (SFSObject) listCardSFSarray.GetElementAt(i);
            int value = cradObj.GetInt("value");
            listCardIndex.Add(value);
        }

        bool isPlayerWin = data.GetBool("isPlayerWin");

        bool isMe = false;
        if (playerId == sfs.MySelf.PlayerId) {
            isMe = true;
        }

        if (isMe) {
            Debug.Log("Show me 3 card");
            shown3Card = true;
        }

        var posShowCard = shanPlayerManager.getPosPlayerByPlayerId(playerId);
        // Cards animate and the point appears only when there are at least three card values and a
        // non-zero seat position. The win or lose display below runs either way.
        if (listCardIndex.Count >= 3 && posShowCard != Vector3.zero) {
            shanDistributeCard.animationShowCardNew(playerId, listCardIndex, posShowCard, isMe);
            yield return new WaitForSeconds(shanDistributeCard.TimeAnimaShowCard);
            shanDistributeCard.viewPointCard(posShowCard, pointCard, isMe, playerId);
        }

        if (isPlayerWin) {
            if (isMe) {
                ShanAnimationController.Instance.startAniMeWin();
            } else {
                shanDistributeCard.viewYouWin(posShowCard, isMe);
            }
        } else {
            if (isMe) {
                ShanAnimationController.Instance.startAniMeLose();
                shanDistributeCard.viewMeLose();
            } else {
                shanDistributeCard.viewYouLose(posShowCard, playerId, isMe);
            }
        }

        // Recorded so the draw state stops this player's countdown and showWinLoseUser skips them
        // at the payout.
        listPlayerIdShowed.Add(playerId);

        //Show dealer's card when a player manual show down
        if (data.ContainsKey("dealerCards")) {
            // When the message also carries dealerCards, the dealer's hand and point are shown at
            // the dealer's seat without waiting for that animation.
            var arrDealerCard = (SFSArray) data.GetSFSArray("dealerCards");
            var dealerPoint = data.GetInt("totalDealer");
            var listDealerCardIndex = new List<int>();
            for (int i = 0; i < arrDealerCard.Size(); i++) {
                var cardObj = (SFSObject) arrDealerCard.GetElementAt(i);
                int value = cardObj.GetInt("value");
                listDealerCardIndex.Add(value);
            }

            var posDealer = shanPlayerManager.getPosPlayerByPlayerId(playerIdDealer);

            bool isMeDealer = false;
            if (playerIdDealer == sfs.MySelf.PlayerId) {
                isMeDealer = true;
            }

            if (posDealer != Vector3.zero) {
                shanDistributeCard.animationShowCardNew(playerIdDealer, listDealerCardIndex, posDealer, isMeDealer);
                shanDistributeCard.viewPointCard(posDealer, dealerPoint, false, playerIdDealer);
            }
        }

        yield return null;
    }

    private IEnumerator startGame() {
        ResetRound();
        ShanAnimationController.Instance.startAniStartGame();
        if (shanFunction.isMePlaying(sfs.MySelf)) {
            ShanAnimationController.Instance.stopAniWaiting();
        }

        int countDownDealer = shanFunction.getCountDownDealer(sfs.LastJoinedRoom);
        // The dealer countdown badge shows only for values 1 to 3; for example, 0 or 4 hides it.
        if (countDownDealer >= 1 && countDownDealer <= 3) {
            CountDownDealer.Instance.onShowCountDown(countDownDealer);
        } else {
            CountDownDealer.Instance.onHideCountDown();
        }

        yield return null;
    }

    private IEnumerator endGame() {
        yield return null;
    }

    private IEnumerator onDealerBet() {
        if (shanFunction.isMePlaying(sfs.MySelf)) {
            ShanAnimationController.Instance.stopAniWaiting();
        }

        // Waits for the start-game animation's length before drawing the dealer's stake into the
        // bank. The dealer's money updates only when a dealer id is known, and the bank total
        // appears half a second later.
        yield return new WaitForSeconds(ShanAnimationController.Instance.timeStartGame);
        var moneyBank = shanFunction.getMoneyBank(sfs.LastJoinedRoom);
        var posDealer = shanPlayerManager.getPosDealer();
        shanChipManager.onDrawMoneyDealerBet(moneyBank, posDealer);
        if (playerIdDealer >= 0) {
            shanPlayerManager.updateMoneyUser(playerIdDealer);
        }
        
        yield return new WaitForSeconds(0.5f);
        
        shanButtonController.onViewMoneyBank(moneyBank);
    }

    private IEnumerator onPlayerBet(float timeCountDown) {
        if (shanFunction.isMePlaying(sfs.MySelf)) {
            ShanAnimationController.Instance.stopAniWaiting();
        }

        var moneyBank = shanFunction.getMoneyBank(sfs.LastJoinedRoom);
        // Non-dealers get quick bet buttons only when getQuickBet returns a value; maxMoney from
        // the deck setting is passed along with them.
        if (!shanFunction.isDealer(sfs.MySelf)) {
            var maxMoney = shanFunction.getMoneyDeck(sfs.LastJoinedRoom);
            var moneyUser = shanFunction.getMoneyUser(sfs.MySelf);
            var quickBet = shanFunction.getQuickBet(sfs.MySelf);
            if (quickBet != null) {
                shanButtonController.setButtonBet(maxMoney,quickBet);
            }
        }

        shanChipManager.onDrawMoneyBank(moneyBank);
        // Bet buttons appear only for non-dealers who are in this game.
        if (!shanFunction.isDealer(sfs.MySelf) && shanFunction.isMePlaying(sfs.MySelf)) {
            shanButtonController.onShowButonBet();
        }

        // The countdown and the moment the buttons hide are half a second before the server's
        // time; for example, 10 s gives 9.5 s. WaitForSecondsRealtime ignores Time.timeScale.
        float timeBet = timeCountDown - 0.5f;
        //countDown user not dealer
        shanPlayerManager.startCountDownUserNotDealer(timeBet);
        yield return new WaitForSecondsRealtime(timeBet);
        shanButtonController.onHideButtonBet();

        yield return null;
    }


    private void onViewTableInfo(SFSObject dataObject) {
        // Rebuilds the table from a table-info reply, setting the dealer id and the IsDealer flag
        // for the local player.
        var data = (SFSObject) dataObject.GetSFSObject("data");
        int dealerPlayerId = data.GetInt("dealerPlayerId");
        playerIdDealer = dealerPlayerId;
        DealerIDManager.Instance.ChangeDealerID(dealerPlayerId);
        if (dealerPlayerId == sfs.MySelf.PlayerId) {
            shanButtonController.IsDealer = true;
        } else {
            shanButtonController.IsDealer = false;
        }

        // The server's game state replaces whatever the last state message stored.
        gameState = data.GetInt("gameState");

        if (!shanFunction.isMePlaying(sfs.MySelf)) {
            ShanAnimationController.Instance.startAniWaiting();
        } else {
            ShanAnimationController.Instance.stopAniWaiting();
        }

        // The bank marker's sprite is enabled if needed and placed directly at the dealer's bank
        // position. changeDealer instead moves it through DealerBankController.
        var dealerBanker = dealerBank.GetComponent<SpriteRenderer>();
        if (!dealerBanker.enabled) {
            dealerBanker.enabled = true;
        }

        var posDealer = shanPlayerManager.getPosBankByPlayerId(dealerPlayerId);
        dealerBank.transform.position = posDealer;

        long moneyBank = data.GetLong("bankAccount");
        // Bank chips and total are redrawn from bankAccount, and processDimUserOnDeck runs last.
        shanChipManager.onDrawMoneyBank(moneyBank);
        shanButtonController.onViewMoneyBank(moneyBank);

        shanPlayerManager.processDimUserOnDeck();
    }

    public void ShowNoticeKick()
    {
        var message = LanguageHelper.GetText(LanguageHelper.YOU_HAVE_BEEN_KICK_BY_ROOM_OWNER,
            "You are kicked by room's owner");
        DeckMenu.Instance.ShowNotice(message);
    }
    
    private IEnumerator changeDealer(SFSObject dataObject) {
        // Updates the dealer id and the IsDealer flag, then moves the bank marker to the new
        // dealer's bank position through DealerBankController.
        var data = (SFSObject)dataObject.GetSFSObject("data");
        playerIdDealer = data.GetInt("dealerId");
        DealerIDManager.Instance.ChangeDealerID(playerIdDealer);
        if (playerIdDealer == sfs.MySelf.PlayerId) {
            shanButtonController.IsDealer = true;
        } else {
            shanButtonController.IsDealer = false;
        }

        var dealerBanker = dealerBank.GetComponent<SpriteRenderer>();
        if (!dealerBanker.enabled) {
            dealerBanker.enabled = true;
        }

        var posDes = shanPlayerManager.getPosBankByPlayerId(playerIdDealer);

        var dealerBankController = dealerBank.GetComponent<DealerBankController>();
        dealerBankController.moveDealerBank(posDes);

        yield return null;
    }

    private IEnumerator distribuCard(SFSObject dataObject) {
        ShanAnimationController.Instance.stopAniWaiting();

        shanPlayerManager.stopCountDownAll();

        // The deal message carries my card values and hand point. pointCardPlayerMe keeps the
        // point for the later draw-state check.
        var data = (SFSObject) dataObject.GetSFSObject("data");
        var listCard = (SFSArray) data.GetSFSArray("cards");
        var pointPlayer = data.GetInt("total");
        pointCardPlayerMe = pointPlayer;

        var listCardIndex = new List<int>();
        for (int i = 0; i < listCard.Size(); i++) {
            var cradObj = (SFSObject) listCard.GetElementAt(i);
            int value = cradObj.GetInt("value");
            listCardIndex.Add(value);
        }

        // Cards go to every playing user in the seat order from getMapPosUserDistribu. Each gets a
        // card count of 2, which addOneMoreCard checks before dealing a third card.
        var listUserPlaying = getListUserPlaying();
        var posDesPlayerMe = shanPlayerManager.getPosCardByPlayerId(sfs.MySelf.PlayerId);
        var mapPlayerAndPosCard = getMapPosUserDistribu(listUserPlaying);
        shanDistributeCard.animationDistributeCardSort(listCardIndex, sfs.MySelf.PlayerId, mapPlayerAndPosCard);
        foreach (var playerId in mapPlayerAndPosCard.Keys) {
            shanDistributeCard.setCountCardUser(playerId, 2);
        }

        // Once the deal animation reports IsDistributeDone, the draw button appears unless my
        // point is 8 or 9, and my point is shown at my card position.
        yield return new WaitUntil(() => shanDistributeCard.IsDistributeDone);

        if (pointPlayer != 8 && pointPlayer != 9) {
            shanButtonController.onShowGetMoreCard();
        }

        shanDistributeCard.viewPointCard(posDesPlayerMe, pointPlayer, true, sfs.MySelf.PlayerId);

        yield return null;
    }

    /// <summary>
    /// The dealer may draw only in the dealer showdown-choice state, and others only in the
    /// draw-one-more-card state. Any other state returns false.
    /// </summary>
    private bool isAlowGetMoreCard() {
        User user = sfs.MySelf;
        int gameState = getGameState();
        if (shanFunction.isDealer(user)) {
            if (gameState == ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN) {
                return true;
            }
        } else {
            if (gameState == ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD) {
                return true;
            }
        }

        return false;
    }


    private void addOneMoreCard(SFSObject dataObject) {
        // Each entry of listPlayerDrawMoreCard is cast to int by the foreach, so the array must
        // hold ints.
        var data = (SFSObject) dataObject.GetSFSObject("data");
        var listPlayer = (SFSArray) data.GetSFSArray("listPlayerDrawMoreCard");

        List<int> lisPlayerIdThisTime = new List<int>();
        foreach (int playerId in listPlayer) {
            // Only players with exactly two cards get a third card. Their count then becomes 3, so
            // a repeated message does not animate again.
            if (shanDistributeCard.getCountCardCurrentUser(playerId) == 2) {
                lisPlayerIdThisTime.Add(playerId);
                Vector3 posDes = shanPlayerManager.getPosCardByPlayerId(playerId);
                var userGetMore = sfs.MySelf;
                if (sfs.MySelf.PlayerId == playerId) {
                    // My third card comes from my user variables cards and totalCardsValue, which
                    // also update pointCardPlayerMe. The animation runs only with at least three
                    // values.
                    var totalCardsValue = (int) userGetMore.GetVariable("totalCardsValue").Value;
                    pointCardPlayerMe = totalCardsValue;
                    var arrCardMoreMeCard = (SFSArray) userGetMore.GetVariable("cards").Value;
                    List<int> listCardIndexMore = new List<int>();
                    for (int i = 0; i < arrCardMoreMeCard.Size(); i++) {
                        int value = (int) arrCardMoreMeCard.GetElementAt(i);
                        listCardIndexMore.Add(value);
                    }

                    if (listCardIndexMore.Count >= 3) {
                        shanDistributeCard.animationOneMoreCardMeNew(listCardIndexMore, totalCardsValue, playerId);
                    }
                } else {
                    shanDistributeCard.animationOneMoreCardOtherNew(playerId);
                }

                shanDistributeCard.setCountCardUser(playerId, 3);
            }
        }

        var listUserInRoom = sfs.LastJoinedRoom.PlayerList;
        foreach (var user in listUserInRoom) {
            if (lisPlayerIdThisTime.Contains(user.PlayerId)) {
                shanPlayerManager.stopCountDown(user);
                if (user.IsItMe) {
                    shanButtonController.onHideGetMoreCard();
                }
            }
        }
    }


    /// <summary>
    /// Orders playing users by seat, starting at the seat after the dealer and wrapping around.
    /// Example with MaxUserOnDeck 6 and the dealer in seat 2: seats are checked in the order 3, 4,
    /// 5, 0, 1, 2, so the dealer comes last. The dealer is found from the given users with
    /// isDealer, not from the playerIdDealer field.
    /// </summary>
    private Dictionary<int, Vector3> getMapPosUserDistribu(List<User> listUser) {
        Dictionary<int, Vector3> mapPlayerIdAndPosCard = new Dictionary<int, Vector3>();
        var playerIdDealer = -1;
        foreach (var user in listUser) {
            var posCard = shanPlayerManager.getPosCardByPlayerId(user.PlayerId);
            mapPlayerIdAndPosCard.Add(user.PlayerId, posCard);
            if (shanFunction.isDealer(user)) {
                playerIdDealer = user.PlayerId;
            }
        }

        var indexDealer = shanPlayerManager.getSeatIndexByPlayerId(playerIdDealer);
        Dictionary<int, int> mapIndexSeat = new Dictionary<int, int>();
        foreach (var palyerId in mapPlayerIdAndPosCard.Keys) {
            var indexSeat = shanPlayerManager.getSeatIndexByPlayerId(palyerId);
            // Each user must have a distinct seat index, since Dictionary.Add throws
            // ArgumentException on a repeated key.
            mapIndexSeat.Add(indexSeat, palyerId);
        }

        var listIndexSeatSort = new List<int>();
        //sap xep theo thu tu
        for (int i = 0; i < shanPlayerManager.MaxUserOnDeck; i++) {
            // index runs from indexDealer + 1 to indexDealer + MaxUserOnDeck. A single subtraction
            // brings it back into range as long as indexDealer is below MaxUserOnDeck.
            var index = indexDealer + i + 1;
            if (index >= shanPlayerManager.MaxUserOnDeck) {
                index = index - shanPlayerManager.MaxUserOnDeck;
            }

            // Empty seats are skipped. A user whose seat index never comes up in the loop is left
            // out of the result.
            if (mapIndexSeat.ContainsKey(index))
                if (!listIndexSeatSort.Contains(index))
                    listIndexSeatSort.Add(index);
        }

        Dictionary<int, Vector3> mapSortPosCardByPlayerId = new Dictionary<int, Vector3>();

        for (int i = 0; i < listIndexSeatSort.Count; i++) {
            int indexSeat = listIndexSeatSort[i];
            int playerId = mapIndexSeat[indexSeat];
            Vector3 posCard = mapPlayerIdAndPosCard[playerId];
            mapSortPosCardByPlayerId.Add(playerId, posCard);
        }

        return mapSortPosCardByPlayerId;
    }

    private void onHideButtonStateChange() {
        var gameState = getGameState();
        shanButtonController.onHideBtCardChangeState(gameState);
    }

    /// <summary>
    /// Users without a playerInfo variable are skipped. The rest are kept only when isPlaying
    /// inside playerInfo is true.
    /// </summary>
    private List<User> getListUserPlaying() {
        var listUser = sfs.LastJoinedRoom.PlayerList;
        var listUserPlaying = new List<User>();
        foreach (var user in listUser) {
            if (user.ContainsVariable("playerInfo")) {
                var playerInfo = (SFSObject) user.GetVariable("playerInfo").Value;
                var isPlaying = playerInfo.GetBool("isPlaying");
                if (isPlaying) {
                    listUserPlaying.Add(user);
                }
            }
        }

        return listUserPlaying;
    }

    /// <summary>
    /// The room variable takes priority when present. If it is absent or -1, the local field is
    /// used instead; for example, with no gameState room variable, the last state from a message or
    /// table info is returned.
    /// </summary>
    private int getGameState() {
        var gameState = -1;
        var room = sfs.LastJoinedRoom;
        if (room.ContainsVariable("gameState")) {
            gameState = (int) room.GetVariable("gameState").Value;
        }

        if (gameState == -1) {
            gameState = this.gameState;
        }

        return gameState;
    }

    private void onDrawChipBetPlayer(int playerId, long moneyBet) {
        // Vector3.zero from either position lookup is treated as no position, and no chips are
        // drawn.
        Vector3 posBetObject = shanPlayerManager.getPosPlayerByPlayerId(playerId);
        Vector3 posChipObject = shanPlayerManager.getPosChipByPlayerId(playerId);

        if (posBetObject != Vector3.zero && posChipObject != Vector3.zero) {
            shanChipManager.onDrawMoneyBet(playerId,moneyBet, posBetObject, posChipObject);
        }
    }

    /*
     * Messsage send to server
     */

    //Send get more card
    private void sendGetMoreCardToServer() {
        // Sent with an empty payload. The draw button hides and my countdown stops right away,
        // without waiting for a reply.
        SFSObject obj = new SFSObject();
        sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_GETMORECARD, obj, sfs.LastJoinedRoom));
        shanButtonController.onHideGetMoreCard();
        shanPlayerManager.stopCountDown(sfs.MySelf);
    }

    //Send cancel get card
    private void sendCancelGetCard() {
        // Same pattern as the draw request: empty payload, then the button hides and my countdown
        // stops locally.
        SFSObject obj = new SFSObject();
        sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_PLAYER_CANCEL_CARD, obj, sfs.LastJoinedRoom));
        shanButtonController.onHideGetMoreCard();
        shanPlayerManager.stopCountDown(sfs.MySelf);
    }

    //Send show user 3 card
    private void sendShowUser3Card() {
        // Only the show-three-card button hides; the dealer's countdown keeps running.
        SFSObject obj = new SFSObject();
        sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_SHOWUSER_3CARD, obj, sfs.LastJoinedRoom));
        shanButtonController.onHideShow3Card();
    }

    private void sendShowHandAll() {
        // Asks the server to show every hand, then hides the draw button and stops my countdown.
        SFSObject obj = new SFSObject();
        sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_SHOWHAND_ALL, obj, sfs.LastJoinedRoom));
        shanButtonController.onHideGetMoreCard();
        shanPlayerManager.stopCountDown(sfs.MySelf);
    }


    private void sendBetToServer(long money) {
        // The bet amount is sent as a long under the key amount. Callers hide the bet buttons
        // themselves.
        SFSObject obj = new SFSObject();
        obj.PutLong("amount", money);
        sfs.Send(new ExtensionRequest(ShanUtils.SEND_DECK_PLAYER_BET, obj, sfs.LastJoinedRoom));
        shanPlayerManager.stopCountDown(sfs.MySelf);
    }


    public void onClickGetMoreCard() {
        // When the current state doesn't allow drawing, the button is only lit instead of sending.
        // The click sound plays either way.
        if (isAlowGetMoreCard()) {
            sendGetMoreCardToServer();
        } else {
            shanButtonController.onLightOnGetMoreCard();
        }
        ShanAudioManager.Instance.startSoundActionClickBTOneShot();
    }

    public void onClickCancel() {
        // Only non-dealers can cancel. For the dealer the click does nothing, not even the sound.
        if (!shanFunction.isDealer(sfs.MySelf)) {
            if (getGameState() == ShanUtils.STATE_MSG_PLAYER_DRAW_ONE_MORE_CARD) {
                sendCancelGetCard();
            } else {
                shanButtonController.onLightOnShowCancel();
            }
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }

    public void onClickShowUser3Card() {
        // Dealer only. Outside the showdown-choice state the button is lit instead of sending.
        if (shanFunction.isDealer(sfs.MySelf)) {
            if (getGameState() == ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN) {
                sendShowUser3Card();
            } else {
                shanButtonController.onLightOnShow3Card();
            }
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }

    public void onClickBetRaiseButton() {
        // Sends the selected raise only when isBtRaiseIsBetSummit is true; otherwise the click
        // does nothing, with no sound.
        if (shanButtonController.isBtRaiseIsBetSummit()) {
            sendBetToServer(shanButtonController.getMoneyRaiseSelect());
            shanButtonController.onHideButtonBet();
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }

    public void onClickBTDefaultSmallBet() {
        // Each fixed bet button follows one pattern: non-dealers only, send that button's amount,
        // hide the bet buttons, then play the click sound.
        if (!shanFunction.isDealer(sfs.MySelf)) {
            sendBetToServer(shanButtonController.getMoneyBtMin());
            shanButtonController.onHideButtonBet();
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }
    
    public void onClickBTDefaultMediumBet()
    {
        if (!shanFunction.isDealer(sfs.MySelf)) {
            sendBetToServer(shanButtonController.getMoneyBtMedium());
            shanButtonController.onHideButtonBet();
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }
    
    public void onClickBTDefaultBigBet()
    {
        if (!shanFunction.isDealer(sfs.MySelf)) {
            sendBetToServer(shanButtonController.getMoneyBtBig());
            shanButtonController.onHideButtonBet();
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }

    public void onClickBTBetMax()
    {
        if (!shanFunction.isDealer(sfs.MySelf))
        {
            sendBetToServer(shanButtonController.getMoneyMax());
            shanButtonController.onHideButtonBet();
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }

    public void onClickShowHandAll() {
        // Dealer only. Outside the showdown-choice state the show-all button is lit instead of
        // sending.
        if (shanFunction.isDealer(sfs.MySelf)) {
            if (getGameState() == ShanUtils.STATE_MSG_DEALER_CHOSE_PLAYER_SHOWDOWN) {
                sendShowHandAll();
            } else {
                shanButtonController.onLightOnShowAll();
            }
            ShanAudioManager.Instance.startSoundActionClickBTOneShot();
        }
    }

    private void ResetRound() {
        // Clears per-round state before a new game: cards, chips, and the bank display read from
        // the room. My point goes to -1, so the draw-state 8-or-9 check is skipped until cards are
        // dealt. The shown list, buttons and stored button choice are cleared too.
        shanDistributeCard.Reset();
        shanChipManager.Reset();
        var bankMoney = shanFunction.getMoneyBank(sfs.LastJoinedRoom);
        shanButtonController.onViewMoneyBank(bankMoney);
        pointCardPlayerMe = -1;
        listPlayerIdShowed.Clear();
        shanButtonController.onHideGetMoreCard();
        shanButtonController.onHideButtonBet();
        shanButtonController.resetButtonSelect();
        shanPlayerManager.processDimUserOnDeck();
    }

    private void OnExtAutoNotifyIngame(SFSObject dataObject) {
        var data = (SFSObject) dataObject.GetSFSObject("data");
        // The notice appears only when data exists and has a content key.
        if (data != null && data.ContainsKey("content")) {
            var message = data.GetUtfString("content");
            GameObject ingameNotify = Instantiate(ingameNotifyPrefab);
            var ingameNotifyController = ingameNotify.GetComponent<IngameNotifyController>();
            ingameNotifyController.Show(message, 1);
            // SetParent with worldPositionStays false keeps the prefab's local layout under the
            // popup canvas.
            ingameNotify.transform.SetParent(CanvasPopup.transform, false);
        }
    }

    public void onShowPointOneCardUp() {
        // The handle is kept so StopShowPointOneCardUp can cancel the reveal during its
        // TimeAnimaShowCard wait. The hand selector is hidden both before and after the wait.
        showPointOneCardUpCoroutine = StartCoroutine(ieonShowPointOneCardUp());
    }

    private IEnumerator ieonShowPointOneCardUp() {
        shanDistributeCard.handSelectCard.SetActive(false);
        yield return new WaitForSeconds(shanDistributeCard.TimeAnimaShowCard);
        shanDistributeCard.onShowPointMeNow(sfs.MySelf.PlayerId);
        shanDistributeCard.handSelectCard.SetActive(false);
    }

    public void StopShowPointOneCardUp() {
        if (showPointOneCardUpCoroutine != null) {
            StopCoroutine(showPointOneCardUpCoroutine);
            showPointOneCardUpCoroutine = null;
        }
    }


    public void onUpdatePointCard3Up() {
        StartCoroutine(ieOnUpdatePointCard3Up());
    }

    /// <summary>
    /// Reads my point from the totalCardsValue user variable after the show delay, so it uses the
    /// value current when the wait ends. This coroutine is not stored and cannot be cancelled.
    /// </summary>
    private IEnumerator ieOnUpdatePointCard3Up() {
        shanDistributeCard.handSelectCard.SetActive(false);
        yield return new WaitForSeconds(shanDistributeCard.TimeAnimaShowCard);
        int pointCard = (int) sfs.MySelf.GetVariable("totalCardsValue").Value;
        shanDistributeCard.updatePointCard(sfs.MySelf.PlayerId, pointCard);
    }

    public void ShowAniWatingCallback(int isShow) {
        if (isShow == 1) {
            StartCoroutine(ShowAniWating());
        } else {
            StartCoroutine(HideAniWating());
        }
    }

    private IEnumerator ShowAniWating() {
        if (shanFunction.isMePlaying(sfs.MySelf)) {
            ShanAnimationController.Instance.startAniWaiting();
        }

        yield return new WaitForEndOfFrame();
    }

    private IEnumerator HideAniWating() {
        if (shanFunction.isMePlaying(sfs.MySelf)) {
            ShanAnimationController.Instance.stopAniWaiting();
        }

        yield return new WaitForEndOfFrame();
    }
}
