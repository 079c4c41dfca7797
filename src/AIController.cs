/*
 * Drives a computer-controlled cricket player by drawing random values from configured ranges:
 * where a bowled ball should land, how fast it goes, and which timing band and swipe direction a
 * batting shot gets. Start fills a dictionary from PropertyType to an int or float range object,
 * SetUpValues writes each range, and PickValue draws from them. The two marker axes are computed
 * instead from scene markers and the current bowler and batsman. Nested BowlingAI and BattingAI
 * turn a 0–100 rating into cumulative chances and scaled speed and swing values.
 */
using UnityEngine;
using System.Collections.Generic;
using Privador.GameConsts;
using Privador;


public class AIController : MonoBehaviour 
{
   

	/// <summary>
	/// the start value and end value for different property ranges while batting and bowling
	/// </summary>
	public enum PropertyType
	{
		P_Direction,
		P_Marker_X,
		P_Marker_Z,
		P_BowlingSpeed,
		P_BattingDirection,
		P_BattingTiming
	}

	/// <summary>
	/// data type for different AIProperty types
	/// </summary>
	public enum DataType
	{
		DT_FLOAT,
		DT_INT
	}

	#region CLASSES
	/// <summary>
	/// float property class holds float values having ranges
	/// </summary>
	private class FloatProperty : AIProperty
	{
		/// <summary>
		/// PickValue draws these with the float overload of UnityEngine.Random.Range, which can
		/// return both bounds.
		/// </summary>
		private float _minValue;
		private float _maxValue;
		public FloatProperty()
		{
			_type = DataType.DT_FLOAT;
		}

		public float Min
		{
			get
			{
				return _minValue;
			}
		}

		public float Max
		{
			get
			{
				return _maxValue;
			}
		}

		public void SetValues(float min, float max)
		{
			_minValue = min;
			_maxValue = max;
		}
		
		private bool IsInRange(float val)
		{
			return val >= Min && val <= Max;
		}


	}

	/// <summary>
	/// integer property holds values in the form of int.
	/// </summary>
	public class IntProperty : AIProperty
	{
		/// <summary>
		/// PickValue draws these with the int overload of UnityEngine.Random.Range, which excludes
		/// the maximum, so a range of 1 to 8 yields 1 to 7.
		/// </summary>
		private int _minValue;
		private int _maxValue;
		
		public IntProperty()
		{
			_type = DataType.DT_INT;
		}
		
		public int Min
		{
			get
			{
				return _minValue;
			}
		}
		
		public int Max
		{
			get
			{
				return _maxValue;
			}
		}
		
		public void SetValues(int min, int max)
		{
			_minValue = min;
			_maxValue = max;
		}
		
		private bool IsInRange(int val)
		{
			return val >= Min && val <= Max;
		}
	}

	/// <summary>
	/// base class for IntProperty and FloatProperty
	/// </summary>
	public class AIProperty
	{
		/// <summary>
		/// PickValue and SetValues cast to a subclass based on this value, so each subclass sets it
		/// in its constructor.
		/// </summary>
		protected DataType _type;

		public AIProperty()
		{
			_type = DataType.DT_INT;
		}

		public DataType datatype
		{
			get
			{
				return _type;
			}
		}
	}
	#endregion

	#region Variables
	private MyPlayer _player;


	private bool _isAI;

	/// <summary>
	/// dictionary holds all the property objects and their corresponding types.
	/// </summary>
	private Dictionary<PropertyType, AIProperty> _properties;

	/// <summary>
	/// batting and bowling skills 
	/// </summary>
	public BattingAI battingSkill;
	public BowlingAI bowlingSkill;

	#endregion
	
	/// <summary>
	/// Full scale for ratings and chances; the nested AI classes use it to clamp ratings and to
	/// turn percentages into 0–1 fractions.
	/// </summary>
	private const float PERCENT = 100;

	/// <summary>
	/// Z positions of the FullLength and ShortLength scene markers and the absolute gap between
	/// them, read once in Start and used by PickZAxisValue to build each length's range.
	/// </summary>
	private float _fullLengthZVal;
	private float _shortLengthZval;
	private float _fullToShortDistance;

