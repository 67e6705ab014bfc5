using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class BuildDate : MonoBehaviour
{
    public static BuildDate instance { get; private set; }

    /// <summary>
    /// "g" is the general short date and time pattern of the current culture.
    /// </summary>
    [Tooltip("Date/time format.")]
    public string format = "g";

    private void Awake()
    {
        instance = this;
    }

    public void OnShow(){
        GetComponent<Text>().text = ToString(format);
    }

    public void NotShow(){
        GetComponent<Text>().text = string.Empty;
    }

	// returns application version as set in build settings
	public static Version Version()
    {
        return Assembly.GetExecutingAssembly().GetName().Version;
    }

	// returns UTC time based on build version number (requires manual increment) 
	public static DateTime Date()
    {
        // build # should be number of days since January 1, 2000
        Version v = Version();
        DateTime start = new DateTime(year: 2000, month: 1, day: 1, hour: 0, minute: 0, second: 0);
        // Build counts days and Revision counts two-second steps. Build 31 with Revision 1800
        // gives 31 days and one hour after the start.
        var timespan = new TimeSpan(days: v.Build, hours: 0, minutes: 0, seconds: v.Revision * 2);
        DateTime result = start.Add(timespan);
        return result;
    }

    public static string ToString(string format = null)
    {
        return Date().ToString(format);
    }
}
