using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Fentera.BugReporter
{
	public static class BugReporterUtils
	{
		// Each listener adds what it knows of the game's state to a bug report, as name/value pairs
		public delegate Dictionary<string, string> AdditionalDataCollection();

		public static event AdditionalDataCollection OnAdditionalDataCollectionEvent;

		public static Dictionary<string, string> CollectAdditionalData()
		{
			Dictionary<string, string> data = new Dictionary<string, string>();
			// With no listeners the result is an empty dictionary.
			if (OnAdditionalDataCollectionEvent != null)
			{
				foreach (AdditionalDataCollection collect in OnAdditionalDataCollectionEvent.GetInvocationList())
				{
					foreach (KeyValuePair<string, string> pair in collect())
					{
						// Listeners run in subscription order; a later one overwrites an earlier
						// one's value for the same name.
						data[pair.Key] = pair.Value;
					}
				}
			}
			return data;
		}
	}

	public static class BugReporter
	{
		// Builds a report of the bug with the game's state and writes it to the log (there is no bug tracker here)
		public static void ReportBug(string a_title, string a_description)
		{
			StringBuilder report = new StringBuilder();
			report.AppendLine(a_title);
			report.AppendLine(a_description);
			foreach (KeyValuePair<string, string> pair in BugReporterUtils.CollectAdditionalData())
			{
				// Pairs come out in dictionary order, which is not guaranteed to be insertion
				// order.
				report.AppendLine(pair.Key + ": " + pair.Value);
			}
			Debug.Log(report.ToString());
		}
	}
}
