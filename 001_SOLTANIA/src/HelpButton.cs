/*
 * Handles one help menu button. setID stores its id, and a click either opens an external support
 * page, opens user feedback, or sends MODULE_HELP_UPDATE with the id so that HelpMediator shows
 * that topic. MarkAsSelected disables the button whose id matches the selected topic, and ignores
 * selections of the two special ids.
 */
using UnityEngine;
using System.Text;
using System;
using ValnoVia.Core;

public class HelpButton : MonoBehaviour {
    public UIImageButton btn;

    public UILabel name;
    private int id;

    public void setName(string newName)
    {
        name.text = newName;
    }

    public void setID(int newId)
    {
        id = newId;
    }
    
    public void OnClick()
    {
        // Id 99 builds a key=value query of player, game and device details and opens it in the
        // browser.
        if (id == 99)
        {
            PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
            PlayerInfo playerInfo = playerInfoProxy.data;
            string dateJoined = string.Empty;
            string uid = string.Empty;
            string shard = ApplicationVO.world;
            string playerName = string.Empty;
            object lifeTimeSpent = string.Empty;
            object lastPurchase = string.Empty;
            object lastLogin = string.Empty;
            object countryCode = string.Empty;

            // Without player info, the player fields stay empty strings, while the shard and
            // device fields are still filled in.
            if (playerInfo != null)
            {
                dateJoined = playerInfo.dateJoined;
                uid = playerInfo.uid;
                playerName = playerInfo.name;
                lifeTimeSpent = playerInfo.lifeTimeSpent;
                lastPurchase = playerInfo.lastPurchase;
                lastLogin = playerInfo.lastLogin;
                countryCode = playerInfo.countryCode;
            }

            string urlPreFix="http://support.example/?data=";
            DeviceInfo deviceInfo = KPlatform.getDeviceInfo();
            string param = "game_id=" + ApplicationVO.game_id + "&"
                            + string.Format("naid={0}&", ApplicationVO.naid)
                            + string.Format("user_id={0}&", uid)
                            + string.Format("device_model={0}&", SystemInfo.deviceModel)
                            + string.Format("device_id={0}&",ApplicationVO.mobileId)
                            + string.Format("language={0}&",PlayerPrefsProxy.GetAppLanguage())
                            + string.Format("player_name={0}&",playerName)
                            + string.Format("game_short={0}&", ApplicationVO.salesforce_shortName)
                            + string.Format("game_network_name={0}&", "iphone")
                            + string.Format("game_network_id={0}&", 2)
                            + string.Format("date_joined={0}&",dateJoined)
                            + string.Format("lifetime_spend={0}&",lifeTimeSpent)
                            + string.Format("release={0}&",ApplicationVO.gameVersion)
                            + string.Format("player_id={0}&", string.Empty)
                            + string.Format("shard={0}&", ApplicationVO.world)
                            + string.Format("os_system={0}&",deviceInfo.osName)
                            + string.Format("os_version={0}&",deviceInfo.osVersion)
                            + string.Format("last_purchase_date={0}&",lastPurchase)
                            + string.Format("last_login_date={0}&",lastLogin)
                            + string.Format("geo_ip={0}&",countryCode)
                            + string.Format("carrier={0}",deviceInfo.carrierName);
            

            // The whole query is Base64-encoded from the platform's default text encoding and
            // added after the data= prefix, so the page receives it as one value.
            byte[] tB=Encoding.Default.GetBytes(param);             
            string encodeBase64=Convert.ToBase64String(tB);

            Application.OpenURL(urlPreFix+Uri.EscapeDataString(encodeBase64));
        }
        else if (id == 100)
        {
            PlayerInfoProxy playerInfoProxy = ApplicationFacade.Instance.RetrieveProxy(PlayerInfoProxy.NAME) as PlayerInfoProxy;
            PlayerInfo playerInfo = playerInfoProxy.data;
            GDSProxy gds_proxy = ApplicationFacade.Instance.RetrieveProxy("gds_proxy") as GDSProxy;
            if (playerInfo == null)
            {
                return;
            }

            
            int uid=int.Parse(playerInfo.uid);
            string player_name=playerInfo.name;
            int ServerId=int.Parse(ApplicationVO.world);
            
            
            ValnoVia.ADS.KADS.OpenUserVoice(uid,player_name+"_"+ServerId);
        }
        else
        {
            // Any other id is a topic; HelpMediator receives it and calls UpdateContent.
            HelpProxy.callSendNotification(NotificationName.MODULE_HELP_UPDATE, id);
        }
    }

    public void MarkAsSelected(int selectedId)
    {
        // A selected id of 99 or 100 changes no button, so the previous topic stays marked.
        if (selectedId == 99 || selectedId == 100) {
            return;
        }
        // Only the matching button is disabled, which marks the current topic and keeps it from
        // being clicked again.
        if (selectedId == id)
        {
            btn.isEnabled = false;
        }
        else
        {
            btn.isEnabled = true;
        }
    }
}
