/*
 * Holds one block-list entry as plain public fields.
 */
using UnityEngine;

public class BlackListItemVO
{
    public int uid;
    public string name;
    public int leader;
    public int timestamp;
}
