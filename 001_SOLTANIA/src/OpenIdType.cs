/*
 * String constants name the three open-id login platforms.
 */
using UnityEngine;


public  class OpenIdType{
	 public const string GAMECENTER="gamecenter";
	 public const string FACEBOOK="facebook";
	 public const string GOOGLEPLAY="googleplay";

}
