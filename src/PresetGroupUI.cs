/*
 * Builds a ring of fielding preset toggles by cloning a PresetSelector template, and applies the
 * chosen preset. Each clone is named after its PresetType. OnValueChanged reads that name back
 * from the toggle's parent to find the preset, and in multiplayer sends the choice to the network
 * before applying it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Privador;
using static Presets;

public class PresetGroupUI : MonoBehaviour
{
	GameObject _presetSelectorObj;

	List<PresetType> _presets = new List<PresetType>()
	{
		PresetType.P1,PresetType.P2,PresetType.P3,PresetType.P4,PresetType.P5,PresetType.P6,PresetType.P7,PresetType.P8,
		PresetType.P9,PresetType.P10,PresetType.P11,PresetType.P12
	};

	List<Toggle> _presetToggles = new List<Toggle>();
	// Use this for initialization
	void Awake()
	{
		Initialize();
	}

	void Initialize()
	{
		_presetSelectorObj = GlobalHelper.FindChildGameObject(transform, "PresetSelector", true);
		if (_presetSelectorObj == null || _presets.Count <= 0)
			return;

		// Twelve presets give 30° steps, so clones sit at 30°, 60° and so on up to 330°, while the
		// template keeps its own rotation as P1.
		float stepAngle = 360f/_presets.Count;
		float angle = stepAngle;
		Vector3 spawnPos = new Vector3(0, 160f, 0f);
		Vector2 size = new Vector2(0, 180f);

		_presetSelectorObj.name = _presets[0].ToString();
		_presetToggles.Add(_presetSelectorObj.GetComponentInChildren<Toggle>());
		for (int i = 1; i < _presets.Count; i++)
		{
			GameObject obj = Instantiate(_presetSelectorObj,_presetSelectorObj.transform.position,Quaternion.identity);
			obj.name = _presets[i].ToString();
			obj.transform.SetParent(_presetSelectorObj.transform.parent);
			obj.transform.localScale = Vector3.one;
			obj.GetComponent<RectTransform>().anchoredPosition3D = spawnPos;
			obj.GetComponent<RectTransform>().sizeDelta = size;
			obj.transform.localEulerAngles = new Vector3(0, 0, angle);
			angle += stepAngle;
			Toggle t = obj.GetComponentInChildren<Toggle>();
			// Clones start off and get listeners only later, so this triggers no callbacks.
			t.isOn = false;
			t.group = GetComponentInParent<ToggleGroup>();
			_presetToggles.Add(t);
				
		}
		foreach (var toggle in _presetToggles)
		{
			Toggle t = toggle;
			toggle.onValueChanged.AddListener((bool value) => OnValueChanged(t,value));
		}

		// This runs after the listeners are attached, so if the template toggle was off it applies
		// P1 at startup.
		_presetToggles[0].isOn = true;
	}

	void OnValueChanged(Toggle t, bool val)
	{
		if (!val)
			return;
		// Enum.Parse needs the toggle's direct parent to carry a PresetType name, as set above.
		PresetType presetType = (PresetType)Enum.Parse(typeof(PresetType), t.transform.parent.name);
		if (GameManager.Instance.GameMode == GameConsts.Enums.GameMode.MultiPlayer)
			NetworkEventManager.Instance.OnPresetSelected((int)presetType);
		PlayerManagement.Instance.ApplyFieldingPreset(presetType);
	}
}
