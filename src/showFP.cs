/*
 * Once a second, after a one-second delay, writes to FPS the number of frames rendered since the
 * previous call, which gives frames per second.
 */
using UnityEngine;
using UnityEngine.UI;
public class showFP : MonoBehaviour {
    float deltaTime = 0.0f;
    
    public Text showMes;
    public Text FPS;
    int oldFrameCount = 0;

    public void Start()
    {
        InvokeRepeating("fps", 1, 1);
    }
    void fps()
    {
        FPS.text = (Time.frameCount - oldFrameCount).ToString();
        oldFrameCount = Time.frameCount;

    }

}
