/*
 * Which AssetPool object provider keeps a downloaded prefab; the value indexes AssetPool's object
 * provider list, so MAX is the number of providers.
 */
public enum AssetObjectPoolId
{
	DEFAULT,
	MAX,
}
