/*
 * Builds one bike's tuning stats as a ScriptableObject: read_xml fills every public field except
 * _nitro from the element named after the bike in the Xml/Bikes text resource, and
 * read_upgrade_xml then adds upgrade bonuses on top of some of those fields. read_upgrade_xml
 * takes the upgrade levels from a PlayerPrefs string and the per-level bonus figures from the
 * Xml/bikesUpgrade resource. The bonuses are added with += to values that read_xml sets, so
 * read_xml has to run first. Each further call to read_upgrade_xml without a fresh read_xml adds
 * the bonuses again.
 */
namespace DragRacing {
    using System.Collections.Generic;
    using System;
    using System.Globalization;
    using System.Xml;
    using UnityEngine;
    
    
    /// <summary> 
    /// ////////////////////////////////////////////////
    /// ///////  Read John's Bikes Parameter  //////////
    /// //////////////////////////////////////////////
    /// </summary>
    public class JohnPlayerParameters : ScriptableObject {
        public float _weight; 
            
        public float _grip; 
        
        public float _wheelDiameter; 
        
        public float _gearRatio0; 
        
        public float _gearRatio1; 
        
        public float _gearRatio2; 
        
        public float _gearRatio3; 
        
        public float _gearRatio4; 
        
        public float _gearRatio5; 
        
        public float _gearRatio6; 
        
        public float _manualAcceleration; 
        
        public float _manualDeacceleration; 
        
        public float _autoAcceleration; 
        
        public float _autoDeacceleration; 

        public float _rpmLimit; 

        public float _rpmPeak; 
        
        public float _frontSprocket; 
        
        public float _rearSprocket; 
        
        public float _overHeatRPM; 

        public float _earlyChangeRate; 

        public float _goodChangeRate;

        public float _perfectChangeRate; 

        public float _lateChangeRate; 

        public bool _nitro;

        public int _bikeLevel;
        
        public string _basictype; 
        
        public string _biketype; 
        
