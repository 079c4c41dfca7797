/*
 * Loads one race's opponent settings from the "Xml/career" text resource into this
 * ScriptableObject's public fields. read_xml parses the whole XML text on each call, selects one
 * race element by level and race name, and copies its attributes into the fields one by one, so
 * the fields hold nothing meaningful until it has run. Integers are parsed with the device culture
 * and floats with the invariant culture.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

namespace DragRacing
{
	public class AiPlayerParameters : ScriptableObject
	{
		public float _weight;
		public float _grip;
		
		public float _wheelDiameter;
		
		/// <summary>
		/// Seven gear ratios: the first is read from attribute "g_n" and the rest from "g_1" to
		/// "g_6".
		/// </summary>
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

        public int _bikeType;
        public int _bikeColor;
        public int _aiTexture;

        public float _racePrize;

        public int _trackLength;

        

		
		/// <summary>
		/// Both arguments are element names joined into a path under the root element; for example,
		/// "Level2" and "Race3" give "Career/Level2/Race3". If no element matches, node is null and
		/// the first attribute read throws. A missing attribute also throws, so every attribute
		/// read below must exist on the race element. Fields are assigned in order, so a failure
		/// partway leaves earlier fields updated and later ones unchanged.
		/// </summary>
		public void read_xml(string level_no, string raceNo)
		{
			// If the resource is missing, Load returns null and reading its text on the next line
			// throws.
			TextAsset txtAsset = (TextAsset)Resources.Load("Xml/career");
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(txtAsset.text);
			XmlNode node = doc.DocumentElement.SelectSingleNode("Career/" + level_no + "/"+raceNo);
            // These four integer fields use int.Parse without a culture, so their attributes must
            // hold plain integers.
            _trackLength = int.Parse(node.Attributes.GetNamedItem("trackL").Value);
			_bikeType = int.Parse(node.Attributes.GetNamedItem("aiBike").Value);
            _bikeColor = int.Parse(node.Attributes.GetNamedItem("aiBikeTex").Value);
			_aiTexture = int.Parse(node.Attributes.GetNamedItem("aiTex").Value);

			// float.Parse here uses the invariant culture's number format, so the file's decimal
			// separator is a dot on every device.
			_weight = float.Parse(node.Attributes.GetNamedItem("w").Value, CultureInfo.InvariantCulture);
			_grip = float.Parse(node.Attributes.GetNamedItem("grip").Value, CultureInfo.InvariantCulture);
			
			_wheelDiameter = float.Parse(node.Attributes.GetNamedItem("wd").Value, CultureInfo.InvariantCulture);
			
			_gearRatio0 = float.Parse(node.Attributes.GetNamedItem("g_n").Value, CultureInfo.InvariantCulture);
			_gearRatio1 = float.Parse(node.Attributes.GetNamedItem("g_1").Value, CultureInfo.InvariantCulture);
			_gearRatio2 = float.Parse(node.Attributes.GetNamedItem("g_2").Value, CultureInfo.InvariantCulture);
			_gearRatio3 = float.Parse(node.Attributes.GetNamedItem("g_3").Value, CultureInfo.InvariantCulture);
			_gearRatio4 = float.Parse(node.Attributes.GetNamedItem("g_4").Value, CultureInfo.InvariantCulture);
			_gearRatio5 = float.Parse(node.Attributes.GetNamedItem("g_5").Value, CultureInfo.InvariantCulture);
			_gearRatio6 = float.Parse(node.Attributes.GetNamedItem("g_6").Value, CultureInfo.InvariantCulture);
			
			_manualAcceleration = float.Parse(node.Attributes.GetNamedItem("ma").Value, CultureInfo.InvariantCulture);
			_manualDeacceleration = float.Parse(node.Attributes.GetNamedItem("md").Value, CultureInfo.InvariantCulture);
			
			_autoAcceleration = float.Parse(node.Attributes.GetNamedItem("aa").Value, CultureInfo.InvariantCulture);
			_autoDeacceleration = float.Parse(node.Attributes.GetNamedItem("ad").Value, CultureInfo.InvariantCulture);
			
			_rpmLimit = float.Parse(node.Attributes.GetNamedItem("rpm_limit").Value, CultureInfo.InvariantCulture);
			_rpmPeak = float.Parse(node.Attributes.GetNamedItem("rpm_peak").Value, CultureInfo.InvariantCulture);
			
			_frontSprocket = float.Parse(node.Attributes.GetNamedItem("fsprocket").Value, CultureInfo.InvariantCulture);
			_rearSprocket = float.Parse(node.Attributes.GetNamedItem("rsprocket").Value, CultureInfo.InvariantCulture);

			
			// _overHeatRPM comes from attribute "orate".
			_overHeatRPM = float.Parse(node.Attributes.GetNamedItem("orate").Value, CultureInfo.InvariantCulture);

            _earlyChangeRate = float.Parse(node.Attributes.GetNamedItem("early_change_rate").Value, CultureInfo.InvariantCulture);
            _goodChangeRate = float.Parse(node.Attributes.GetNamedItem("good_change_rate").Value, CultureInfo.InvariantCulture);
            _perfectChangeRate = float.Parse(node.Attributes.GetNamedItem("perfect_change_rate").Value, CultureInfo.InvariantCulture);
            _lateChangeRate = float.Parse(node.Attributes.GetNamedItem("late_change_rate").Value, CultureInfo.InvariantCulture);

            // The prize is read from attribute "cash" as a float.
            _racePrize = float.Parse(node.Attributes.GetNamedItem("cash").Value, CultureInfo.InvariantCulture);
			
		}
	}
}
