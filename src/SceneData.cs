/*
 * Holds one scene's cricket-field layout and jersey data, and exposes the last awakened instance
 * through a static accessor. Awake looks up the field markers and the two stump sets by name,
 * caches both stump positions, and turns the inspector offsets into a table of fixed world
 * positions for bowlers, runners, batsmen, keepers and the slip origin. The position getters only
 * read that table, so they need Awake to have run first. Awake also caches the catch and fielding
 * camera transforms and hides the celebration camera rig until ActivateCelebrationCamera shows it
 * for a set time.
 */
using UnityEngine;
using System.Collections.Generic;
using Privador.GameConsts.Enums;
using Privador;

[ExecuteInEditMode]
public class SceneData : MonoBehaviour
{
   
    /// <summary>
    /// Backing field for Instance; it is assigned in Awake, so Instance is null before any
    /// SceneData has awakened, and if several exist the last one awakened wins.
    /// </summary>
    private static SceneData _instance=null;

    /// <summary>
    /// Per-nation jersey colors and textures set in the inspector; the hidden name field mirrors
    /// the team enum's name once Update has run.
    /// </summary>
    [System.Serializable]
    public class TeamJerseyData
    {
        public Nation team;
        [HideInInspector]
        public string name = string.Empty;
        public Color jerseyMat = Color.white;
        public Color pantColor = Color.white;
        public Color padsColor = Color.white;
        public Color patternColor = Color.white;
        public Texture patternTex;
        public Texture nationTex;

        private Nation _prevNation;
        

        /// <summary>
        /// Rebuilds name from the enum only when team differs from the value seen on the previous
        /// call. _prevNation is private and not serialized, so after each load it starts at the
        /// default Nation value.
        /// </summary>
        public void Update()
        {
            if (_prevNation != team )
            {
                name = team.ToString();
                _prevNation = team;
            }
        }
    }

    /// <summary>
    /// Same name-caching pattern as TeamJerseyData, but it holds whole materials and is keyed by
    /// StoryModeNations.
    /// </summary>
    [System.Serializable]
    public class StoryTeamJerseyData
    {
        public StoryModeNations team;
        public Material jerseyMat;
        public Material helmetMat;
        public Material padsMat;
        public Material glovesMat;
        public Material shoeMat;
        [HideInInspector]
        public string name = string.Empty;

        private StoryModeNations _prevNation;

        public void Update()
        {
            if (_prevNation != team)
            {
                name =team.ToString();
                _prevNation = team;
            }
        }
    }

    [Header("Multiplayer Jersy Information")]
    public TeamJerseyData[] multiplayerJerseys;

    public static SceneData Instance
    {
        get
        {
            return _instance;
        }
    }

    // Dictionary to keep track of default position for ai bowlers in bowlling mode
    Dictionary<string, Transform> _inGameObjs;
    /// <summary>
    /// Each entry is computed once in Awake from the stump positions plus an offset. Later
    /// inspector edits to the offsets take effect only on the next Awake.
    /// </summary>
    Dictionary<string, Vector3> _defaultPositions;

    [Tooltip("Position relative to Bowlling side wickets")]
    public Vector3 spinnerOffset = new Vector3(2.5f, 0f, -1.8f);

    [Tooltip("Position relative to Bowlling side wickets")]
    public Vector3 pacerOffset = new Vector3(1.25f, 0f, -10f);

     [Tooltip("Position relative to Batting side wickets")]
    public Vector3 batsManOffset = new Vector3(0f, 0f, -1.5f);

    [Tooltip("Position relative to Bowlling side wickets")]
    public Vector3 runnerOffset = new Vector3(2.5f, 0f, 1.5f);

    [Tooltip("Position relative to Bowlling side wickets")]
    public Vector3 keeperPaceOffset = new Vector3(0f, 0f, 8f);

    [Tooltip("Position relative to Bowlling side wickets")]
    public Vector3 keeperSpinOffset = new Vector3(0f, 0f, 2f);

    [Tooltip("Position relative to Bowlling side wickets")]
    public Vector3 leftHanderOffset = new Vector3(-0.8f, 0f, 0f);

