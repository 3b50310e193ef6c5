/*
 * Counts a timer down with the delta from UpdateRealTimeDelta and shows it on the UILabel on the
 * same object as h:mm:ss, h:mm or m:ss, calling action once at zero. SetTimer can instead start a
 * hidden countdown that uses scaled Time.deltaTime and only ever shows 0:00.
 */
using System;
using UnityEngine;

public class CountDown : IgnoreTimeScale {
    private UILabel myLabel;
    public float myTimer = 20f;
    private bool timerEnabled;
    private bool invisibleTimerEnabled;
    public Action action;
    private bool hideSeconds;

    private void Start() {
        if (transform.GetComponent<UILabel>() != (null)) {
            myLabel = transform.GetComponent<UILabel>();
        } else {
            Debug.LogWarning("CountDown trebujet UILabel dlja raboti");
        }
    }

    private void Update() {
        if (timerEnabled) {
            float realTimeDelta = UpdateRealTimeDelta();
            myTimer -= realTimeDelta;

            var hours = 0;
            var minutes = 0;
            var seconds = 0;

            if (myTimer > 0) {
                // For example 3725.4 seconds gives 1 hour, 2 minutes and 5 seconds, shown as
                // 1:02:05.
                hours = Mathf.FloorToInt(myTimer / 3600.0f);
                minutes = Mathf.FloorToInt(myTimer / 60.0f - hours * 60);
                seconds = Mathf.FloorToInt(myTimer - minutes * 60 - hours * 3600.0f);
            } else {
                // Disabling first means action fires only once; this frame then shows 0:00.
                timerEnabled = false;

                if (action != null) {
                    action();
                }
            }

            if (hours > 0) {
                if (hideSeconds) {
                    myLabel.text = string.Format("{0:0}:{1:00}", hours, minutes);
                } else {
                    myLabel.text = string.Format("{0:0}:{1:00}:{2:00}", hours, minutes, seconds);
                }
            }
            else {
                myLabel.text = string.Format("{0:0}:{1:00}", minutes, seconds);
            }
        } else if (invisibleTimerEnabled) {
            myTimer -= Time.deltaTime;

            if (myTimer <= 0) {
                invisibleTimerEnabled = false;

                if (action != null) {
                    action();
                }
            }
            myLabel.text = string.Format("{0:0}:{1:00}", 0, 0);
        }
    }

    /// <summary>
    /// A positive timer starts the visible countdown; otherwise a positive invisibleTimeout starts
    /// the hidden one; if both are zero or less, the run flags stay as they were.
    /// </summary>
    public void SetTimer(float timer, int invisibleTimeout = 0, bool hideSeconds = false) {
        this.hideSeconds = hideSeconds;
        myTimer = timer;
        if (timer > 0) {
            timerEnabled = true;
            invisibleTimerEnabled = false;
        } else if (invisibleTimeout > 0) {
            myTimer = invisibleTimeout;
            timerEnabled = false;
            invisibleTimerEnabled = true;
        }
    }
}
