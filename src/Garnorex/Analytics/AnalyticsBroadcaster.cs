/*
 * Turns analytics reports into single text lines and passes each one to Send, which writes it to
 * the Unity log. Custom events list their metrics first, then their parameters, as key=value
 * pairs. The event value and the metric values are written in the invariant culture, so the
 * decimal separator is a point on every locale.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Garnorex.Analytics
{
    /// <summary>
    /// No analytics service is linked, so each report is one log line.
    /// </summary>
    public static class AnalyticsBroadcaster
    {
        public enum ErrorSeverity
        {
            Info,
            Error
        }

        public static void LogCustomEvent(string eventName, string eventLabel, float value = 1, Dictionary<string, double> metrics = null, Dictionary<string, string> parameters = null)
        {
            // Null dictionaries count as empty. For example, metrics {a: 1.5} and parameters {b:
            // x} give "a=1.5,b=x".
            IEnumerable<string> pairs = (metrics ?? new Dictionary<string, double>()).Select(m => m.Key + "=" + m.Value.ToString(CultureInfo.InvariantCulture))
                .Concat((parameters ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value));
            // With no pairs, the braces are left out. LogCustomEvent("Level_Start", "L1") gives
            // "Level_Start label=L1 value=1".
            string details = pairs.Any() ? " {" + string.Join(",", pairs) + "}" : "";
            Send(string.Format("{0} label={1} value={2}{3}", eventName, eventLabel, value.ToString(CultureInfo.InvariantCulture), details));
        }

        public static void LogCustomError(ErrorSeverity severity, string message)
        {
            Send(string.Format("Error severity={0} {1}", severity, message));
        }

        public static void LogEarnVirtualCurrency(string source, string itemName, string currency, int amount)
        {
            Send(string.Format("Earn_Virtual_Currency source={0} item={1} currency={2} amount={3}", source, itemName, currency, amount));
        }

        public static void LogSpendVirtualCurrency(string source, string itemName, string currency, int amount)
        {
            Send(string.Format("Spend_Virtual_Currency source={0} item={1} currency={2} amount={3}", source, itemName, currency, amount));
        }

        public static void SetUserProperty(string name, string value)
        {
            Send(string.Format("User_Property {0}={1}", name, value));
        }

        private static void Send(string line)
        {
            // Every public method ends here, so this is the one place where reports leave the
            // class.
            Debug.Log("Analytics: " + line);
        }
    }
}
