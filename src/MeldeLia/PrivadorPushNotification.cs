/*
 * Push-notification component in which every member, including the static handler taking a
 * message, extra data and an active flag, has an empty body.
 */
using UnityEngine;
using MeldeLia;
using System.Collections.Generic;
using OneSignalPush.MiniJSON;

namespace MeldeLia
{
    public class PrivadorPushNotification : MonoBehaviour
    {
        public PrivadorPushNotification()
        {}

        // Use this for initialization
        void Start()
        {}

        private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {}
    }
}
