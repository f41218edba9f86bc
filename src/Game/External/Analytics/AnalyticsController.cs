/*
 * Sends events to Unity Analytics. Every SendEvent overload builds a string-to-object dictionary
 * and ends in Analytics.CustomEvent, and a separate method records a fixed no-ads transaction.
 * AnalyticsEvent lets an event be defined as serialized data and converted to that dictionary.
 */
using System.Collections.Generic;
using UnityEngine.Analytics;
using System;




namespace Assets.Classes.Game.External.Analytics
{
    public static class AnalyticsController
    {
		public static void RegisterNoAdsTransaction() {
			UnityEngine.Analytics.Analytics.Transaction("NoAds", 1.99000000953674M, "USD");
		}

		public static void SendEvent(string en, Dictionary<string,object> data)
		{
			UnityEngine.Analytics.Analytics.CustomEvent(en, data);
		}
        public static void SendEvent(string en, params KeyValuePair<string, object>[] data)
        {
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// Dictionary.Add throws on a repeated key, so each pair must have a distinct key.
			foreach (KeyValuePair<string, object> d in data)
				dic.Add(d.Key, d.Value);

            SendEvent(en, dic);
        }
        public static void SendEvent(string en)
        {
            SendEvent(en, new Dictionary<string, object>());
        }

		public static void SendEvent(AnalyticsEvent e)
		{
			SendEvent(e.Name, e.DataAsDictionary());
		}
	}


	[Serializable]
    public class AnalyticsEvent
    {
		[Serializable]
		public class AnalyticsTextData
		{
			public string Name, Value;
		}

        public string Name;
        public List<AnalyticsTextData> Data;

		public Dictionary<string, object> DataAsDictionary ()
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			// Throws if Data is null or if two entries share a name.
			foreach (AnalyticsTextData d in Data)
				dic.Add(d.Name, d.Value);

			return dic;
		}
	}
}