	public float fielderSpeed = 5;
	public float fielderRange = 60;
	public float fielderReactionRange = 4;

	/// <summary>
	/// Base X offsets from the batting stumps, indexed as [bowler side, batting style, bowling
	/// style]; the 2 by 2 by 3 shape means the first two indexes must be 0 or 1 and the last 0 to
	/// 2.
	/// </summary>
	public float [,,]offsetX3DArr = {
		{ { -0.3f, -0.51f, 0.01f }, { 0.0f, -0.21f, 0.11f } },
		{ { 0.2f, -0.2f, 0.03f }, { 0.21f, 0.1f, 0.41f } }
	};
	
	/// <summary>
	/// Looks up a base offset, adds a random part chosen by ballDir, mirrors that part for
	/// left-handers and adds the stumps' X. Example: bowler side 2, batting style 1 and an OffSpin
	/// bowler give [1,0,1] = -0.2; OFF with a draw of -0.15 for a right-hander returns stumps X -
	/// 0.35.
	/// </summary>
	private float PickXAxisValue(Enums.BallDirection ballDir = Enums.BallDirection.NONE)
	{
		float offSetX = 0.0f;
		Enums.PlayerSide currentBowlerSide = PlayerManagement.Instance.currentBowler.BowlerCurrentSide;
		int bowlingStyleIndex = 0;
		if(System.Enum.GetName(typeof(Enums.BowlingStyle), _player.Properties.bowlingStyle).Contains("OffSpin"))
		{
			bowlingStyleIndex = 1;
		}
		else if(System.Enum.GetName(typeof(Enums.BowlingStyle), _player.Properties.bowlingStyle).Contains("LegSpin"))
		{
			bowlingStyleIndex = 2;
		}
		// Enum values shift down by one to become indexes; only values below zero are clamped, so
		// the enums must stay within the array's bounds.
		int battingStyleIndex = (int)PlayerManagement.Instance.currentBatsman.Properties.battingStyle - 1;
		int sideIndex = (int)currentBowlerSide - 1;
		battingStyleIndex = (battingStyleIndex < 0) ? 0 : battingStyleIndex;
		sideIndex = (sideIndex < 0) ? 0 : sideIndex;
		offSetX = offsetX3DArr[sideIndex, battingStyleIndex, bowlingStyleIndex];

		float randomOffset = 0.0f;

		switch(ballDir)
		{
		case Enums.BallDirection.LEG:
			randomOffset = UnityEngine.Random.Range(0.1f, 0.2f);
			break;
		case Enums.BallDirection.OFF:
			randomOffset = UnityEngine.Random.Range(-0.2f, -0.1f);
			break;
		case Enums.BallDirection.STRAIGHT:
			break;
		default:
			randomOffset = UnityEngine.Random.Range(-0.3f, 0.2f);
			break;
		}

		// Only the random part is mirrored; the table offset is not.
		if(PlayerManagement.Instance.currentBatsman.Properties.battingStyle == Enums.BattingStyle.LeftHand)
		{
			randomOffset = 0.0f - randomOffset;
		}

		offSetX += randomOffset;
		return SceneData.Instance.BattingStumpsPos.x + offSetX;
	}