        /// <summary>
        /// Loads and parses the whole resource on each call, then selects Bikes/&lt;bike_name&gt;,
        /// so bike_name must be a valid XML element name. If no element matches, node is null. If a
        /// listed attribute is absent, GetNamedItem returns null. Either way the next .Value access
        /// throws NullReferenceException, and the fields already assigned before it keep their new
        /// values.
        /// </summary>
        public void read_xml(string bike_name) {
            TextAsset bikes = ((TextAsset)(Resources.Load("Xml/Bikes")));
            XmlDocument xmlDoc1 = new XmlDocument();
            xmlDoc1.LoadXml(bikes.text);
            XmlNode node = xmlDoc1.SelectSingleNode(("Bikes/" + bike_name));
            this._basictype = node.Attributes.GetNamedItem("basictype").Value;
            this._biketype = node.Attributes.GetNamedItem("biketype").Value;
            // float.Parse uses the invariant culture, so the file's decimal separator is a dot on
            // every device.
            this._bikeLevel = int.Parse(node.Attributes.GetNamedItem("level").Value);
            this._weight = float.Parse(node.Attributes.GetNamedItem("w").Value, CultureInfo.InvariantCulture);
            this._grip = float.Parse(node.Attributes.GetNamedItem("grip").Value, CultureInfo.InvariantCulture);
            this._wheelDiameter = float.Parse(node.Attributes.GetNamedItem("wd").Value, CultureInfo.InvariantCulture);
            // The gear ratio at index 0 comes from attribute g_n, while g_1 to g_6 fill indices 1
            // to 6.
            this._gearRatio0 = float.Parse(node.Attributes.GetNamedItem("g_n").Value, CultureInfo.InvariantCulture);
            this._gearRatio1 = float.Parse(node.Attributes.GetNamedItem("g_1").Value, CultureInfo.InvariantCulture);
            this._gearRatio2 = float.Parse(node.Attributes.GetNamedItem("g_2").Value, CultureInfo.InvariantCulture);
            this._gearRatio3 = float.Parse(node.Attributes.GetNamedItem("g_3").Value, CultureInfo.InvariantCulture);
            this._gearRatio4 = float.Parse(node.Attributes.GetNamedItem("g_4").Value, CultureInfo.InvariantCulture);
            this._gearRatio5 = float.Parse(node.Attributes.GetNamedItem("g_5").Value, CultureInfo.InvariantCulture);
            this._gearRatio6 = float.Parse(node.Attributes.GetNamedItem("g_6").Value, CultureInfo.InvariantCulture);
            this._manualAcceleration = float.Parse(node.Attributes.GetNamedItem("ma").Value, CultureInfo.InvariantCulture);
            this._manualDeacceleration = float.Parse(node.Attributes.GetNamedItem("md").Value, CultureInfo.InvariantCulture);
            this._autoAcceleration = float.Parse(node.Attributes.GetNamedItem("aa").Value, CultureInfo.InvariantCulture);
            this._autoDeacceleration = float.Parse(node.Attributes.GetNamedItem("ad").Value, CultureInfo.InvariantCulture);
            this._rpmLimit = float.Parse(node.Attributes.GetNamedItem("rpm_limit").Value, CultureInfo.InvariantCulture);
            this._rpmPeak = float.Parse(node.Attributes.GetNamedItem("rpm_peak").Value, CultureInfo.InvariantCulture);
            this._frontSprocket = float.Parse(node.Attributes.GetNamedItem("fsprocket").Value, CultureInfo.InvariantCulture);
            this._rearSprocket = float.Parse(node.Attributes.GetNamedItem("rsprocket").Value, CultureInfo.InvariantCulture);
            // _overHeatRPM is read from attribute orate, not from one of the rpm_ attributes.
            this._overHeatRPM = float.Parse(node.Attributes.GetNamedItem("orate").Value, CultureInfo.InvariantCulture);
            this._earlyChangeRate = float.Parse(node.Attributes.GetNamedItem("early_change_rate").Value, CultureInfo.InvariantCulture);
            this._goodChangeRate = float.Parse(node.Attributes.GetNamedItem("good_change_rate").Value, CultureInfo.InvariantCulture);
            this._perfectChangeRate = float.Parse(node.Attributes.GetNamedItem("perfect_change_rate").Value, CultureInfo.InvariantCulture);
            this._lateChangeRate = float.Parse(node.Attributes.GetNamedItem("late_change_rate").Value, CultureInfo.InvariantCulture);
        }
        
