namespace Exploder {
    using UnityEngine;
    using UnityEngine.UI;
    public class HUDFPS : MonoBehaviour
    {
        public Text txt;
        public float updateInterval = 0.5f;

        private float accum = 0; // FPS accumulated over the interval
        private int frames = 0; // Frames drawn over the interval
        private float timeleft; // Left time for current interval

        void Start()
        {
            timeleft = updateInterval;
        }

        void Update()
        {
            timeleft -= Time.deltaTime;
            accum += Time.timeScale / Time.deltaTime;
            ++frames;

            // Interval ended - update GUI text and start new interval
            if (timeleft <= 0.0)
            {
                // display two fractional digits (f2 format)
                float fps = accum / frames;
                txt.text = string.Format("{0:F2} FPS", fps);

                timeleft = updateInterval;
                accum = 0.0f;
                frames = 0;
            }
        }
    }
}
