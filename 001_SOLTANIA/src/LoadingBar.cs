/*
 * Moves a flame sprite along the loading bar. OnSliderChange uses the slider value to decide
 * whether the head is hidden, parked at a fixed x, or tracked each frame from the foreground's
 * position and scale.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour
	{

        public UISprite flamingHead;
        public UISprite progressForeground;
        /// <summary>
        /// When true, Update repositions the head every frame.
        /// </summary>
        private bool sholdScale;

        // Use this for initialization
		void Start () 
        {
	
		}

        // Update is called once per frame
        void Update () 
        {
            if (sholdScale)
            {
                updateFlamingHeadPosition();            
            }
	
		}

        void OnSliderChange(float stepValue)
        {
            // Values strictly between 0 and 0.01 park the head at x = 57 without tracking. Exactly
            // 0.01, values at or below 0 and values above 1 fall to the last branch and hide it.
            if (stepValue > 0 && stepValue < 0.01f)
            {
                flamingHead.gameObject.SetActive(true);
                sholdScale = false;
                Vector3 VE = flamingHead.transform.localPosition;
                VE.x = 57f;
                flamingHead.transform.localPosition = VE;
            }
            else if (stepValue > 0.01f && stepValue <= 1.0f)
            {
                flamingHead.gameObject.SetActive(true);
                updateFlamingHeadPosition();
                sholdScale = true;
            }
            else
            {
                flamingHead.gameObject.SetActive(false);
                sholdScale = false;
            }
        }

        private static float minX = -296f;
        private static float maxX = 281f;

        private void updateFlamingHeadPosition()
        {
            Vector3 progressBarPos = progressForeground.transform.localPosition;
            Vector3 progressBarSca = progressForeground.transform.localScale;
            Vector3 headpos = flamingHead.transform.localPosition;
            // Uses the foreground's x scale as its width: position x -290 with scale x 300 puts
            // the head at 15.
            headpos.x = progressBarPos.x + progressBarSca.x + 5f;
            flamingHead.transform.localPosition = headpos;
        }
	}
