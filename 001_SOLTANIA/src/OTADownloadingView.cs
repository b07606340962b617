/*
 * Download screen. SetContent picks one background scene, resets the counters and starts
 * OTAResourceManager's DownloadAndCache coroutine with a callback. Each callback updates the
 * "finished / total" text and slider and reports progress to actionHandler. Once finishCount
 * exceeds the bundle count, JumpPage waits a frame and sends the close or complete action for the
 * current mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ValnoVia.Core;

public class OTADownloadingView : MonoBehaviour
    {
        public const string AC_LAUNCH_OTA_CLOSE = "close";
        public const string AC_INGAME_OTA_COMPLETE = "complete";
        public const string AC_FINISH_ONE_CARD = "finish_one_card";

        public IActionHandler actionHandler;

        private List<OTABundleVO> data_;
        /// <summary>
        /// maxCount is the bundle count set in SetContent; finishCount counts the callbacks since
        /// then.
        /// </summary>
        private int maxCount;
        private int finishCount;
        public UILabel msgShow;

        public GameObject[] scenes;
        public EXT_UITexture comboBG;
        public EXT_UITexture evolveBG;

        public UISlider progress;
        public int downloadingMode = 0;
        private int sceneIndex = 0;
        /// <summary>
        /// Taken from realtimeSinceStartup, so the reported time is real seconds since SetContent,
        /// unaffected by time scale.
        /// </summary>
        private float beginTime;

        void OnEnable()
        {
            comboBG.setTexturePath("UI/loading_ota_1");
            evolveBG.setTexturePath("UI/loading_ota_2");
        }

        public void SetContent(List<OTABundleVO> otaList, int mode  = 0)
        {
            // Picks a scene from the frame number; frame 1003 with 3 scenes gives index 1. An
            // empty scenes array makes this int modulo throw DivideByZeroException.
            int index = Time.frameCount % scenes.Length;
            sceneIndex = index;
            for (int i = 0; i < scenes.Length; i++)
            {
                if (scenes[i] != null)
                {
                    scenes[i].SetActive(i == index);
                }
                else
                {
                    // A null entry is only logged and never activated.
                    HDebug.Log(scenes[i] + " is null!");
                }
            }
            data_ = otaList;
            downloadingMode = mode;

            maxCount = data_.Count;
            finishCount = 0;
            // Shows "0 / n" before any download starts.
            UpdateMsg();
            beginTime = Time.realtimeSinceStartup;

            DownloadAndCache(false);
        }
        private void DownloadAndCache(bool bCache)
       {
            // Runs once per reported state. States 0, 1 and 2 each count as one finished bundle;
            // any other state is not counted but is still reported below.
            Action<int> callBack = delegate(int state)
            {
                switch (state)
                {
                    case 0:
                        {
                            finishCount++;
                            UpdateMsg();
                        }
                        break;
                    case 1:
                        {
                            finishCount++;
                            UpdateMsg();
                        }
                        break;
                    case 2:
                        {
                            finishCount++;
                            UpdateMsg();
                        }
                        break;
                }

                if (actionHandler != null)
                {
                    Dictionary<string, string> param = new Dictionary<string, string>();
                    // BGType is the chosen scene index, index is the running finished count and
                    // time is the seconds since SetContent.
                    param["BGType"] = sceneIndex.ToString();
                    param["index"] = finishCount.ToString();
                    param["time"] = (Time.realtimeSinceStartup - beginTime).ToString();
                    actionHandler.handleAction(AC_FINISH_ONE_CARD, param, this);
                }
                return;
            };
            // The coroutine runs on the OTAResourceManager instance, so deactivating this view
            // does not by itself stop it.
            OTAResourceManager.Instance().StartCoroutine(OTAResourceManager.Instance().DownloadAndCache(data_, callBack, bCache));
       }


        public void UpdateMsg()
        {
            bool over = false;
            // Moves on only when finishCount exceeds maxCount. With 5 bundles, callbacks 1 to 5
            // show "1 / 5" to "5 / 5" and the sixth starts JumpPage; with an empty list, the first
            // callback does.
            if (finishCount > maxCount)
            {
                over = true;
            }
            else
            {
                this.msgShow.text = DataStr.getString("common.ota.downloading") + " " + finishCount + " / " + maxCount;
                this.progress.sliderValue = finishCount * 1.0f / maxCount;
            }
            // Disables this object's collider on every call.
            this.collider.enabled = false;

            if (over)
                StartCoroutine(JumpPage(downloadingMode));
        }
        private IEnumerator JumpPage(int downloadingMode)
        {
            // Waits one frame before sending the action; modes other than 0 and 1 send nothing.
            yield return 0;
            switch (downloadingMode)
            {
                case 0://加载后更新
                    this.collider.enabled = false;
                    if (actionHandler != null)
                    {
                        actionHandler.handleAction(AC_LAUNCH_OTA_CLOSE, null, this);
                    }
                    break;
                case 1://游戏内更新
                    this.collider.enabled = false;
                    if (actionHandler != null)
                    {
                        actionHandler.handleAction(AC_INGAME_OTA_COMPLETE, null, this);
                    }
                    break;
            }

        }
        protected void OnClick()
        {

        }
    }