    [Tooltip("Slip Fielder origin relative to batting side wickets")]
    public Vector3 slipFielderOrigin = new Vector3(-0.8f, 0f, 0f);

    public float bowlerAIOffset = 5f;

    /// <summary>
    /// Both stump positions are cached in Awake, so moving a stump object afterwards changes
    /// neither these values nor any position derived from them.
    /// </summary>
    Vector3 _battingStumpsPos;
    Vector3 _bowllingStumpsPos;

    Transform[] _catchCamera;
    Transform[] _fieldingCamera;

    public float wideDistance = 1.32f;

    [Header("Fielding Cam Presets...")]
    public Vector3[] leftFielding;
    public Vector3[] rightFielding;
    public Vector3[] frontFielding;

    GameObject celebrationParent;

    // Numerals ...
    public Texture[] numTextures;
    public Texture[] faceTextures;

    [Header("Provide all team jersy information here...")]
    public List<TeamJerseyData> teamJerseyData = new List<TeamJerseyData>();

    [Header("Jacket textures")]
    public Texture teamAJacket;
    public Texture teamBJacket;

    private void Awake()
    {
        _instance = this;
        // All references should be fetched here...
        _inGameObjs = new Dictionary<string, Transform>
        {
            {"ShortLength",     GlobalHelper.FindChildGameObject(transform.parent,"ShortLength",true).transform  },
            {"FullLength",      GlobalHelper.FindChildGameObject(transform.parent,"FullLength",true).transform  },
            {"BowlingMarker",   GlobalHelper.FindChildGameObject(transform.parent,"BowlingMarker",true).transform},
            {"BowlingStumps",   GlobalHelper.FindChildGameObject(transform.parent,"BowlingStumps",true).transform},
            {"BattingStumps",   GameObject.Find("pfWickets").transform},
            {"BowlingCamera",   GlobalHelper.FindChildGameObject(transform.parent,"BattingBroadcastCam",true).transform},
        };

        // Read through GetTransform, so the lookup table must be built before these two lines.
        _bowllingStumpsPos = GetTransform("BowlingStumps").position;
        _battingStumpsPos = GetTransform("BattingStumps").position;

        // Subtracting (x,-y,-z) is the same as adding (-x,y,z), so each "Left" entry mirrors its
        // "Right" entry across x only. With spinnerOffset (2.5,0,-1.8), SpinnerRight is
        // stumps+(2.5,0,-1.8) and SpinnerLeft is stumps+(-2.5,0,-1.8).
        _defaultPositions = new Dictionary<string, Vector3>
        {
            {"SpinnerRight",        (_bowllingStumpsPos + (new Vector3(spinnerOffset.x,spinnerOffset.y,spinnerOffset.z)) )                      },
            {"SpinnerLeft",         (_bowllingStumpsPos - (new Vector3(spinnerOffset.x,-spinnerOffset.y,-spinnerOffset.z)) )                     },
            {"PacerRight",          (_bowllingStumpsPos + (new Vector3(pacerOffset.x,pacerOffset.y,pacerOffset.z)) )                            },
            {"PacerLeft",           (_bowllingStumpsPos - (new Vector3(pacerOffset.x,-pacerOffset.y,-pacerOffset.z)) )                          },
            {"Batsman",             (_battingStumpsPos - (new Vector3(batsManOffset.x,-batsManOffset.y,-batsManOffset.z))        )                },
            {"RunnerLeft",          (_bowllingStumpsPos - (new Vector3(runnerOffset.x,-runnerOffset.y,-runnerOffset.z)) )                        },
            {"RunnerRight",         (_bowllingStumpsPos + (new Vector3(runnerOffset.x,-runnerOffset.y,runnerOffset.z)) )                         },
            {"KeeperPace",          (_battingStumpsPos - (new Vector3(keeperPaceOffset.x,-keeperPaceOffset.y,-keeperPaceOffset.z)) )            },
            {"KeeperSpin",          (_battingStumpsPos - (new Vector3(keeperSpinOffset.x,-keeperSpinOffset.y,-keeperSpinOffset.z)) )            },
            {"LeftHanderOffset",    (_battingStumpsPos - (new Vector3(leftHanderOffset.x,leftHanderOffset.y,leftHanderOffset.z)) )              },
            {"BattingSideLeft",     (_battingStumpsPos - (new Vector3(runnerOffset.x,-runnerOffset.y,runnerOffset.z)) )                         },
            {"BattingSideRight",    (_battingStumpsPos + (new Vector3(runnerOffset.x,-runnerOffset.y,-runnerOffset.z)) )                        },
            {"SlipFielderOrigin",   (_battingStumpsPos + (new Vector3(slipFielderOrigin.x,slipFielderOrigin.y,slipFielderOrigin.z)) )          },
        };

        // GetComponentsInChildren also returns the Transform of the object it is called on, so
        // each array's first element is the container root itself, and the random camera getters
        // can return it.
        _catchCamera = GlobalHelper.FindChildGameObject(transform,"CatchCamera",true).GetComponentsInChildren<Transform>();
        _fieldingCamera = GlobalHelper.FindChildGameObject(transform,"FieldingCam",true).GetComponentsInChildren<Transform>();
        celebrationParent = GlobalHelper.FindChildGameObject(transform, "CelebrationCamera", true);
        // The rig stays inactive until ActivateCelebrationCamera enables it.
        celebrationParent.SetActive(false);
    }

