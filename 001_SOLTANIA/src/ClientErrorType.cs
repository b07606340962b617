/// <summary>
/// Holds two code tables: integer codes the server returns in a response's code field, and string
/// error identifiers for client-side failures. ErrorCommand compares server codes with these
/// constants to choose a restart, a maintenance notice or the ban module. ErrorPopCommand tests
/// several of the same numeric values when it decides how to show an error popup and where to go
/// after it closes.
/// </summary>
public class ServerErrorCode
{
    public const int NO_SUCH_ACTION = 15;

    public const int SIGNIN_INVALID_TOKEN_NAID = 1010;

    public const int LOGIN_TOCKEN = 2001;

    public const int SERVER_MAINTAINENCE = 2002;

    public const int USER_BAN = 3001;

    public const int USER_SUSPEND = 3002;

    /// <summary>
    /// Boundary used by ErrorCommand: a failed response whose code is above this value is ignored
    /// there, so 2002 is handled but TIPS at 20000 is not.
    /// </summary>
    public const int FATAL_MAX = 10000;


    public const int TIPS = 20000;

    public const int PRIVETOR_ID_NOT_EXIST = 101007;
    public const int PRIVETOR_ID_EXIST = 112288;
    public const int PRIVETOR_ID_NOT_VALID_EMAIL = 112296;

    /// <summary>
    /// ErrorPopCommand also checks 10199 literally and switches to the home module once its popup
    /// closes.
    /// </summary>
    public const int FEATURE_CLOSE = 10199;

    public const int CASTLE_GARRISON_IN_BATTLE = 10103;
}

/// <summary>
/// Identifiers here are strings; the guild group below runs from "10040" to "10066", the same
/// numeric range for which ErrorPopCommand sets IngoreMask on its popup.
/// </summary>
public class ClientErrorType
{
    public const string FATAL_ERROR = "100";//fatal error, refresh game

    public const string FATAL_ERROR_RECEIVE_DATA_HANDLE = "102";//fatal error, function OnReceiveData()

    public const string FATAL_ERROR_BAD_JSON = "101";//fatal error, when response from bad format

    public const string FATAL_ERROR_BEFORE_DATA_HANDLE = "103";//fatal error , enconde

    public const string FATAL_DECODE_FAILED = "104";//can not decode incoming data

    public const string FATAL_ERROR_EMPTY_REPLY = "105";//receive empty response from server

    public const string NET_ERROR = "500";//fatal error, network is weak

    public const string UNITY_ERROR = "501";//fatal error, exception in unity

    public const string PAY_TYPE_GETLIST_ERROR = "1000";

    public const string PAY_TYPE_PRDLIST_EMPTY = "1000";
  
    //交互部分
    public const string CHAT_INFO_NULL = "10100";

    public const string CHAT_EXCEPTION = "10101";

    //战队
    public const string CAN_NOT_CREATE = "10040";

    public const string ALREADY_IN_GUILD = "10041";

    public const string NAME_BAD_FORMAT = "10042";

    public const string DESC_BAD_FORMAT = "10043";

    public const string GUILD_BAD_NAME = "10044";

    public const string GUILD_DUMP_NAME = "10045";

    public const string CAN_NOT_EDIT_ANNOUNCE = "10046";

    public const string YOU_NOT_BELONG_GUILD = "10047";

    public const string GUILD_NOT_EXIST = "10048";

    public const string YOU_HAVE_BELONG_GUILD = "10049";

    public const string CAN_NOT_JOIN_GUILD = "10050";

    public const string GUILD_FULL = "10051";

    public const string GUILD_KICK_FULL = "10052";

    public const string PROMOTE_FAIL = "10053";

    public const string DEMOTE_FAIL = "10054";

    public const string CAN_NOT_LEFT = "10055";

    public const string CAN_NOT_DISBAND = "10056";

    public const string CAN_NOT_SAVE_OPTION = "10057";

    public const string WRONG_GUILD_TYPE = "10058";

    public const string GUILD_MAX_MEMBER = "10059";

    public const string USER_NOT_EXIST = "10060";

    public const string GUILD_IN_DISBAND = "10061";

    public const string GUILD_CAN_NOT_DISBAND = "10062";

    public const string GUILD_HAS_DISBAND = "10063";

    public const string GUILD_IN_LEAVE = "10064";

    public const string AREA_CAN_NOT_ENTER = "10065";

    public const string HE_HAVE_BELONG_GUILD = "10066";

    public const string ERROR_SODA_AUTH = "100001";

    public const string ERROR_SODA_PURCHASE = "100002";

}
