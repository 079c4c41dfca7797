/*
 * Drives a cricket umpire character: on wake it randomly varies the model's look, and while the
 * game is in its umpire state it turns a queued extras or score result into Animator parameters,
 * score pop-ups, audio and commentary. Callers queue a result with SetAction, which also clears
 * the Skip flag. Update then uses it up over frames, applying a pending extra first and the score
 * on a later frame, and resets each to its neutral value once applied. SkipUmpire sets Skip and
 * zeroes the other parameters, and PerformThirdUmpire fires a trigger.
 */
using UnityEngine;
using Privador.GameConsts.Enums;

public class Umpire : MonoBehaviour
{  
    public Texture costumeTexture;
    public Texture faceTextureOne;
    public Texture faceTextureTwo;

    /// <summary>
    /// Parameter names are hashed once per instance so each Animator call avoids a string lookup.
    /// </summary>
    private int Skip_AnimID = Animator.StringToHash("Skip");
    private int Score_AnimID = Animator.StringToHash("Score");
    private int Extra_AnimID = Animator.StringToHash("Extra");
    private int FreeHit_AnimID = Animator.StringToHash("FreeHit");
    private int ThirdUmpire_AnimID = Animator.StringToHash("ThirdUmpire");


    private Animator _animator;
    private bool _isActionCompeted;
    private ExtrasAction _extras;
    private ScoreAction _score;
    private bool isFireExtra;
    private WicketType _wicketType;


    /// <summary>
    /// Each part is found by child name, and a missing child is left alone; every part gets its own
    /// independent random choice.
    /// </summary>
    private void SetUpUmpire()
    {
        GameObject glassObject = GlobalHelper.FindChildGameObject(this.transform, "SunGlass_geo", true);
        GameObject capObject = GlobalHelper.FindChildGameObject(this.transform, "Hat_geo", true);
        GameObject faceObject = GlobalHelper.FindChildGameObject(this.transform, "Face_geo", true);
        GameObject bodyObject = GlobalHelper.FindChildGameObject(this.transform, "Body_geo", true);

        if (glassObject != null)
        {
            // Random.Range with ints returns 0 to 99, so the even test is a 50/50 flip: for
            // example, 42 shows the glasses and 17 hides them.
            bool shouldShowBoth = Random.Range(0, 100) % 2 == 0;
            glassObject.SetActive(shouldShowBoth);
        }

        if (capObject != null)
        {
            bool shouldShowBoth = Random.Range(0, 100) % 2 == 0;
            if (shouldShowBoth && costumeTexture != null)
            {
                // Reading .material gives this renderer its own material instance, so the texture
                // swap changes only this umpire.
                capObject.GetComponent<Renderer>().material.mainTexture = costumeTexture;
            }
        }

        if (faceObject != null)
        {
            // The face always picks one of two textures, but the chosen one applies only if it is
            // assigned; otherwise the model keeps its default face.
            bool shouldShowCostume = Random.Range(0, 100) % 2 == 0;

            if (shouldShowCostume && faceTextureOne != null)
            {
                faceObject.GetComponent<Renderer>().material.mainTexture = faceTextureOne;
            }
            else if (!shouldShowCostume && faceTextureTwo != null)
            {
                faceObject.GetComponent<Renderer>().material.mainTexture = faceTextureTwo;
            }
        }

        if (bodyObject != null)
        {
            bool shouldShowBoth = Random.Range(0, 100) % 2 == 0;
            if (shouldShowBoth && costumeTexture != null)
            {
                bodyObject.GetComponent<Renderer>().material.mainTexture = costumeTexture;
            }
        }

    }

    /// <summary>
    /// Stored values are applied by Update. The call is dropped while _animator is still null,
    /// which is the case before Start has run.
    /// </summary>
    public void SetAction(ExtrasAction extras, ScoreAction score, WicketType type)
    {
        if(_animator == null)
        {           
            return;
        }
        _extras = extras;
        _score = score;
        _wicketType = type;
        _animator.SetBool(Skip_AnimID, false);
    }

    public bool IsActionsDone()
    {
        return _isActionCompeted;
    }

    #region Unity Methods

    private void Awake()
    {
        SetUpUmpire();
    }

    private void Start()
    {
        // The Animator is fetched in Start rather than Awake, so calls made before the first frame
        // see it as null.
        _animator = GetComponent<Animator>();
    }

    public void PerformThirdUmpire()
    {
        if (_animator)
        {
            _animator.SetTrigger(ThirdUmpire_AnimID);
        }
    }

