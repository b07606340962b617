/*
 * Holds the single facade through which the game's screens and services exchange PureMVC
 * notifications, and defines the string name of each notification as a constant so that senders
 * and listeners agree on it. The Instance getter builds the facade once, and the base Facade
 * constructor then runs the Initialize overrides below. Those overrides swap in the SOLTANIA
 * model, controller and view singletons and bind the two startup commands. RunMainScene must run
 * after that: it hands the scene container to both server connections, clears escape handlers,
 * sends STARTUP with the container as its body, and only then registers the main mediator.
 * onDestroy tears down the three cores and drops the instance, so the next Instance call builds a
 * fresh facade.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using SOLTANIA;
public class ApplicationFacade : Facade
{
	/// <summary>
	/// PureMVC matches notification names by exact, case-sensitive string comparison, so the quoted
	/// value decides which commands and mediators react, not the identifier. Two constants with the
	/// same value reach the same listeners. Editing a value detaches every listener registered
	/// under the old one without any error, because a notification nobody observes is simply
	/// dropped.
	/// </summary>
	public const string TOUCH_ENABLED = "touch_disabled";
	public const string LOADING_PERCENT = "load_percent";
	/// <summary>
	/// The order in which these are declared has no effect on the order in which they are sent or
	/// handled. BEGIN_CHECK and END_CHECK are separate strings from the CHECK_ names between them,
	/// so a listener for one of these hears none of the others.
	/// </summary>
	public const string BEGIN_CHECK = "beging_check";
	public const string CHECK_KID = "check_kid";
	public const string CHECK_LOGINPRIZE = "check_login_prize";
	public const string CHECK_BEGIGINER_OFFER = "check_begginer_offer";
	public const string END_CHECK = "end_check";
	public const string UPDATE_SEED = "update_seed";
	/// <summary>
	/// APP_PAUSE and the GAME_ names further down are ordinary notification names like the rest;
	/// nothing in this class sends or binds them.
	/// </summary>
	public const string APP_PAUSE = "app_pause";
	public const string SERVER_TIME_LOADED = "server_time_loaded";
	/// <summary>
	/// The PRE_ names each have their own string, so a listener must register every one it needs;
	/// one registration does not cover the others.
	/// </summary>
	public const string PRE_SIGN_UP_OK = "pre_sign_up";															
	/// <summary>
	/// This value is upper case, unlike most of its neighbours. A listener registered with a
	/// lower-case spelling of it would never fire.
	/// </summary>
	public const string PRE_GDS_STRING_OK = "PRE_GDS_STRING_OK";												
	
	/// <summary>
	/// The START counterpart of this name is declared a few entries below, after GAME_TICK. The two
	/// are distinct strings and need separate registrations.
	/// </summary>
	public const string PRE_CHECK_OTA_RESOURCE_OK = "pre_check_ota_resource_ok";
	public const string GAME_TRACK = "game_track";												
	public const string GAME_WILL_RESTART = "game_will_restart";
	public const string GAME_TICK = "game_tick";
	public const string PRE_CHECK_OTA_RESOURCE_START = "pre_check_ota_resource_start";							
	public const string PRE_LOADING_FINISHED = "pre_loading_finished";	
	/// <summary>
	/// The launch, in-game and module download names are three different strings, and
	/// INGAME_OTA_COMPLETE_OK is a fourth. A handler for one does not receive the others.
	/// </summary>
	public const string GAME_DOWNLOAD_LAUNCH_OTA_RESOURCE = "game_download_launch_ota_resource";				
	public const string GAME_DOWNLOAD_INGAME_OTA_RESOURCE = "game_download_ingame_ota_resource";				
	public const string MODULE_DOWNLOAD_OTA_RESOURCE = "module_download_ota_resource";							
	public const string INGAME_OTA_COMPLETE_OK =  "ingame_ota_complete_ok";	
	
	
	public const string SERVER_MSG_TO_CLIENT = "server_msg_to_client";
	
	/// <summary>
	/// This group mixes snake-case values with camel-case ones such as getEventCenter and
	/// getEventList. When adding a name, check the new value against both spellings to avoid a
	/// collision.
	/// </summary>
	public const string MODULE_EVENT_CENTER = "module_event_center";
	public const string SHOW_EVENT_CENTER = "show_event_center";
	public const string CLOSE_EVENT_CENTER = "close_event_center";
	public const string GET_EVENT_CENTER = "getEventCenter";
	public const string GET_EVENT_LIST = "getEventList";
	public const string SHOW_EVENT_CENTER_BYID = "get_event_center_byid";
	public const string GO_NOW_EVENT_CENTER = "go_now_event_center";
	
	/// <summary>
	/// This is a single notification name; it is not one of the event center names above and is not
	/// matched by their listeners.
	/// </summary>
	public const string SET_CURRENT_ACTIVE_POSID_TO_FOCUS_ID = "set_current_active_posid_to_focus_id";

	
	/// <summary>
	/// This value is upper case and differs from SIGN_IN and SIGN_IN_OK declared below, so the
	/// three never alias one another.
	/// </summary>
	public const string SIGNIN_RESPONSE = "SIGNIN_RESPONSE";
	public const string RESULT_ERROR_POP = "result_error_pop";
	
	/// <summary>
	/// RESULT_ERROR and RESULT_ERROR_POP above are separate strings; sending one does not trigger
	/// handlers of the other.
	/// </summary>
	public const string RESULT_ERROR = "result_error";
	public const string RESTART_GAME = "restart_game";
    /// <summary>
    /// The MODULE_ constants are plain strings like the notification names, and they live in the
    /// same class. Any value reused between a MODULE_ name and a notification name would make the
    /// two indistinguishable wherever both are used as notification names.
    /// </summary>
    public const string MODULE_BEGINNER_OFFER = "module_begginer_offer";
	public const string HOME_PANLE_SHOW = "home_panel_show";			
	public const string HOME_PANLE_LOCK = "home_panel_lock";			
	public const string SHOW_LOGIN_REWARDS = "show_login_rewards";		
	
	
	/// <summary>
	/// The value of this constant is worded differently from its identifier. Always reference the
	/// constant rather than retyping a string built from the identifier.
	/// </summary>
	public const string MODULE_KID_RELOGIN = "module_kabamid_relogin";
	
	public const string MODULE_PRIVETOR_ID = "module_privetor_id";			
	/// <summary>
	/// The KID_ results for login, registration and close are three separate strings, so a listener
	/// that needs all outcomes must register for each.
	/// </summary>
	public const string KID_LOGIN_OK = "kid_login_ok";					
	public const string KID_REG_OK = "kid_reg_ok";						
	public const string KID_CLOSE = "kid_close";						
	
	public const string MSG_SYSMSG_REPLY = "msg_sysmsg_reply";			
	
	/// <summary>
	/// The value of MODULE_INIT_FACEBOOK keeps upper-case letters in its middle. Exact matching
	/// means the casing must be kept as written.
	/// </summary>
	public const string MODULE_PRIVETOR_GAMECENTER = "module_privetor_gamecenter";	
	public const string MODULE_PRIVETOR_FACEBOOK = "module_privetor_facebook";		
	public const string MODULE_INIT_FACEBOOK = "module_INIT_facebook";
	public const string MODULE_CHECK_FACEBOOK = "module_check_facebook";		
	public const string MODULE_SAVE_USER_OK = "module_save_user_ok";			
	
	/// <summary>
	/// Both Setting_ values are spelled differently from their identifiers, and the identifiers use
	/// mixed case unlike the rest of the class. Refer to them only through the constants.
	/// </summary>
	public const string Setting_KABAMID_LOGIN_COMPLETE = "Setting_PrivetorID_Login_Complete";

	public const string Setting_KABAMID_SIGNUP_COMPLETE = "Setting_PrivetorID_SignUp_Complete";

	/// <summary>
	/// PRELOAD and STARTUP are the only names this class binds to commands, in
	/// fix_InitializeController, and RunMainScene sends STARTUP. The new modifier hides any
	/// inherited member of the same name, so ApplicationFacade.PRELOAD and
	/// ApplicationFacade.STARTUP always yield these values.
	/// </summary>
	public new const string PRELOAD = "preload";		
	public new const string STARTUP = "startup";
	/// <summary>
	/// The module switching names use camel-case values, while MODULE_TOOLBAR_CHANGE mixes cases
	/// inside its value. Each one matches only its exact spelling.
	/// </summary>
	public const string SWITCH_MODULE = "switchModule";
	public const string MODULE_SWITCHED = "moduleSwitched";
	public const string MODULE_TOOLBAR_CHANGE = "module_Toolbar_change";
	public const string MODULE_SWITCHED_OUT = "moduleSwitchedOut";
	public const string MODULE_SWITCH_START = "moduleSwitchStart";
	/// <summary>
	/// START_LOAD_INFO, SIGN_IN, SIGN_IN_OK and LOAD_INFO_OK are four unrelated strings to PureMVC.
	/// Any sequencing between them is up to the code that sends them.
	/// </summary>
	public const string START_LOAD_INFO = "start_laod_info";
	public const string SIGN_IN = "signIn";
	public const string SIGN_IN_OK = "signInOk";
	public const string LOAD_INFO_OK = "loadInfoOk";
	public const string LOGIN_FACEBOOK_OK = "login_facebook_ok";
	public const string SHOW_CONFIRMATION = "showConfirmation";
	public const string HIDE_CONFIRMATION = "hideConfirmation";
	/// <summary>
	/// The reply names in this run use camel-case values, unlike the snake-case style elsewhere in
	/// the class.
	/// </summary>
	public const string MAP_LIST_REPLY = "mapListReply";
	public const string AREA_LIST_REPLY = "areaListReply";
	public const string GUILD_BOSS_LIST = "guildBossList";
	public const string QUEST_COMPLETION_REWARD = "questCompletionReward";
	public const string MOVE_REPLY = "moveReply";
	public const string ENTER_QUEST = "enterQuest";
	/// <summary>
	/// UPDATE_ITEMS, GET_ITEMS and the several item COMPLETE and OK names are all distinct. A
	/// handler that reacts to finished item use has to register for USE_ITEM_COMPLETE,
	/// USE_INVENTORY_ITEM_COMPLETE and USE_BUY_ITEM_COMPLETE separately.
	/// </summary>
	public const string UPDATE_ITEMS = "updateItems";
	public const string USE_ITEM_COMPLETE = "useItemComplete";
	public const string USE_INVENTORY_ITEM_COMPLETE = "useInventoryItemComplete";
	public const string GET_ITEMS = "getItems";
	public const string BUY_ITEM_OK = "buy_item_ok";
	public const string GET_SHOPLIST_OK = "getShopListOk";
	public const string GET_ITEMS_CONFIG_COMPLETE = "getItemsConfigComplete";
	public const string USE_BUY_ITEM_COMPLETE = "useBuyItemComplete";
	/// <summary>
	/// The value of SEND_BI shares no wording with its identifier, so searching the values for the
	/// identifier text will not find it.
	/// </summary>
	public const string SEND_BI = "biEvent";	

    /// <summary>
    /// The side bar names come as show/hide pairs plus setters for gray, tip and effect. The
    /// BY_CONTEXT and BY_TAG variants below are separate strings, so a listener for
    /// SHOW_SIDE_TOOL_BAR does not hear SHOW_SIDE_TOOL_BAR_BY_TAG.
    /// </summary>
    public const string SIDE_BAR_CLICK = "sideBarClick";
    public const string SIDE_BAR_HIDDEN = "sideBarHidden";
    public const string SIDE_BAR_SHOWN = "sideBarShown";
    public const string ENABLE_SIDE_TOOL_BAR = "enable_side_bar"; 
    public const string SHOW_SIDE_TOOL_BAR = "showSideToolBar";
    public const string UPDATE_SIDE_TOOL_BAR = "update_side_tool_bar_sprite";
    public const string SET_SIDE_BAR_GRAY = "set_side_bar_gray";
    public const string SET_SIDE_BAR_TIP = "set_side_bar_tip";
    public const string SET_SIDE_BAR_EFFECT = "set_sidebar_effect";
    public const string HIDE_SIDE_TOOL_BAR = "hideSideToolBar";

    /// <summary>
    /// HIDE_SIDE_TOOL_BAR_TIP is distinct from SET_SIDE_BAR_TIP above. Setting and hiding a tip
    /// therefore travel on different names.
    /// </summary>
    public const string SHOW_SIDE_TOOL_BAR_BY_CONTEXT = "showSideToolBarByContext";
    public const string HIDE_SIDE_TOOL_BAR_BY_CONTEXT = "hideSideToolBarByContext";
    public const string HIDE_SIDE_TOOL_BAR_TIP = "hideSideToolBarTip";

    public const string SHOW_SIDE_TOOL_BAR_BY_TAG = "showSideToolBarByTag";
    public const string HIDE_SIDE_TOOL_BAR_BY_TAG = "hideSideToolBarByTag";

	/// <summary>
	/// The three enhance-card names differ only in suffix, and each is its own channel.
	/// </summary>
	public const string GET_ENHANCE_CARD_REPLY = "getEnhanceCardReply";
	public const string ENHANCE_CARD_REPLY = "enhanceCardReply";
	public const string ENHANCE_CARD_PERPARE = "enhanceCardPrepare";
	public const string QUEST_BEGIN_WALK = "questBeginWalk";
	public const string USER_INFO_UPDATE = "userInfoUpdate";
	
	// for gacha
	public const string GET_GACHA_OK = "getGachaOk";
	/// <summary>
	/// The VIP retry name for a single gacha is distinct from VIP_RETRY_MULTI_REPLACE further down,
	/// so handlers for single and multi retries register separately.
	/// </summary>
	public const string GACHA_VIP_RETRY = "gachaVipRetry";
	public const string DO_GACHA = "doGacha";
	public const string DO_GACHA_OK = "doGachaOk";
	
	// for gacha event
	public const string GET_GACHA_EVENT = "getCachaEvent";
	
	/// <summary>
	/// GET_BOSS_LIST, the two city event boss list names and GET_BOSS_LIST_OK are four strings.
	/// Being grouped in a region has no effect on matching.
	/// </summary>
	public const string GET_BOSS_LIST = "getBossList";
	#region 幸运转盘
	public const string GET_CITY_EVENT_BOSS_LIST = "getCityEventBossList";
	public const string GET_CRT_CITY_EVENT_BOSS_LIST = "getCityEventBossListOfMap";
	#endregion
	public const string GET_BOSS_LIST_OK = "getBossListOk";
	
	
	/// <summary>
	/// SHOW_PVE_RESULT and MODULE_PVE_RESULT further down are different strings, one camel case and
	/// one upper case.
	/// </summary>
	public const string SHOW_PVE_RESULT = "showPvEResult";
	
	/// <summary>
	/// PAYMENT_INIT and SUBMIT_POINTS_RETURN use camel-case values, while the other PAYMENT_ names
	/// further down use snake case.
	/// </summary>
	public const string PAYMENT_INIT = "paymentInit";		
	public const string SUBMIT_POINTS_RETURN = "submitPointsReturn";			
	
	/// <summary>
	/// This value is distinct from MODULE_POP_STACK and from the POP_MODULE_STACK names, so none of
	/// them alias.
	/// </summary>
	public const string MODULE_POP_STACK_MULTI_GACHA = "module_pop_stack_multi_gacha"; 
	public const string VIP_RETRY_MULTI_REPLACE = "vipRetryMultiReplace";
	public const string NOTIFICATION_CONFIRM_TARGET_GACHA_CARD = "notification_confirm_target_gacha_card";
	
	public const string PAYMENT_SHOW_COUPON_REWARDS = "paymentShowCouponRewards";		

	// for finish the deck edit and back home
	public const string SAVE_DECK_OK = "saveDeckOk";
	/// <summary>
	/// The deck names here use camel-case values. The deck profile COMMAND_ names below use snake
	/// case, so no value in one set equals a value in the other.
	/// </summary>
	public const string GET_DECK_OK = "getDeckOk";
	public const string DECK_EDIT_OVER = "deckEdirOver";						
	public const string TEST_DECK_PROXY = "testDeckProxy";						
	
	public const string GET_BATTLE_INFO_OK = "getBattleInfoOk";
	public const string GET_BATTLE_ROBOT_INFO_OK = "getBattleRobotInfoOk";
    public const string GET_PVP_BATTLE_INFO_OK = "getPvPBattleInfoOk";
	public const string GET_CARD_DETAIL_OK = "getCardDetailOk";
	public const string TOOGLE_CARD_LOCK_OK = "toogleCardLockOk";
	/// <summary>
	/// The MENU_OPTION_ party names are three independent strings; a party screen that handles
	/// edit, select and save must register all three.
	/// </summary>
	public const string MENU_OPTION_EDIT_PARTY = "menu_option_edit_party";					
	public const string MENU_OPTION_SELECT_PARTY = "menu_option_select_party";				
	public const string MENU_OPTION_SAVE_PARTY = "menu_option_save_party";					

	/// <summary>
	/// The COMMAND_ prefix is only a naming style. This class binds no command to these names.
	/// </summary>
	public const string COMMAND_LOAD_DECK_PROFILE = "command_load_deck_profile";
	public const string COMMAND_SAVE_DECK_PROFILE = "command_save_deck_profile";
	public const string COMMAND_ADD_DECK_PROFILE = "command_add_deck_profile";
	public const string COMMAND_BUY_DECK_PROFILE = "command_buy_deck_profile";
	public const string COMMAND_BUY_DECK_PROFILE_OK = "command_buy_deck_profile_ok";

	/// <summary>
	/// SHOW_CARD_BROWSER and each FROM_ variant are separate strings, so a listener for the plain
	/// name does not receive the gacha, combo, reward, daily quest or gallery variants.
	/// </summary>
	public const string SHOW_DECK_EDITOR = "showDeckEditor";
	public const string UPDATE_DECK_EDITOR = "updateDeckEditor";
	public const string SHOW_CARD_BROWSER = "showCardBrowser";
	public const string SHOW_CARD_BROWSER_FROM_GACHA = "showCardBrowserfromGacha";
	public const string SHOW_CARD_BROWSER_FROM_COMBO = "showCardBrowserfromCombo";
	public const string SHOW_CARD_BROWSER_FROM_FTE_CARD_REWARD = "showCardBrowserFromCardReward";
	public const string SHOW_CARD_BROWSER_FROM_DAILY_QUEST = "showCardBrowserFromDailyQuest";
	public const string SHOW_CARD_BROWSER_FROM_GALLERY = "showCardBrowserfromGallery";
	public const string SHOW_CARD_BROWSER_FROM_GALLERY_MAX = "showCardBrowserfromGalleryMax";
	/// <summary>
	/// The FOIL and BASE card browser names are distinct from MODULE_CARD_BROWSER declared further
	/// down.
	/// </summary>
	public const string MODULE_CARD_BROWSER_FOIL = "module_card_browser_foil";							
	public const string MODULE_CARD_BROWSER_BASE = "module_card_browser_base";							
	/// <summary>
	/// PUSH, POP, POP_IGNORE and CLEAR act on the module stack under different names, and so do the
	/// SHOW, GOBACK and HIDE names. Nothing in this class enforces an order between them.
	/// </summary>
	public const string PUSH_MODULE_STACK = "pushModuleStack";
	public const string POP_MODULE_STACK = "popModuleStack";
	public const string POP_MODULE_STACK_IGNORE = "popModuleStackIgnore";
	public const string CLEAR_MODULE_STACK = "clearModuleStack";
	public const string MODULE_STACK_SHOW = "moduleStackShow";
	public const string MODULE_STACK_GOBACK = "moduleStackGoBack";
	public const string MODULE_STACK_HIDE = "moduleStackHide";
	
	/// <summary>
	/// Each arena load state has its own name, so the small arena PRELOAD, LOADED, RELOAD and
	/// ITEM_USED notifications do not overlap.
	/// </summary>
	public const string PVP_BATTLE_RESULT_LOADED = "pvp_battle_result_loaded";
	public const string PVP_ARENA_RANKLIST_LOADED = "pvp_arena_ranklist_loaded";
	public const string PVP_ARENA_RESULT_LOADED = "pvp_arena_result_loaded";
	public const string PVP_BIG_ARENA_LOADED = "pvp_big_arena_loaded";
	public const string PVP_SMALL_ARENA_PRELOAD = "pvp_small_arena_preload";
	public const string PVP_SMALL_ARENA_LOADED = "pvp_small_arena_loaded";
	public const string PVP_SMALL_ARENA_RELOAD = "pvp_small_arena_reload";
	public const string PVP_SMALL_ARENA_ITEM_USED = "pvp_small_arena_item_used";
	/// <summary>
	/// The MENU_OPTION and RESPONSE names for the dummy rank list form a pair only by naming;
	/// PureMVC does not link them.
	/// </summary>
	public const string MENU_OPTION_DUMMY_RANKLIST = "menu_option_dummy_ranklist";
	public const string RESPONSE_GET_DUMMY_RANKLIST = "response_get_dummy_ranklist";

	/// <summary>
	/// PVP_REFRESH_ONE_SMALL_ARENA_STATUS is separate from PVP_SMALL_ARENA_RELOAD above, so one
	/// handler does not cover both.
	/// </summary>
	public const string PVP_REFRESH_ONE_SMALL_ARENA_STATUS = "pvp_refresh_one_small_arena_status";
	public const string PVP_CLOSE_REWARD_DIALOG = "pvp_close_reward_dialog";
	public const string PVP_LOBBY_ENTRANCE_EXPIRE_UPDATE = "pvp_lobby_entrance_expire_update";

	
	/// <summary>
	/// The login status and login reward names each come as a MODULE_ and LOADED pair.
	/// MANUAL_SHOW_LOGIN_REWARD and GET_LOGIN_REWARD_FROM_PROFILE are two further independent
	/// names, and SHOW_LOGIN_REWARDS declared earlier is another.
	/// </summary>
	public const string MODULE_LOGIN_STATUS = "module_login_status";
	public const string LOGIN_STATUS_LOADED = "login_status_loaded";
	public const string MODULE_LOGIN_REWARD = "module_login_reward";							
	public const string LOGIN_REWARD_LOADED = "login_reward_loaded";							
	public const string MANUAL_SHOW_LOGIN_REWARD = "manul_show_login_reward";					
	public const string GET_LOGIN_REWARD_FROM_PROFILE = "get_login_reward_from_profile";		
	
	/// <summary>
	/// The evolve group keeps separate names for the screens, for the actions, for the replies and
	/// for the get-deck results of sell, evolve and foil. The foil result screen and the foil reply
	/// below are also separate.
	/// </summary>
	public const string MODULE_EVOLVE_HOME = "module_evolve_home";
	public const string MODULE_EVOLVE_SELL = "module_evolve_sell";
	public const string MODULE_EVOLVE_SELL_CARD = "module_evolve_sell_card";
	public const string MODULE_EVOLVE_EVOLVE = "module_evolve_evolve";
	public const string MODULE_EVOLVE_RESULT = "module_evolve_result";
	public const string MODULE_FOIL_RESULT = "module_foil_result"; 
	public const string EVOLVE_AC_SELL = "module_evolve_ac_sell";
	public const string EVOLVE_AC_EVOLVE = "module_evolve_ac_evolve";
	public const string EVOLVE_SELL_REPLY = "evolve_sell_reply";	
	public const string EVOLVE_ACTION_REPLY = "evolv_action_reply";
	public const string EVOLVE_SELL_GET_DECK_OK = "evolve_sell_get_deck_ok";
	public const string EVOLVE_EVOLVE_GET_DECK_OK = "evolve_evolve_get_deck_ok";
	public const string EVOLVE_FOIL_GET_DECK_OK = "evolve_foil_get_deck_ok";
	
	/// <summary>
	/// FOIL_CARD_REPLY is distinct from EVOLVE_FOIL_GET_DECK_OK above.
	/// </summary>
	public const string FOIL_CARD_REPLY = "foil_card_reply";
	
	public const string MODULE_ACTION_SORT = "module_action_sort";

	/// <summary>
	/// The FTE names include paired PING and PONG families: plain, drag, no-click, click-finish and
	/// hole-mask. Each spelling is its own channel, so a listener for FTE_PONG_HINT_OBJECT does not
	/// hear FTE_PONG_HINT_OBJECT_NO_CLICK or the other variants.
	/// </summary>
	public const string FTE_BEGIN_STEP = "fte_begin_step";
	public const string FTE_BEGIN_STEP_UI = "fte_begin_step_UI";
	public const string FTE_END_STEP = "fte_end_step";
	public const string FTE_CLICK_HINT_OBJECT = "fte_click_hint_object";
	public const string FTE_FINISH_DRAGING = "fte_finish_draging";
	public const string FTE_COMMAND_MSG = "fte_command_msg";
	public const string FTE_COMMAND_REPLAY_MSG = "fte_command_replay_msg";
	public const string FTE_ADD_HINT_OBJECT = "fte_add_hint_object";
	public const string FTE_ADD_HINT_MSG = "fte_add_hint_msg";
	public const string FTE_PING_HINT_OBJECT = "fte_ping_hint_object";
	public const string FTE_PONG_HINT_OBJECT = "fte_pong_hint_object";
	/// <summary>
	/// This value keeps upper-case letters after its prefix, and exact matching requires that
	/// casing.
	/// </summary>
	public const string FTE_HIGHLIGHT_MSG_OK_BUTTON = "fte_highlight_MSG_OK_BUTTON";

    /// <summary>
    /// The drag PING and PONG values do not share one suffix: one ends in drag_object and the other
    /// in hint_object_drag. Reference the constants instead of deriving one value from the other.
    /// </summary>
    public const string FTE_PING_DRAG_OBJECT = "fte_ping_drag_object"; 
    public const string FTE_PONG_HINT_OBJECT_DRAG = "fte_pong_hint_object_drag"; 

    public const string FTE_PING_HINT_OBJECT_NO_CLICK = "fte_ping_hint_object_no_click"; 
    public const string FTE_PONG_HINT_OBJECT_NO_CLICK = "fte_pong_hint_object_no_click";  
    public const string FTE_PONG_HINT_OBJECT_NO_CLICK_NO_BORDER = "fte_pong_hint_object_no_click_no_border"; 
    public const string FTE_PONG_HINT_OBJECT_NO_CHANGE_POS = "fte_pong_hint_no_change_pos"; 

    /// <summary>
    /// This click-finish family has a PONG_NO_HINT variant alongside the PING and PONG ones, making
    /// three distinct strings.
    /// </summary>
    public const string FTE_PING_HINT_OBJECT_CLICK_FINISH = "fte_ping_hint_object_click_finish"; 
    public const string FTE_PONG_NO_HINT_OBJECT_CLICK = "fte_pong_no_hint_object_click"; 
    public const string FTE_PONG_HINT_OBJECT_CLICK_FINISH = "fte_pong_hint_object_click_finish"; 

	public const string FTE_PING_HOLE_MASK_OBJECT = "fte_ping_hole_mask_object";
	public const string FTE_PONG_HOLE_MASK_OBJECT = "fte_pong_hole_mask_object"; 

	public const string FTE_COMPLIETE_FTE = "fte_complete_fte";
	public const string FTE_HINT_MSG_SHOWED = "fte_hint_msg_showed";
	/// <summary>
	/// The release and break-stage names are separate from FTE_COMPLIETE_FTE, so a listener for
	/// completion does not see these.
	/// </summary>
	public const string FTE_RELEASE_RESOURCE = "fte_release_resource"; 
	public const string FTE_BREAK_CURRENT_STAGE = "fte_break_current_stage"; 
	
	public const string MODULE_CHAT = "module_chat"; 
	public const string SECRETARY_EVENT_MSG = "secretary_event_msg";
	
	
	/// <summary>
	/// The two FTE_VIP names are independent of the VIP region further down, whose names carry a
	/// different prefix.
	/// </summary>
	public const string FTE_VIP_START_ROLL = "fte_vip_start_roll";
	public const string FTE_VIP_SHOW_DIALOG = "fte_vip_show_dialog";

	//for gacha wiget
	public const string MODULE_HOME = "module_home";
	/// <summary>
	/// The MODULE_ names for the screen set carry values of the form module_ plus a feature word. A
	/// few break that pattern further on, so searching by prefix alone misses some of them.
	/// </summary>
	public const string MODULE_GACHA = "module_gacha";
	public const string MODULE_GACHA_SUMMARY = "module_gacha_summary";
	public const string MODULE_GACHA_ANI = "module_gacha_ani";
	public const string MODULE_GACHA_EVENT = "module_gacha_event";
	
	/// <summary>
	/// The quest screen names are distinct from the MODULE_QUESTING name below and from the
	/// MENU_OPTION_QUEST_BATTLE name.
	/// </summary>
	public const string MODULE_QUEST = "module_quest";
	public const string MODULE_QUEST_AREA = "module_quest_area";
	public const string MODULE_QUEST_MOVE = "module_quest_move";
	public const string MODULE_QUEST_NEXT = "module_quest_next";
	
	public const string MODULE_BATTLE = "module_battle";
	public const string MODULE_QUESTING = "module_questing";
	
	
	/// <summary>
	/// The boss screen names add SHOW_BATTLE and SHOW_BACK variants as separate strings.
	/// </summary>
	public const string MODULE_BOSS_LIST = "module_boss_list";
	public const string MODULE_BOSS_SHOW = "module_boss_show";
	public const string MODULE_BOSS_SHOW_BATTLE = "module_boss_show_battle";
	public const string MODULE_BOSS_SHOW_BACK = "module_boss_show_back";
	public const string MODULE_BOSS_VS = "module_boss_vs";
	/// <summary>
	/// This value is upper case, unlike the other MODULE_ values.
	/// </summary>
	public const string MODULE_PVE_RESULT = "MODULE_PVE_RESULT";
	/// <summary>
	/// Both target gacha values begin with a prefix spelled differently from module_, so searching
	/// the values for module_ will not find them.
	/// </summary>
	public const string MODULE_TARGET_GACHA = "moudle_target_gacha";
	public const string MODULE_TARGET_GACHA_RET = "moudle_target_gacha_ret";		
	public const string MODULE_HELP_TARGET_GACHA = "module_help_target_gacha";
	public const string MODULE_DECK_MANAGER = "module_deck_manager";
	public const string MODULE_DECK_EDITOR = "module_deck_editor";
	public const string MODULE_TOOLBAR = "module_tool_bar";
	public const string MODULE_MERGE = "module_merge";
	public const string MODULE_CARD_ENHANCE = "module_card_enhance";
	public const string MODULE_CARD_FOIL = "module_evolve_foil";
	public const string MODULE_GALLERY = "module_gallery"; 
	public const string MODULE_COLLECTION = "module_collection";							
	public const string MODULE_BOX_GACHA = "module_box_gacha";
	public const string MODULE_SHOP = "module_shop";
	/// <summary>
	/// The setting names for sign-up and language are separate from MODULE_SETTING, so each needs
	/// its own registration.
	/// </summary>
	public const string MODULE_SETTING = "module_setting";
	public const string MODULE_SETTINGSIGNUP = "module_setting_signUp";
	public const string MODULE_BOSS_FIGHTING = "module_boss_fighting";
	public const string MODULE_SETTING_LANG ="module_setting_lang";
	/// <summary>
	/// INVALID_MODULE is an ordinary string like the others; this class attaches no behaviour to
	/// it.
	/// </summary>
	public const string INVALID_MODULE = "invalid_module";
	/// <summary>
	/// The payment names mix the MODULE_ and PAYMENT_ prefixes. PAYMENT_SHOW_CARD and
	/// PAYMENT_SHOW_COUPON_REWARDS, declared earlier, are separate names.
	/// </summary>
	public const string MODULE_BUY_GEMS = "module_buy_gems";				
	public const string MODULE_PAYMENT = "module_payment";				
	public const string PAYMENT_MANIFEST = "payment_manifest";			
	public const string PAYMENT_PANEL_SHOW = "payment_panel_show";		
	public const string PAYMENT_UPDATE_GEMS = "payment_update_gems";			
	public const string PAYMENT_SHOW_CARD = "payment_show_card";			
	
	public const string MODULE_CARD_BROWSER = "module_card_browser";
	public const string MODULE_CARD_MERGE_RESULT = "module_card_merge_result";
	public const string MODULE_GET_NEW_CARD = "module_get_new_card";
	public const string MODULE_CARD_AD = "module_card_ad";
	public const string MODULE_FTE = "module_fte";							
	public const string MODULE_FACTION = "module_faction";					
	public const string MODULE_FACTION_DESC = "module_faction_desc";		
	public const string MODULE_STORY_BOARD = "module_story_board";				
	public const string MODULE_USE_ITEM_PROMPT = "module_use_item_prompt";
	public const string MODULE_USE_BUY_ITEM = "module_use_buy_item";
	/// <summary>
	/// MODULE_POP_STACK has a different value from POP_MODULE_STACK, so the two are never confused
	/// during matching.
	/// </summary>
	public const string MODULE_POP_STACK = "module_pop_stack";
    public const string MODULE_CONFIRM_DIALOG = "module_confirm_dialog";
    /// <summary>
    /// The player info names for self and other are distinct, as is MODULE_PLAYER_POINT_RESET_OK.
    /// PLAYERINFO_REFRESH is a fourth, separate channel.
    /// </summary>
    public const string MODULE_PLAYER_INFO = "module_player_info";
	public const string MODULE_PLAYER_INFO_OTHER = "module_player_info_other";
	public const string MODULE_PLAYER_POINT_RESET_OK = "module_player_point_reset_ok";					
	public const string PLAYERINFO_REFRESH = "player_info_refresh"; 

	
	
	public const string MODULE_SINGLE_INPUT = "module_single_input";
	public const string MODULE_CARD_DETAIL = "module_card_detail";
	/// <summary>
	/// The PvP screen names differ from the PVP_ load-state names declared earlier, even where the
	/// words overlap.
	/// </summary>
	public const string MODULE_PVP = "module_pvp";
	public const string MODULE_PVP_RANK = "module_pvp_rank";
	public const string MODULE_PVP_REWARDS = "module_pvp_rewards";
    public const string MODULE_PVP_PLAYER = "module_pvp_player"; 
    public const string MODULE_PVP_RESULT = "module_pvp_result"; 
    public const string MODULE_PVP_FIGHTING = "module_pvp_fighting"; 
	
	/// <summary>
	/// The value of MODULE_POINT_DISPATCH uses a plural word that its identifier does not, so
	/// retyping it from the identifier would not match.
	/// </summary>
	public const string MODULE_POINT_DISPATCH = "module_points_dispatch";
	public const string MODULE_POINT_DISPATCH_POPUP = "module_points_dispatch_popup";
	public const string MODULE_LEVEL_UP_ANIM = "module_level_up_anim";	
	
	/// <summary>
	/// The gift box screen and its result are two names, and MENU_OPTION_GIFTBOX_CLAIMALL is a
	/// third.
	/// </summary>
	public const string MODULE_GIFT_BOX = "module_gift_box";
	public const string MODULE_GIFT_BOX_RESULT = "module_gift_box_result";
    
	/// <summary>
	/// The animation and arena screen names are separate from the PVP_ arena load names and from
	/// the MENU_OPTION_ARENA_ names.
	/// </summary>
	public const string MODULE_UPGRADE_CARD_ANIM = "module_upgrade_card_anim";
	public const string MODULE_VERSUS_ANIM = "module_versus_anim";
	public const string MODULE_ARENA_LOBBY = "module_arena_lobby";
	public const string MODULE_BIG_ARENA = "module_big_arena";
	public const string MODULE_SMALL_ARENA = "module_small_arena";
	
	public const string MODULE_HELP = "module_help";
	public const string MODULE_HELP_UPDATE = "module_help_update";

	/// <summary>
	/// The value of MODULE_APPIRATER splits its word differently from the identifier.
	/// </summary>
	public const string MODULE_APPIRATER = "module_app_irater";
	public const string MODULE_USER_BAN = "module_user_ban";

	/// <summary>
	/// OPEN_MINIGAME and MODULE_MINIGAME are different strings, and the three MINIGAME_ names below
	/// are further independent channels.
	/// </summary>
	public const string OPEN_MINIGAME = "open_minigame";
	public const string MODULE_MINIGAME = "module_minigame";
	
	public const string MINIGAME_PLAY = "minigame_play";
	public const string MINIGAME_RECEIVE_SEED = "minigame_receive_seed";
	public const string MINIGAME_RECEIVE_REWARD = "minigame_receive_reward";
	
	/// <summary>
	/// The mail names are split into MODULE_ screen names, RESPONSE_ reply names and one COMMAND_
	/// name. The attachment and mail replies are separate sets.
	/// </summary>
	public const string MODULE_INBOX = "module_inbox";
	public const string MODULE_ATTACHMENT_FROM_OUTSIDE = "module_attachment_from_outside";
	public const string MODULE_COMPOSE_MAIL = "module_compose_mail";
	public const string MODULE_READ_MAIL = "module_read_mail";
	public const string MODULE_READ_ATTACHMENT = "module_read_attachment";
	public const string MODULE_CLOSE_ATTACHMENT = "module_close_attachment";
	/// <summary>
	/// Receiving one attachment and receiving all attachments are separate names, so a listener
	/// that needs both registers twice.
	/// </summary>
	public const string RESPONSE_ATTACHMENT_RECEIVED = "response_attachment_received";
	public const string RESPONSE_ALL_ATTACHMENTS_RECEIVED = "response_all_attachments_received";
	public const string RESPONSE_READ_ATTACHEMNT = "response_read_attachment"; 
	public const string RESPONSE_GET_ATTACHMENT = "response_get_attachment"; 
	public const string RESPONSE_DEL_ATTACHMENT = "response_del_attachment"; 
	public const string INBOX_DISPLAY_INDEX = "inbox_display_index";
	
	/// <summary>
	/// The mailbox reply names cover get, send, delete, block, unblock, black list and sent mail,
	/// each with its own string.
	/// </summary>
	public const string RESPONSE_GET_INBOX = "response_get_inbox";
	public const string RESPONSE_GET_MAIL = "response_get_mail";
	public const string RESPONSE_SEND_MAIL = "response_send_mail";
	public const string RESPONSE_DEL_MAIL = "response_del_mail";
	public const string RESPONSE_BLOCK_MAIL = "response_block_mail";
	public const string RESPONSE_UNBLOCK_MAIL = "response_unblock_mail";
	public const string RESPONSE_GET_BLACKLIST = "response_get_blacklist";
	public const string RESPONSE_GET_SENTMAIL = "response_get_sentmail";
	public const string COMMAND_UPDATE_INBOX_UNREAD = "command_update_inbox_unread";

	
	/// <summary>
	/// This value uses a prefix spelled differently from module_. Its three RESPONSE_ companions
	/// are independent names.
	/// </summary>
	public const string MODULE_READ_NOTIFICATION = "moduld_read_notification";
	public const string RESPONSE_GET_NOTIFICATION = "response_get_notification";
	public const string RESPONSE_BLOCK_CHAT_LIST = "response_block_chat_list";
	public const string RESPONSE_DEL_NOTIFICATION = "response_del_notification";
	
	public const string RESPONSE_USER_ACTION = "response_user_action"; //record user's action, such as click

	/// <summary>
	/// SHOW_BATTLE is distinct from MODULE_BATTLE and from MENU_OPTION_ENTER_BATTLE.
	/// </summary>
	public const string SHOW_BATTLE = "showBattle";

	/// <summary>
	/// Several MENU_OPTION_ values here drop the menu_option prefix or use module_ instead. The
	/// value, not the identifier, is what must match.
	/// </summary>
	public const string MENU_OPTION_MERGE_CARD = "save_merge";
	public const string MENU_OPTION_SAVE_DECK = "save_deck";
	public const string MENU_OPTION_CARD_BROWSER_BACK = "card_browser_back";
	public const string MENU_OPTION_CARD_BROWSER_LOCK = "module_card_lock";
	public const string MENU_OPTION_AUTO_DECK = "auto_deck";
	public const string MENU_OPTION_QUEST_BATTLE = "menu_option_quest_battle";
	public const string MENU_OPTION_MERGE_WITH_HERO = "menu_option_merge_with_hero";
	public const string MENU_OPTION_DISPLAY_RERE = "menu_option_display_rare";
	public const string MENU_OPTION_PLAYERINFO_MUTE = "menu_option_playerinfo_mute";

	/// <summary>
	/// Level-up, point reset, gift box and faction confirmations each have their own name.
	/// </summary>
	public const string MENU_OPTION_LEVEL_UP_OK = "menu_option_level_up_ok"; 
	public const string MENU_OPTION_POINT_RESET = "menu_option_point_reset"; 
	public const string MENU_OPTION_GIFTBOX_CLAIMALL = "menu_option_giftbox_claimall"; 
	public const string MENU_OPTION_FACTION_CONFIRM = "menu_option_faction_confirm";			
	public const string MENU_OPTION_FACTION_DETAILS = "menu_option_faction_details";			
	public const string MENU_OPTION_PVE_RESULT_OK = "menu_option_pve_result_ok";		
	
	/// <summary>
	/// The PvP result OK option and the close-PvP-result notification are two separate names.
	/// </summary>
	public const string MENU_OPTION_PVP_RESULT_OK = "menu_option_pvp_result_ok";		
	public const string NOTIFICATION_CLOSE_PVP_RESULT = "notification_close_pvp_result"; 
	
	
	
	/// <summary>
	/// The deck editor option names include a FROM_FTE back variant that is distinct from the plain
	/// back, so handlers of the plain one do not hear it. The tab switch option declared further
	/// down is separate again.
	/// </summary>
	public const string MENU_OPTION_ENTER_BATTLE = "menu_option_enter_battle";
	public const string MENU_OPTION_DECK_EDITOR_SORT = "menu_option_deck_editor_sort";
	public const string MENU_OPTION_DECK_EDITOR_BACK = "menu_option_deck_editor_back";
	public const string MENU_OPTION_DECK_EDITOR_BACK_FROM_FTE =  "menu_option_deck_editor_back_from_fte";
    public const string MENU_OPTION_DECK_EDITOR_SWITCH = "menu_option_deck_editor_switch";
    
	/// <summary>
	/// These MENU_OPTION_ARENA_ values start with module_option rather than menu_option, and
	/// MENU_OPTION_VERSUS_BACK has a value unrelated to its identifier.
	/// </summary>
	public const string MENU_OPTION_ARENA_RANK = "module_option_arena_rank";
	public const string MENU_OPTION_ARENA_REFRESH = "module_option_arena_refresh";
	public const string MENU_OPTION_ARENA_REWARDS = "module_option_arena_rewards";
	public const string MENU_OPTION_GACHA_TRY_AGAIN = "menu_option_gacha_try_again";
	public const string MENU_OPTION_ENHANCE_RESULT_BACK = "menu_option_enhance_result_back";
	public const string MENU_OPTION_VERSUS_BACK = "module_versus_stack";
	public const string MENU_OPTION_SAVE_LANG = "menu_option_save_lang";
	public const string MENU_OPTION_GO_HOME = "menu_option_go_home";
	public const string MENU_OPTION_UPGRADE_BACK = "menu_option_upgrade_back";
	public const string MENU_OPTION_TARGET_GACHA_BACK = "menu_option_target_gacha_back";
	public const string MENU_OPTION_ARENA_MIGHT_POOL_SMALL = "module_option_arena_might_pool_small";
	public const string MENU_OPTION_ARENA_MIGHT_POOL_BIG = "module_option_arena_might_pool_big";
	/// <summary>
	/// PLAY_SOUND and the mute-status name are independent channels.
	/// </summary>
	public const string PLAY_SOUND = "play_sound";
	public const string SET_SOUND_CHANNEL_MUTE_STATUS = "set_sound_chanel_mute_status";
	public const string MODULE_GUILD_DETAIL="module_guild_detail";

	
	//Google playServices 
	public const string COMMAND_OPEN_GAMECENTER = "command_gamecenter_open";
	/// <summary>
	/// The OPENID names cover the login request and the info and sign-up results. The Google login
	/// and query names are separate strings.
	/// </summary>
	public const string COMMAND_LOGIN_WITH_OPENID = "command_login_with_openid";
	public const string COMMAND_GET_OPENID_INFO_OK = "command_get_openid_info_ok";
	public const string COMMAND_SIGNUP_OPENID_OK = "command_signup_openid_ok";
	public const string COMMAND_OPEN_ACHIEVEMENT = "command_open_achievement";
	public const string COMMAND_OPEN_LEADERBOARD = "command_open_leaderboard";
	public const string COMMAND_LOGIN_GOOGLE = "command_login_google";
	public const string QUARY_AVAILABLE_GOOGLE_QUEST = "quary_available_google_quest";
	
	/// <summary>
	/// Most guild features come as a MODULE_GUILD_ name paired with a NOTIFICATION_ name for
	/// opening the screen or for its response.
	/// </summary>
	public const string MODULE_GUILD = "module_guild";
	
	public const string MODULE_GUILD_GATE="module_guild_gate";
	public const string NOTIFICATION_OPEN_GUILD_GATE="notification_open_guild_gate";
	
	public const string MODULE_GUILD_JOIN="module_guild_join";
	public const string NOTIFICATION_LOOKUP_GUILD_RESPONSE="notification_lookup_guild_response";
	public const string NOTIFICATION_LOOKUP_GUILD_REFRESH_RESPONSE="notification_lookup_guild_refresh_response";
	public const string NOTIFICATION_JOIN_GUILD_RESPONSE="notification_join_guild_response";
	
	/// <summary>
	/// This MODULE_ value starts with a prefix spelled differently from module_.
	/// </summary>
	public const string MODULE_GUILD_CREATE="model_guild_create";
	public const string NOTIFICATION_OPEN_GUILD_CREATE="notification_open_guild_create";
	public const string NOTIFICATION_CREATE_GUILD_RESPONSE="notification_create_guild_response";
	public const string NOTIFICATION_CREAT_GUILD_SUCC ="notification_creat_succ";

	/// <summary>
	/// Each guild main page has its own open name, distinct from NOTIFICATION_OPEN_GUILD_MAIN.
	/// </summary>
	public const string MODULE_GUILD_MAIN="module_guild_main";
	public const string NOTIFICATION_OPEN_GUILD_MAIN="notification_open_guild_main";
	public const string NOTIFICATION_OPEN_GUILD_MAIN_PAGE ="notification_open_guild_main_page";
	public const string NOTIFICATION_OPEN_GUILD_MEMBERS_PAGE="notifcation_open_guild_members_page";
	public const string NOTIFICATION_OPEN_GUILD_LEADERBOARD_PAGE="notification_open_guild_leaderboard_page";
	public const string NOTIFICATION_OPEN_GUILD_OPTIONS_PAGE="notification_open_guild_options_page";
	public const string NOTIFICATION_OPEN_GUILD_GIFT_PAGE="notification_open_guild_gift_page";
	/// <summary>
	/// Disband, undisband and leave success are three separate names.
	/// </summary>
	public const string NOTIFICATION_DISBAND_GUILD_SUCCESS="notification_disband_guild_success";
	public const string NOTIFICATION_UNDISBAND_GUILD_SUCCESS = "notification_undisband_guild_success";
	public const string NOTIFICAITON_LEAVE_GUILD_SUCCESS="notification_leave_guild_success";
	public const string NOTIFICATION_COLLECT_GUILD_GIFT="notification_collect_guild_gift";
	public const string NOTIFICATION_OPEN_EDIT_CREST="notificaion_open_edit_crest";
	public const string MODULE_GUILD_EDIT_CREST="module_guild_edit_crest";
	public const string NOTIFICATION_GET_GUILD_VALUE="notification_get_guild_value";

	/// <summary>
	/// The guild boss battle and result screens are separate from the general boss screens declared
	/// earlier.
	/// </summary>
	public const string MODULE_GUILD_BOSS ="module_guild_boss";
	public const string MODULE_GUILD_BOSS_BATTLE = "module_guild_boss_battle";
	public const string MODULE_GUILD_BOSS_RESULT = "module_guild_boss_result";
	/// <summary>
	/// SHOW_GALLARY and SHOW_COLLECTION use Pascal-case values, unlike MODULE_GALLERY and
	/// MODULE_COLLECTION.
	/// </summary>
	public const string SHOW_GALLARY = "ShowGallary";

	public const string SHOW_COLLECTION = "ShowCollection";
	/// <summary>
	/// The realm list and realm change names are independent, and so are the chest gift open and
	/// close names.
	/// </summary>
	public const string MODULE_ONLINE_REALMS_LIST = "module_online_realms_list";
	public const string MODULE_CHANGE_REALMS = "module_change_realms";
	public const string MODULE_CHEST_GIFT = "module_chest_gift";
	public const string MODULE_CHEST_GIFT_CLOSE = "module_chest_gift_close";
	public const string MODULE_NEW_DECK_EDITOR = "module_new_deck_editor";
	public const string MENU_OPTION_DECK_EDITOR_SWITCH_TAB = "menu_option_deck_editor_switch_tab";

	/// <summary>
	/// SHOW_COMMON_INFO and MODULE_COMMON_INFO differ by prefix and are separate channels.
	/// </summary>
	public const string SHOW_COMMON_INFO = "show_common_info";
	public const string MODULE_COMMON_INFO = "module_common_info";
	
    public const string MODULE_CASTLE_WORLD_MAP = "module_castle_world_map";

    /// <summary>
    /// The castle response names follow the NOTIFICATION_ prefix, but some castle names below use
    /// MODULE_ or no prefix at all.
    /// </summary>
    public const string NOTIFICATION_GET_CASTLES_RESPONSE = "notification_get_castles_response"; 
    public const string NOTIFICATION_CASTLES_MARCH_RESPONSE = "notification_castles_march_response"; 
	public const string NOTIFICATION_CASTLE_RETREAT_RESPONSE = "notification_castle_retreat_response"; 
    /// <summary>
    /// This constant holds the same string as NOTIFICATION_CASTLES_MARCH_RESPONSE. Sending either
    /// reaches every listener of both, and a handler registered under one also runs for the other.
    /// </summary>
    public const string CHANGE_DESTINATION_RESPONSE = "notification_castles_march_response";
    /// <summary>
    /// The march and march-go screen names are distinct from the marching and minimap names below.
    /// </summary>
    public const string MODULE_CASTLE_MARCH = "module_castle_march";
    public const string MODULE_CASTLE_MARCH_GO = "module_castle_march_go";
    public const string SAVE_DEST_RESPONSE = "save_dest_response"; 
    
    public const string MODULE_CASTLE_WORLDMAP_MARCHING = "module_castle_worldmap_marching";
    public const string MODULE_CASTLE_SIEGE_RANK = "module_castle_siege_rank";
    public const string MODULE_CASTLE_SIEGE_RANK_RESPONSE = "module_castle_siege_rank_response";
	public const string MODULE_CASTLE_MARCHING = "module_castle_marching";
	public const string MODULE_CASTLE_MARCHING_MINIMAP = "module_castle_marching_minimap";
    public const string OPEN_CASTLE_SIEGE_MARCHING_MODULE = "open_castle_siege_marching_module"; 
	
	/// <summary>
	/// Each encounter battle kind, plain, NPC and garrison, has its own result-loaded and
	/// battle-info-OK name, so handlers must register for each kind they serve.
	/// </summary>
	public const string CASTLE_SIEGE_ENCOUNTER_BATTLE_RESULT_LOADED = "castle_siege_encounter_battle_result_loaded"; 
	public const string CASTLE_SIEGE_ENCOUNTER_BATTLE_NPC_RESULT_LOADED = "castle_siege_encounter_battle_npc_result_loaded";
	public const string CASTLE_SIEGE_ENCOUNTER_BATTLE_GARRISON_RESULT_LOADED = "castle_siege_encounter_battle_garrison_result_loaded";
	
	/// <summary>
	/// NOTIFICATION_ENCOUNTER_BATTLE_RESPONSE is separate from the three info-OK names that follow.
	/// </summary>
	public const string NOTIFICATION_ENCOUNTER_BATTLE_RESPONSE = "notification_encounter_battle_response"; 
	public const string GET_CASTLE_SIEGE_ENCOUNTER_BATTLE_INFO_OK = "get_castle_siege_encounter_battle_info_ok";
	public const string GET_CASTLE_SIEGE_ENCOUNTER_NPC_BATTLE_INFO_OK = "get_castle_siege_encounter_npc_battle_info_ok";
	public const string GET_CASTLE_SIEGE_ENCOUNTER_GARRISON_BATTLE_INFO_OK = "get_castle_siege_encounter_garrison_battle_info_ok";

    /// <summary>
    /// The castle screen names for boss, enter state, battle result and boss battle are each
    /// distinct.
    /// </summary>
    public const string MODULE_CASTLE_WORLDMAP_ENTER = "module_castle_worldmap_enter"; 
    public const string MODULE_CASTLE_BOSS = "module_castle_boss";
	public const string MODULE_CASTLE_ENTER_STATE = "module_castle_enter_state";
	public const string MODULE_CASTLE_BATTLE_RESULT = "module_castle_battle_result";
	public const string MODULE_CASTLE_BOSS_BATTLE = "module_castle_boss_battle";
    
	public const string NOTIFICIATION_GET_CASTLES_INFO_RESPONSE = "notification_get_castles_info_response"; 
	
	/// <summary>
	/// The select-difficulty screen and its back option are two names.
	/// </summary>
	public const string MODULE_CASTLE_ENTER_SELECT_DIFFICULTY = "module_castle_enter_select_difficulty"; 
	public const string MODULE_CASTLE_ENTER_SELECT_DIFFICULTY_BACK = "module_castle_enter_select_difficulty_back";
	
	

	/// <summary>
	/// The NPC and garrison result screens are distinct from MODULE_CASTLE_BATTLE_RESULT.
	/// </summary>
	public const string MODULE_CASTLE_NPC_BATTLE_RESULT = "module_castle_npc_battle_result";
	public const string MODULE_CASTLE_GARRISON_BATTLE_RESULT = "module_castle_garrison_battle_result";
	
	/// <summary>
	/// The close-enter-state and back-to-minimap names are plain notifications, separate from the
	/// castle screen names.
	/// </summary>
	public const string NOTIFICATION_CLOSE_CASTLE_ENTER_STATE = "notification_close_castle_enter_state"; 
	
	public const string NOTIFICATION_Back_CASTLE_MINI_MAP = "notification_back_castle_mini_map"; 

	/// <summary>
	/// MODULE_DAILYQUEST_NEW, MODULE_DAILY_QUEST and MODULE_DAILYQUEST_DETAILE further down are
	/// three different strings.
	/// </summary>
	public const string MODULE_ACHIEVEMENT = "module_achievement";
	public const string MODULE_DAILYQUEST_NEW = "module_dailyquest_new";
	public const string MODULE_FOIL_FTE = "module_foil_fte"; 
	public const string HIDE_FOIL_FTE = "hide_foil_fte";
	public const string REFRESH_DAILYQUEST_REWARD = "refresh_dailyquest_reward";
	/// <summary>
	/// The value of this name differs in wording from its identifier, as does the monthly card
	/// name.
	/// </summary>
	public const string NOTIFICATION_GET_REWARD_COMPLETE = "notification_get_dailyreward_complete";
	public const string NOTIFICATION_GET_MONTHLIYCARD_REWARD_COMPLETE = "notification_get_dailymonthlycardreward_complete";

	// the story for castle
	public const string MODULE_CASTLE_STORY = "module_castle_story";
	// offer tool
	public const string MODULE_OFFERTOOL = "module_offertool"; 
    /// <summary>
    /// The offer tool has two apply names, the general one and the single-view one, plus a separate
    /// seed update name.
    /// </summary>
    public const string NOTIFICATION_APPLY_OFFERTOOL = "notification_apply_offertool"; 
	public const string NOTIFICATION_APPLY_OFFERTOOL_FROM_SINGLE_VIEW = "notification_apply_offertool_from_single_view";
    public const string NOTIFICATION_UPDATE_SEED_USEROFFER = "notification_update_seed_useroffer"; 

	/// <summary>
	/// NOTIFICATION_EXIT_CASTLE_STORY is the only exit name for the castle story screen in this
	/// class.
	/// </summary>
	public const string NOTIFICATION_EXIT_CASTLE_STORY = "notification_exit_castle_story"; 
	
	#region City Event Lottery
	
	//城市活动 集字活动 获取集字排行榜奖励列表
	public const string CITY_EVENT_GET_RANK_REWARDS_LIST = "city_event_get_rank_rewards_list"; 
	//城市活动 集字活动 获取集字排行榜奖励列表回复
	public const string CITY_EVENT_GET_RANK_REWARDS_LIST_REPLY = "city_event_get_rank_rewards_list_reply"; 
	//城市活动 集字活动 获取集字排行榜 
	public const string CITY_EVENT_GET_LEADERBOARD = "get_city_event_leadboard"; 
	//城市活动 集字活动 获取集字排行榜回复
	public const string CITY_EVENT_GET_LEADERBOARD_REPLY = "get_city_event_leadboard_reply"; 
	//城市活动 集字活动 获取集字结算结果回复
	public const string CITY_EVENT_GET_RESULT_REPLY = "cCityEventGetResultReply"; 
	
	#region World Third Event
	//城市活动 集字活动 获取积分联盟排行榜
	public const string CITY_EVENT_GET_ALLIANCE_LEADERBOARD = "get_city_event_allicne_leaderboard"; 
	//城市活动 集字活动 获取积分联盟排行榜回复
	public const string CITY_EVENT_GET_ALLIANCE_LEADERBOARD_REPLY = "get_city_event_alliacne_leaderboard_replay"; 
	#endregion
	
	/// <summary>
	/// REWARD_DIALOG_CLOSED is distinct from PVP_CLOSE_REWARD_DIALOG.
	/// </summary>
	public const string REWARD_DIALOG_CLOSED = "reward_dialog_closed"; 

	/// <summary>
	/// The value uses a spelling of module different from the other values.
	/// </summary>
	public const string OPEN_MODULE_WITH_PARAMETER = "open_moduld_with_parameter"; 

	public const string FOCUS_CITY_ON_MAP = "focus_city_on_map"; //关注城市的功能
	public const string ON_FOCUS_CITY_ON_MAP = "on_focus_city_on_map"; //关注城市的功能 发送请求的协议

	#endregion

	#region Shopping
	
	/// <summary>
	/// MODULE_BUY_MULTI_ITEM and SHOW_BUY_MULTI_ITEM are separate, and SHOW_BOX_GACHA is distinct
	/// from MODULE_BOX_GACHA.
	/// </summary>
	public const string MODULE_BUY_MULTI_ITEM = "module_buy_multi_item";
	public const string SHOW_BUY_MULTI_ITEM = "show_buy_multi_item";
	public const string SHOW_BOX_GACHA = "show_box_gacha";
	
	#endregion
	
	#region Inventory Collect
	
	/// <summary>
	/// The inventory names split into private and global screens, their get replies, collect
	/// requests and their completions. Single item, page, all and subscription box collection each
	/// finish under their own name.
	/// </summary>
	public const string ITEM_LIST_UPDATED = "item_list_updated";
	public const string MODULE_INVENTORY = "module_inventory";
	public const string MODULE_GLOBAL_INVENTORY = "module_global_inventory";
	public const string GET_PRIVATE_INVENTORY_REPLY = "get_private_inventory_reply";
	public const string GET_GLOBAL_INVENTORY_REPLY = "get_global_inventory_reply";
	public const string MODULE_OPEN_GLOBAL_INVENTORY = "module_open_global_inventory";
	public const string MODULE_UNLOCK_NEW_PAGE = "module_unlock_new_page";
	public const string MODULE_OPEN_PRIVATE_INVENTORY = "module_open_private_inventory";
	public const string MODULE_GLOBAL_INVENTORY_COLLECT_ALL = "module_global_inventory_collect_all";
	public const string MODULE_OPEN_INVENTORY = "module_open_inventory";
	public const string GLOBAL_INVENTORY_COLLECT_SINGLE_ITEM_COMPLETE = "collect_global_inventory_single_item_complete";
    public const string COLLECT_SUBSCRIPTION_BOX_COMPLETE = "collect_subscription_box_complete"; 
	public const string INVENTORY_UNLOCK_NEW_PAGE_COMPLETED = "inventory_unlock_new_page_completed";
	public const string GLOBAL_INVENTORY_COLLECT_ALL_COMPLETE = "collect_global_inventory_all_items_complete";
	public const string GLOBAL_INVENTORY_COLLECT_PAGE_COMPLETE = "collect_glbal_inventory_page_complete";
	/// <summary>
	/// Closing the red alert is its own channel, unrelated to the collect completions above.
	/// </summary>
	public const string GLOBAL_INVENTORY_CLOSE_CURRENT_RED_ALERT = "global_inventory_close_current_red_alert";
	public const string MODULE_HELP_INVENTORY_PRIVATE = "module_help_inventoryt_private";
	public const string MODULE_HELP_INVENTORY_GLOBAL = "module_help_inventory_global";
	
	#endregion
	
	/// <summary>
	/// The friend reward names keep the screen, the info notification and the collect and confirm
	/// replies apart. The invite, input and introduce screens follow as separate names.
	/// </summary>
	public const string MODULE_FRIEND_REWARDS = "module_friend_rewards";
	
	public const string NOTIFICATION_FRIEND_REWARDS_INFO = "notification_friend_rewards_infos";
	public const string NOTIFICATION_FRIEND_REWARDS_COLLECT_OK = "notification_friend_rewards_collect_ok";
	public const string NOTIFICATION_FRIEND_REWARDS_CONFIRM_OK = "notification_friend_rewards_confirm_ok";


	
	public const string MODULE_FRIEND_REWARDS_INVITE = "module_friend_rewards_invite";
	public const string MODULE_FRIEND_REWARDS_INPUT = "module_friend_rewards_input";
	public const string MODULE_FRIEND_REWARDS_INTRODUCE = "module_friend_rewards_introduce";

    #region Subscription Reward
    /// <summary>
    /// The subscription reward group pairs a screen name with a SHOW_ name and a data-ready name.
    /// </summary>
    public const string MODULE_SUBSCRIPTION_REWARD = "module_subscription_reward"; 
    public const string SHOW_MODULE_SUBSCRIPTION_REWARD = "show_module_subscription_reward"; 
    public const string SUBSCRIPTION_REWARD_DATA_READY = "subscription_reward_data_ready"; 
    #endregion
	
	#region Interstitial Ads
	/// <summary>
	/// NOTIFICATION_INTERSTITIAL_ADS_STAT has a value containing get, like
	/// NOTIFICATION_GET_INTERSTITIAL_ADS, but the two strings still differ.
	/// </summary>
	public const string MODULE_INTERSTITIAL_ADS = "module_interstitial_ads";
	public const string NOTIFICATION_INTERSTITIAL_ADS_TYPE = "notification_interstitial_ads_type";
	public const string NOTIFICATION_GET_INTERSTITIAL_ADS = "notification_get_interstitial_ads";
	public const string NOTIFICATION_INTERSTITIAL_ADS_STAT = "notification_get_interstitial_ads_stat";
	#endregion
	
	#region Level Up VIP
	/// <summary>
	/// Each VIP reply, whether for packs, gifts, intros, buying or monthly and weekly claims, is a
	/// separate name from the MODULE_VIP screens.
	/// </summary>
	public const string MODULE_VIP = "module_vip";
	public const string MODULE_VIP_PRIVILEGE = "module_vip_privilege";
	public const string NOTIFICATION_GET_VIP_PACKS_REPLY = "notification_get_vip_packs_reply";
	public const string NOTIFICATION_GET_VIP_GIFTS_REPLY = "notification_get_vip_gifts_reply";
	public const string NOTIFICATION_GET_VIP_INTROS_REPLY = "notification_get_vip_intros_reply";
	public const string NOTIFICATION_BUY_VIP_PACK_REPLY = "notification_buy_vip_pack_reply";
	public const string NOTIFICATION_CLAIM_MONTHLY_GIFT_REPLY = "notification_claim_monthly_gift_reply";
	public const string NOTIFICATION_CLAIM_WEEKLY_GIFT_REPLY = "notification_claim_weekly_gift_reply";
	
	/// <summary>
	/// The VIP level-up animation, stat, item-use reply and level-up names are independent, as are
	/// the two intro names.
	/// </summary>
	public const string MODULE_VIP_LEVEL_UP_ANIM = "module_vip_level_up_anim";
	public const string NOTIFICATION_VIP_LEVEL_UP_STAT = "notification_vip_level_up_stat";
	public const string NOTIFICATION_USE_VIP_ITEM_REPLY = "notification_use_vip_item_reply";
	public const string NOTIFICATION_VIP_LEVEL_UP = "notification_vip_level_up";
	public const string VIP_OPEN_INTROS = "vip_open_intros";
	public const string VIP_OPEN_NEXT_INTROS = "vip_open_next_intros";
	#endregion
	
	#region Deck Card Full
	/// <summary>
	/// The stop and warning names for a full deck are two separate channels.
	/// </summary>
	public const string NOTIFICATION_FULL_DECK_WARNING_STOP = "notification_full_deck_stop";
	public const string NOTIFICATION_FULL_DECK_WARNING = "notification_full_deck";
	#endregion
	
	#region DailyQuest
	/// <summary>
	/// The daily quest names pair a screen with info, claim, refresh, show-stat and need-show
	/// notifications, each its own string.
	/// </summary>
	public const string MODULE_DAILY_QUEST = "module_daily_quest";
	public const string NOTIFICATION_DAILY_QUEST_INFO = "notification_daily_quest_info";
	public const string NOTIFICATION_DAILY_QUEST_CLAIM_REPLY = "notification_daily_quest_claim_reply";
	public const string NOTIFICATION_DAILY_QUEST_REFRESH_REPLY = "notification_daily_quest_refresh_reply";
	public const string NOTIFICATION_DAILY_QUEST_SHOW_STAT = "notification_daily_quest_show_stat";
	public const string NOTIFICATION_DAILY_QUEST_NEED_SHOW = "notification_daily_quest_need_show";
	
	/// <summary>
	/// The detail screens for achievements and daily quests have their own names, separate from
	/// MODULE_ACHIEVEMENT and MODULE_DAILY_QUEST.
	/// </summary>
	public const string MODULE_ACHIEVEMENT_DETAILE = "module_achievement_detail";
	public const string MODULE_DAILYQUEST_DETAILE = "module_daily_quest_detail"; //daily quest 详情页面
	#endregion
	
	#region Toaster
	/// <summary>
	/// The toaster close and mask names and the unclaimed achievement count travel independently.
	/// </summary>
	public const string MODULE_TOASTER = "module_toaster"; 
	public const string NOTIFICATION_TOASTER_CLOSE = "notification_toaster_close"; 
	public const string NOTIFICATION_TOASTER_MASK = "notification_toaster_mask"; 
	public const string NOTIFICATION_ACHI_UNCLAIM_NUM = "notification_achi_unclaim_num"; 
	#endregion
	
	#region boostItem
	/// <summary>
	/// Buy-and-use and plain use of a buff item each have a request name and a COMPLETE name, so
	/// their handlers do not overlap. CLOSE_BUFF_ITEM is separate again.
	/// </summary>
	public const string NOTIFICATION_ITEM_BROWSER = "notification_item_browser";
	public const string MENU_OPTION_ITEM_BROWSER_BACK = "item_browser_back";
	public const string BUY_AND_USE_BUFF_ITEM = "buy_and_use_buff_item";
	public const string BUY_AND_USE_BUFF_ITEM_COMPLETE = "buy_and_use_buff_item_complete";
	public const string USE_BUFF_ITEM = "use_buff_item";
	public const string USE_BUFF_ITEM_COMPLETE = "use_buff_item_complete";
	public const string CLOSE_BUFF_ITEM = "close_buff_item";
	#endregion
	


	/// <summary>
	/// The scene container stays null until RunMainScene assigns it, and InMainScene reads that
	/// state. No other place in this class sets it.
	/// </summary>
	MainContainer mainContainer;
	
	/// <summary>
	/// Chaining to the base constructor makes PureMVC run InitializeModel, InitializeController and
	/// InitializeView, which resolve to the overrides below.
	/// </summary>
	public ApplicationFacade()
		: base()
    {
    }

	/// <summary>
	/// Being static, this flag is shared by every facade instance, and onDestroy does not reset it.
	/// </summary>
	static public bool isBattleSimulator = false;
	/// <summary>
	/// The getter uses double-checked locking on the base class's static sync root. The inner null
	/// test stops two threads that both saw null from each building a facade. The cast with as
	/// yields null if m_instance holds a Facade that is not an ApplicationFacade.
	/// </summary>
	public static ApplicationFacade Instance
	{		
		get {
			if (m_instance == null)
			{
				lock (m_staticSyncRoot)
				{
					if (m_instance == null)
					{
						m_instance = new ApplicationFacade();
					}
				}
			}

			return m_instance as ApplicationFacade;
		}
	}

	/// <summary>
	/// This returns null before RunMainScene has run.
	/// </summary>
	public MainContainer MainContainer
	{
		get{ return mainContainer; }
	}

	/// <summary>
	/// This turns true as soon as RunMainScene stores a container, and no code here turns it false
	/// again.
	/// </summary>
	public bool InMainScene
	{
		get {return mainContainer != null;}
	}

   /**
    * Need an Init function to be called, otherwise static field m_instance
    * will be initialize. It(m_instance) must be initilized with PureMVC's
    * framework purpose. 
    */
	public void Init()
	{
	}

	/// <summary>
	/// The order matters. The container reaches both connection objects before STARTUP is sent, so
	/// work done by StartupCommand finds it already set. MainMediator is registered after the send,
	/// so it does not receive this STARTUP notification.
	/// </summary>
	public void RunMainScene(MainContainer container)
	{
        mainContainer = container;
		DServerConnection.container = mainContainer;
		DServerBinaryConnection.instance.container = mainContainer;

		// Clearing the escape responses first drops any handlers left over from before the main
		// scene started.
		EscapeResponseManager.DelResponseAll();
		// The container travels as the notification body to the StartupCommand bound in
		// fix_InitializeController.
		SendNotification(STARTUP, mainContainer);
		RegisterMediator(new MainMediator(container));
	}
	
	
	/// <summary>
	/// This binds only PRELOAD and STARTUP, and base.RegisterCommand goes through m_controller, so
	/// it must run after the controller is assigned. PureMVC creates a new instance of the command
	/// type for every matching notification.
	/// </summary>
	protected void fix_InitializeController()
    {
        base.RegisterCommand(PRELOAD, typeof(PreLoadCommand));
        base.RegisterCommand(STARTUP, typeof(StartupCommand));
    }
	
	
	/// <summary>
	/// Returning early when a controller already exists also skips the command bindings, so they
	/// are made only on the first initialisation of this facade instance.
	/// </summary>
	protected override void InitializeController()
    {
        if (m_controller != null)
        {
            return;
        }

        // The project's controller singleton replaces PureMVC's default Controller. Registering
        // commands right after keeps them on this controller.
        m_controller = SOLTANIA_Controller.Instance;
        fix_InitializeController();
    }

    /// <summary>
    /// The SOLTANIA model singleton replaces the default Model, and proxies registered through this
    /// facade go to it.
    /// </summary>
    protected override void InitializeModel()
    {
        if (m_model != null)
        {
            return;
        }

        m_model = SOLTANIA_Model.Instance;
    }
	
	
    /// <summary>
    /// The SOLTANIA view singleton replaces the default View, so mediators and observers, including
    /// MainMediator from RunMainScene, are held there.
    /// </summary>
    protected override void InitializeView()
    {
        if (m_view != null)
        {
            return;
        }
        
        m_view = SOLTANIA_View.Instance;
    }
	
	/// <summary>
	/// Inside the static lock the controller, view and model are torn down in that order, and then
	/// the instance is dropped. The as casts assume the cores are the SOLTANIA types set by the
	/// Initialize overrides. If any core is null, or of another type, the call throws before
	/// m_instance is cleared.
	/// </summary>
	public void onDestroy()
	{
		lock (m_staticSyncRoot)
		{
			(m_controller as SOLTANIA_Controller).OnDestroy ();
			(m_view as SOLTANIA_View).OnDestroy ();
			(m_model as SOLTANIA_Model).OnDestroy ();
			// Clearing the static instance makes the next Instance call construct a new facade.
			// That facade runs the Initialize overrides again, binding the startup commands
			// afresh.
			m_instance = null; 
		}
	}

}
