/*
 * Pairs a bundle's download url with an integer version number.
 */
using UnityEngine;


public class OTABundleVO
{
    public string url;
    public int version;
}
