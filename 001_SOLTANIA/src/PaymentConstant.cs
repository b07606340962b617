/// <summary>
/// Action names that PaymentPanelMediator.handleAction dispatches on.
/// </summary>
public class PaymentConstant
{
    public const string AC_BUY = "payment_ac_buy";
    public const string AC_CLOSE_DLG = "payment_close_dialog";
    public const string AC_CARD_DETAIL = "payment_card_detail";
}