        /// <summary>
        /// Reads PlayerPrefs key current + "Upg", e.g. "Bike1Upg" for current "Bike1". It expects
        /// comma-separated name#level pairs such as "engine#2,turbo#0". All seven names (engine,
        /// turbo, trans, ecu, nitro, wheels and frame) must be present, because each is read with
        /// the dictionary indexer, which throws KeyNotFoundException for a missing key.
        /// </summary>
        public void read_upgrade_xml(string current) {
            Dictionary<string, int> upgradedic = new Dictionary<string, int>();
            string john_bike_val = (current + "Upg");
            string bikename = current;
            string powerpack = PlayerPrefs.GetString(john_bike_val);
            Debug.Log(powerpack);
            // A missing key yields PlayerPrefs' default empty string, which splits into one entry
            // with no '#' part, so upgrade[1] throws IndexOutOfRangeException. A repeated name
            // makes Dictionary.Add throw ArgumentException, and a non-integer level makes
            // int.Parse throw.
            string[] upgradelist = powerpack.Split(',');
            int i = 0;
            for (i = 0; (i < upgradelist.Length); i = (i + 1)) {
                string[] upgrade = upgradelist[i].Split('#');
                upgradedic.Add(upgrade[0], int.Parse(upgrade[1]));
            }
            // The upgrade figures are looked up with the same Bikes/<name> path as the base stats,
            // but in their own resource file.
            TextAsset bikes = ((TextAsset)(Resources.Load("Xml/bikesUpgrade")));
            XmlDocument xmlDoc1 = new XmlDocument();
            xmlDoc1.LoadXml(bikes.text);
            XmlNode node = xmlDoc1.SelectSingleNode(("Bikes/" + bikename));

            // Each category builds an attribute name from a prefix and its level, e.g. engine
            // level 2 reads e2. The value is a comma list whose item 0 is skipped. Items 1 to 4
            // are multiplied by the level and added to _weight, _grip, _wheelDiameter and
            // _autoAcceleration in that order, so e2="x,5,0.1,0,3" adds 10, 0.2, 0 and 6. A level
            // of 0 or less skips the category, and a list with fewer than five items throws
            // IndexOutOfRangeException.
            if (upgradedic["engine"] > 0) {
                string engine = ("e" + upgradedic["engine"]);
                string upgrade_stat = node.Attributes.GetNamedItem(engine).Value;
                string[] Stat_list = upgrade_stat.Split(',');
                float powerincrse = float.Parse(Stat_list[1], CultureInfo.InvariantCulture) * upgradedic["engine"];
                float gripincrse = float.Parse(Stat_list[2], CultureInfo.InvariantCulture) * upgradedic["engine"];
                float diameterincrse = float.Parse(Stat_list[3], CultureInfo.InvariantCulture) * upgradedic["engine"];
                float speedincrse = float.Parse(Stat_list[4], CultureInfo.InvariantCulture) * upgradedic["engine"];
                _weight += powerincrse;
                _grip += gripincrse;
                _wheelDiameter += diameterincrse;
                _autoAcceleration += speedincrse;
            }
            // Same scheme with prefix t, so turbo level 1 reads t1.
            if (upgradedic["turbo"] > 0) {
                string engine = ("t" + upgradedic["turbo"]);
                string upgrade_stat = node.Attributes.GetNamedItem(engine).Value;
                string[] Stat_list = upgrade_stat.Split(',');
                float powerincrse = (float.Parse(Stat_list[1], CultureInfo.InvariantCulture) * upgradedic["turbo"]);
                float gripincrse = (float.Parse(Stat_list[2], CultureInfo.InvariantCulture) * upgradedic["turbo"]);
                float diameterincrse = (float.Parse(Stat_list[3], CultureInfo.InvariantCulture) * upgradedic["turbo"]);
                float speedincrse = (float.Parse(Stat_list[4], CultureInfo.InvariantCulture) * upgradedic["turbo"]);
                _weight += powerincrse;
                _grip += gripincrse;
                _wheelDiameter += diameterincrse;
                _autoAcceleration += speedincrse;
            }
            // Prefix tr keeps trans apart from turbo's t: trans level 1 reads tr1, not t1.
            if (upgradedic["trans"] > 0) {
                string engine = ("tr" + upgradedic["trans"]);
                string upgrade_stat = node.Attributes.GetNamedItem(engine).Value;
                string[] Stat_list = upgrade_stat.Split(',');
                float powerincrse = (float.Parse(Stat_list[1], CultureInfo.InvariantCulture) * upgradedic["trans"]);
                float gripincrse = (float.Parse(Stat_list[2], CultureInfo.InvariantCulture) * upgradedic["trans"]);
                float diameterincrse = (float.Parse(Stat_list[3], CultureInfo.InvariantCulture) * upgradedic["trans"]);
                float speedincrse = (float.Parse(Stat_list[4], CultureInfo.InvariantCulture) * upgradedic["trans"]);
                _weight += powerincrse;
                _grip += gripincrse;
                _wheelDiameter += diameterincrse;
                _autoAcceleration += speedincrse;
            }
            // Prefix el for the ecu level.
            if (upgradedic["ecu"] > 0) {
                string engine = ("el" + upgradedic["ecu"]);
                string upgrade_stat = node.Attributes.GetNamedItem(engine).Value;
                string[] Stat_list = upgrade_stat.Split(',');
                float powerincrse = (float.Parse(Stat_list[1], CultureInfo.InvariantCulture) * upgradedic["ecu"]);
                float gripincrse = (float.Parse(Stat_list[2], CultureInfo.InvariantCulture) * upgradedic["ecu"]);
                float diameterincrse = (float.Parse(Stat_list[3], CultureInfo.InvariantCulture) * upgradedic["ecu"]);
                float speedincrse = (float.Parse(Stat_list[4], CultureInfo.InvariantCulture) * upgradedic["ecu"]);
                _weight += powerincrse;
                _grip += gripincrse;
                _wheelDiameter += diameterincrse;
                _autoAcceleration += speedincrse;
            }
            // Prefix n. Besides the four additions, this is the only category that changes _nitro,
            // and it only ever sets it to true, so a nitro level of 0 leaves _nitro at whatever
            // value it already holds.
            if (upgradedic["nitro"] > 0) {
                string engine = ("n" + upgradedic["nitro"]);
                string upgrade_stat = node.Attributes.GetNamedItem(engine).Value;
                string[] Stat_list = upgrade_stat.Split(',');
                float powerincrse = (float.Parse(Stat_list[1], CultureInfo.InvariantCulture) * upgradedic["nitro"]);
                float gripincrse = (float.Parse(Stat_list[2], CultureInfo.InvariantCulture) * upgradedic["nitro"]);
                float diameterincrse = (float.Parse(Stat_list[3], CultureInfo.InvariantCulture) * upgradedic["nitro"]);
                float speedincrse = (float.Parse(Stat_list[4], CultureInfo.InvariantCulture) * upgradedic["nitro"]);
                _weight += powerincrse;
                _grip += gripincrse;
                _wheelDiameter += diameterincrse;
                _autoAcceleration += speedincrse;
                _nitro = true;
            }
            // Prefix w for the wheels level.
            if (upgradedic["wheels"] > 0) {
                string engine = ("w" + upgradedic["wheels"]);
                string upgrade_stat = node.Attributes.GetNamedItem(engine).Value;
                string[] Stat_list = upgrade_stat.Split(',');
                float powerincrse = (float.Parse(Stat_list[1], CultureInfo.InvariantCulture) * upgradedic["wheels"]);
                float gripincrse = (float.Parse(Stat_list[2], CultureInfo.InvariantCulture) * upgradedic["wheels"]);
                float diameterincrse = (float.Parse(Stat_list[3], CultureInfo.InvariantCulture) * upgradedic["wheels"]);
                float speedincrse = (float.Parse(Stat_list[4], CultureInfo.InvariantCulture) * upgradedic["wheels"]);
                _weight += powerincrse;
                _grip += gripincrse;
                _wheelDiameter += diameterincrse;
                _autoAcceleration += speedincrse;
            }
            // Prefix f for the frame level. This is the last category, so its additions land on
            // top of all the others.
            if (upgradedic["frame"] > 0) {
                string engine = ("f" + upgradedic["frame"]);
                string upgrade_stat = node.Attributes.GetNamedItem(engine).Value;
                string[] Stat_list = upgrade_stat.Split(',');
                float powerincrse = (float.Parse(Stat_list[1], CultureInfo.InvariantCulture) * upgradedic["frame"]);
                float gripincrse = (float.Parse(Stat_list[2], CultureInfo.InvariantCulture) * upgradedic["frame"]);
                float diameterincrse = (float.Parse(Stat_list[3], CultureInfo.InvariantCulture) * upgradedic["frame"]);
                float speedincrse = (float.Parse(Stat_list[4], CultureInfo.InvariantCulture) * upgradedic["frame"]);
                _weight += powerincrse;
                _grip += gripincrse;
                _wheelDiameter += diameterincrse;
                _autoAcceleration += speedincrse;
            }
        }
    }
}
