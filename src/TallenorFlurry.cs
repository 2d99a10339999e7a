/*
 * Each of the three overloads formats an event into one log line: the name alone, the name with
 * one parameter, or the name with every dictionary entry in braces.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>Analytics events. No analytics service is reached here: each event goes to the log.</summary>
public static class TallenorFlurry
{
	public static void LogEvent(string eventName)
	{
		Debug.Log("Flurry event: " + eventName);
	}

	public static void LogEvent(string eventName, string paramName, object paramValue)
	{
		Debug.Log("Flurry event: " + eventName + " {" + paramName + ": " + paramValue + "}");
	}

	public static void LogEvent(string eventName, Dictionary<string, object> parameters)
	{
		StringBuilder text = new StringBuilder("Flurry event: " + eventName + " {");
		// Puts a comma before each entry except the first, e.g. {a: 1, b: 2}; an empty dictionary
		// logs {}.
		bool first = true;
		foreach (KeyValuePair<string, object> parameter in parameters)
		{
			text.Append(first ? string.Empty : ", ").Append(parameter.Key).Append(": ").Append(parameter.Value);
			first = false;
		}
		Debug.Log(text.Append("}").ToString());
	}
}