    /// <summary>
    /// Score, Extra and FreeHit are zeroed so that no pending signal plays after a skip.
    /// </summary>
    public void SkipUmpire()
    {
        if (_animator)
        {
            _animator.SetBool(Skip_AnimID, true);
            _animator.SetInteger(Score_AnimID, 0);
            _animator.SetInteger(Extra_AnimID, 0);
            _animator.SetBool(FreeHit_AnimID, false);
        }      
    }   

    private void ResetUnpire()
    {
        if(_animator)
        {
          
        }
    }


    private void Update()
    {
        // Outside the umpire state nothing is applied, so queued actions wait until that state
        // begins.
        if (InGameManager.Instance.CurrentState != InGameManager.InGameStateType.IGS_Umpire)
            return;       
            

        // Because of the if/else, an extra and a score never apply in the same frame: a wide plus
        // a four sets Extra=2 on one frame and Score=4 on the next.
        if (_extras != ExtrasAction.Valid)
        {

            switch (_extras)
            {
                case ExtrasAction.Wide:
                    // FreeHit mirrors the current flag, so a wide bowled during a free hit keeps
                    // that signal.
                    _animator.SetBool(FreeHit_AnimID, InGameManager.Instance.IsFreeHit);
                    // Extra values used here are 1 for a no ball, 2 for a wide and 0 for none.
                    _animator.SetInteger(Extra_AnimID, 2);
                    ScoreDisplay.Instance.ShowScorePopUp("WIDE", 0.5f, 2f);
                    if(GameMechanics.Instance.WicketType == Privador.GameConsts.Enums.WicketType.None)
                    {
                        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.WIDE_1, 4, false);
                    }
                    break;

                case ExtrasAction.LineNoball:
                    ScoreDisplay.Instance.ShowScorePopUp("NO Ball", 0.5f, 2f);
                    _animator.SetInteger(Extra_AnimID, 1);
                    // Test matches and story mode for EastZone grant no free hit, though the
                    // no-ball signal and pop-up still show.
                    if(SingleTon<Privador.GameManager>.Instance.GameMode == Privador.GameConsts.Enums.GameMode.TestMatch || PlayerManagement.Instance.GetStoryModePlayerNation() == StoryModeNations.EastZone)
                    {
                        break;
                    }                   
                    InGameManager.Instance.IsFreeHit = true;
                    _animator.SetBool(FreeHit_AnimID, true);
                    if (GameMechanics.Instance.WicketType == Privador.GameConsts.Enums.WicketType.None)
                    {
                        InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.FREEHIT_1, 4, false);
                    }
                    break;

                default:
                    // Reached for ThirdUmpire, since Valid is excluded above; it clears the extras
                    // parameters.
                    _animator.SetBool(FreeHit_AnimID, false);
                    _animator.SetInteger(Extra_AnimID, 0);
                    break;
            }
            // Resetting makes each queued extra fire only once.
            _extras = ExtrasAction.Valid;
        }
        else if (_score != ScoreAction.NONE)
        {

            switch (_score)
            {
                case ScoreAction.Six:
                    _animator.SetInteger(Score_AnimID, 6);
                    break;

                case ScoreAction.Four:
                    _animator.SetInteger(Score_AnimID, 4);
                    break;

                case ScoreAction.OUT:
                    if (!SingleTon<Privador.GameManager>.Instance.IsTutorialActive)
                    {
                        // Caught wickets get no sound or pop-up here; other types show their enum
                        // name as text.
                        if (_wicketType != Privador.GameConsts.Enums.WicketType.Caught)
                        {
                            GameMechanics.Instance.PlayAudio(7, 0.5f);
                            ScoreDisplay.Instance.ShowScorePopUp(_wicketType.ToString(), 0.5f, 2f);
                        }
                    }                    
                    // Score values are 4, 6, 10 for out and 12 for not out, with 0 otherwise.
                    _animator.SetInteger(Score_AnimID, 10);
                    break;

                case ScoreAction.NOTOUT:
                    GameMechanics.Instance.PlayAudio(8);
                    InGameManager.Instance.CommentatorVO.Play(Commentator.CommentType.RUNOUT_MISSED_1, 3, false);
                    _animator.SetInteger(Score_AnimID, 12);
                    ScoreDisplay.Instance.ShowScorePopUp("NOT OUT", 0.5f, 2f);
                    break;

                default:
                    _animator.SetInteger(Score_AnimID, 0);
                    break;
            }
            // Resetting makes each queued score fire only once.
            _score = ScoreAction.NONE;
        }       
    }

    #endregion

    public enum ExtrasAction
    {
        Valid,
        Wide,
        LineNoball,
        ThirdUmpire
    };

    public enum ScoreAction
    {
        NONE,
        Four,
        Six,
        OUT,
        NOTOUT
    };
}
