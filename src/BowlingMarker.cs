//--- Unity Engine ---
using UnityEngine;

//--- Privador ---
using Privador;

/// <summary>
/// Bowling target marker that the bowler drags to a spot on the pitch, exposed through a static
/// Instance and driven by a MarkerState machine: Update moves it in MS_TRANSLATE, the mouse
/// handlers turn MS_ANIMATE/MS_ANIMATE_STOP into MS_DRAGGABLE and end in MS_FREEZE, and a separate
/// tutorial loop slides a child marker toward the game target.
/// </summary>
public class BowlingMarker : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recently awoken marker is the one Instance returns.
    /// </summary>
    private static BowlingMarker _instance = null;
    public enum MarkerState { MS_IDLE, MS_ANIMATE,MS_ANIMATE_STOP, MS_DRAGGABLE, MS_TRANSLATE, MS_FREEZE }

    /// <summary>
    /// Overwritten by PlaceMarker and AnimateMarker with the distance to the target, so it is
    /// measured in world units, not seconds.
    /// </summary>
    private float _delay = 1f;
    private float translateSpeed = 3f;
    /// <summary>
    /// At 1, tuttimer runs from 0 to 1 in about one second and then wraps, so the tutorial glide
    /// repeats roughly once a second.
    /// </summary>
    private float targetSpeed = 1f;

    Transform _fullLengthRestrictor;
    Transform _shortLengthRestrictor;
    GameObject _markerMesh;

    Vector3 _screenPoint;
    Vector3 _offset;
	MarkerState _markerState = MarkerState.MS_IDLE;
    Vector3 currentTarget;
    float targetTimer;
    Vector3 direction;

    public static BowlingMarker Instance { get { return _instance; } }
	public MarkerState markerState { get { return _markerState; } }
    GameObject tutorialTarget;
    Vector3 targetPos;
    Vector3 initPos;
    float tuttimer;
    bool isTargetAnimation;
    Vector3 initialPosition;
	void Awake()
	{
        _instance = this;
	}

	// Use this for initialization
	void Start ()
	{
        // These lookups must finish before SwitchState below, which reads the renderer on
        // _markerMesh.
        _markerMesh = GlobalHelper.FindChildGameObject(transform, "MarkerMesh", true);

		_fullLengthRestrictor = SceneData.Instance.GetTransform("FullLength");
        _shortLengthRestrictor = SceneData.Instance.GetTransform("ShortLength");

        tutorialTarget = GlobalHelper.FindChildGameObject(transform, "TutorialMarker", true);
        initialPosition = this.transform.position;
        tutorialTarget.SetActive(false);
        SwitchState(MarkerState.MS_IDLE);
        // Deactivates the whole GameObject, so Update and the mouse handlers stop until
        // ShowMarker(true) is called.
        ShowMarker(false);

        // Replaces the field's starting value: 3 in special mode, 10 otherwise, which sets how
        // fast targetTimer climbs during a translate.
        if (GameManager.Instance.IsSpecialMode())
        {
            translateSpeed = 3f;
        }
        else
        {
            translateSpeed = 10f;
        }
	}

    void Update()
    {
        // While paused the marker stays still, except during the tutorial, which must keep
        // animating through a pause.
        if (GameManager.Instance.gameState == GameManager.GameState.Paused && !GameManager.Instance.IsTutorialActive)
            return;


        // tuttimer wraps from above 1 back to 0, so the tutorial marker repeatedly slides from
        // initPos to targetPos and jumps back.
        if (isTargetAnimation)
        {
            tuttimer += Time.deltaTime * targetSpeed;
            if (tuttimer > 1f)
                tuttimer = 0;
            tutorialTarget.transform.position = Vector3.Lerp(initPos, targetPos, tuttimer);
        }
        if (_markerState == MarkerState.MS_TRANSLATE)
        {           
           
            // Each frame the marker steps speed units along direction and targetTimer grows by the
            // same amount. Example: distance 5 gives _delay 5, and at translateSpeed 10 the timer
            // reaches 5 after about 0.5 s, when the marker snaps to currentTarget and freezes.
            float speed = (Time.deltaTime * translateSpeed);
            targetTimer += speed;

             transform.position+= (speed*direction);

            if (targetTimer >= _delay)
            {
                targetTimer = 0f;
                transform.position = currentTarget;
                if (_markerState == MarkerState.MS_TRANSLATE)
                {
                    SwitchState(MarkerState.MS_FREEZE);
                }
            }
            else
            {
                // Vector3.Slerp clamps its t to 0..1, so once targetTimer reaches 1 this places
                // the marker on currentTarget even while the timer is still below _delay.
                transform.position = Vector3.Slerp(transform.position, currentTarget, targetTimer);
            }

        }
    }

    /// <summary>
    /// Hides the child tutorial marker and stops its loop; the timer is reset so a later start
    /// begins from initPos.
    /// </summary>
    public void StopTutorialAnimate()
    {
        tutorialTarget.SetActive(false);
        isTargetAnimation = false;
        tuttimer = 0;
    }

    /// <summary>
    /// Start and end points are captured once here, so the glide keeps these endpoints even if the
    /// marker or target moves afterwards. The game target is turned on here and turned off again in
    /// OnMouseUp during the marker tutorial step.
    /// </summary>
    public void StartAnimateTutorialTarget()
    {
        tutorialTarget.SetActive(true);
        // make the target visible to user for demonstration of dir swipes
         GameMechanics.Instance.TargetObject.SetActive(true);
        initPos = transform.position;
        targetPos = GameMechanics.Instance.TargetObject.transform.position;
        tuttimer = 0;
        isTargetAnimation = true;
    }

    /// <summary>
    /// Entering MS_TRANSLATE restarts targetTimer so each PlaceMarker begins from zero. Both
    /// branches set the mesh to white, so any state change undoes a colour set by ChangeColor.
    /// </summary>
    public void SwitchState(MarkerState state)
    {
     
        _markerState = state;

        if (state == MarkerState.MS_TRANSLATE)
        {
            targetTimer = 0;
        }
        if (state == MarkerState.MS_FREEZE)
        {
            Renderer rend = _markerMesh.GetComponent<Renderer>();
            rend.material.color = Color.white;
        }
        else
        {
            Renderer rend = _markerMesh.GetComponent<Renderer>();
            rend.material.color = Color.white;
        }
	}

    /// <summary>
    /// Restores the position recorded in Start; the state is not changed.
    /// </summary>
    public void ResetPoistion()
    {
        transform.position = initialPosition;
    }

    /// <summary>
    /// A press is ignored while paused outside the tutorial, and in multiplayer while this side is
    /// batting. Only from MS_ANIMATE or MS_ANIMATE_STOP does it stop the animation and allow
    /// dragging.
    /// </summary>
    void OnMouseDown()
    {
        if (GameManager.Instance.gameState == GameManager.GameState.Paused && !GameManager.Instance.IsTutorialActive)
            return;

        if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
        {
            // if MP , we cannnot move marker if bowler is not us.
            if (NetworkEventManager.Instance.isBatting)
                return;
        }
        if (isTargetAnimation)
        {
            StopTutorialAnimate();
        }
        if (_markerState == MarkerState.MS_ANIMATE ||
            _markerState == MarkerState.MS_ANIMATE_STOP) // stop animating and judt drag
        {
            Animation anim = this.GetComponent<Animation>();
            if (anim)
            {
                anim.Stop();
                // Undoes whatever scale the stopped animation left on the mesh.
                _markerMesh.transform.localScale = new Vector3(1f, 1f, .1f);
            }


            SwitchState(MarkerState.MS_DRAGGABLE);
            // The marker's screen depth is kept for the whole drag, and _offset keeps the grab
            // point under the pointer so the marker does not jump to the cursor.
            _screenPoint = CameraManager.Instance.currentCamera.assosiatedCamera.WorldToScreenPoint(gameObject.transform.position);
            _offset = gameObject.transform.position - CameraManager.Instance.currentCamera.assosiatedCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z));
        }
    }



    /// <summary>
    /// Only moves the marker in MS_DRAGGABLE, which OnMouseDown sets and OnMouseUp leaves.
    /// </summary>
    void OnMouseDrag()
    {
        if (GameManager.Instance.gameState == GameManager.GameState.Paused && !GameManager.Instance.IsTutorialActive)
            return;

        if (_markerState == MarkerState.MS_DRAGGABLE)
        {
            Vector3 screenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, _screenPoint.z);
            Vector3 curPosition = CameraManager.Instance.currentCamera.assosiatedCamera.ScreenToWorldPoint(screenPoint) + _offset;
            // Shifts z by twice the projected height before clamping; e.g. a projected y of 0.5
            // adds 1 to z. x is then held between the FullLength and ShortLength x values, y at
            // the marker's current height, and z between ShortLength.z and FullLength.z.
            curPosition.z += 2 * curPosition.y;
            curPosition.x = Mathf.Clamp(curPosition.x, _fullLengthRestrictor.position.x, _shortLengthRestrictor.position.x);
            curPosition.y = transform.position.y;
            curPosition.z = Mathf.Clamp(curPosition.z, _shortLengthRestrictor.position.z, _fullLengthRestrictor.position.z);
            transform.position = curPosition;

            if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
            {
                // In multiplayer every drag frame sends the new position.
                NetworkEventManager.Instance.OnMarkerMoved(transform.position);
            }
        }
    }

    public void PlaySqueezeAnim()
    {
        Animation anim = this.GetComponent<Animation>();
        if (anim)
        {
            anim.Play("marker_freeze");
        }
    }

    /// <summary>
    /// The isPlay argument is not read: the blink plays if an Animation exists and the state
    /// becomes MS_ANIMATE, which is what lets OnMouseDown start a drag.
    /// </summary>
    public void PlayBlinkAnim(bool isPlay)
    {
        Animation anim = this.GetComponent<Animation>();
        if (anim)
        {
            anim.Play("marker_blink");
        }
        SwitchState(MarkerState.MS_ANIMATE);
    }

    public void SetScaling(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Hiding sets MS_IDLE directly rather than through SwitchState, so the colour is left as is.
    /// When shown against a hard AI bowler only the mesh is hidden, so the object stays active but
    /// invisible.
    /// </summary>
    public void ShowMarker(bool isShow)
    {
        if (!isShow)
            _markerState = MarkerState.MS_IDLE;
        gameObject.SetActive(isShow);

        if (isShow)
        {
            if (PlayerManagement.Instance.currentBowler.IsAIPlayer() && GameManager.Instance.GameDifficulty == GameConsts.Enums.GameDiffulty.Hard)
            {
                DisplayMarker(false);
            }
            else
            {
                DisplayMarker(true);
            }
        }
    }

    /// <summary>
    /// Duration grows with distance because _delay is the distance itself, and the normalized
    /// direction makes each frame's step exactly speed units. A target equal to the current
    /// position gives _delay 0, so the next Update snaps and freezes at once.
    /// </summary>
    public void PlaceMarker(Vector3 target)
    {
        _delay = Vector3.Distance(target, transform.position);
        currentTarget = target;
        direction = target - transform.position;
        direction.Normalize();
        SwitchState(MarkerState.MS_TRANSLATE);
    }

    /// <summary>
    /// Sets the target and enters MS_ANIMATE, which Update does not move; direction is left from
    /// the last PlaceMarker.
    /// </summary>
    public void AnimateMarker(Vector3 target)
    {
        _delay = Vector3.Distance(target, transform.position);
        currentTarget = target;
        SwitchState(MarkerState.MS_ANIMATE);
    }

    public void DisplayMarker(bool IsVisible)
    {
        _markerMesh.SetActive(IsVisible);
    }

    /// <summary>
    /// During the marker tutorial step a release clears the tutorial message, stops the tutorial
    /// glide, hides the game target, freezes a dragged marker and moves the tutorial on; otherwise
    /// it only freezes a dragged marker.
    /// </summary>
    void OnMouseUp()
    {

        if (GameManager.Instance.gameState == GameManager.GameState.Paused && !GameManager.Instance.IsTutorialActive)
            return;

        if (TutorialManager.Instance.IsBowlingState(TutorialStatesImpl.BowlingTutorial.BowlingTutorialStates.MARKER))
        {
            HUD.Instance.BowlingCtrls.EnableTutorialMessage(string.Empty);
            StopTutorialAnimate();
            GameMechanics.Instance.TargetObject.SetActive(false);


            if (_markerState == MarkerState.MS_DRAGGABLE)
            {
                SwitchState(MarkerState.MS_FREEZE);
            }


            TutorialManager.Instance.SetStateTo(GameConsts.Enums.TutorialStates.BowlingTutorial);
        }
        else
        {

            if (_markerState == MarkerState.MS_DRAGGABLE)
            {
                SwitchState(MarkerState.MS_FREEZE);
            }
        }

    }

    /// <summary>
    /// The colour lasts only until the next SwitchState, which sets white.
    /// </summary>
    public void ChangeColor(Color col)
    {
        _markerMesh.GetComponent<MeshRenderer>().material.color = col;
    }
}
