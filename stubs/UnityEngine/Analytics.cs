// Stand-in for Unity's UnityEngine.Analytics.Analytics: nothing is sent; events and transactions are logged.
// Test hooks: Analytics.SentEvents, Analytics.Transactions (everything sent, in order).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        TooManyItems = 3,
        InvalidData = 6
    }

    public static class Analytics
    {
        public static readonly List<(string Name, IDictionary<string, object> Data)> SentEvents = new List<(string Name, IDictionary<string, object> Data)>();
        public static readonly List<(string ProductId, decimal Amount, string Currency)> Transactions = new List<(string ProductId, decimal Amount, string Currency)>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) return AnalyticsResult.InvalidData;
            if (eventData != null && eventData.Count > 10) return AnalyticsResult.TooManyItems;
            var data = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
            SentEvents.Add((customEventName, data));
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}");
            return AnalyticsResult.Ok;
        }

        public static AnalyticsResult Transaction(string productId, decimal amount, string currency)
        {
            Transactions.Add((productId, amount, currency));
            Debug.Log("Analytics transaction " + productId + " " + amount + " " + currency);
            return AnalyticsResult.Ok;
        }
    }
}
