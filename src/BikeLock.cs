/*
 * Holds one bike's price, stats and lock state. Its slot comes from the GameObject name, and its
 * lock flag from a saved string of five flags separated by underscores. Start derives the slot
 * first, then sets price, unlock status and stats from it, so those three steps need the name
 * parsed beforehand.
 */
using UnityEngine;
using Privador;

public class BikeLock : MonoBehaviour
{
	public int price;

	private bool _isUnlocked = false;
	public bool IsUnlocked
	{
		get
		{ return _isUnlocked; }
		private set
		{ 
			_isUnlocked = value;
			if(!_lockObj)
			{
				_lockObj = GlobalHelper.FindChildGameObject(transform, "Lock", true);
			}
			if (_lockObj)
			{
				_lockObj.SetActive(!_isUnlocked);
			}
		}
	}

	private BikesMenu _bikesMenu;
	private GameObject _lockObj;
	private int _index = -1;

	public Vector3 bikeStats = new Vector3(0, 0, 0);

	// Use this for initialization
	void Start ()
	{
		_lockObj = GlobalHelper.FindChildGameObject (transform, "Lock", true);

		// The number after the first underscore is one-based, so a name like Bike_3 gives slot 2.
		_index = System.Convert.ToInt16 (gameObject.name.Split ('_') [1]) - 1;

		_bikesMenu = GetComponentInParent<BikesMenu> ();

		GetIndex ();

		GetUnlockStatus ();

		GetBikeStats ();
	}

	void GetIndex ()
	{
		// Slot 0 keeps the price set in the inspector.
		switch (_index)
		{
			case 1:
				price = 1500;
				break;
			case 2:
				price = 3000;
				break;
			case 3:
				price = 4500;
				break;
			case 4:
				price = 6000;
				break;
		}
	}

	void GetUnlockStatus ()
	{
        if (SaveManager.HasKey("B@UnLocked") == false)
            SaveManager.SetString("B@UnLocked", "1_0_0_0_0");
		// First use seeds the flags so that only slot 0 starts unlocked.
		string[] data = SaveManager.GetString ("B@UnLocked", string.Empty).Split('_');
		IsUnlocked = data[_index].Contains("1");
	}

	void GetBikeStats ()
	{
		switch (_index)
		{
			case 0:
				bikeStats = new Vector3(0.4f, 0.25f, 0.6f);
				break;
			case 1:
				bikeStats = new Vector3(0.5f, 0.3f, 0.5f);
				break;
			case 2:
				bikeStats = new Vector3(0.6f, 0.4f, 0.4f);
				break;
			case 3:
				bikeStats = new Vector3(0.7f, 0.4f, 0.3f);
				break;
			case 4:
				bikeStats = new Vector3(0.9f, 0.5f, 0.2f);
				break;
		}
	}

	public void Unlock ()
	{
		// Setting the slot's flag and rejoining gives "1_0_1_0_0" for slot 2. The lock object is
		// hidden before the string is saved.
		string[] id =SaveManager.GetString ("B@UnLocked", "1_0_0_0_0").Split ('_');
		id [_index] = "1";

		string s = string.Empty;
		for (int i = 0; i < id.Length; i++)
		{
			s += id [i] + (i != id.Length - 1 ? "_" : string.Empty);
		}

		IsUnlocked = true;
		SaveManager.SetString("B@UnLocked", s);
	}
}
