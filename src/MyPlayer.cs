/*
 * Drives one cricket player model in a Unity scene: it sets up the role's gear, face, jersey,
 * number plates and bat, runs a per-player state machine, and passes AI skill values from the
 * AIController to the match code. Unity calls Awake, then OnEnable, then Start. Awake creates the
 * state machine and caches the Animator, AIController, ReleaseTheBall and number-plate children.
 * OnEnable reapplies the serialized role through SetPlayerType, and Start registers every
 * PlayerActionImp state and enters PA_Spawned. Assigning Properties pushes new player data into
 * the jersey number, AI stats, bat and face. After that, Update ticks the state machine each frame
 * unless the ball is paused.
 */
using UnityEngine;
using Privador.GameConsts;
using Privador.GameConsts.Enums;
using Privador;
using Privador.GameEvents;

/// <summary>
/// Expects an Animator, an AIController and a ReleaseTheBall on the same GameObject, since Awake
/// fetches them with GetComponent and many methods use them without null checks.
/// </summary>
public class MyPlayer : MonoBehaviour
{
    /// <summary>
    /// Value type returned by GetBowlingAIBallType, which passes through whatever the bowling skill
    /// picks for the next AI delivery.
    /// </summary>
    public enum BowlingAIBallType
    {
        NO_BALL = 0,
        WIDE = 1,
        VALID = 2,
    }

    public enum PlayerType
    {
        PT_Default = 0,
        PT_Bowler = 1,
        PT_Batsman = 2,
        PT_Fielder = 3,
        PT_Keeper = 4,
        PT_Runner = 5,
    }

    /// <summary>
    /// These numbers double as state-machine ids: SetStateTo casts the value to uint for
    /// ChangeState, and OnDrawGizmos tests for id 9. Renumbering an entry therefore changes which
    /// registered state it enters.
    /// </summary>
    public enum PlayerAction
    {
        PA_Spawned = 0,
        PA_BowlingSideSelection = 1,
        PA_MarkerPlacement = 2,
        PA_DirectionSelection = 3,
        PA_BowlingMeter = 4,
        PA_BowlingIdle = 5,
        PA_BowlingRun = 6,
        PA_ReleaseBall = 7,
        PA_FieldingIdle = 8,
        PA_FieldingRun = 9,
        PA_FieldingCatch = 10,
        PA_FieldingThrow = 11,
        PA_FielderWaitForBall = 12,
        PA_FielderGratification = 13,
        PA_Running = 14,
        PA_BattingIdle = 15,
        PA_ReadyToBat = 16,
        PA_Batting = 17,
        PA_BatsmanRunning = 18,
        PA_KeepingIdle = 19,
        PA_KeepingCatch = 20,
        PA_BatsmanSideKeeping = 21,
        PA_BowlingSideKeeping = 22,
        PA_BatsmanMovement = 23,
        PA_Bowling = 24,
        PA_WicketStumping = 25,
        PA_FielderAppealing = 26,
        PA_SwipeBowling = 27,
        PA_DirectCatch = 28,
        PA_RunStop = 29,
        PA_BowlingMachine = 30,
        PA_BatsmanCelebration = 31,
        PA_PlayerTaunt = 32,

        /// <summary>
        /// PA_MAX is the starting value of currentPlayerAction, so the first SetStateTo call never
        /// matches it and always reaches ChangeState.
        /// </summary>
        PA_MAX = 33
    }

    /// <summary>
    /// Indexed by FaceType cast to int: SpecificPlayer is 0 and Other is 1. SetFace shows exactly
    /// one entry and hides the rest.
    /// </summary>
    public GameObject[] Faces;
    public GameObject cap;
    public GameObject gloves;
    public GameObject helmet;
    public GameObject keeperGloves;
    public GameObject batsmanPads;
    public GameObject body;
    public GameObject[] bats;
    public GameObject pelrirenPlate;
    public GameObject nationPlate;
    public GameObject pant;
    public GameObject sleeves;
    public GameObject pam;
    public GameObject hand;
    public GameObject jacket;
    public GameObject shoes;
    public GameObject helmetSrilanka;

    /// <summary>
    /// SetFace casts the value to an index into Faces, so the entry order must match the order of
    /// the Faces array.
    /// </summary>
    public enum FaceType
    {
        SpecificPlayer,
        Other
    }

    /// <summary>
    /// Prefab for a ground shadow. Awake clones it as a separate root object, so OnEnable and
    /// OnDisable switch it on and off, and Update moves it under the hips.
    /// </summary>
    public GameObject shadowPlane = null;
    private GameObject shadowObject = null;
    /// <summary>
    /// When true, SetMaterial(Nation) returns at once and leaves every texture and colour as it is.
    /// SetMaterial1 does not check this flag.
    /// </summary>
    private bool isMaterialStatic = false;
    private MyPlayer.PlayerType _player;
    private Animator playerAnimator;
    private ReleaseTheBall rball;
    private StateMachine _playerFSM;
    [SerializeField]
    PlayerType _playerType;
    private AIController _aiController;
    private GameObject _movementDirIndication;
    private Vector3 directionToBatsmanPosition;
    private Vector3 fieldingTargetPos;
    /// <summary>
    /// The last state seen by this component. SetStateTo writes it, and Update overwrites it each
    /// unpaused frame from the state machine's current state id.
    /// </summary>
    public PlayerAction currentPlayerAction = PlayerAction.PA_MAX;
    /// <summary>
    /// Built lazily by PlayerAnimationSys from the Animator on first access, so early callers such
    /// as SetPlayerType do not depend on Awake having cached playerAnimator.
    /// </summary>
    private PlayerAnimation _playerAnimationSys = null;
    //playerproperties
    GameObject numPlate1 = null;
    /// <summary>
    /// numPlate1 and this plate are the children named Number_01 and Number_02, found in Awake.
    /// Either can be null, and most methods check before use.
    /// </summary>
    GameObject numPlate2 = null;
    PlayerPosition _playerPosition;
    bool _movedLeft;
    bool _movedRight;
    bool _DivePickUp;
    bool _isCatch;
    bool _isBoundary;
    Vector3 _ParkingSpot;
    bool _isSix;
    RunState _runState;
    float timeLeft;
    /// <summary>
    /// Locks or unlocks the jersey textures against later SetMaterial(Nation) calls.
    /// </summary>
    public void SetMaterialStatic(bool isStatic)
    {
        isMaterialStatic = isStatic;
    }

    /// <summary>
    /// Returns the state machine created in Awake; it is null only before Awake has run.
    /// </summary>
    public StateMachine PlayersFSMObject
    {
        get {
            if (_playerFSM != null) {
                return _playerFSM;
            }
            return null;
        }
    }

    /// <summary>
    /// Reads the main texture of the body's material instance and casts it to Texture2D; it returns
    /// null when no body object is assigned.
    /// </summary>
    public Texture2D GetMainTexture()
    {
        if (body != null)
        {
            return (Texture2D)(body.GetComponent<Renderer>().material.mainTexture);
        }
        return null;
    }

    public Vector3 ParkingSpot
    {
        get { return _ParkingSpot; }
        set { _ParkingSpot = value; }
    }
    public bool IsBoundary
    {
        get { return _isBoundary; }
        set { _isBoundary = value; }
    }

