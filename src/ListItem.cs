/*
 * Tracks a multi-slot selection over toggles whose GameObject names are integer ids.
 * _selectedItems holds itemsNeeded slots with -1 for empty, currentindex points at the first empty
 * slot, and Next is enabled only when every slot is filled. AddItem builds rows from gridTemplate
 * and passes the current Properties and star arrays, so AddProperties and Addstar must come first.
 * Refresh then wires the toggles, and ClearAll unwires them and destroys the rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System;

public class ListItem : MonoBehaviour
{
	
    [SerializeField]
    private Toggle[] itemList;

    public GameObject gridTemplate;
    public GameObject parentPanel;

    public Button next;

    private int[] _selectedItems;
    public int[] SelectedItems
    {
        get
        {
            return _selectedItems;
        }
    }

    /// <summary>
    /// Passed unchanged to each new row's GridTemplate.AssignRow.
    /// </summary>
    public int[] Properties;
    public int[] _stars;
    public bool[] _showstar;

    /// <summary>
    /// Read only when the slot array is first allocated, so changing it later does not resize the
    /// selection.
    /// </summary>
    public int itemsNeeded = 1;
    private int currentindex;

    /// <summary>
    /// May run before Awake, so the slots are allocated lazily. Only the first itemsNeeded values
    /// are copied, and items must have at least that many.
    /// </summary>
    public void SetSelectedItems(int[] items)
    {
        if (_selectedItems == null)
        {
            Initialize();
        }
        for (int i = 0;i < _selectedItems.Length;i++)
        {
            _selectedItems[i] = items[i];
        }
        currentindex = GetSelectedIndex();
        ValidateForNextButton();
    }

    /// <summary>
    /// Fills every slot with -1, meaning empty, and disables Next until all slots are filled.
    /// </summary>
    private void Initialize()
    {
        _selectedItems = new int[itemsNeeded];
        for (int i = 0; i < _selectedItems.Length; i++)
        {
            _selectedItems[i] = -1;
        }
        if (next)
        {
            next.interactable = false;
        }
    }

    private void Awake()
    {
       
        if (_selectedItems == null)
        {
            Initialize();
        }

    }
    private void ValidateForNextButton()
    {
        bool valid = true;
        for (int i = 0; i < _selectedItems.Length; i++)
        {
            if (_selectedItems[i] == -1)
            {
                valid = false;
            }
        }
        if (next != null)
        {
            next.interactable = valid;
        }
    }

    
    void Update()
    {

    }




    /// <summary>
    /// Rows are created under parentPanel with their scale reset to 1. Their toggles get no
    /// listeners until Refresh runs.
    /// </summary>
    public void AddItem(string itemId, string[] items,bool isInteractable,bool isChecked=false)
    {
       

        GameObject g =GameObject.Instantiate(gridTemplate);
        g.name = itemId;
        g.transform.SetParent(parentPanel.transform);

        g.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);


        g.GetComponent<GridTemplate>().AssignRow(items,isInteractable,isChecked,Properties,_stars,_showstar);
    }

    public void AddProperties(int[] Prop)
    {
        Properties = Prop;
    }
    public void Addstar(int[] stars,bool[] showstar)
    {
        _stars = stars;
        _showstar = showstar;
    }

    /// <summary>
    /// Each call adds listeners again, so toggles still wired by an earlier Refresh will report
    /// clicks more than once.
    /// </summary>
    public void Refresh()
    {
        itemList = GetComponentsInChildren<Toggle>(true);
        foreach (var toggle in itemList)
        {
            // The lambda captures a per-iteration copy of the toggle, so each listener reports its
            // own toggle.
            var currenttoggle = toggle;
            toggle.onValueChanged.AddListener((value) => OnItemClicked(currenttoggle,value));
        }
    }

    /// <summary>
    /// Returns the interactable state of the toggle whose name equals index; when no toggle
    /// matches, it returns true.
    /// </summary>
    private bool IsToggleAllowed(int index)
    {
        foreach (var toggle in itemList)
        {
            if(toggle.name.Equals(index.ToString()))
            {
                return toggle.interactable;
            }
        }
        return true;
    }
	
    /// <summary>
    /// Only children carrying GridTemplate are destroyed, so other objects under parentPanel are
    /// kept.
    /// </summary>
    public void ClearAll()
    {
        if (itemList != null)
        {
            foreach (var toggle in itemList)
            {
                var copy = toggle;
                copy.onValueChanged.RemoveAllListeners();
            }
        }
        itemList = null;

        foreach (Transform child in parentPanel.transform)
        {
            if(child.GetComponent<GridTemplate>()!=null)
                Destroy(child.gameObject);
        }
    }

    private int GetSelectedIndex()
    {
        for (int i = 0; i < _selectedItems.Length; i++) {
            if (_selectedItems [i] == -1) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Example with two slots: from [4,-1], turning 7 on gives [4,7], currentindex -1, and Next is
    /// enabled. Turning 9 on when no slot is empty changes nothing, and the resync loop switches 9
    /// back off. Turning 4 off gives [-1,7] with currentindex 0.
    /// </summary>
    public void OnItemClicked(Toggle toggle,bool isOn)
    {
        int index = int.Parse(toggle.name);
        if (isOn)
        {
            
            if (currentindex != -1 && IsToggleAllowed(_selectedItems[currentindex]))
            {
                _selectedItems[currentindex] = index;
            }
            currentindex = GetSelectedIndex();
            // Forces every toggle's isOn to match the slots. Those isOn writes raise
            // onValueChanged again and re-enter this method.
            for (int i =0;i<itemList.Length;i++)
            {
                int value = int.Parse(itemList [i].name);
                
                bool shouldCheck = false;
                for (int k=0;k<_selectedItems.Length;k++)
                {
                    if (value == _selectedItems [k]) {
                        shouldCheck = true;
                    }
                }
                itemList [i].isOn = shouldCheck;
            }
           

            
        }
        else
        {
            // Clears every slot holding this id and points currentindex at the last slot cleared.
            for (int i = 0; i < _selectedItems.Length; i++)
            {
                if (_selectedItems [i] == index) {
                    _selectedItems [i] = -1;
                    currentindex=i;
                }
            }
        }
        ValidateForNextButton();
    }
}
