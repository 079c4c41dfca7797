/*
 * Keeps an in-memory log of chat messages and sends each one as a line of text with four
 * '_'-separated fields. Messages can only be added while chat is enabled. Enabling chat clears the
 * log and restarts the elapsed-time clock, which advances only while chat is on. The log stays
 * sorted by timestamp. It can also report gaps in one sender's message ids.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using RotaryHeart.Lib.SerializableDictionary;
using System;
using System.Globalization;



public class ChatMessenger : MonoBehaviour
{
    
    
    public class PrivateMessage
    {
        public int id;
        public int user;
        public string message;
        public float timeStamp;

        public PrivateMessage(int index, int usr, string msg, float ts)
        {
            this.id = index;
            this.user = usr;
            this.message = msg;
            this.timeStamp = ts;
        }

        /// <summary>
        /// Parses "id_user_text_time", for example "3_7_hi~there_12.50" gives id 3, user 7,
        /// "hi_there" and 12.5. Any other part count leaves every field at its default (0 or null),
        /// and a field that fails to parse stays 0.
        /// </summary>
        public PrivateMessage(string data)
        {
            string[] items = data.Split('_');
            if (items != null)
            {
                if (items.Length == 4)
                {
                    // Parse data
                    for (int i = 0; i < items.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                int.TryParse(items[i], out id);
                                break;
                            case 1:
                                int.TryParse(items[i], out user);
                                break;
                            case 2:
                                // Reverses the escaping done in Serialize.
                                string msg = items[i].Replace('~', '_');
                                msg = msg.Replace('`', '#');
                                message = msg;
                                break;
                            case 3:
                                float.TryParse(items[i], NumberStyles.Float, CultureInfo.InvariantCulture, out timeStamp);
                                break;
                        }
                    }
                }
            }
        }

        public string Serialize()
        {
            // Serialize data
            string msg = message.Replace('_', '~');
            // '_' is escaped so the split back into four fields still works, and '#' is escaped so
            // the text can't cut a packet that is split on '#', as FakeClient.ValidatePacket does.
            msg = msg.Replace('#', '`');
            // The timestamp is kept to two decimals with invariant formatting, so 3.14159 goes out
            // as "3.14" whatever the device locale.
            string sData = string.Format("{0}_{1}_{2}_{3}", id, user, msg, timeStamp.ToString("0.00", CultureInfo.InvariantCulture));
            return sData;
        }
    }

    private List<PrivateMessage> messages = new List<PrivateMessage>();
    public int MessageIndex { get; set; }
    private float timeElapsedSinceStart = 0f;

    private void Start()
    {
        ResetMessages();
    }

    private void Update()
    {
        if (enableChat)
        {
            timeElapsedSinceStart += Time.deltaTime;
        }
    }
    
    public List<PrivateMessage> GetMessages()
    {
        return messages;
    }

    public float GetTimeElapsed()
    {
        return timeElapsedSinceStart;
    }

    private void ResetMessages()
    {
        MessageIndex = 0;
        messages.Clear();
        timeElapsedSinceStart = 0;
    }

    private bool enableChat = false;

    public bool IsChatEnabled()
    {
        return enableChat;
    }
    public void EnableChat(bool isEnabled)
    {
        enableChat = isEnabled;
        // Turning chat on always starts from an empty log and zero time; turning it off keeps the
        // log.
        if (isEnabled) ResetMessages();
    }

    /// <summary>
    /// Returns the ids missing between the lowest and highest id seen from that user. For ids 2, 5
    /// and 6 it returns 3 and 4. Gaps before the first id or after the last are not reported, and
    /// fewer than two ids give an empty list.
    /// </summary>
    public List<int> CheckForLostIndices(int opponentId)
    {
        List<int> indices = new List<int>();
        List<int> lostIndices = new List<int>();
        foreach(var msg in messages)
        {
            if (msg.user == opponentId)
            {
                indices.Add(msg.id);
            }
        }
        indices.Sort();
        for (int i = 1; i < indices.Count; i++)
        {
            // With duplicate ids such as 4 and 4, this loop runs from 5 while below 4, so it adds
            // nothing.
            for (int j = indices[i - 1] + 1; j < indices[i]; j++)
            {
                lostIndices.Add(j);
            }
        }
        lostIndices.Sort();

        return lostIndices;
    }
    
    public bool AddMessage(PrivateMessage msg)
    {
        if (!enableChat) return false;
        messages.Add(msg);
        // OrderBy is stable, so equal timestamps keep their arrival order. The field now points to
        // a new list, so a list returned earlier by GetMessages does not see this message.
        messages = messages.OrderBy(m => m.timeStamp).ToList();
        return true;
    }

    /// <summary>
    /// Matches on the message id, not the list position, and returns null when no message has that
    /// id.
    /// </summary>
    public PrivateMessage GetMessageByIndex(int index)
    {
        foreach (var msg in messages)
        {
            if (msg.id == index)
                return msg;
        }
        return null;
    }
}