	/// <summary>
	/// Example with full at 2, short at 6 and a gap of 4: SHORT draws from -1.6 to 6, GOOD from 0.4
	/// to 7.6, FULL from 2 to 9.6 and NONE from 2 to 6.
	/// </summary>
	private float PickZAxisValue(Enums.BallLength ballLengthType = Enums.BallLength.NONE)
	{
		float zVal = 0.0f;
		// Spinners never keep FULL_LENGTH or NONE: either becomes the enum value 1 or 2 with equal
		// chance, since the int Random.Range(0, 2) returns only 0 or 1.
		if(PlayerManagement.Instance.currentBowler.Properties.bowlingStyle.ToString().Contains("Spin"))
		{
			if(ballLengthType == Enums.BallLength.FULL_LENGTH || ballLengthType == Enums.BallLength.NONE)
			{
				ballLengthType = (Enums.BallLength)((UnityEngine.Random.Range(0, 2) == 1) ? 2 : 1);
			}
		}
		
		switch(ballLengthType)
		{
		case Enums.BallLength.SHORT_LENGTH:
			zVal = UnityEngine.Random.Range(_fullLengthZVal - (_fullToShortDistance * 0.9f), _shortLengthZval);
			break;
		case Enums.BallLength.GOOD_LENGTH:
			zVal  = UnityEngine.Random.Range(_fullLengthZVal - (_fullToShortDistance * 0.4f), _shortLengthZval + (_fullToShortDistance * 0.4f));
			break;
		case Enums.BallLength.FULL_LENGTH:
			zVal = UnityEngine.Random.Range(_fullLengthZVal, _shortLengthZval + (_fullToShortDistance * 0.9f));
			break;
		case Enums.BallLength.NONE:
			zVal = UnityEngine.Random.Range(_fullLengthZVal, _shortLengthZval);
			break;
		}
		return zVal;
	}

	/// <summary>
	/// Picks the value.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="type">Property type.</param>
	public float PickValue(PropertyType type, Enums.BallLength len = Enums.BallLength.NONE, Enums.BallDirection dir = Enums.BallDirection.NONE)
	{
		// The marker axes are answered by the scene-based pickers before the dictionary is
		// consulted; other types draw from their stored range, and a type absent from the
		// dictionary returns 0. Start must have created _properties first.
		if(type == PropertyType.P_Marker_X)
		{
			return PickXAxisValue(dir);
		}

		if(type == PropertyType.P_Marker_Z)
		{
			return PickZAxisValue(len);
		}

		if(_properties.ContainsKey(type))
		{
			if(_properties[type].datatype == DataType.DT_FLOAT)
			{
				FloatProperty prop = (FloatProperty)_properties[type];
				return UnityEngine.Random.Range(prop.Min, prop.Max);
			}
			else if(_properties[type].datatype == DataType.DT_INT)
			{
				IntProperty prop = (IntProperty)_properties[type];
				return UnityEngine.Random.Range(prop.Min, prop.Max);
			}
		}
		
		return 0;
	}

	/// <summary>
	/// Sets minimum and maximum values to AIProperty objects.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="min">Minimum.</param>
	/// <param name="max">Max.</param>
	public void SetValues(PropertyType type, float min, float max)
	{
		// Int bounds are truncated toward zero by the cast, so 0.9 becomes 0; a type missing from
		// the dictionary is ignored.
		if(_properties.ContainsKey(type))
		{
			if(_properties[type].datatype == DataType.DT_FLOAT)
			{
				FloatProperty prop = (FloatProperty)_properties[type];
				prop.SetValues(min, max);
			}
			else if(_properties[type].datatype == DataType.DT_INT)
			{
				IntProperty prop = (IntProperty)_properties[type];
				prop.SetValues((int)min, (int)max);
			}
		}
	}

	/// <summary>
	/// IsAIPlayer.
	/// </summary>
	/// <returns><c>true</c>, if player is subjected to AI, <c>false</c> otherwise.</returns>
	public bool isAIPlayer
	{
		set 
		{
			_isAI = value;
		}
		
		get
		{
			return _isAI;
		}
	}

	/// <summary>
	/// setup player properties with respective values
	/// </summary>
	void SetUpValues()
	{
		// Must run after the dictionary is filled, because SetValues skips unknown keys.
		SetValues(PropertyType.P_Direction, 0, 2);
		SetValues(PropertyType.P_BowlingSpeed, 0.2f, 1.2f);
		//field marker position ranges
		SetValues(PropertyType.P_Marker_X, -9, -8.75f);
		SetValues(PropertyType.P_Marker_Z, -2.64f, 6.57f);
		SetValues(PropertyType.P_BattingDirection, 1, 8);
		SetValues(PropertyType.P_BattingTiming, 0, 0.15f);
	}