    public bool IsSix
    {
        get { return _isSix; }
        set { _isSix = value; }
    }
    public bool IsCatch
    {
        get { return _isCatch; }
        set { _isCatch = value; }
    }

    public bool DivePickUp
    {
        get { return _DivePickUp; }
        set { _DivePickUp = value; }
    }

    public PlayerPosition PlayerPosition
    {
        get { return _playerPosition; }
        set { _playerPosition = value; }
    }

    public RunState RunState
    {
        get { return _runState; }
        set { _runState = value; }
    }
    /// <summary>
    /// Created on first use from the Animator on this GameObject and then reused for all later
    /// animation parameter calls.
    /// </summary>
    public PlayerAnimation PlayerAnimationSys
    {
        get {
            if (_playerAnimationSys == null) {
                Animator animator = GetComponent<Animator>();
                _playerAnimationSys = new PlayerAnimation(animator);
            }
            return _playerAnimationSys;
        }
    }
    int _playerId;
    public int PlayerId { get { return _playerId;} set { _playerId = value; } }

    /// <summary>
    /// In Story mode, on the Ralvozo game type, the specific player's batting value in a batting
    /// challenge comes from the upgrade level, not from the stored data. With a one-star max of 60
    /// and a two-star max of 80: level 1 gives 60 - 20 = 40, level 2 gives 80 - 10 = 70, level 3
    /// gives 81. Any other level falls through to battingParam1.
    /// </summary>
    public float GetBattingParam() {

        if ((GameManager.Instance.ProjectSettings.specificPlayerId == PlayerId)
            && GameManager.Instance.GameMode == GameMode.Story
            && StoryModeManager.Instance.playerUpgradeData != null
            && GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo
             && StoryModeManager.Instance.currentStoryChallenge.IsBattingChallenge()) {

            if (StoryModeManager.Instance.playerUpgradeData.CurrentUpgradedLevel == 1) {
                return GameManager.Instance.MaxRating_OneStar - (GameManager.Instance.MaxRating_OneStar / 3f);
            }
            else if (StoryModeManager.Instance.playerUpgradeData.CurrentUpgradedLevel == 2) {
                return GameManager.Instance.MaxRating_TwoStar - ((GameManager.Instance.MaxRating_TwoStar - GameManager.Instance.MaxRating_OneStar) / 2f);
            }
            else if (StoryModeManager.Instance.playerUpgradeData.CurrentUpgradedLevel == 3) {
                return GameManager.Instance.MaxRating_TwoStar + 1f;
            }
        }
        return Properties.battingParam1;
    }

    /// <summary>
    /// Uses the same upgrade-level table as GetBattingParam, but only when the current story
    /// challenge is not a batting challenge. In every other case it returns bowlingParam1 from the
    /// player data.
    /// </summary>
    public float GetBowlingParam() {

        if ((GameManager.Instance.ProjectSettings.specificPlayerId == PlayerId)
            && GameManager.Instance.GameMode == GameMode.Story
            && StoryModeManager.Instance.playerUpgradeData != null
            && GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo
            && !StoryModeManager.Instance.currentStoryChallenge.IsBattingChallenge()) {

            if (StoryModeManager.Instance.playerUpgradeData.CurrentUpgradedLevel == 1) {
                return GameManager.Instance.MaxRating_OneStar - (GameManager.Instance.MaxRating_OneStar / 3f);
            }
            else if (StoryModeManager.Instance.playerUpgradeData.CurrentUpgradedLevel == 2) {
                return GameManager.Instance.MaxRating_TwoStar - ((GameManager.Instance.MaxRating_TwoStar - GameManager.Instance.MaxRating_OneStar) / 2f);
            }
            else if (StoryModeManager.Instance.playerUpgradeData.CurrentUpgradedLevel == 3) {
                return GameManager.Instance.MaxRating_TwoStar + 1f;
            }
        }
        return Properties.bowlingParam1;
    }

    [SerializeField]
    DataManager.PlayerData _playerData;

    /// <summary>
    /// The param1 fields feed GetBattingParam and GetBowlingParam, while the param2 fields rebuild
    /// the AI skill stats in this setter. The setter needs _aiController, which Awake fetches.
    /// </summary>
    public DataManager.PlayerData Properties
    {
        get { return _playerData; }
        set {
            _playerData = value;
            // Runs after the field is assigned, because ApplyJersyNumber reads the jersey number
            // back through Properties.
            ApplyJersyNumber();
            _aiController.battingSkill.BuildStats(_playerData.battingParam2);
            _aiController.bowlingSkill.BuildStats(_playerData.bowlingParam2);
			// Batsmen and runners get a bat here: an AI player always gets bat 0, and a human
			// player gets the store-equipped bat.
			if(playerType == PlayerType.PT_Batsman || playerType == PlayerType.PT_Runner){
				if(IsAIPlayer()) {
					EnableEquippedBatForAI(0);
				}else{
					EnableEquippedBat();
				}
			}
			// Both branches show the Other face. They differ only in the Pelriren animation flag,
			// which is 1 for the specific player id and 0 otherwise, and which is set only when
			// _player is PT_Batsman.
			if (_playerId == GameManager.Instance.ProjectSettings.specificPlayerId) {
                SetFace(FaceType.Other);

                if (_player == PlayerType.PT_Batsman)
                {
                    PlayerAnimationSys.SetAsPelriren(1);
                }
            }
            else {
                SetFace(FaceType.Other);
                if (_player == PlayerType.PT_Batsman) {
                    PlayerAnimationSys.SetAsPelriren(0);
                }
            }
        }
    }

    /// <summary>
    /// Formats the number with at least two digits and gives each plate the texture for one digit.
    /// Number 7 becomes "07", so plate 1 gets numTextures[0] and plate 2 gets numTextures[7].
    /// Number 23 gives plate 1 texture 2 and plate 2 texture 3.
    /// </summary>
    private void ApplyJersyNumber() {
        string jersyNo = Properties.jersyNo.ToString("00");
        if (numPlate1 != null && jersyNo.Length > 0) {
            string twoDigitNum = jersyNo.Substring(0, 1);
            int number1 = int.Parse(twoDigitNum);
            // A digit is applied only if numTextures has an entry for it. With fewer than ten
            // textures, higher digits leave the plate's previous texture in place.
            if (SceneData.Instance.numTextures.Length > number1) {
                numPlate1.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[number1];
            }
        }
        else if (numPlate1 != null) {
            numPlate1.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[0];
        }

        if (numPlate2 != null && jersyNo.Length > 1) {
            string twoDigitNum = jersyNo.Substring(1, 1);
            int number2 = int.Parse(twoDigitNum);
            if (SceneData.Instance.numTextures.Length > number2 && numPlate2 != null) {
                numPlate2.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[number2];
            }
        }
        else if (numPlate2 != null) {
            numPlate2.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[0];
        }
    }

    /// <summary>
    /// Starts on the left and changes only through ChangeBowlerSide. ResetBowlerPosition uses it to
    /// put the bowler back on the current side.
    /// </summary>
    [SerializeField]
    PlayerSide bowlerCurrentSide = PlayerSide.Left;
    public PlayerSide BowlerCurrentSide { get { return bowlerCurrentSide; } }

    [SerializeField]
    float playerScale = 0.01f;
    public bool FakeFileder { get; set; }

