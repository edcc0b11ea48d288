// Stand-in for the Mixpanel analytics SDK, which cannot be had here. Written from the game's calls.
// There is no server: each event is written to the log and kept in Sent for the host and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Mixpanel
{
	public class SentEvent
	{
		public string Name;
		public Dictionary<string, object> Properties;
	}

	public static string Token;
	public static string DistinctID;
	public static Dictionary<string, object> SuperProperties = new Dictionary<string, object>();

	// Every event sent, in order, with the super properties merged in.
	public static List<SentEvent> Sent = new List<SentEvent>();

	public static void SendEvent(string name, Dictionary<string, object> props = null)
	{
		Dictionary<string, object> merged = new Dictionary<string, object>(SuperProperties);
		if (props != null)
		{
			foreach (KeyValuePair<string, object> pair in props)
			{
				merged[pair.Key] = pair.Value;
			}
		}

		StringBuilder line = new StringBuilder("Mixpanel: ").Append(name).Append(" {");
		bool first = true;
		foreach (KeyValuePair<string, object> pair in merged)
		{
			if (!first)
			{
				line.Append(", ");
			}
			first = false;
			line.Append(pair.Key).Append('=').Append(pair.Value == null ? "null" : Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
		}
		line.Append('}');
		Debug.Log(line.ToString());

		Sent.Add(new SentEvent { Name = name, Properties = merged });
	}
}
