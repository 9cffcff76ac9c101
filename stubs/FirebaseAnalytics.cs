// Stand-in for the Firebase Analytics service (Firebase.Analytics): nothing is sent anywhere; each
// event and user property is written to the console with its parameters.
using System;
using System.Linq;

namespace Firebase.Analytics
{
    public class Parameter
    {
        internal string m_Text;
        public Parameter(string name, string value) { m_Text = name + "=" + value; }
        public Parameter(string name, double value) { m_Text = name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        public const string ParameterCurrency = "currency";
        public const string ParameterValue = "value";
        public const string EventEcommercePurchase = "ecommerce_purchase";

        public static void LogEvent(string name, string parameterName, int parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }
        public static void LogEvent(string name, string parameterName, double parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }

        /// <summary>
        /// Prints any name, whereas the real SDK rejects event names that break its rules, such as
        /// names longer than 40 characters.
        /// </summary>
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Console.WriteLine("[analytics] " + name + " " + string.Join(" ", parameters.Select(p => p.m_Text)));
        }

        public static void SetUserProperty(string name, string property)
        {
            Console.WriteLine("[analytics] user " + name + "=" + property);
        }
    }
}
