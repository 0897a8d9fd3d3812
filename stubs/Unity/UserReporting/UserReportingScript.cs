// Stand-in for Unity's user reporting prefab: Unity's reporting service cannot be had, so a report
// is written to the log and the last ones are kept, for a run to read.
using System.Collections.Generic;
using UnityEngine;

public class UserReportingScript : MonoBehaviour
{
    public static readonly List<string> Reports = new List<string>();

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void CreateUserReport(string summary, string description)
    {
        string report = summary + ": " + description;
        Reports.Add(report);
        if (Reports.Count > 20) Reports.RemoveAt(0);
        Debug.Log("[UserReport] " + report);
    }
}