    /// <summary>
    /// Like ApplyJersyNumber, but it also checks for a mirrored model. A negative x scale flips
    /// both plates' textures horizontally and swaps which digit each plate shows.
    /// </summary>
    public void SetNumPlateUV() {
        string jersyNo = Properties.jersyNo.ToString("00");

        // Mirrored case: for jersey 23, plate 1 shows 3 and plate 2 shows 2, each with texture
        // scale (-1, 1). The plates are then viewed in swapped order, so the number still reads
        // 23.
        if (transform.localScale.x < 0.0f) {
            if (numPlate1 != null) {
                numPlate1.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(-1.0f, 1.0f));
            }
            if (numPlate2 != null) {
                numPlate2.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(-1.0f, 1.0f));
            }
            if (numPlate1 != null && jersyNo.Length > 1) {
                string twoDigitNum = jersyNo.Substring(1, 1);
                int number1 = int.Parse(twoDigitNum);
                if (SceneData.Instance.numTextures.Length > number1) {
                    numPlate1.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[number1];
                }
            }
            else if (numPlate1 != null) {
                numPlate1.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[0];
            }

            if (numPlate2 != null && jersyNo.Length > 0) {
                string twoDigitNum = jersyNo.Substring(0, 1);
                int number2 = int.Parse(twoDigitNum);
                if (SceneData.Instance.numTextures.Length > number2) {
                    numPlate2.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[number2];
                }
            }
            else if (numPlate2 != null) {
                numPlate2.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[0];
            }
        }
        else {
            // Unmirrored case: resets both texture scales to (1, 1) so an earlier mirrored call
            // does not leave the digits flipped.
            if (numPlate2 != null) {
                numPlate2.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1.0f, 1.0f));
            }
            if (numPlate1 != null) {
                numPlate1.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(1.0f, 1.0f));
            }

            if (numPlate1 != null && jersyNo.Length > 0) {
                string twoDigitNum = jersyNo.Substring(0, 1);
                int number1 = int.Parse(twoDigitNum);
                if (SceneData.Instance.numTextures.Length > number1) {
                    numPlate1.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[number1];
                }
            }
            else if (numPlate1 != null) {
                numPlate1.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[0];
            }
            if (numPlate2 != null && jersyNo.Length > 1) {
                string twoDigitNum = jersyNo.Substring(1, 1);
                int number2 = int.Parse(twoDigitNum);
                if (SceneData.Instance.numTextures.Length > number2) {
                    numPlate2.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[number2];
                }
            }
            else if (numPlate2 != null) {
                numPlate2.GetComponent<Renderer>().material.mainTexture = SceneData.Instance.numTextures[0];
            }
        }
    }

    /// <summary>
    /// AlwaysAnimate keeps the animator running while the player is off screen.
    /// CullUpdateTransforms skips transform updates when the player is not visible. playerAnimator
    /// is cached in Awake.
    /// </summary>
    public void SetCullingMode(bool isEnable) {
        playerAnimator.cullingMode = isEnable ? AnimatorCullingMode.AlwaysAnimate : AnimatorCullingMode.CullUpdateTransforms;
    }

    /// <summary>
    /// Looks up the child named HardShadowProjector on every call and toggles it if found. This is
    /// separate from the shadowObject clone that Update moves.
    /// </summary>
    public void EnableShadow(bool isEnable) {
        GameObject shadow = GlobalHelper.FindChildGameObject(transform, "HardShadowProjector");
        if (shadow) {
            shadow.SetActive(isEnable);
        }
    }

    /// <summary>
    /// Shows only the face at index (int)type. For the Other face, it hides the Pelriren plate and
    /// chooses a face texture from the nation and PlayerId. For SpecificPlayer, it shows the
    /// Pelriren plate instead.
    /// </summary>
    private void SetFace(FaceType type) {
        int index = (int)type;
        if (Faces != null) {
            for (int i = 0; i < Faces.Length; i++) {
                Faces[i].SetActive(index == i);
            }
        }

        if (type == FaceType.Other) {
            if (pelrirenPlate != null) {
                pelrirenPlate.SetActive(false);
            }
            // The face texture comes from the nation group and whether PlayerId is even or odd.
            // For example, an Indian player with PlayerId 7 (odd) gets faceTextures[1], and an
            // English player with PlayerId 4 gets faceTextures[2].
            switch (_playerData.nation) {
                case Nation.India:
                case Nation.Pakistan:
                case Nation.Bangladesh:
                case Nation.SriLanka:
                case Nation.Afghanisthan:
                    Faces[index].GetComponent<Renderer>().material.mainTexture = SceneData.Instance.faceTextures[PlayerId % 2 == 0 ? 0 : 1];
                    break;
                case Nation.SouthAfrica:
                case Nation.Australia:
                case Nation.NewZealand:
                case Nation.England:
                    Faces[index].GetComponent<Renderer>().material.mainTexture = SceneData.Instance.faceTextures[PlayerId % 2 == 0 ? 2 : 3];
                    break;
                case Nation.WestIndies:
                    Faces[index].GetComponent<Renderer>().material.mainTexture = SceneData.Instance.faceTextures[PlayerId % 2 == 0 ? 4 : 1];
                    break;
                default:
                    // Nations not listed cycle through these five face indices by PlayerId modulo
                    // 5. For example, PlayerId 12 gives 12 % 5 = 2, which selects faceTextures[5].
                    int[] random = new int[] { 0, 3, 5, 6, 7 };
                    Faces[index].GetComponent<Renderer>().material.mainTexture = SceneData.Instance.faceTextures[random[PlayerId % 5]];
                    break;
            }
        }
        else {
            if (pelrirenPlate != null) {
                pelrirenPlate.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Story nations up to NewZealand are cast straight to Nation with the same numeric value and
    /// go through the full jersey path. Later entries only decide whether the number plates stay
    /// visible.
    /// </summary>
    public void SetMaterial(StoryModeNations nation) {
        if (nation <= StoryModeNations.NewZealand) {
            SetMaterial((Nation)nation);
        }
        else {
            // Turns on both plates first. The five named city teams keep them on, and any other
            // story nation falls to the default branch and hides them again.
            numPlate1.SetActive(true);
            numPlate2.SetActive(true);
            switch (nation) {
                case StoryModeNations.Pune:
                    break;
                case StoryModeNations.Chennai:
                    break;
                case StoryModeNations.Bangaluru:
                    break;
                case StoryModeNations.Punjab:
                    break;
                case StoryModeNations.Hyderabad:
                    break;
                default:
                    numPlate1.SetActive(false);
                    numPlate2.SetActive(false);
                    break;
            }
        }
    }

    /// <summary>
    /// Picks jersey data for the nation and then recolours or retextures the body, pants, pads,
    /// cap, helmet, nation plate and sleeves. Each Renderer.material access works on this
    /// renderer's own material instance, so other players keep their look.
    /// </summary>
    public void SetMaterial(Nation nation) {
        if (isMaterialStatic) {
            return;
        }

        SceneData.TeamJerseyData data = null;
        // This first guess is replaced in multiplayer, where the team side depends on whether this
        // peer is the server.
        bool isTeamA = GameManager.Instance.TeamA == nation;
        if (PlayerManagement.Instance == null) {
            return;
        }
        // Generic players get empty jersey data and no number plates. Later steps test for
        // Generic_Player to hide the sleeves and use New Zealand's jersey colour on the pads and
        // helmet.
        if (nation == Nation.Generic_Player) {
            data = new SceneData.TeamJerseyData();
            if (numPlate1 != null) numPlate1.SetActive(false);
            if (numPlate2 != null) numPlate2.SetActive(false);
        }
        else {
            if (numPlate1 != null) numPlate1.SetActive(true);
            if (numPlate2 != null) numPlate2.SetActive(true);
            if (GameManager.Instance.GameMode == GameMode.MultiPlayer) {
                // The server uses the TeamA test as is and the client inverts it, so the two peers
                // pick opposite multiplayer kits for the same nation. isTeamA is updated to match
                // for the texture choice below.
                if (NetworkEventManager.Instance.isServer == 1) {
                    data = SceneData.Instance.GetMultiplayerTeam(nation == GameManager.Instance.TeamA);
                    isTeamA = nation == GameManager.Instance.TeamA;
                }
                else {
                    data = SceneData.Instance.GetMultiplayerTeam(!(nation == GameManager.Instance.TeamA));
                    isTeamA = !(nation == GameManager.Instance.TeamA);
                }
            }
            else {
                data = SceneData.Instance.GetTeamMaterials(nation);
            }
        }

        if (body != null) {
            Renderer jersyRenderer = body.GetComponent<Renderer>();
            if (data != null) {
                // Multiplayer picks the shirt texture by isTeamA. Otherwise the jersey data's name
                // must equal PlayerManagement's TeamA or TeamB name; if neither matches, only a
                // log line is written and the texture stays as it was.
                if (GameManager.Instance.GameMode == GameMode.MultiPlayer) {
                    jersyRenderer.material.mainTexture = isTeamA ? PlayerManagement.Instance.TeamA_shirtTexture : PlayerManagement.Instance.TeamB_shirtTexture;
                }
                else {
                    if (PlayerManagement.Instance.TeamA.Equals(data.name)) {
                        jersyRenderer.material.mainTexture = PlayerManagement.Instance.TeamA_shirtTexture;
                    }
                    else if (PlayerManagement.Instance.TeamB.Equals(data.name)) {
                        jersyRenderer.material.mainTexture = PlayerManagement.Instance.TeamB_shirtTexture;
                    }
                    else {
                        Debug.Log("change->Tshirt: " + data.name);
                    }
                }

            }
        }
        // Pants follow the same team-name match as the body. In multiplayer they take the team's
        // shirt texture.
        if (pant != null) {
            Renderer pantRenderer = pant.GetComponent<Renderer>();
            if (data != null) {
                if (GameManager.Instance.GameMode == GameMode.MultiPlayer) {
                    pantRenderer.material.mainTexture = isTeamA ? PlayerManagement.Instance.TeamA_shirtTexture : PlayerManagement.Instance.TeamB_shirtTexture;
                }
                else if (PlayerManagement.Instance.TeamA.Equals(data.name)) {
                    pantRenderer.material.mainTexture = PlayerManagement.Instance.TeamA_pantTexture;
                }
                else if (PlayerManagement.Instance.TeamB.Equals(data.name)) {
                    pantRenderer.material.mainTexture = PlayerManagement.Instance.TeamB_pantTexture;
                }
                else {
                    Debug.Log("change->Pant: " + data.name);
                }
            }
        }

        if (batsmanPads != null) {
            Renderer pantRenderer = batsmanPads.GetComponent<Renderer>();
            if (data != null) {
                if (PlayerManagement.Instance.TeamA.Equals(data.name)) {
                }
                else if (PlayerManagement.Instance.TeamB.Equals(data.name)) {
                }

                // Pads are tinted rather than textured: generic players get New Zealand's jersey
                // colour, and everyone else gets the nation's pads colour.
                if (nation == Nation.Generic_Player) {
                    pantRenderer.material.SetColor("_Color", SceneData.Instance.GetTeamMaterials(Nation.NewZealand).jerseyMat);
                }
                else {
                    pantRenderer.material.SetColor("_Color", data.padsColor);
                }
            }
        }

        if (cap != null) {
            Renderer pantRenderer = cap.GetComponent<Renderer>();
            if (data != null) {
                if (PlayerManagement.Instance.TeamA.Equals(data.name)) {
                    pantRenderer.material.mainTexture = PlayerManagement.Instance.TeamA_shirtTexture;
                }
                else if (PlayerManagement.Instance.TeamB.Equals(data.name)) {
                    pantRenderer.material.mainTexture = PlayerManagement.Instance.TeamB_shirtTexture;
                }
            }
        }

        if (helmet != null) {
            Renderer pantRenderer = helmet.GetComponent<Renderer>();
            if (nation != Nation.Generic_Player && data != null) {
                // This test reads _playerType, so the role must be set before this call. A Sri
                // Lankan batsman, keeper or runner has the normal helmet swapped for
                // helmetSrilanka. A later SetPlayerType call for a batsman or keeper switches the
                // normal helmet back on and hides the Sri Lanka one.
                if (nation == Nation.SriLanka && (_playerType == PlayerType.PT_Batsman || _playerType == PlayerType.PT_Keeper || _playerType == PlayerType.PT_Runner)) {
                    if (helmet != null) {
                        helmet.SetActive(false);
                    }
                    if (helmetSrilanka != null) {
                        helmetSrilanka.SetActive(true);
                    }
                }
                else {
                    pantRenderer.material.SetColor("_Color", data.padsColor);
                }
            }
            else {
                pantRenderer.material.SetColor("_Color", SceneData.Instance.GetTeamMaterials(Nation.NewZealand).jerseyMat);
            }
        }

        if (nationPlate != null) {
            Renderer pantRenderer = nationPlate.GetComponent<Renderer>();
            if (data != null) {
                // When the nation has no flag texture, the plate is hidden. Nothing here shows it
                // again, so a later nation with a flag needs the plate reactivated elsewhere.
                if (data.nationTex == null) nationPlate.SetActive(false);
                else {
                    pantRenderer.material.mainTexture = data.nationTex;
                }
            }
        }

        if (sleeves != null) {
            Renderer pantRenderer = sleeves.GetComponent<Renderer>();
            // Generic players show a bare hand model in place of sleeves. Named teams get the
            // sleeves retextured with their team shirt when the data name matches.
            if (nation == Nation.Generic_Player) {
                sleeves.SetActive(false);
                pam.SetActive(false);
                hand.SetActive(true);
            }
            else if (data != null) {
                if (PlayerManagement.Instance.TeamA.Equals(data.name)) {
                    pantRenderer.material.mainTexture = PlayerManagement.Instance.TeamA_shirtTexture;
                }
                else if (PlayerManagement.Instance.TeamB.Equals(data.name)) {
                    pantRenderer.material.mainTexture = PlayerManagement.Instance.TeamB_shirtTexture;
                }
            }
        }
    }

    /// <summary>
    /// A shader-property variant of SetMaterial. It sets the _JersyColor, _PatternColor and _Detail
    /// properties from the team data instead of swapping whole textures, and it ignores
    /// isMaterialStatic.
    /// </summary>
    public void SetMaterial1(Nation nation) {
        SceneData.TeamJerseyData data = null;

        if (nation == Nation.Generic_Player) {
            data = new SceneData.TeamJerseyData();
            numPlate1.SetActive(false);
            numPlate2.SetActive(false);
        }
        else {
            numPlate1.SetActive(true);
            numPlate2.SetActive(true);
            // In multiplayer, the team materials are fixed to Australia and West Indies, with the
            // server and client reversing which side gets which. The two peers therefore see
            // opposite kits for the same nation.
            if (GameManager.Instance.GameMode == GameMode.MultiPlayer) {
                if (NetworkEventManager.Instance.isServer == 1) {
                    data = SceneData.Instance.GetTeamMaterials(nation == GameManager.Instance.TeamA ? Nation.Australia : Nation.WestIndies);
                }
                else {
                    data = SceneData.Instance.GetTeamMaterials(nation == GameManager.Instance.TeamA ? Nation.WestIndies : Nation.Australia);
                }
            }
            else {
                data = SceneData.Instance.GetTeamMaterials(nation);
            }
        }

        if (body != null) {
            Renderer jersyRenderer = body.GetComponent<Renderer>();
            if (data != null) {
                jersyRenderer.material.SetColor("_JersyColor", data.jerseyMat);
                jersyRenderer.material.SetColor("_PatternColor", data.patternColor);
                jersyRenderer.material.SetTexture("_Detail", data.patternTex);
            }
        }
        if (pant != null) {
            Renderer pantRenderer = pant.GetComponent<Renderer>();
            if (data != null) {
                pantRenderer.material.SetColor("_JersyColor", data.pantColor);
                pantRenderer.material.SetColor("_PatternColor", data.patternColor);
                pantRenderer.material.SetTexture("_Detail", data.patternTex);
            }
        }

        if (batsmanPads != null) {
            Renderer pantRenderer = batsmanPads.GetComponent<Renderer>();
            if (data != null) {
                pantRenderer.material.SetColor("_Color", data.padsColor);
            }
        }

        if (cap != null) {
            Renderer pantRenderer = cap.GetComponent<Renderer>();
            if (data != null) {
                pantRenderer.material.SetColor("_Color", data.padsColor);
            }
        }
    }

    /// <summary>
    /// On first call, instantiates the BatsmanMoveIndication prefab from Resources, parents it at a
    /// fixed local offset, and sets its visibility. Later calls only toggle the cached instance.
    /// </summary>
    public void EnableMovementIndication(bool val) {
        if (_movementDirIndication == null) {
            _movementDirIndication = Instantiate(Resources.Load("BatsmanMoveIndication") as GameObject, transform.position, Quaternion.identity);

            if (_movementDirIndication != null) {
                _movementDirIndication.transform.SetParent(transform);
                _movementDirIndication.GetComponent<RectTransform>().localPosition = new Vector3(0.2f, 0.35f, 0);
                _movementDirIndication.SetActive(val);
            }
            else {
                Debug.Log("Could not instantiate movementIndication...Please check");
            }

        }
        else {
            _movementDirIndication.SetActive(val);
        }
    }

    /// <summary>
    /// Skips the change when the requested state matches currentPlayerAction. Re-requesting the
    /// current state does not rerun its entry logic.
    /// </summary>
    public void SetStateTo(PlayerAction state) {
        if (_playerFSM == null) {
            return;
        }
        if (currentPlayerAction != state) {
            _playerFSM.ChangeState((uint)state);
            currentPlayerAction = state;
        }
    }

    public bool IsSlipFielder { get; set; }

    /// <summary>
    /// Reads the state machine's previous state id directly and needs the state machine from Awake.
    /// </summary>
    public PlayerAction GetPreviousState() {
        return (PlayerAction)_playerFSM.PreviousState;
    }

    /// <summary>
    /// Moves the bowler to the scene's run-up spot for its bowling style, current side and AI flag,
    /// without changing bowlerCurrentSide.
    /// </summary>
    public void ResetBowlerPosition() {
        transform.position = SceneData.Instance.GetBowlerPos(Properties.bowlingStyle, bowlerCurrentSide, IsAIPlayer());

        transform.eulerAngles = new Vector3(transform.eulerAngles.x, 0, transform.eulerAngles.y);
    }

    /// <summary>
    /// Comes from the state machine's current state id rather than the cached field, so it also
    /// reflects changes that bypass SetStateTo, such as GotoPrevState.
    /// </summary>
    public PlayerAction CurrentPlayerAction
    {
        get { return (PlayerAction)_playerFSM.CurrentState.StateID; }
    }

    /// <summary>
    /// Clears the start flag on the ReleaseTheBall component, fetched with GetComponent on every
    /// call.
    /// </summary>
    public void ResetTimer() {
        GetComponent<ReleaseTheBall>().StartTimer = false;
    }

    /// <summary>
    /// Forwards to the AI controller's value picker. Length and direction default to NONE when the
    /// property does not depend on the delivery.
    /// </summary>
    public float GetRandomValue(AIController.PropertyType type, BallLength len = BallLength.NONE, BallDirection dir = BallDirection.NONE) {
        return _aiController.PickValue(type, len, dir);
    }

    /// <summary>
    /// Changes the state machine directly, so currentPlayerAction stays stale until the next
    /// unpaused Update resyncs it.
    /// </summary>
    public void GotoPrevState() {
        _playerFSM.ChangeState(_playerFSM.PreviousState);
    }

    public void EnableFakeBall(bool val) {
        rball.EnableFakeBall(val);
    }

    public PlayerType playerType
    {
        get {
            return _playerType;
        }
    }

    /// <summary>
    /// Sets which gear each role shows and moves the player to that role's starting state. OnEnable
    /// calls it with the serialized type, so each activation reapplies the role's gear.
    /// </summary>
    public void SetPlayerType(PlayerType type) {
        _playerType = type;
        switch (type) {
            case PlayerType.PT_Batsman:
            case PlayerType.PT_Runner:
                if (cap != null) cap.SetActive(false);
                if (helmetSrilanka != null) helmetSrilanka.SetActive(false);
                if (helmet != null) helmet.SetActive(true);
                if (keeperGloves != null) keeperGloves.SetActive(false);
                if (batsmanPads != null) batsmanPads.SetActive(true);
                if (gloves != null) gloves.SetActive(true);
                EnableEquippedBat();
                // Batsman and runner share all their gear, and only the animation batsman id tells
                // them apart: 1 for the runner, 0 for the striker.
                SetStateTo(PlayerAction.PA_Spawned);
                if (type == PlayerType.PT_Runner) {
                    PlayerAnimationSys.SetBatsmanID(1);
                }
                else {
                    PlayerAnimationSys.SetBatsmanID(0);
                }
                break;
            case PlayerType.PT_Bowler:
                if (cap != null) cap.SetActive(false);
                if (gloves != null) gloves.SetActive(false);
                if (helmetSrilanka != null) helmetSrilanka.SetActive(false);
                if (helmet != null) helmet.SetActive(false);
                if (keeperGloves != null) keeperGloves.SetActive(false);
                if (batsmanPads != null) batsmanPads.SetActive(false);

                // Bowlers, fielders and keepers hide every bat. EnableEquippedBat only activates a
                // bat and never hides the others.
                if (bats.Length > 0) {
                    for (int i = 0; i < bats.Length; i++) {
                        bats[i].SetActive(false);
                    }
                }
                SetStateTo(PlayerAction.PA_Spawned);
                // Puts the bowler on the run-up spot for the side it last used.
                ChangeBowlerSide(BowlerCurrentSide);
                break;
            case PlayerType.PT_Fielder:
                // Fielders have every BoxCollider in their children disabled. No other role
                // re-enables them in this method.
                BoxCollider[] lstBoxColliders = GetComponentsInChildren<BoxCollider>();
                if (lstBoxColliders != null) {
                    for (int i = 0; i < lstBoxColliders.Length; i++) {
                        lstBoxColliders[i].enabled = false;
                    }
                }

                if (cap != null) cap.SetActive(true);
                if (gloves != null) gloves.SetActive(false);
                if (helmetSrilanka != null) helmetSrilanka.SetActive(false);
                if (helmet != null) helmet.SetActive(false);
                if (keeperGloves != null) keeperGloves.SetActive(false);
                if (batsmanPads != null) batsmanPads.SetActive(false);
                if (bats.Length > 0) {
                    for (int i = 0; i < bats.Length; i++) {
                        bats[i].SetActive(false);
                    }
                }
                SetStateTo(PlayerAction.PA_Spawned);
                break;
            case PlayerType.PT_Keeper:
                if (cap != null) cap.SetActive(false);
                if (gloves != null) gloves.SetActive(false);
                if (helmetSrilanka != null) helmetSrilanka.SetActive(false);
                if (helmet != null) helmet.SetActive(true);
                if (keeperGloves != null) keeperGloves.SetActive(true);
                if (batsmanPads != null) batsmanPads.SetActive(true);
                if (bats.Length > 0) {
                    for (int i = 0; i < bats.Length; i++) {
                        bats[i].SetActive(false);
                    }
                }
                // Keepers start in PA_KeepingIdle; every other role starts in PA_Spawned.
                SetStateTo(PlayerAction.PA_KeepingIdle);
                break;
            case PlayerType.PT_Default:
            default:
                break;
        }
    }

    /// <summary>
    /// Activates one bat and returns, leaving the other bats as they were. If the index is at or
    /// past the end of bats, no bat is shown.
    /// </summary>
    public void EnableEquippedBat() {
        int batsIndex = StoreManager.Instance.EquippedBatId;
        bool isBatting_MP = false;
        if (GameManager.Instance.GameMode == GameMode.MultiPlayer) {
            isBatting_MP = !(NetworkEventManager.Instance.isBatting);
        }
        // Timer mode, or a multiplayer peer that is not batting, always uses bat 0 instead of the
        // store's equipped bat.
        if (GameManager.Instance.GameMode == GameMode.TimerMode || isBatting_MP) {
            batsIndex = 0;
        }
        if (bats != null) {
            for (int i = 0; i < bats.Length; i++) {
                if (batsIndex == i) {
                    bats[i].SetActive(true);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Activates the bat at the given index and leaves the others untouched. An out-of-range index
    /// shows nothing.
    /// </summary>
    public void EnableEquippedBatForAI(int equippedBat = 0) {
        for (int i = 0; i < bats.Length; i++) {
            if (equippedBat == i) {
                bats[i].SetActive(true);
            }
        }
    }

    public void SetAsAIPlayer(bool isAI) {
        if (_aiController != null) {
            _aiController.isAIPlayer = isAI;
        }
    }

    /// <summary>
    /// Without an AIController, the player counts as human.
    /// </summary>
    public bool IsAIPlayer() {
        if (_aiController != null) {
            return _aiController.isAIPlayer;
        }
        return false;
    }

    /// <summary>
    /// During the bowling tutorial, the AI batsman always misses so the learner's delivery is not
    /// hit. Otherwise the batting skill picks the timing.
    /// </summary>
    public GameMechanics.ShotTiming GetBatsmanTiming() {
        if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.activeTutorial == TutorialType.Bowling) {
            return GameMechanics.ShotTiming.MISS;
        }
        return _aiController.battingSkill.PickTiming();
    }

    /// <summary>
    /// During the bowling tutorial, the swipe is fixed to Up. Otherwise the batting skill picks a
    /// direction, using the controller for context.
    /// </summary>
    public BatsmanSwipeEvent GetBatsmanSwipe() {
        if (GameManager.Instance.IsTutorialActive && TutorialManager.Instance.activeTutorial == TutorialType.Bowling) {
            BatsmanSwipeEvent swipe = new BatsmanSwipeEvent(SwipeDirection.Up);
            return swipe;
        }
        BatsmanSwipeEvent swipeVal = new BatsmanSwipeEvent(_aiController.battingSkill.PickDirection(_aiController));
        return swipeVal;
    }

	//Only for fielding AI
	public float GetRunningSpeed() {
		return _aiController.fielderSpeed;
	}

	//Only for fielding AI
	public float GetFeilderRange() {
		return _aiController.fielderRange;
	}

    /// <summary>
    /// Rebuilds the batting skill stats from a new percentile. The Properties setter does the same
    /// with battingParam2.
    /// </summary>
    public void SetBattingPercentage(float percentile) {
        _aiController.battingSkill.BuildStats(percentile);
    }

    public void SetBowlingPercentage(float percentile) {
        _aiController.bowlingSkill.BuildStats(percentile);
    }

    /// <summary>
    /// Passes through the bowling skill's choice between no ball, wide and valid.
    /// </summary>
    public BowlingAIBallType GetBowlingAIBallType() {
        return _aiController.bowlingSkill.BallType();
    }

    /// <summary>
    /// The bowling tutorial uses fixed control speeds: 2 while in BOWLING_WAIT and 0.4 in its other
    /// states. Outside the tutorial, the speed comes from the bowling skill.
    /// </summary>
    public float GetBowlingControlSpeed() {
        if (TutorialManager.Instance.activeTutorial == TutorialType.Bowling) {
            if (TutorialManager.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.BOWLING_WAIT)) {
                return 2f;
            }
            return 0.4f;
        }
        return _aiController.bowlingSkill.Speed;
    }

    public float GetSwingControlSpeed() {
        return _aiController.bowlingSkill.Swing;
    }

    /// <summary>
    /// Applies only to bowlers. It moves the bowler to the new side's run-up spot, zeroes the
    /// rotation, records the side and asks PlayerManagement to reposition the runner.
    /// </summary>
    public void ChangeBowlerSide(PlayerSide sideToChange) {
        if (_playerType == PlayerType.PT_Bowler) {
            transform.position = SceneData.Instance.GetBowlerPos(Properties.bowlingStyle, sideToChange, IsAIPlayer());
            transform.eulerAngles = new Vector3(0, 0, 0);
            bowlerCurrentSide = sideToChange;
            PlayerManagement.Instance.UpdateRunnerPos();
        }
    }

    /// <summary>
    /// Each state gets this player as its owner. The list must cover every PlayerAction that
    /// SetStateTo may request.
    /// </summary>
    private void RegisterStates() {
        _playerFSM.AddState(new PlayerActionImp.Spawned(this));
        _playerFSM.AddState(new PlayerActionImp.BowlingSideSelection(this));
        _playerFSM.AddState(new PlayerActionImp.MarkerPlacement(this));
        _playerFSM.AddState(new PlayerActionImp.DirectionSelection(this));
        _playerFSM.AddState(new PlayerActionImp.BattingIdle(this));

        _playerFSM.AddState(new PlayerActionImp.BowlingIdle(this));
        _playerFSM.AddState(new PlayerActionImp.BowlingMeter(this));
        _playerFSM.AddState(new PlayerActionImp.BowlingRun(this));
        _playerFSM.AddState(new PlayerActionImp.ReleaseBall(this));

        _playerFSM.AddState(new PlayerActionImp.FieldingIdle(this));
        _playerFSM.AddState(new PlayerActionImp.FieldingRun(this));
        _playerFSM.AddState(new PlayerActionImp.FielderWaitForBall(this));
        _playerFSM.AddState(new PlayerActionImp.FieldingThrow(this));

        _playerFSM.AddState(new PlayerActionImp.ReadyToBat(this));
        _playerFSM.AddState(new PlayerActionImp.Batting(this));
        _playerFSM.AddState(new PlayerActionImp.BatsmanRunning(this));
        _playerFSM.AddState(new PlayerActionImp.KeepingIdle(this));
        _playerFSM.AddState(new PlayerActionImp.KeepingCatch(this));
        _playerFSM.AddState(new PlayerActionImp.FieldingCatch(this));

        _playerFSM.AddState(new PlayerActionImp.BatsmanSideKeeping(this));
        _playerFSM.AddState(new PlayerActionImp.BowlingSideKeeping(this));

        _playerFSM.AddState(new PlayerActionImp.BatsmanMovement(this));
        _playerFSM.AddState(new PlayerActionImp.Bowling(this));
        _playerFSM.AddState(new PlayerActionImp.SwipeBowling(this));
        _playerFSM.AddState(new PlayerActionImp.FielderGratification(this));

        _playerFSM.AddState(new PlayerActionImp.WicketStumping(this));
        _playerFSM.AddState(new PlayerActionImp.FielderAppealing(this));
        _playerFSM.AddState(new PlayerActionImp.FielderStopRun(this));
        _playerFSM.AddState(new PlayerActionImp.BowlingMachine(this));


        // Enters the spawn state after registration. The guard in SetStateTo skips this when
        // currentPlayerAction already equals PA_Spawned.
        SetStateTo(PlayerAction.PA_Spawned);
    }

    /// <summary>
    /// Sets the batting animation parameters from values the caller supplies, instead of from
    /// GameMechanics as SetBattingAnimParams does.
    /// </summary>
    public void SetPredefinedBattingParams(int userSwipe, int ballLengthType, int ballDirection, int randomFac) {
        PlayerAnimationSys.SetPlayerState(PlayerAction.PA_Batting);
        PlayerAnimationSys.SetDirection(userSwipe);
        PlayerAnimationSys.SetHeight(ballLengthType);
        PlayerAnimationSys.SetAngle(ballDirection);
        PlayerAnimationSys.SetRandomness(randomFac);
    }

    /// <summary>
    /// Feeds the current swipe, ball length and ball direction to the animator. It then decides the
    /// randomness parameter that picks between the normal shot (0) and the special shot (1).
    /// </summary>
    public void SetBattingAnimParams() {
        PlayerAnimationSys.SetPlayerState(PlayerAction.PA_Batting);
        PlayerAnimationSys.SetDirection((int)GameMechanics.Instance.UserSwipeInput);
        PlayerAnimationSys.SetHeight((int)GameMechanics.Instance.CurrentBallLengthType);
        PlayerAnimationSys.SetAngle((int)GameMechanics.Instance.CurBallDir);
        // The star tier comes from the batting skill rating. The project settings then decide
        // whether players of that tier may play special shots.
        StarType batsmanStarRating = GameManager.Instance.GetStarsByRating(_aiController.battingSkill.Rating);

        int randamFx = 0;
        bool isUnlockedPlayer = false;
        if (batsmanStarRating == StarType.ThreeStar && GameManager.Instance.ProjectSettings.ThreeStarPlayers) {
            isUnlockedPlayer = true;
        }
        else if (batsmanStarRating == StarType.TwoStar && GameManager.Instance.ProjectSettings.TwoStarPlayers) {
            isUnlockedPlayer = true;
        }
        else if (batsmanStarRating == StarType.OneStar && GameManager.Instance.ProjectSettings.OneStarPlayers) {
            isUnlockedPlayer = true;
        }

        // AI batsmen on the Ralvozo game type never play special shots.
        if (IsAIPlayer() && GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Ralvozo) {
            isUnlockedPlayer = false;
        }


        // With the purchase check on, the special shot needs a bought store item for this swipe,
        // length and direction. Without the check, the outcome is random.
        if (isUnlockedPlayer) {
            if (GameManager.Instance.ProjectSettings.ProShotPurchaseCheck) {
                bool isProShotUnlocked = IsProShotUnlocked(GameMechanics.Instance.UserSwipeInput, GameMechanics.Instance.CurrentBallLengthType, GameMechanics.Instance.CurBallDir);
                randamFx = isProShotUnlocked ? 1 : 0;
            }
            else {                //If batsman is unlocked
                // Random.Range(0, 100) yields 0 to 99. Thirty-four of those values are multiples
                // of 3, so about 34% of swings get randomness 0 and 66% get the special shot.
                bool bRand = (UnityEngine.Random.Range(0, 100) % 3) == 0;
                randamFx = bRand ? 0 : 1;
            }
            PlayerAnimationSys.SetRandomness(randamFx);
        }
        else {
            randamFx = 0;
            PlayerAnimationSys.SetRandomness(randamFx);
        }

        // The batting peer in multiplayer sends the ball length, direction and randomness so the
        // other peer can play the same shot.
        if (GameManager.Instance.GameMode == GameMode.MultiPlayer && NetworkEventManager.Instance.isBatting) {
            NetworkEventManager.Instance.OnShotParameter((int)GameMechanics.Instance.CurrentBallLengthType, (int)GameMechanics.Instance.CurBallDir, randamFx);
        }
    }

    /// <summary>
    /// Uses Unity's name-based Invoke, so renaming EnableBattingBall breaks this delay without a
    /// compile error.
    /// </summary>
    public void InvokeBattingBall() { 
        Invoke("EnableBattingBall", PlayerActionImp.FrameTimeToPlayBattingAnim);
    }

    public void EnableBattingBall() {
        GameMechanics.Instance.EnableBattingBall();
    }

    /// <summary>
    /// Maps ball direction, length and swipe to a store item. For example, OFF direction with
    /// FULL_LENGTH and an UpRight swipe returns whether _360Shot was purchased. Combinations not
    /// listed fall back to a random result.
    /// </summary>
    private bool IsProShotUnlocked(SwipeDirection userSwipeInput, BallLength currentBallLengthType, BallDirection curBallDir) {
        bool bRand = false;
        bool bValidStartbat = false;

        if (curBallDir == BallDirection.OFF) {
            switch (currentBallLengthType) {
                case BallLength.FULL_LENGTH:
                    if (userSwipeInput == SwipeDirection.UpRight) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems._360Shot);
                        bValidStartbat = true;
                    }
                    else if (userSwipeInput == SwipeDirection.Upleft) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.ReverseSweepShot);
                        bValidStartbat = true;
                        // On the Slam game type, the reverse sweep here, and the helicopter and
                        // reverse sweep for straight full-length balls, count as unlocked without
                        // a purchase.
                        if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Slam) {
                            bRand = true;
                        }
                    }
                    break;
            }
        }
        else if (curBallDir == BallDirection.STRAIGHT) {
            switch (currentBallLengthType) {
                case BallLength.GOOD_LENGTH:
                    if (userSwipeInput == SwipeDirection.DownRight) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.FrontFootShot);
                        bValidStartbat = true;
                    }
                    else if (userSwipeInput == SwipeDirection.Upleft) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.DilscoopShot);
                        bValidStartbat = true;
                    }
                    else if (userSwipeInput == SwipeDirection.UpRight) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems._360Shot);
                        bValidStartbat = true;
                    }
                    break;
                case BallLength.FULL_LENGTH:
                    if (userSwipeInput == SwipeDirection.DownRight) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.HelicopterShot);
                        bValidStartbat = true;
                        if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Slam) {
                            bRand = true;
                        }
                    }
                    else if (userSwipeInput == SwipeDirection.Upleft) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.ReverseSweepShot);
                        bValidStartbat = true;
                        if (GameManager.Instance.ProjectSettings.gameType == ProjectConfiguration.GameType.Slam) {
                            bRand = true;
                        }
                    }
                    else if (userSwipeInput == SwipeDirection.UpRight) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems._360Shot);
                        bValidStartbat = true;
                    }
                    break;
            }
        }
        else if (curBallDir == BallDirection.LEG) {
            switch (currentBallLengthType) {
                case BallLength.FULL_LENGTH:
                    if (userSwipeInput == SwipeDirection.UpRight) {
                        bRand = StoreManager.Instance.IsAlreadyPurchased(StoreManager.StoreItems.DilscoopShot);
                        bValidStartbat = true;
                    }
                    break;
            }
        }
        // For unlisted combinations, such as a LEG ball of GOOD_LENGTH, the result is true for 66
        // of the 100 possible random values.
        if (!bValidStartbat) {
            bool rand = (UnityEngine.Random.Range(0, 100) % 3) == 0;
            bRand = rand ? false : true;
        }
        return bRand;
    }

    /// <summary>
    /// Runs before OnEnable and Start, so the state machine and cached components exist before
    /// SetPlayerType and RegisterStates use them.
    /// </summary>
    private void Awake() {
        _playerFSM = new StateMachine();
        playerAnimator = GetComponent<Animator>();
        _aiController = GetComponent<AIController>();
        if (shadowPlane != null) {
            // The shadow clone has no parent. It does not follow this object's activation or
            // transform, so the lifecycle methods and Update handle it.
            shadowObject = Instantiate(shadowPlane);
        }
        rball = GetComponent<ReleaseTheBall>();

        // Finds the number plates by child name. If a model lacks them, the fields stay null and
        // the jersey-number code skips that plate.
        numPlate1 = GlobalHelper.FindChildGameObject(transform, "Number_01");
        numPlate2 = GlobalHelper.FindChildGameObject(transform, "Number_02");
    }

    /// <summary>
    /// Registers the states after OnEnable has already applied the role, then shows the Other face
    /// by default.
    /// </summary>
    private void Start() {
        RegisterStates();
        SetFace(FaceType.Other);
    }

    /// <summary>
    /// Reactivates the root-level shadow clone and reapplies the serialized role's gear and
    /// starting state.
    /// </summary>
    private void OnEnable() {
        if (shadowObject) {
            shadowObject.SetActive(true);
        }
        SetPlayerType(playerType);
    }
    /// <summary>
    /// Hides the shadow clone, which would otherwise stay visible because it is not a child of this
    /// object.
    /// </summary>
    private void OnDisable() {
        if (shadowObject) {
            shadowObject.SetActive(false);
        }
    }

    public Vector3 GetVisualPosition() {
        return rball.wristPosTransfrom.transform.position;
    }

    /// <summary>
    /// Each frame, the shadow clone follows the hip bone. The FSM is then ticked and the cached
    /// action synced, unless the ball is paused.
    /// </summary>
    private void Update() {
        if (shadowObject) {
            Vector3 pos = rball.HipTransfrom.transform.position;
            // Pins the shadow just above ground level whatever the hip height, so it stays on the
            // ground during jumps or dives.
            pos.y = 0.01f;
            shadowObject.transform.position = pos;
        }

        // While the ball is paused, the state machine is not ticked and currentPlayerAction keeps
        // its old value. The shadow still follows the hips.
        if (GameMechanics.Instance._ballMovementScriptObj.curBallState == BallMovement.BallState.PAUSED) return;
        if (_playerFSM != null) {
            _playerFSM.Update();
        }
        currentPlayerAction = CurrentPlayerAction;

    }

    /// <summary>
    /// Animation events call this method by name, so the method name must match the event set on
    /// the clip.
    /// </summary>
    void ThrowBall() {
        //Called by event
        SetStateTo(PlayerAction.PA_FieldingIdle);
    }

    /// <summary>
    /// Editor-only debug drawing: a line from the player to a fixed point, and a blue sphere of
    /// radius 1 at FieldingTarget.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.DrawLine(transform.position, new Vector3(-9.039f, 0.03f, 7.592f));
        if (_playerFSM == null) {
            return;
        }
        Gizmos.color = Color.blue;
        // State id 9 is PA_FieldingRun in the PlayerAction enum, so the target sphere appears only
        // while the fielder runs to it.
        if (_playerFSM.StateID == 9u) {
            Gizmos.DrawSphere(this.FieldingTarget, 1);
        }
    }
    public Vector3 FielderDirection
    {
        get { return directionToBatsmanPosition; }
        set { directionToBatsmanPosition = value; }
    }

    public float TimeLeft
    {
        get { return timeLeft; }
        set { timeLeft = value; }
    }
    public Vector3 FieldingTarget
    {
        get { return fieldingTargetPos; }
        set { fieldingTargetPos = value; }
    }
    public float BattingSkill
    {
        get { return _aiController.battingSkill.Rating; }
    }
    public float BowlingRating
    {
        get { return _aiController.bowlingSkill.Rating; }
    }
    /// <summary>
    /// Moves the batsman sideways at 1.5 units per second times direction, then clamps x between
    /// the two length markers. For example, direction -1 at a 0.02 second frame moves 0.03 units
    /// along -right.
    /// </summary>
    public void Move(float direction) {
        // During the batsman movement tutorial, unscaled time keeps movement working when the time
        // scale is changed.
        float deltaTime = TutorialManager.Instance.currentState == TutorialStates.BatsManMovementTutorial ? Time.unscaledDeltaTime : Time.deltaTime;
        transform.Translate(transform.right * direction * deltaTime*1.5f);
        float newX = transform.position.x;
        // The x stays between the FullLength marker plus 0.5 and the ShortLength marker minus 0.2.
        // For example, markers at x 2 and 6 keep the batsman within 2.5 to 5.8.
        newX = Mathf.Clamp(newX, SceneData.Instance.GetTransform("FullLength").position.x + 0.5f, SceneData.Instance.GetTransform("ShortLength").position.x - 0.2f);
        transform.position = new Vector3(newX,transform.position.y,transform.position.z);
        // The batting peer in multiplayer sends the clamped x so the other peer can place its
        // batsman at the same position.
        if (GameManager.Instance.GameMode == GameMode.MultiPlayer && NetworkEventManager.Instance.isBatting) {
            NetworkEventManager.Instance.OnBatsmanPositionChanged(newX);
        }
    }
}
