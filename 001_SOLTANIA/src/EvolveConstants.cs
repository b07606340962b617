/// <summary>
/// Action name strings passed as the action argument of IActionHandler.handleAction;
/// EvolveActionView sends ACTION_CARD_CLICK_TO_EVOLVE when a card is dropped, and the other
/// constants follow the same scheme.
/// </summary>
public class EvolveConstants
{
	public const string ACTION_ENTER_ENHANCE = "action_enter_enhance";

	public const string ACTION_ENTER_EVOLVE = "action_enter_evolve";

	public const string ACTION_ENTER_SELL = "action_enter_sell";

	public const string ACTION_SELL_CARD_CLICK = "action_sell_card_click";

	public const string ACTION_CARD_CLICK_TO_SELL = "action_card_click_to_sell";

	public const string ACTION_CARD_CLICK_TO_EVOLVE = "action_card_click_to_evolve";

	public const string ACTION_CARD_CLICK_AWAY_EVOLVE = "action_card_click_away_evolve";

	public const string ACTION_UPDATE_SELL_STORAGE = "action_update_sell_storage";
}