    void Update()
    {

    }

    /// <summary>
    /// Returns null and logs an error for a key not registered in Awake, so callers must handle a
    /// null result.
    /// </summary>
    public Transform GetTransform(string name)
    {
        if(_inGameObjs.ContainsKey(name))
        {
            return _inGameObjs[name];
        }
        else
        {  
            Debug.LogError("Transform not found in In-Game Objects, Tr name : " + name);
            return null;
        }
    }

    public Vector3 BattingStumpsPos
    {
        get
        {
            return _battingStumpsPos;
        }
    }

    public Vector3 BowlingStumpsPos
    {
        get
        {
            return _bowllingStumpsPos;
        }
    }

    void DisableCelebrationCamera()
    {
        celebrationParent.SetActive(false);
    }

    // Menthod for getting random celebration Camera
    public GameObject ActivateCelebrationCamera(Transform p,float time)
    {
        // The rig takes the world position and rotation of p before it is shown, so every child
        // camera keeps its offset relative to p.
        celebrationParent.transform.position = p.transform.position;
        celebrationParent.transform.rotation = p.transform.rotation;
        GameObject go = null;
        celebrationParent.SetActive(true);
        // Invoke resolves the method by its string name. A pending disable from an earlier call is
        // not cancelled, so it can hide the rig before this call's time has passed.
        Invoke("DisableCelebrationCamera", time);        
        SpecialCam[] ps = celebrationParent.GetComponentsInChildren<SpecialCam>();
        // Random.Range with int bounds excludes the upper bound, so any SpecialCam can be picked.
        // The method returns null when the rig has none.
        if (ps != null && ps.Length > 0)
             go = ps[Random.Range(0, ps.Length)].gameObject;
        return go;
    }

    public Vector3 GetBowlerPos(BowlingStyle style,PlayerSide side,  bool isAIPlayer)
    {
        bool isHitSixer = GameManager.Instance.GameMode == GameMode.HitSixer;
        // In special modes other than HitSixer, the bowler is parked at 10000 on every axis, well
        // away from the field.
        if (GameManager.Instance.IsSpecialMode() && !isHitSixer)
            return Vector3.one * 10000f;

        Vector3 pos = Vector3.zero;
        if (side == PlayerSide.Right)
        {
            // The style is matched by its enum name: "Pace" is checked before "Spin", so a name
            // containing both counts as pace. Any name containing neither also falls back to the
            // pacer position.
            if (style.ToString().Contains("Pace"))
            {
                pos = _defaultPositions["PacerRight"];
            }
            else if (style.ToString().Contains("Spin"))
            {
                pos = _defaultPositions["SpinnerRight"];
            }
            else
            {
                pos = _defaultPositions["PacerRight"];
            }


        }
        else  // left hand bowler...
        {
            if (style.ToString().Contains("Pace"))
            {
                pos = _defaultPositions["PacerLeft"];
            }
            else if (style.ToString().Contains("Spin"))
            {
                pos = _defaultPositions["SpinnerLeft"];
            }
            else
            {
                pos = _defaultPositions["PacerLeft"];
            }
        }
        return pos;
    }

