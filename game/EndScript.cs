using UnityEngine;
using UnityEngine.UI;

public class EndScript : MonoBehaviour
{
    public System.Timers.Timer timer;
    Text text;
    // Start is called before the first frame update
    void Start()
    {
        // Needs a Text component on this object; Update rewrites it every frame.
        text = GetComponent<Text>();
        timer = new System.Timers.Timer();
        timer.Start();
    }

    // Update is called once per frame
    void Update()
    {
        text.text = "Timer: " + Timer.currTime;
    }

    // Stops the timer with the object; it is null if Start never ran.
    void OnDestroy()
    {
        if (timer != null) timer.Dispose();
    }
}
