/*
 * Records the world position and rotation of each transform under this object at Awake. Holding R,
 * or calling Reset, puts each one back. Both lists are filled together, so index i in one matches
 * index i in the other.
 */
using System.Collections.Generic;
using UnityEngine;

public class WicketsSetup : MonoBehaviour
{
    GameObject _offWicket, _midWicket, _legWicket;

    [SerializeField]
    private List<Transform> wicketObjs = new List<Transform>();
    private List<DataContainer> data = new List<DataContainer>();

    [SerializeField]
    public class DataContainer
    {
        public DataContainer(Vector3 posVal, Quaternion rotVal)
        {
            pos = posVal;
            rotation = rotVal;
        }

        public Vector3 pos;
        public Quaternion rotation;
    }
    private void Awake()
    {
        // The result includes this object's own transform as well as its children's.
        Transform[] ts = this.GetComponentsInChildren<Transform>();
        foreach (Transform t in ts)
        {
            wicketObjs.Add(t);
            data.Add(new DataContainer(t.position, t.rotation));
        }

        _offWicket = GlobalHelper.FindChildGameObject(transform, "Wicket_off", true);
    }
    private void Update()
    {
        // GetKey stays true while the key is held, so Reset repeats every frame.
        if (Input.GetKey(KeyCode.R))
        {
            Reset();
        }

    }
    public void Reset()
    {
        for (int i = 0; i < wicketObjs.Count; i++)
        {
            wicketObjs[i].position = data[i].pos;
            wicketObjs[i].rotation = data[i].rotation;
        }
    }
}
