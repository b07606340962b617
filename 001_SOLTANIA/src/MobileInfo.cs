using System.Collections.Generic;

public class MobileInfo
{
    public string udid = "udid";
    /* 	 * Lets start with the client sending these parameters to the server:
	 * 	@“gver”,//version of game binary 
	 * 	@"m_iso",//country code
	 * 	@"m_osVer",//operation system version
	 * 	@"m_manufacturer",//"Apple"
	 *	@"m_model",// "iPhone 5"
	 *	@"m_language",//Example: "it-IT"
	 *	@"wifi",//Is wifi enabled
	 *	@"carrierName",//Example: “AT&t”
	 *	@"mnc",//Info about carrier, See: http://en.wikipedia.org/wiki/Mobile_country_code
     *      @"mcc",//Same as above
	 * 		@“openUDID”, // DeviceID used By MP
	 * 		@"m_deviceIFA", // Device ID used by iOS ADVERSTING_IDENTIFIER or Google’s AdvertisingId
     * 		additional fields:
	 *	@"m_carrierName", 
	 *	@"m_mobileId" */
    public string gver = "gver";
    public string m_iso = "m_iso";
    public string m_osVer = "m_osVer";
    public string m_manufacturer = "m_manufacturer";
    public string m_model = "m_model";
    public string m_language = "m_language";
    public string wifi = "wifi";
    public string carrierName = "carrierName";
    public string mnc = "mnc";
    public string mcc = "mcc";
    public string openUDID = "openUDID";
    public string m_deviceIFA = "m_deviceIFA";
    public string m_carrierName = "m_carrierName";
    public string m_mobileId = "m_mobileId";

    public Dictionary<string, string> ToDict()
    {
        Dictionary<string, string> osInfo = new Dictionary<string, string>();
        osInfo.Add("gver", gver);
        osInfo.Add("m_iso", m_iso);
        osInfo.Add("m_osVer", m_osVer);
        osInfo.Add("m_manufacturer", m_manufacturer);
        osInfo.Add("m_model", m_model);
        osInfo.Add("m_language", m_language);
        osInfo.Add("wifi", wifi);
        osInfo.Add("carrierName", carrierName);
        osInfo.Add("mnc", mnc);
        osInfo.Add("mcc", mcc);
        osInfo.Add("openUDID", openUDID);
        osInfo.Add("m_deviceIFA", m_deviceIFA);
        osInfo.Add("m_carrierName", m_carrierName);
        osInfo.Add("m_mobileId", m_mobileId);
        		
		return osInfo;
    }
}
