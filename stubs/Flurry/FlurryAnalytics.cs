// Stand-in for the Flurry analytics wrapper (namespace TORVONO), written for this project from its
// callers; no analytics server is reached. It keeps the events it is given (name, parameters,
// timed start and end) in a list and writes each to the log.
using System.Collections.Generic;
using UnityEngine;

namespace TORVONO
{
	public class FlurryAnalytics
	{
		public class Event
		{
			public string name;
			public Dictionary<string, string> parameters;
			public bool timed;
			public bool ended;
		}

		static readonly FlurryAnalytics instance = new FlurryAnalytics();

		public static FlurryAnalytics Instance
		{
			get { return instance; }
		}

		public bool replicateDataToUnityAnalytics;
		public bool sessionStarted;
		public readonly List<Event> events = new List<Event>();

		public void StartSession(string iosApiKey, string androidApiKey, bool sendErrorsToFlurry)
		{
			sessionStarted = true;
		}

		void Add(Event e)
		{
			events.Add(e);
			string parameters = e.parameters == null ? "" : " " + string.Join(", ", e.parameters);
			Debug.Log("Flurry " + (e.ended ? "end " : e.timed ? "begin " : "") + e.name + parameters);
		}

		public void LogEvent(string eventName)
		{
			Add(new Event { name = eventName });
		}

		public void LogEvent(string eventName, bool isTimed)
		{
			Add(new Event { name = eventName, timed = isTimed });
		}

		public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
		{
			Add(new Event { name = eventName, parameters = new Dictionary<string, string>(parameters) });
		}

		public void EndTimedEvent(string eventName, Dictionary<string, string> parameters)
		{
			Add(new Event { name = eventName, timed = true, ended = true, parameters = parameters });
		}
	}
}
