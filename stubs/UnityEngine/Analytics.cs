// Stand-in for Unity's UnityEngine.Analytics.Analytics: nothing is sent; events and transactions are logged.
// Test hooks: Analytics.SentEvents, Analytics.Transactions (everything sent, in order).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<(string Name, IDictionary<string, object> Data)> SentEvents = new List<(string Name, IDictionary<string, object> Data)>();
        public static readonly List<(string ProductId, decimal Amount, string Currency)> Transactions = new List<(string ProductId, decimal Amount, string Currency)>();

        /// <summary>
        /// Unity's CustomEvent returns an AnalyticsResult, but this stub returns nothing and only
        /// records a copy of the data, with a null eventData recorded as empty.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var data = new Dictionary<string, object>(eventData ?? new Dictionary<string, object>());
            SentEvents.Add((customEventName, data));
            Debug.Log("Analytics event " + customEventName + " {" + string.Join(", ", data.Select(p => p.Key + ": " + p.Value)) + "}");
        }

        public static void Transaction(string productId, decimal amount, string currency)
        {
            Transactions.Add((productId, amount, currency));
            Debug.Log("Analytics transaction " + productId + " " + amount + " " + currency);
        }
    }
}
