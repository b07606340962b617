/*
 * Called with the player's answer to a confirmation.
 */
public delegate void ConfirmCallback(bool yes);
