// Stands in for Firebase Remote Config (Firebase.RemoteConfig): there is no remote side here,
// so a fetch brings nothing new and every value is the default the game set with SetDefaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
	public static class FirebaseRemoteConfig
	{
		private static readonly Dictionary<string, string> s_Defaults = new Dictionary<string, string>();

		public static void SetDefaults(IDictionary<string, object> defaults)
		{
			foreach (var pair in defaults)
			{
				s_Defaults[pair.Key] = pair.Value is bool b ? (b ? "true" : "false") : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
			}
		}

		public static Task FetchAsync(TimeSpan cacheExpiration)
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Always false in this stub, since there are no fetched values to activate; Firebase
		/// returns true when it activates a fetched config.
		/// </summary>
		public static bool ActivateFetched()
		{
			return false;
		}

		public static ConfigValue GetValue(string key)
		{
			string value;
			s_Defaults.TryGetValue(key, out value);
			return new ConfigValue(value ?? string.Empty);
		}
	}

	public struct ConfigValue
	{
		private readonly string m_Value;

		internal ConfigValue(string value)
		{
			m_Value = value;
		}

		public string StringValue { get { return m_Value ?? string.Empty; } }

		public bool BooleanValue { get { return StringValue == "true" || StringValue == "1"; } }

		public long LongValue
		{
			get
			{
				long value;
				long.TryParse(StringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
				return value;
			}
		}

		public double DoubleValue
		{
			get
			{
				double value;
				double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
				return value;
			}
		}
	}
}
