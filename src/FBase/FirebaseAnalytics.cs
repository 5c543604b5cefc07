/*
 * Thin static wrapper over Firebase Analytics. When the component awakes, it enables collection
 * and logs the login event. The static methods forward screen names, and events with no parameter
 * or with one string, int, long or double parameter.
 */
using UnityEngine;
using Firebase.Analytics;

namespace FBase
{
	public class FirebaseAnalytics : MonoBehaviour
	{
		void Awake()
		{
			Firebase.Analytics.FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);
			Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin);
		}

		public static void SetCurrentScreen(string screen_name)
		{
			// The same string is passed as both the screen name and the screen class.
			Firebase.Analytics.FirebaseAnalytics.SetCurrentScreen(screen_name, screen_name);
		}

		public static void LogEvent(string name)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent(name);
		}

		public static void LogEvent(string name,string param_name,string param)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent(name,param_name,param);
		}

		public static void LogEvent(string name,string param_name,int param)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent(name,param_name,param);
		}
		
		public static void LogEvent(string name,string param_name,long param)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent(name,param_name,param);
		}
		
		public static void LogEvent(string name,string param_name,double param)
		{
			Firebase.Analytics.FirebaseAnalytics.LogEvent(name,param_name,param);
		}
	}

}
