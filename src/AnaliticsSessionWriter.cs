/*
 * Reports EventMessage to AppMetrica once, when the object starts.
 */
using UnityEngine;

public class AnaliticsSessionWriter : MonoBehaviour 
{
    public string EventMessage;

	void Start () 
    {
        AppMetrica.Instance.ReportEvent(EventMessage);
	}	
}
