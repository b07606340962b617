/*
 * Shows the resource download screen for two kinds of download: launch (mode 0) and in-game (mode
 * 1). Each is started by a notification whose body is the List<OTABundleVO> to fetch. The static
 * IsDownloading flag is set on either notification and cleared when the view reports completion.
 * Switching into this module while the flag is false pops the module at once. Each finished bundle
 * may add a BI log entry.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;

public class OTADownloadingMediator : GameModuleMediator
    {
        public new const string NAME = "OTADownloadingMediator";
        /// <summary>
        /// Static, so it is shared by every instance and readable from other classes as
        /// OTADownloadingMediator.IsDownloading.
        /// </summary>
        public static bool IsDownloading = false;

        // view
        protected OTADownloadingView otaView;

        public OTADownloadingMediator(OTADownloadingView view) : base(NAME, view)
        {
            otaView = view;
            view.actionHandler = this;
        }

        // Module Name
        public override string GetModuleName()
        {
            return "module_download_ota_resource";
        }

        // notifications
        public override IList<string> ListNotificationInterests()
        {
            IList<string> ctl_list = base.ListNotificationInterests();
            ctl_list.Add("game_download_launch_ota_resource");
            ctl_list.Add("game_download_ingame_ota_resource");
            return ctl_list;
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);

            switch (notification.Name)
            {
                case "game_download_launch_ota_resource":
                    // Set before Push, because OnModuleSwitchedIn pops the module whenever this
                    // flag is false.
                    IsDownloading = true;
                    Push(false, true);
                    // A body of another type becomes null, and the view's SetContent then throws
                    // on data_.Count.
                    List<OTABundleVO> otaList0 = notification.Body as List<OTABundleVO>;
                    otaView.SetContent(otaList0 , 0);
                    break;
                case "game_download_ingame_ota_resource":
                    IsDownloading = true;
                    Push(false, true);
                    List<OTABundleVO> otaList1 = notification.Body as List<OTABundleVO>;
                    HDebug.Log("otaList:" + otaList1);
                    otaView.SetContent(otaList1 , 1);
                    break;
            }
        }

        public override void OnModuleSwitchedIn()
        {
            base.OnModuleSwitchedIn();

            // Only an active download keeps this module on screen; otherwise switching in pops it.
            if (IsDownloading)
            {
                MainContainer.HideSideBar(true);
                MainContainer.SetBackground("Bg/bg_ota");
            }
            else
            { 
                Pop(true);
                return;
            }
        }

        public override void OnModuleSwitchedOut()
        {
            base.OnModuleSwitchedOut();
        }

        public override void handleAction(string action, System.Object data, System.Object sender)
        {
            switch (action)
            {
                case OTADownloadingView.AC_LAUNCH_OTA_CLOSE:
                    // Launch downloads close the screen and send "pre_check_ota_resource_ok";
                    // in-game downloads below send "ingame_ota_complete_ok" without popping here.
                    OTADownloadingMediator.IsDownloading = false;
                    Pop(true);
                    SendNotification("pre_check_ota_resource_ok");
                    break;
                case OTADownloadingView.AC_INGAME_OTA_COMPLETE:
                    OTADownloadingMediator.IsDownloading = false;
                    SendNotification("ingame_ota_complete_ok");
                    break;
                case OTADownloadingView.AC_FINISH_ONE_CARD:
                    // Logging happens only while FTEStatus is 0; data is the view's dictionary
                    // with BGType, index and time.
                    if (playerProxy.FTEStatus == 0)
                    {
                        Dictionary<string, string> param = data as Dictionary<string, string>;
                        ApplicationProxy proxy1 = Facade.RetrieveProxy("ApplicationProxy") as ApplicationProxy;
                        proxy1.SendCommonBILog("OTADownload", param);
                    }
                    break;
            }
        }
    }
