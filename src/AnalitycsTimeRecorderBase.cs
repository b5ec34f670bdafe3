/*
 * Measures scaled time between StartRecordingTime and EndRecordingTime and reports it to
 * AppMetrica under a scene-prefixed event name. Subclasses connect the two calls in SetupEvents,
 * which runs from Start.
 */
using System;
using UnityEngine;
using System.Collections;

public class AnalitycsTimeRecorderBase : MonoBehaviour
{
    public string EventMessageName;
    event Action startTimerEvent;
    event Action endTimerEvent;
    private float startTime;

	protected virtual void Start () 
    {
	    this.SetupEvents();
	}

    public virtual void SetupEvents()
    {
    }

    protected void StartRecordingTime()
    {
        startTime = Time.time;
    }

    protected void EndRecordingTime()
    {
        float timeOnLevel = Time.time - startTime;
        Hashtable timeParams = new Hashtable();
        timeParams.Add("Time", timeOnLevel);
        AppMetrica.Instance.ReportEvent(GenerateMessage(), timeParams);
    }

    protected virtual string GenerateMessage()
    {
        // With scene "Level1" and EventMessageName "Finish" this gives "Level1_Finish".
        return Application.loadedLevelName + "_" + EventMessageName;
    }
}
