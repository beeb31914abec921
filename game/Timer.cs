/*
 * Shows an on-screen clock that counts up or down from timerStartat, measured against a static
 * start time shared by every Timer, and stops the game when the limit is hit. OnGUI formats the
 * value each frame unless the static pause flag is set; RefreshTimer moves the start point to now.
 */
using System;
using UnityEngine;

[Serializable]
public class Timer : MonoBehaviour
{
    public Timer()
    {
        this.Endtime = 10f;
        this.NormalTimer = true;
        this.GameOverGUI = new Rect(450f, 320f, 100f, 50f);
    }

    public virtual string FormatTimer(float length)
    {
        if (this.NormalTimer && !this.CountDownTimer)
        {
            float elapsed = timerStartat + (Time.time - Timer.startTime);
            if (elapsed >= Endtime)
            {
                gameOver = true;
                Time.timeScale = 0f;
            }
            // For example, 75.5 seconds gives 1 minute, 15 seconds and 5 tenths, formatted as
            // "01:15:05".
            int minutes = (int) (elapsed / 60f);
            int seconds = (int) (elapsed % 60f);
            int tenths = (int) ((elapsed * 10f) % 10f);
            return string.Format("{0:00}:{1:00}:{2:00}", Mathf.Max(minutes, 0), Mathf.Max(seconds, 0), Mathf.Max(tenths, 0));
        }
        if (this.CountDownTimer && !this.NormalTimer)
        {
            float remaining = timerStartat - (Time.time - Timer.startTime);
            // The countdown ends once the remaining time drops to Endtime, not to zero.
            if (remaining <= Endtime)
            {
                Application.LoadLevel("endlevel");
                gameOver = true;
                Time.timeScale = 0f;
            }
            int minutes = (int) (remaining / 60f);
            int seconds = (int) (remaining % 60f);
            int tenths = (int) ((remaining * 10f) % 10f);
            return string.Format("{0:00}:{1:00}:{2:00}", Mathf.Max(minutes, 0), Mathf.Max(seconds, 0), Mathf.Max(tenths, 0));
        }
        // Reached when both mode flags, or neither, are set.
        return null;
    }

    public virtual void OnGUI()
    {
        if (!Timer.pauseTimer)
        {
            Timer.currTime = this.FormatTimer(this.timerStartat);
            GUI.Label(new Rect((Screen.width - 200) / 2, 10f, 200f, 80f), this.FormatTimer(this.timerStartat), this.timerStyle);
        }
    }

    public virtual void Start()
    {
        // Until RefreshTimer is called, time is measured from the start of the game.
        Timer.startTime = 0f;
    }

    public static void RefreshTimer()
    {
        Timer.startTime = Time.time;
    }

    public virtual void Update()
    {
    }

    public float timerStartat;
    public float Endtime;
    public GUIStyle timerStyle;
    public bool CountDownTimer;
    public bool NormalTimer;
    public Rect GameOverGUI;
    [NonSerialized]
    public static float startTime;
    [NonSerialized]
    public static bool pauseTimer;
    [NonSerialized]
    public static string currTime;
    private bool gameOver;
}
