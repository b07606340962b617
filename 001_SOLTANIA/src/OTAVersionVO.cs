/*
 * Records an id, a type and a version, with isInitial as an integer flag.
 */
using UnityEngine;


public class OTAVersionVO
{
    public string id;
    public string type;
    public int version;
    /// <summary>
    /// 是否是初负版本
    /// </summary>
    public int isInitial;
}
