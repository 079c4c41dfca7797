/*
 * Keeps one lazily created shared instance that splits a server string of comma-separated
 * name#value pairs and looks up values by enum member name. SetServerTimer_Data must run first: it
 * stores the pairs and parses the ServerTimeStamp value into the launch time.
 */
using System;
using UnityEngine;

public class ServerTimerInfo
{
    /// <summary>
    /// Created on the first read of Instance. The getter takes no lock.
    /// </summary>
    private static ServerTimerInfo _instance = null;

    public static ServerTimerInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ServerTimerInfo();
            }
            return _instance;
        }
    }

    public enum CountDownTimers
    {
        ServerTimeStamp,
        Multiplayer,
        TestMatch,
    }

    private string[] dataPairs;
    private char pairsSeparator = ',';
    private char internalSeparator = '#';

    public ServerTimerInfo()
    {
        
    }

    public DateTime? ServerDateTimeAtLaunch { get; private set; }

    public bool IsTimeGettingDone { get; set; }

    public void SetServerTimer_Data(string serverData)
    {
        // The split pairs are kept for later calls to GetCountDownTimers.
        dataPairs = serverData.Split(pairsSeparator);

        string datetimeStamp = GetCountDownTimers(CountDownTimers.ServerTimeStamp);
        // An absent stamp returns an empty string, which fails the exact "day/month/year==time"
        // pattern, so ParseExact throws FormatException.
        ServerDateTimeAtLaunch = DateTime.ParseExact(datetimeStamp, "dd/M/yyyy==HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
    }

    public string GetCountDownTimers(CountDownTimers countDownElement)
    {
        if(dataPairs == null)
        {
            Debug.Log("[ServerTimerInfo] : dataPairs are empty !! Is SetCountDownTimer_Data() called ?");
            return string.Empty;
        }

        for (int i = 0; i < dataPairs.Length; i++)
        {
            // Contains is a substring test, so a pair whose text merely includes the name gets
            // through; the check below requires an exact name.
            if (dataPairs[i].Contains(countDownElement.ToString()))
            {
                string[] data = dataPairs[i].Split(internalSeparator);

                // A pair that does not split into exactly two parts ends the search with an empty
                // result, and later pairs are not tried.
                if(data.Length != 2)
                {
                    Debug.Log("[ServerTimerInfo] : CountDown Element pair with '" + internalSeparator + "' separator not found !!");
                    return string.Empty;
                }

                if(data[0] == countDownElement.ToString())
                {
                    return data[1];
                }
            }
        }

        Debug.Log("[ServerTimerInfo] : Element, " + countDownElement.ToString() + " not found");
        return string.Empty;
    }
}
