/*
 * Subscribes two static handlers to the Firebase Messaging token and message events. The attribute
 * runs Init before the first scene loads, so no instance of the component is needed.
 */
using UnityEngine;
using Firebase.Analytics;
using Firebase.Messaging;

namespace FBase
{
	public class FirebaseNotification : MonoBehaviour
	{

		[UnityEngine.RuntimeInitializeOnLoadMethodAttribute(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
		public static void Init()
		{
			Firebase.Messaging.FirebaseMessaging.TokenReceived += TokenReceived;
			Firebase.Messaging.FirebaseMessaging.MessageReceived += MessageReceived;
		}
		
		public static void TokenReceived(object sender, TokenReceivedEventArgs args)
		{
		}

		public static void MessageReceived(object sender, MessageReceivedEventArgs args)
		{
		}
	}
}
