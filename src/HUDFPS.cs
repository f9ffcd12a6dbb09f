using UnityEngine;
using ION.Rule;

/// <summary>
/// Averages per-frame FPS over updateInterval seconds and tints the GUIText red below 10, yellow
/// below 30, black otherwise.
/// </summary>
public class HUDFPS : MonoBehaviour
{
    // Fit this timer to make the fps change in real-time.
    public float updateInterval = 0.5f;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    void Start()
    {
        if (!GetComponent<GUIText>())
        {
            CDebugRule.Log(LOG_TYPE.DEBUG, "UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        // Without this the first interval would end on the first frame, showing a one-frame
        // reading.
        timeleft = updateInterval;
        guiText.transform.localScale = new Vector3(5, 5, 5);
        // Queue 5001 draws the text after other geometry so it stays on top.
        guiText.material.renderQueue = 5001;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // Summing timeScale/deltaTime per frame gives scaled FPS; at timeScale 1 and 0.02s frames
        // each adds 50, so 25 frames over 0.5s average to 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            string format = System.String.Format("{0:F2} FPS", fps);
            guiText.text = format;

            Vector3 pos = guiText.gameObject.transform.position;
            // Fixed z of -40 keeps the text in front of the camera plane.
            pos.z = -40;
            guiText.gameObject.transform.position = pos;

            if (fps < 10)
                guiText.material.color = Color.red;
            else
                if (fps < 30)
                    guiText.material.color = Color.yellow;
                else
                    guiText.material.color = Color.black;
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
