/*
 * Shows a HUD panel of running counters, each as "current/max" with two-digit padding: sixes,
 * fours, an optional boundaries counter, and one shared slot that shows either a partnership
 * target or wickets. Awake finds and caches the child objects by name once. DisplayFoursAndSixes
 * then takes all values in one call, and a negative maximum hides that counter. When every counter
 * is hidden the whole panel is switched off.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is used to show remaining sixes and fours can be hit.
/// </summary>
public class DisplayBoundaries : MonoBehaviour {

	private GameObject _sixesCountHolder;
	private Text _sixesCountTxt;

	private GameObject _foursCountHolder;
	private Text _foursCountTxt;

	private GameObject _targetCountHolder;
	private Text _targetCountTxt;
	private Text _targetCountTitle;

    private GameObject _boundariesCountHolder;
    private Text _boundariesCountText;

    /// <summary>
    /// The sixes, fours and target lookups call GetComponent directly on the find result, so those
    /// children must exist. The boundaries holder and its text are null-checked and may be absent.
    /// </summary>
    void Awake () {

		_sixesCountHolder = GlobalHelper.FindChildGameObject (this.transform, "SixesCount");
		_foursCountHolder = GlobalHelper.FindChildGameObject (this.transform, "FoursCount");
		_targetCountHolder = GlobalHelper.FindChildGameObject (this.transform, "PartershipScore");

        _boundariesCountHolder = GlobalHelper.FindChildGameObject(this.transform, "BoundariesCount");
        if (_boundariesCountHolder != null)
        {
            GameObject boundariesTxtObj = GlobalHelper.FindChildGameObject(_boundariesCountHolder.transform, "BoundariesCountTxt");
            if (boundariesTxtObj != null)
            {
                _boundariesCountText = boundariesTxtObj.GetComponent<Text>();
            }
        }

        _sixesCountTxt = GlobalHelper.FindChildGameObject(this.transform, "SixesCountTxt").GetComponent<Text>();
		_foursCountTxt = GlobalHelper.FindChildGameObject(this.transform, "FoursCountTxt").GetComponent<Text>();
		_targetCountTxt = GlobalHelper.FindChildGameObject(this.transform, "targetCountTxt").GetComponent<Text>();
        // Title is searched for under the partnership holder rather than under this root.
        _targetCountTitle = GlobalHelper.FindChildGameObject(_targetCountHolder.transform, "Title").GetComponent<Text>();
       
    }

    /// <summary>
    /// Defaults of -1 let callers pass only sixes and fours, and the extra counters then count as
    /// disabled. Example: sixes 3 and maxSixes 10 show "03/10".
    /// </summary>
    public void DisplayFoursAndSixes (int sixes, int maxSixes, int fours, int maxFours, int targetScore = -1, int maxTarget = -1, int wickets = -1, int maxWickets = -1, int boundaries = -1, int maxBoundaries = -1) {
       
        if (maxSixes < 0) {
			_sixesCountHolder.SetActive (false);
		} else {
			_sixesCountHolder.SetActive (true);
			_sixesCountTxt.text = sixes.ToString ("00") + "/" + maxSixes.ToString ("00");
		}

		if (maxFours < 0) {
			_foursCountHolder.SetActive (false);
		} else {
			_foursCountHolder.SetActive (true);
			_foursCountTxt.text =  fours.ToString ("00")+ "/" + maxFours.ToString ("00");
		}

        // This block runs only when both boundaries objects were found in Awake. Otherwise the
        // boundaries counter keeps its scene state.
        if(_boundariesCountText != null && _boundariesCountHolder != null)
        {
            if (maxBoundaries < 0)
            {
                _boundariesCountHolder.SetActive(false);
            }
            else
            {
                _boundariesCountHolder.SetActive(true);
                _boundariesCountText.text = boundaries.ToString("00") + "/" + maxBoundaries.ToString("00");
            }

        }

        
        // The shared slot stays visible if either a target or a wicket limit is set. A positive
        // maxTarget wins and labels it "P:". A maxTarget of zero or below falls through to the
        // wickets reading with "W:".
        if (maxTarget < 0 && maxWickets < 0) {
            _targetCountHolder.SetActive(false);
        }
        else
        {
            _targetCountHolder.SetActive(true);
            if(maxTarget > 0)
            {
                if(_targetCountTitle != null)
                {
                    _targetCountTitle.text = "P:";
                }
                _targetCountTxt.text = targetScore.ToString("00") + "/" + maxTarget.ToString("00");
            }
            else
            {
                if (_targetCountTitle != null)
                {
                    _targetCountTitle.text = "W:";
                }
                _targetCountTxt.text = wickets.ToString("00") + "/" + maxWickets.ToString("00");
            }
        }

        // Hides the root only when all five maxima are negative. This method never sets the root
        // active again, so later calls only change its children.
        if (maxSixes < 0 && maxFours < 0 && maxTarget < 0 && maxWickets < 0 && maxBoundaries < 0) {
            this.gameObject.SetActive(false);
        }

    }
}
