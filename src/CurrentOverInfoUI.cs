/*
 * Lists the balls of the current over as items in a layout panel and reuses those items from over
 * to over. _currentBallIndex counts the balls shown. ShowBallData advances it and then either
 * instantiates a new item or reactivates the pooled one at that index. Reset hides every item and
 * rewinds the index for the next over. Awake publishes the static Instance and replays the over
 * info stored in SessionManager.
 */
using System.Collections.Generic;
using Privador;
using UnityEngine;
using UnityEngine.UI;

public class CurrentOverInfoUI : MonoBehaviour {

    private static CurrentOverInfoUI _instance = null;
    public static CurrentOverInfoUI Instance
    {
        get
        {
            return _instance;
        }
    }
    public GameObject itemPrefab;

    private Transform _parentPanel = null;
    /// <summary>
    /// -1 means no ball has been shown yet, so the first ShowBallData makes it 0.
    /// </summary>
    int _currentBallIndex = -1;
    [SerializeField]
    private List<GameObject> _ballInfoObj = new List<GameObject>();
    void Awake()
    {
        _instance = this;
        _parentPanel = GlobalHelper.FindChildGameObject(transform, "LayoutParent", true).transform;
        // Replays balls already recorded this session, so a reloaded screen shows the over in
        // progress.
        if (SingleTon<SessionManager>.Instance && SingleTon<SessionManager>.Instance.currentOverInfo != null)
        {
            foreach (string info in SingleTon<SessionManager>.Instance.currentOverInfo)
            {
                ShowBallData(info);
            }
        }
    }

	public void ShowBallData(string data)
    {
        if (SingleTon<GameManager>.Instance.IsSpecialMode())
            return;
        _currentBallIndex++;
        // For example, after Reset with 6 pooled items, balls 0 to 5 reuse those items and the
        // seventh ball (index 6 > 5) instantiates a new one.
        if (_ballInfoObj.Count == 0 || _currentBallIndex > _ballInfoObj.Count-1)
            AddAndShowElement(data);
        else
            ShowElement(data);
    }

    public void Reset()
    {
        foreach (GameObject obj in _ballInfoObj)
        {
            obj.SetActive(false);
        }
        _currentBallIndex = -1;
    }

    private void AddAndShowElement(string data)
    {
        if (itemPrefab && _parentPanel)
        {
            GameObject Temp = Instantiate<GameObject>(itemPrefab);
            Temp.transform.SetParent(_parentPanel);
            // SetParent keeps the world scale by default, so the local scale is reset to one under
            // a scaled canvas.
            Temp.GetComponent<RectTransform>().localScale = Vector3.one;

            // Get Components...
            Text t = Temp.GetComponentInChildren<Text>();
            if (t != null)
            {
                t.text = data;
            }
            _ballInfoObj.Add(Temp);
        }
    }

    private void ShowElement(string data)
    {
        if(_ballInfoObj[_currentBallIndex] != null)
        {
            _ballInfoObj[_currentBallIndex].SetActive(true);
            Text t = _ballInfoObj[_currentBallIndex].GetComponentInChildren<Text>();
            if (t) t.text = data;
        }
    }
}
