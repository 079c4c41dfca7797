/*
 * Loads a screen layout from an XML resource into two parallel static lists, and keeps the game's
 * shared player, bike and upgrade state in static fields that other scripts read and write. Awake
 * fills elementList with Element records and objectList with the scene object of the same name, so
 * index i in one pairs with index i in the other. The delete helpers remove from both lists at the
 * same index to keep that pairing. Stats and upgrades are stored in PlayerPrefs as comma-separated
 * key#value strings, which matching read and write methods move into and out of the dictionaries.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using Privador;
namespace DragRacing
{
    public class GameInfo : MonoBehaviour
    {
        /// <summary>
        /// Reference resolution that layout coordinates are authored for; Awake divides the real
        /// screen size by these values.
        /// </summary>
        public float targetWidth = 1024.0f;
        public float targetHeight = 768.0f;

        public string fileName;
        public bool readXML;

        /// <summary>
        /// Screen-to-reference scale factors set in Awake; for example, a 2048-pixel-wide screen
        /// gives aspectWidth = 2048 / 1024 = 2.
        /// </summary>
        public static float aspectWidth;
        public static float aspectHeight;
        /// <summary>
        /// Parallel to objectList: both lists are appended together in Awake and removed together
        /// in DeleteElement, and handleCommon indexes one by the position found in the other.
        /// </summary>
        public static List<Element> elementList = new List<Element>();
        public static List<GameObject> objectList = new List<GameObject>();
        /// <summary>
        /// Scene objects currently shown; GameManager.handleCommon deactivates and clears these
        /// before it activates the next page.
        /// </summary>
        public static List<GameObject> currentActiveObj = new List<GameObject>();

        public static float defaultZValue = 6.66f;
        public static List<Element> selectedElements = new List<Element>();
        static XmlNodeList _xlist; 				// nodelist to iterate for reading records

        public static int MAX_WIDTH = 1024;
        public static int MAX_HEIGHT = 768;

        //Global value
        public static int playerMoney = 0;
        /// <summary>
        /// Keyed by upgrade slot name; readAvailUpgrade fills this dictionary and currUpgEquip from
        /// the same entries, so both hold the same keys, which writeAvailUpgrade needs.
        /// </summary>
        public static Dictionary<string, int> currUpgAvail = new Dictionary<string, int>();
        public static Dictionary<string, int> currUpgEquip = new Dictionary<string, int>();
        public static Dictionary<string, float> overviewStats = new Dictionary<string, float>();
        public static Dictionary<string, float> currBikeStats = new Dictionary<string, float>();

        public static string currBike;
        /// <summary>
        /// Set by readBikeUpgradedData: the bike's base values plus the bonus of every equipped
        /// upgrade.
        /// </summary>
        public static int currGrip;
        public static int currWeight;
        public static int currPower;

        
        /// <summary>
        /// Caps read from the same bike XML node as the current values.
        /// </summary>
        public static int maxGrip;
        public static int maxWeight;
        public static int maxPower;

        public static bool music;
        public static bool sfx;

        public static string tableId;
        public static string playerName;
        public static string tableName;

        public static string prevCommonButton;
        
        void Awake()
        {
            // targetWidth is a float, so this is float division and keeps fractional scales such
            // as 1.25.
            aspectWidth = Screen.width / targetWidth;
            aspectHeight = Screen.height / targetHeight;

            if (readXML)
            {
                XmlDocument xmlDoc = new XmlDocument();
                // fileName picks which layout under the Resources/Xml folder is parsed.
                TextAsset txtAssets = (TextAsset)Resources.Load("Xml/" + fileName);
                xmlDoc.LoadXml(txtAssets.text);

                // Each Object/Type node becomes one Element; every attribute read below must
                // exist, because GetNamedItem returns null for a missing one and reading .Value
                // then throws.
                _xlist = xmlDoc.SelectNodes("Object/Type");
                foreach (XmlNode node in _xlist)
                {
                    Element el = ScriptableObject.CreateInstance<Element>();

                    el.name = node.Attributes.GetNamedItem("name").Value;
                    el.grouped = node.Attributes.GetNamedItem("grouped").Value;
                    el.type = node.Attributes.GetNamedItem("type").Value;
                    el.page = node.Attributes.GetNamedItem("page").Value;
                    el.subPart = node.Attributes.GetNamedItem("subPart").Value;
                    el.order = int.Parse(node.Attributes.GetNamedItem("order").Value);
                    el.isClone = int.Parse(node.Attributes.GetNamedItem("isClone").Value);

                    // InvariantCulture makes "1.5" parse the same on devices whose locale uses a
                    // comma as the decimal separator.
                    float posx = float.Parse(node.Attributes.GetNamedItem("x").Value, CultureInfo.InvariantCulture);
                    float posy = float.Parse(node.Attributes.GetNamedItem("y").Value, CultureInfo.InvariantCulture);
                    float posz = float.Parse(node.Attributes.GetNamedItem("z").Value, CultureInfo.InvariantCulture);

                    el.screenPos = new Vector3(posx, posy, posz);

                    float kx = float.Parse(node.Attributes.GetNamedItem("w").Value, CultureInfo.InvariantCulture);
                    float ky = float.Parse(node.Attributes.GetNamedItem("h").Value, CultureInfo.InvariantCulture);

                    // Only width and height come from the XML; the z scale is fixed at 1.
                    el.screenScale = new Vector3(kx, ky, 1.0f);

                    elementList.Add(el);

                    // GameObject.Find only returns active objects, so an inactive or missing
                    // object stores null here; it is still added to keep the index pairing with
                    // elementList.
                    objectList.Add(GameObject.Find(el.name));

                    el = null;
                }
            }
        }

        void Update()
        {

        }

        public static void readOverviewStats()
        {
            // Cleared first so that a second read replaces the values rather than merging with
            // them.
            overviewStats.Clear();
            // Stored as "key#value" pairs joined by commas, e.g. "tSpeed#0,tBikes#1" gives tSpeed
            // = 0 and tBikes = 1.
            string overviewStatsTemp = PlayerPrefs.GetString("overview");
            string[] statString = overviewStatsTemp.Split(',');
            for (int i = 0; i < statString.Length; i++)
            {
                string[] statString2 = statString[i].Split('#');
                // If a key repeats, the first occurrence wins and later ones are ignored.
                if (!overviewStats.ContainsKey(statString2[0]))
                {
                    overviewStats.Add(statString2[0], float.Parse(statString2[1], CultureInfo.InvariantCulture));
                }
            }
        }

        public static void writeOverviewStats()
        {
            string txt = string.Empty;

            foreach (KeyValuePair<string, float> entry in overviewStats)
            {
                // InvariantCulture writes "." as the decimal point, which is what
                // readOverviewStats parses back.
                string currPair = entry.Key + "#" + entry.Value.ToString(CultureInfo.InvariantCulture);
                txt = txt + currPair + ",";
            }
            // Drops the comma that follows the last pair.
            txt = txt.Substring(0, txt.Length - 1);
            PlayerPrefs.SetString("overview", txt);
            PlayerPrefs.Save();
        }

        //Stats related

        public static void readCurrBikeStats(string bikeName)
        {
            currBikeStats.Clear();
            // Each bike has its own key, e.g. "bike1Stats" for bike1, in the same format as the
            // overview stats.
            string currBikeStatsTemp = PlayerPrefs.GetString(bikeName + "Stats");
            string[] statString = currBikeStatsTemp.Split(',');
            for (int i = 0; i < statString.Length; i++)
            {
                string[] statString2 = statString[i].Split('#');
                if (!currBikeStats.ContainsKey(statString2[0]))
                {
                    currBikeStats.Add(statString2[0], float.Parse(statString2[1], CultureInfo.InvariantCulture));
                }
            }
        }

        public static void writeCurrBikeStats(string bikeName)
        {
            string txt = string.Empty;

            foreach (KeyValuePair<string, float> entry in currBikeStats)
            {
                string currPair = entry.Key + "#" + entry.Value.ToString(CultureInfo.InvariantCulture);
                txt = txt + currPair + ",";
            }
            txt = txt.Substring(0, txt.Length - 1);
            PlayerPrefs.SetString(bikeName + "Stats", txt);
            PlayerPrefs.Save();
        }

        //Upgrade related

        public static void readAvailUpgrade(string bikeName)
        {
            // Both dictionaries are cleared and refilled from the same entries, so they end up
            // with identical key sets.
            currUpgEquip.Clear();
            currUpgAvail.Clear();
            
            // Each entry has three fields, e.g. "engine#0#1": field 1 (0) goes to currUpgEquip and
            // field 2 (1) goes to currUpgAvail.
            string availUpgTemp = PlayerPrefs.GetString(bikeName + "Upg");
            string[] upgString = availUpgTemp.Split(',');
            for (int i = 0; i < upgString.Length; i++)
            {
                string[] upgString2 = upgString[i].Split('#');
                if (!currUpgEquip.ContainsKey(upgString2[0]))
                {
                    currUpgEquip.Add(upgString2[0], int.Parse(upgString2[1]));
                }

                if (!currUpgAvail.ContainsKey(upgString2[0]))
                {
                    currUpgAvail.Add(upgString2[0], int.Parse(upgString2[2]));
                }
            }

        }

        public static void writeAvailUpgrade(string bikeName)
        {
            string txt = string.Empty;

            foreach (KeyValuePair<string, int> entry in currUpgAvail)
            {
                // Rebuilds the three-field entry that readAvailUpgrade parses; the lookup throws
                // unless currUpgEquip has the same key, so readAvailUpgrade must run before this.
                string currPair = entry.Key + "#" + currUpgEquip[entry.Key] + "#" + entry.Value;
                txt = txt + currPair + ",";
            }
            txt = txt.Substring(0, txt.Length - 1);
            PlayerPrefs.SetString(bikeName + "Upg", txt);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Needs currUpgEquip filled by readAvailUpgrade with all seven slot keys used below; the
        /// bike's XML node stores "power,weight,grip" triples.
        /// </summary>
        public static void readBikeUpgradedData(string bike)
        {
            XmlNode xmlNode;

            XmlDocument xmlDoc = new XmlDocument();

            TextAsset txtAssets = (TextAsset)Resources.Load("Xml/bikesUpgrade");
            xmlDoc.LoadXml(txtAssets.text);
            xmlNode = xmlDoc.SelectSingleNode("Bikes/" + bike);
            // bStart holds the base triple that each equipped upgrade adds to.
            string bikeStart = xmlNode.Attributes.GetNamedItem("bStart").Value;
            string[] sStart = bikeStart.Split(',');
            currPower = int.Parse(sStart[0]);
            currWeight = int.Parse(sStart[1]);
            currGrip = int.Parse(sStart[2]);

            // A level of 0 means nothing is equipped; otherwise the attribute name is the slot
            // prefix plus the level. For example, with bStart "10,50,5" and engine 2 reading e2 =
            // "3,-1,0", the values become power 13, weight 49 and grip 5.
            if (GameInfo.currUpgEquip["engine"] > 0)
            {
                string itemStat = xmlNode.Attributes.GetNamedItem("e" + GameInfo.currUpgEquip["engine"]).Value;
                string[] split = itemStat.Split(',');
                currPower = currPower + int.Parse(split[0]);
                currWeight = currWeight + int.Parse(split[1]);
                currGrip = currGrip + int.Parse(split[2]);    
            }

            if (GameInfo.currUpgEquip["turbo"] > 0)
            {
                string itemStat = xmlNode.Attributes.GetNamedItem("t" + GameInfo.currUpgEquip["turbo"]).Value;
                string[] split = itemStat.Split(',');
                currPower = currPower + int.Parse(split[0]);
                currWeight = currWeight + int.Parse(split[1]);
                currGrip = currGrip + int.Parse(split[2]);   
            }

            if (GameInfo.currUpgEquip["trans"] > 0)
            {
                string itemStat = xmlNode.Attributes.GetNamedItem("tr" + GameInfo.currUpgEquip["trans"]).Value;
                string[] split = itemStat.Split(',');
                currPower = currPower + int.Parse(split[0]);
                currWeight = currWeight + int.Parse(split[1]);
                currGrip = currGrip + int.Parse(split[2]);   
            }

            if (GameInfo.currUpgEquip["ecu"] > 0)
            {
                string itemStat = xmlNode.Attributes.GetNamedItem("el" + GameInfo.currUpgEquip["ecu"]).Value;
                string[] split = itemStat.Split(',');
                currPower = currPower + int.Parse(split[0]);
                currWeight = currWeight + int.Parse(split[1]);
                currGrip = currGrip + int.Parse(split[2]);   
            }

            if (GameInfo.currUpgEquip["nitro"] > 0)
            {
                string itemStat = xmlNode.Attributes.GetNamedItem("n" + GameInfo.currUpgEquip["nitro"]).Value;
                string[] split = itemStat.Split(',');
                currPower = currPower + int.Parse(split[0]);
                currWeight = currWeight + int.Parse(split[1]);
                currGrip = currGrip + int.Parse(split[2]);   
            }

            if (GameInfo.currUpgEquip["wheels"] > 0)
            {
                string itemStat = xmlNode.Attributes.GetNamedItem("w" + GameInfo.currUpgEquip["wheels"]).Value;
                string[] split = itemStat.Split(',');
                currPower = currPower + int.Parse(split[0]);
                currWeight = currWeight + int.Parse(split[1]);
                currGrip = currGrip + int.Parse(split[2]);   
            }

            if (GameInfo.currUpgEquip["frame"] > 0)
            {
                string itemStat = xmlNode.Attributes.GetNamedItem("f" + GameInfo.currUpgEquip["frame"]).Value;
                string[] split = itemStat.Split(',');
                currPower = currPower + int.Parse(split[0]);
                currWeight = currWeight + int.Parse(split[1]);
                currGrip = currGrip + int.Parse(split[2]);   
            }

            // bikeStart is reused here to hold the bMax triple.
            bikeStart = xmlNode.Attributes.GetNamedItem("bMax").Value;
            string[] sMax = bikeStart.Split(',');
            maxPower = int.Parse(sMax[0]);
            maxWeight = int.Parse(sMax[1]);
            maxGrip = int.Parse(sMax[2]);
            
        }

        /// <summary>
        /// Linear search in list order that returns the first element with this name, or null if
        /// none matches.
        /// </summary>
        public static Element GetElement(string name)
        {
            Element el = null;

            foreach (Element el1 in elementList)
            {
                if (el1.name == name)
                {
                    el = el1;
                    break;
                }
            }

            return el;
        }

        /// <summary>
        /// Returns the first element on the page with this type, or null.
        /// </summary>
        public static Element GetElement(string type, string page)
        {
            Element el = null;

            foreach (Element el1 in elementList)
            {
                if (el1.type == type && el1.page == page)
                {
                    el = el1;
                    break;
                }
            }

            return el;
        }

        /// <summary>
        /// First match on all four keys, or null; elements sharing these keys differ only in
        /// isClone, which this overload ignores.
        /// </summary>
        public static Element GetElement(string type, int order, string page, string subPart)
        {
            Element el = null;
            foreach (Element el1 in elementList)
            {
                if (el1.type == type && el1.order == order && el1.page == page && el1.subPart == subPart)
                {
                    el = el1;
                    break;
                }
            }

            return el;
        }

        /// <summary>
        /// Same as the four-key lookup but also matches isClone, so a specific copy can be picked
        /// out.
        /// </summary>
        public static Element GetElement(string type, int order, int isClone, string page, string subPart)
        {
            Element el = null;

            foreach (Element el1 in elementList)
            {
                if (el1.type == type && el1.order == order && el1.isClone == isClone && el1.page == page && el1.subPart == subPart)
                {
                    el = el1;
                    break;
                }
            }

            return el;
        }

        /// <summary>
        /// Counts the elements of a type within one page section.
        /// </summary>
        public static int GetScrollCount(string type, string page, string subPart)
        {
            int count = 0;

            foreach (Element el1 in elementList)
            {
                if (el1.type == type && el1.page == page && el1.subPart == subPart)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Counts entries sharing type, order and page regardless of subPart or isClone.
        /// </summary>
        public static int GetCloneCount(string type, int order, string page)
        {
            int count = 0;

            foreach (Element el1 in elementList)
            {
                if (el1.type == type && el1.order == order && el1.page == page)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns the position of the first element with el's name, which is also its index in
        /// objectList; if no name matches, the loop runs to the end and elementList.Count is
        /// returned.
        /// </summary>
        public static int GetObjectListNum(Element el)
        {
            int count = 0;
            foreach (Element el1 in elementList)
            {
                if (el1.name == el.name)
                {
                    break;
                }
                count++;
            }
            return count;
        }

        /// <summary>
        /// Has no break, so it returns the last match in list order rather than the first.
        /// </summary>
        public static Element GetLastClone(string type, int order, string page, string subPart)
        {
            Element el = null;

            foreach (Element el1 in elementList)
            {
                if (el1.type == type && el1.order == order && el1.page == page && el1.subPart == subPart)
                {
                    el = el1;
                }
            }

            return el;
        }

        /// <summary>
        /// Removes the first element with this name and the object at the same index, keeping both
        /// lists aligned.
        /// </summary>
        public static void DeleteElement(string name)
        {
            int count = 0;

            foreach (Element el1 in elementList)
            {
                if (el1.name == name)
                {
                    // The break right after removal is required: continuing a foreach over a List
                    // after changing it throws InvalidOperationException.
                    elementList.RemoveAt(count);
                    objectList.RemoveAt(count);
                    break;
                }
                count++;
            }
        }

        /// <summary>
        /// Same removal as the name overload, matched by el's name rather than by reference.
        /// </summary>
        public static void DeleteElement(Element el)
        {
            int count = 0;

            foreach (Element el1 in elementList)
            {
                if (el1.name == el.name)
                {
                    elementList.RemoveAt(count);
                    objectList.RemoveAt(count);
                    break;
                }
                count++;
            }
        }

        /// <summary>
        /// Reads the bike's level attribute from the separate Xml/Bikes resource rather than from
        /// bikesUpgrade.
        /// </summary>
        public static int getBikeLevel(string bike)
        {
            XmlNode xmlNode;

            XmlDocument xmlDoc = new XmlDocument();

            TextAsset txtAssets = (TextAsset)Resources.Load("Xml/Bikes");
            xmlDoc.LoadXml(txtAssets.text);
            xmlNode = xmlDoc.SelectSingleNode("Bikes/" + bike);
            int bikeLevel = int.Parse(xmlNode.Attributes.GetNamedItem("level").Value);
            return bikeLevel;
        }
    }
}
