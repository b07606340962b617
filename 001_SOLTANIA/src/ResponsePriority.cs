/*
 * Escape-key order within one module level; the side bar's home button answers only after the
 * module's own back buttons (sub-priority 0).
 */
public enum ResponsePriority
{
	SidebarButtonHomeModule = -1,
}
