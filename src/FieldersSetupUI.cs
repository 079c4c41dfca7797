/*
 * Plots fielders, keeper and bowler as dots on a UI minimap. Awake caches the ground centre, a
 * scale factor and every child Image as a dot. RefreshFieldersUIPos maps each player's
 * ground-plane offset from the centre onto the dot with the same index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FieldersSetupUI : MonoBehaviour {
    public RectTransform presetBase;
	Transform _groundCenter;
	float _scaleFactor;
	public float scaleReset = 185f;

    [SerializeField]
    List<RectTransform> _fielderDots = new List<RectTransform>();

	private void Awake() {
		_groundCenter = SceneData.Instance.transform;
		// Divides the panel width by the reference width: 370 over 185 gives 2.
		_scaleFactor = presetBase.rect.width / scaleReset;
        InitFielderDots();
	}

    private void InitFielderDots()
    {
        // Includes inactive children and any Image on this object itself, in hierarchy order, so
        // there must be at least as many dots as players.
        var images = this.GetComponentsInChildren<Image>(true);

        foreach (var image in images)
        {
            _fielderDots.Add(image.GetComponent<RectTransform>());
        }
    }

    void Update () {
    }

	public void RefreshFieldersUIPos () {
        if (PlayerManagement.Instance == null)
            return;

		if (_groundCenter == null) {
			_groundCenter = SceneData.Instance.transform;
		}

        List<MyPlayer> fielderList = new List<MyPlayer> (PlayerManagement.Instance.Fielders);

        fielderList.Add(PlayerManagement.Instance.keeper);
        fielderList.Add(PlayerManagement.Instance.currentBowler);

        for (int i = 0; i < fielderList.Count; i++)
        {
			// Dividing by dist and multiplying back gives the x,z offset: offset (10,0,-5), anchor
			// (0,0) and scale 2 land at (20,-10).
			Vector3 vec3 = fielderList[i].transform.position - _groundCenter.position;
			float dist = vec3.magnitude;
			Vector3 vec3n = vec3 / dist;
			Vector2 vec2n = new Vector2 (vec3n.x, vec3n.z);
            Vector2 pos = GetComponent<RectTransform>().anchoredPosition + vec2n * dist;
            if(_fielderDots.Count == 0)
            {
                InitFielderDots();
            }
           
            if(_scaleFactor == 0)
            {
                _scaleFactor = presetBase.rect.width / scaleReset;
            }

            _fielderDots[i].anchoredPosition = pos * _scaleFactor;

            // The last two entries are the keeper and the bowler, so their dots turn red.
            if (i >= fielderList.Count - 2)
            {
                _fielderDots[i].GetComponent<Image>().color = Color.red;
            }
        }
    }
}
