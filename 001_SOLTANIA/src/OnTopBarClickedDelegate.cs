/*
 * Called when a component of the top status bar is clicked, with the id of that component.
 */
public delegate void OnTopBarClickedDelegate(EStatusComponentID id);
