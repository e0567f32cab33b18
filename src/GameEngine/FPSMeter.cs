/*
 * Shows an approximate frame rate on a label, refreshed updateRate times per second by averaging
 * the frames counted over the elapsed interval.
 */
using UnityEngine;

namespace GameEngine
{
    public class FPSMeter : MonoBehaviour
    {
        public UILabel FPSLabel;

        public float updateRate = 1.0f;

        private int frameCount = 0;
        private float dt = 0.0F;
        private int fps = 0;

        private void Awake()
        {
            if (FPSLabel == null)
            {
                FPSLabel = GetComponent<UILabel>();
            }
        }

        private void Update()
        {
            frameCount++;
            dt += Time.deltaTime;
            // Subtracting the interval rather than zeroing dt keeps the leftover time. For
            // example, with updateRate 2 and dt 0.52, fps is frames / 0.52 and 0.02 carries over.
            if (dt > 1.0f / updateRate) 
            {
                fps = (int)(frameCount / dt);
                frameCount = 0;
                dt -= 1.0f / updateRate;
                FPSLabel.text = fps.ToString();
            }
        }
    }
}
