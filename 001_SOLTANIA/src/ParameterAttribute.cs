/*
 * Names a data field for the editor: its label and the group it is listed under.
 */
using System;

[AttributeUsage(AttributeTargets.Field)]
public class ParameterAttribute : Attribute
{
	public readonly string label;
	public readonly string group;

	public ParameterAttribute(string label, string group)
	{
		this.label = label;
		this.group = group;
	}
}
