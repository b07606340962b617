public class SettingConstants
{
    // action handler constants
    public const string AC_CHOOSE_LANG = "ac_choose_lang";
}
