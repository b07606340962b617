/*
 * The moment that asks the server for an interstitial ad; sent as its number.
 */
public enum INTERSTITIALADS_TRIGGERTYPE
{
	Completing_City,
	Star5_Summon,
	First_Load,
	First_Battle,
}