    public Vector3 GetRunnerPos(PlayerSide side)
    {
        // Any side other than Right gets the left position. The same holds in GetBattingSidePos
        // and GetBowlerPos.
        if(side == PlayerSide.Right)
        {
            return _defaultPositions["RunnerRight"];
        }
        else
        {
            return _defaultPositions["RunnerLeft"];
        }
    }
    public Vector3 GetBattingSidePos(PlayerSide side)
    {
        if (side == PlayerSide.Right)
        {
            return _defaultPositions["BattingSideRight"];
        }
        else
        {
            return _defaultPositions["BattingSideLeft"];
        }
    }
    public Vector3 GetRightHandBatsmanPos()
    {
        return _defaultPositions["Batsman"];
    }
    public Vector3 GetLeftHandBatsmanPos()
    {
        return _defaultPositions["LeftHanderOffset"];
    }
    public Vector3 GetSlipFielderOrigin()
    {
        return _defaultPositions["SlipFielderOrigin"];
    }
    public Vector3 GetKeeperPos(BowlingStyle bowlingStyle)
    {
        // Any style name without "Spin" uses the pace keeper spot, which with the default offsets
        // stands 8 units back on z instead of 2.
        if(bowlingStyle.ToString().Contains("Spin"))
        {
            return _defaultPositions["KeeperSpin"];
        }
        else
        {
            return _defaultPositions["KeeperPace"];
        }
    }

    public Transform GetRandomCatchCamera()
    {
        // Assumes Awake has filled the array. Random.Range with int bounds never reaches Length,
        // so the index is always in range.
        int index = Random.Range(0, _catchCamera.Length);
        return _catchCamera[index];
    }

    public Transform GetRandomFieldingCamera()
    {
        int index = Random.Range(0, _fieldingCamera.Length);
        return _fieldingCamera[index];
    }

    public TeamJerseyData GetMultiplayerTeam(bool isClient)
    {
        // Client -> Human, Server -> Ai player.
        int index = (isClient) ? 0 : 1;
        TeamJerseyData data = new TeamJerseyData();
        // Index 0 serves the client and 1 the server. A missing array or one shorter than the
        // index yields a fresh default entry with white colors, null textures and an empty name.
        // Otherwise the stored entry itself is returned, so changes to it persist.
        if (multiplayerJerseys != null && index < multiplayerJerseys.Length)
        {
            data = multiplayerJerseys[index];
        }
        return data;
    }

    // Needed for management jersey related things ...
    public TeamJerseyData GetTeamMaterials(Nation nation)
    {
        // Linear scan in which the first entry matching the nation wins. Later duplicates are
        // never returned, and no match logs and returns null.
        foreach(TeamJerseyData t in teamJerseyData)
        {
            if(t.team == nation)
            {
                return t;
            }
        }
        Debug.Log("Jersey material is not available for the given team [Name] : " + nation.ToString());
        return null;
    }

    void OnDrawGizmos()
    {
        // The position table exists only after Awake, so spheres are drawn in play mode only.
        if (!Application.isPlaying)
            return;
        Gizmos.color = Color.red;
        foreach (KeyValuePair<string, Vector3> values in _defaultPositions)
        {
            Gizmos.DrawSphere(values.Value, 0.1f);
        }
    }

    void Reset()
    {
        // Restores six offsets to their field-initializer values; leftHanderOffset and
        // slipFielderOrigin keep whatever they hold.
        spinnerOffset = new Vector3(2.5f, 0f, -1.8f);
        pacerOffset = new Vector3(1.25f, 0f, -10f);
        batsManOffset = new Vector3(0f, 0f, -1.5f);
        runnerOffset = new Vector3(2.5f, 0f, 1.5f);
        keeperPaceOffset = new Vector3(0f, 0f, 8f);
        keeperSpinOffset = new Vector3(0f, 0f, 2f);
    }
    
}
