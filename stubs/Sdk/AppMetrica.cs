// Stand-in for the AppMetrica analytics SDK, not the SDK itself: written from the game's calls,
// it keeps each reported event with its parameters and prints it. Nothing is sent anywhere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class AppMetrica
{
    private static readonly AppMetrica instance = new AppMetrica();

    public static AppMetrica Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Every event reported, in order, with its parameters or null.
    /// </summary>
    public readonly List<KeyValuePair<string, Hashtable>> Events = new List<KeyValuePair<string, Hashtable>>();

    public void ReportEvent(string message)
    {
        this.ReportEvent(message, null);
    }

    public void ReportEvent(string message, Hashtable parameters)
    {
        this.Events.Add(new KeyValuePair<string, Hashtable>(message, parameters));
        string text = parameters == null ? string.Empty
            : " {" + string.Join(", ", parameters.Keys.Cast<object>().Select(k => k + "=" + parameters[k])) + "}";
        Console.WriteLine("[AppMetrica] " + message + text);
    }
}
