/*
 * Escape-key priority levels of the modules; a higher level answers the key first.
 */
public class ModulePriority
{
	public const int HOME = 0;
}
