/*
 * Runs one turn countdown at a time on a seat. StartTimer finds the seat's Timer image and its
 * Text child, resets the time to TURN_TIMER and stores the timeout callback. Update drains the
 * time each frame, filling the image and showing whole seconds. Pause and resume only gate Update,
 * and StopTimer hides the image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//turn countdown shown on the seat whose turn it is
public class Timer : MonoBehaviour
{
    public static Timer instance;
    private Image timerImage;
    private Text timerText;
    private float remainingTime;
    private bool isRunning;
    private bool isPaused;
    private Action onTimeOut;

    void Awake()
    {
        instance = this;
    }

    public void StartTimer(Transform seat, Action callBackMethod)
    {
        StopTimer();
        timerImage = seat.Find("Timer").GetComponent<Image>();
        timerText = seat.Find("Timer/Text").GetComponent<Text>();
        timerImage.gameObject.SetActive(true);
        remainingTime = GameConstants.TURN_TIMER;
        onTimeOut = callBackMethod;
        isPaused = false;
        isRunning = true;
    }

    public void StopTimer()
    {
        isRunning = false;
        if (timerImage != null)
        {
            timerImage.gameObject.SetActive(false);
        }
    }

    public void PauseTimer()
    {
        isPaused = true;
    }

    public void ResumeTimer()
    {
        isPaused = false;
    }

    void Update()
    {
        if (!isRunning || isPaused)
        {
            return;
        }
        remainingTime -= Time.deltaTime;
        timerImage.fillAmount = remainingTime / GameConstants.TURN_TIMER;
        // Rounded up, so 0.2 seconds left still shows 1.
        timerText.text = "" + (int)Math.Ceiling(remainingTime);
        if (remainingTime <= 0)
        {
            Debug.Log("Turn time over");
            // Stopped before the callback, so a callback that starts the next turn's timer is not
            // undone.
            StopTimer();
            onTimeOut();
        }
    }
}