	void Awake()
	{
		// Runs before Start and replaces the inspector value, so the GameManager singleton must
		// already exist.
		fielderSpeed = SingleTon<GameManager>.Instance.ProjectSettings.RunningSpeed;
	}
	// Use this for initialization
	void Start () 
	{

		// BattingAI's constructor reads GameManager difficulty and GameParameters, so both must be
		// reachable here.
		battingSkill = new BattingAI();
		bowlingSkill = new BowlingAI();

		_player = this.GetComponent<MyPlayer>();
		_properties = new Dictionary<PropertyType, AIProperty>();
		_properties.Add(PropertyType.P_Direction, new IntProperty());
		_properties.Add(PropertyType.P_BowlingSpeed, new FloatProperty());
		_properties.Add(PropertyType.P_Marker_X, new FloatProperty());
		_properties.Add(PropertyType.P_Marker_Z, new FloatProperty());
		_properties.Add(PropertyType.P_BattingDirection, new IntProperty());
		_properties.Add(PropertyType.P_BattingTiming, new FloatProperty());
		SetUpValues();

		_fullLengthZVal = SceneData.Instance.GetTransform("FullLength").position.z;
		_shortLengthZval = SceneData.Instance.GetTransform("ShortLength").position.z;

		_fullToShortDistance = Mathf.Abs(_fullLengthZVal - _shortLengthZval);
	}

	// Update is called once per frame
	void Update () 
	{
	}


	#region CLASSES

	public class ObjectAI
	{
		/// <summary>
		/// Range only limits the inspector slider; BuildStats is what clamps the value to 0–100.
		/// </summary>
		[Range(0, 100)]
		public float rating = 60;

		public ObjectAI()
		{
		}

		private void ClampRating()
		{
			if(rating > PERCENT)
				rating = PERCENT;

			if(rating < 0)
				rating = 0;
		}

		public float Rating
		{
			get
			{
				return rating;
			}
		}

		public virtual void BuildStats(float rating)
		{
			this.rating = rating;
			ClampRating();
		}
	}

	public class BowlingAI : ObjectAI
	{
		float wideChance;
		float noBallChance;

		/// <summary>
		/// Field initializers run before the constructor body, so these ranges exist when the
		/// constructor calls BuildStats with the default rating of 60.
		/// </summary>
		FloatProperty speedRange = new FloatProperty();
		FloatProperty swingRange = new FloatProperty();

		float speedValue = 1.0f;
		float swingValue = 1.0f;

		public BowlingAI()
		{
			BuildStats(Rating);
		}


		/// <summary>
		/// Linear map of valueIn from [baseMin, baseMax] onto [limitMin, limitMax]; 40 on 0–100
		/// mapped to 0.3–1.2 gives 0.66.
		/// </summary>
		public float scale(float valueIn, float baseMin, float baseMax, float limitMin, float limitMax) 
		{
			return (((limitMax - limitMin) * (valueIn - baseMin)) / (baseMax - baseMin)) + limitMin;
		}
		
		public override void BuildStats(float ratingValue)
		{
			base.BuildStats(ratingValue);

			// Stats follow the shortfall from 100. With rating 60, chance is 40: wideChance 0.1,
			// noBallChance the cumulative 0.2, speed 0.66 and swing 1.5, so lower ratings give
			// larger speed and swing values.
			float chance = PERCENT - rating;

			wideChance = chance * 0.25f;
			noBallChance = wideChance + (chance * 0.25f);
			wideChance /= PERCENT;
			noBallChance /= PERCENT;

			speedRange.SetValues(0.3f, 1.2f);
			swingRange.SetValues(0.5f, 3);

			speedValue  = scale(chance, 0, PERCENT, speedRange.Min, speedRange.Max);
			swingValue = scale(chance, 0, PERCENT, swingRange.Min, swingRange.Max);
		}

		public float Speed
		{
			get
			{
				return speedValue;
			}
		}

		public float Swing
		{
			get
			{
				return swingValue;
			}
		}

		public MyPlayer.BowlingAIBallType BallType()
		{
			float baseChance = UnityEngine.Random.value;

			if (SingleTon<GameManager>.Instance.IsTutorialActive)
            {
				return MyPlayer.BowlingAIBallType.VALID;
            }
            return MyPlayer.BowlingAIBallType.VALID;
		}
	}

