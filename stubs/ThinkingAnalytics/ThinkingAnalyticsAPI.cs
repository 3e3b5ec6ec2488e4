// Stand-in for the ThinkingAnalytics SDK's ThinkingAnalyticsAPI: instead of sending events to an
// analytics service it records each one in memory (for tests to read) and writes a console line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ThinkingAnalytics
{
    public static class ThinkingAnalyticsAPI
    {
        /// <summary>One tracked event, with the account logged in when it was tracked.</summary>
        public sealed class TrackedEvent
        {
            public readonly string EventName;
            public readonly IReadOnlyDictionary<string, object> Properties;
            public readonly string AccountId;

            public TrackedEvent(string eventName, IReadOnlyDictionary<string, object> properties, string accountId)
            {
                EventName = eventName;
                Properties = properties;
                AccountId = accountId;
            }
        }

        static readonly object sync = new object();
        static readonly List<TrackedEvent> events = new List<TrackedEvent>();

        /// <summary>Account id of the last Login, or null.</summary>
        public static string AccountId { get; private set; }

        /// <summary>Every event tracked so far, oldest first (a copy).</summary>
        public static IReadOnlyList<TrackedEvent> Events
        {
            get { lock (sync) return events.ToArray(); }
        }

        public static void Login(string accountId, string appId)
        {
            lock (sync)
                AccountId = accountId;
            Console.WriteLine("[ThinkingAnalytics] login " + accountId);
        }

        /// <summary>
        /// Records the event with a copy of its properties, so later changes to the caller's
        /// dictionary do not alter what was tracked.
        /// </summary>
        public static void Track(string eventName, Dictionary<string, object> properties)
        {
            var copy = properties == null
                ? new Dictionary<string, object>()
                : new Dictionary<string, object>(properties);
            string account;
            lock (sync)
            {
                account = AccountId;
                events.Add(new TrackedEvent(eventName, copy, account));
            }
            Console.WriteLine("[ThinkingAnalytics] " + eventName + " " + Describe(copy));
        }

        /// <summary>Forgets the recorded events and the login, so a test can start afresh.</summary>
        public static void Clear()
        {
            lock (sync)
            {
                events.Clear();
                AccountId = null;
            }
        }

        static string Describe(Dictionary<string, object> properties)
        {
            return "{" + string.Join(", ", properties.Select(p => p.Key + ": " + DescribeValue(p.Value))) + "}";
        }

        static string DescribeValue(object value)
        {
            if (value is string s)
                return "\"" + s + "\"";
            if (value is System.Collections.IEnumerable list)
                return "[" + string.Join(", ", list.Cast<object>().Select(DescribeValue)) + "]";
            return value == null ? "null" : value.ToString();
        }
    }
}
