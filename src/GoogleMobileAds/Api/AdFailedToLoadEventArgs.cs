using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Class used to send information about an ad failed event.
    /// </summary>
    public class AdFailedToLoadEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the message that was received due to the ad request failed.
        /// </summary>
        /// <returns>The message.</returns>
        public string Message { get; set; }
    }
}