	public class BattingAI : ObjectAI
	{

		float timingEarly;
		float timingGood;
		float timingPerfect;
		float timingLateButGood;
		float timingLate;
		float missChance;
		public BattingAI()
		{
			BuildStats(rating);
		}

		public override void BuildStats(float ratingValue)
		{
			base.BuildStats(ratingValue);

			// Thresholds are cumulative on a 0–100 scale; each timing band is the gap between
			// neighbours. In both fixed branches the fractions sum to 1, so miss lands on 100.
			// Rating 60 on a non-Easy difficulty without loaded parameters gives 27, 45, 60, 80
			// and 100.
			float calcValue = PERCENT - rating; //for miss use
			timingEarly = rating * 0.0f;
            if (GameParameters.Instance != null && GameParameters.Instance.IsLoaded)
			{
				timingGood  = timingEarly + (rating * GameParameters.Instance.GetParamterValue(SingleTon<GameManager>.Instance.GameDifficulty, GameParameters.eType.AIGood));
				timingPerfect = timingGood + (rating * GameParameters.Instance.GetParamterValue(SingleTon<GameManager>.Instance.GameDifficulty, GameParameters.eType.AIPerfect));
				timingLateButGood = timingPerfect + (rating * GameParameters.Instance.GetParamterValue(SingleTon<GameManager>.Instance.GameDifficulty, GameParameters.eType.AILate));
			}
			else if(SingleTon<GameManager>.Instance.GameDifficulty == Enums.GameDiffulty.Easy)
            {
				timingGood  = timingEarly + (rating * 0.4f);
				timingPerfect = timingGood + (rating * 0.2f);
				timingLateButGood = timingPerfect + (rating * 0.4f);
			}
			else{
				timingGood  = timingEarly + (rating * 0.45f);
				timingPerfect = timingGood + (rating * 0.30f);
				timingLateButGood = timingPerfect + (rating * 0.25f);
			}
			timingLate  = timingLateButGood + (calcValue * 0.5f);
			missChance = timingLate + (calcValue * 0.5f);
		}

		public GameMechanics.ShotTiming PickTiming()
		{
			// The int overload gives a whole number from 0 to 99. With timingEarly at 0 the EARLY
			// band is empty; with the thresholds above, a draw of 30 gives PERFECT.
			float val = UnityEngine.Random.Range(0, 100);
			int diffVal = (int)SingleTon<GameManager>.Instance.Difficulty;
			if(val >= 0 && val < timingEarly)
				return GameMechanics.ShotTiming.EARLY;
			else if(val >= timingEarly && val < timingGood)
				return GameMechanics.ShotTiming.GOOD;
			else if(val >= timingGood && val < timingPerfect)
				return GameMechanics.ShotTiming.PERFECT;
			else if(val >= timingPerfect && val < timingLateButGood)
				return GameMechanics.ShotTiming.LATE_BUT_GOOD;
			else if(val >= timingLateButGood && val < timingLate)
				return GameMechanics.ShotTiming.LATE;
			return GameMechanics.ShotTiming.MISS;
		}

		public Enums.SwipeDirection PickDirection(AIController aicontroller)
		{
			Enums.SwipeDirection dir = Enums.SwipeDirection.None;
			
			// A non-empty list of playable shots is sampled uniformly; otherwise the
			// P_BattingDirection range, 1 to 7, is cast straight to SwipeDirection.
			Enums.SwipeDirection[] listPlayableShots = GameMechanics.Instance.GetCurrentPlayableShotList();
			if (listPlayableShots != null && listPlayableShots.Length > 0)
			{
				int randIndex = UnityEngine.Random.Range(0, listPlayableShots.Length);
				dir = listPlayableShots[randIndex];
				return dir;
			}
			
			int random = (int)aicontroller.PickValue(AIController.PropertyType.P_BattingDirection);
			dir = (Enums.SwipeDirection)random;
			return dir;			
		}
	}


	#endregion
}
