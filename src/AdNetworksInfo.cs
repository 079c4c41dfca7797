/*
 * Holds one shared, lazily created set of ad network settings: a status flag and a list of names
 * for each ad format.
 */
using System;
using System.Collections.Generic;

public class AdNetworksInfo
{
    public AdNetworksInfo()
    {

    }


    static AdNetworksInfo _instance = null;
    public static AdNetworksInfo Instance
    {
        get
        {
            // Created on first read, and later reads return that same object.
            if (_instance == null)
                _instance = new AdNetworksInfo();

            return _instance;
        }
    }

    public bool IsGettingProperlyDone { get; set; }

    /// <summary>
    /// Each list is null until a caller assigns one.
    /// </summary>
    public List<String> BannerAdsPriority { get; set; }
    public List<String> InterstitialAdsPriority { get; set; }
    public List<String> VideoAdsPriority { get; set; }


}
