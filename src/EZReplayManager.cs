/*
 * Records and replays the movement of chosen objects through the one shared instance returned by
 * get. mark4Recording adds an object to the list. record clears every list and captures a first
 * frame at once, and LateUpdate then captures one more frame each frame until stop. play sets a
 * range and a step. LateUpdate then writes frame after frame back onto the transforms until the
 * range ends, when the action returns to STOPPED and, if asked, the view to LIVE.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stands in for the EZ Replay Manager asset: while recording it keeps, from the frame it starts
/// and every frame after, the position
/// and rotation of each object marked for recording; playing puts the recorded frames back on the
/// objects, from one frame to another (-1: the last), a given number of frames per step.
/// </summary>
public class EZReplayManager : MonoBehaviour
{
    /// <summary>
    /// One recorded object: its positions and rotations grow in step, one entry per captured frame,
    /// in world or local space as isWorldPos says.
    /// </summary>
    class Marked
    {
        public GameObject go;
        public bool isWorldPos;
        public List<Vector3> positions = new List<Vector3>();
        public List<Quaternion> rotations = new List<Quaternion>();
    }

    static EZReplayManager _instance;

    /// <summary>
    /// Makes a manager on a new object the first time it is asked for, and hands back the same one
    /// after that.
    /// </summary>
    public static EZReplayManager get
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("EZReplayManager").AddComponent<EZReplayManager>();
            }
            return _instance;
        }
    }

    readonly List<Marked> _marked = new List<Marked>();
    ActionMode _action = ActionMode.STOPPED;
    ViewMode _view = ViewMode.LIVE;
    int _frame;
    int _playTo;
    int _playSpeed = 1;
    bool _exitOnFinished;

    public void mark4Recording(GameObject go, string name, ChildIdentificationMode mode, bool isWorldPos)
    {
        // A null object, or one already in the list, is ignored, so marking an object twice never
        // records it twice.
        if (go != null && _marked.Find(m => m.go == go) == null)
        {
            _marked.Add(new Marked { go = go, isWorldPos = isWorldPos });
        }
    }

    public void record()
    {
        foreach (Marked m in _marked)
        {
            m.positions.Clear();
            m.rotations.Clear();
        }
        _frame = 0;
        _action = ActionMode.RECORD;
        _view = ViewMode.LIVE;
        Capture();
    }

    void Capture()
    {
        foreach (Marked m in _marked)
        {
            m.positions.Add(m.isWorldPos ? m.go.transform.position : m.go.transform.localPosition);
            m.rotations.Add(m.isWorldPos ? m.go.transform.rotation : m.go.transform.localRotation);
        }
        _frame++;
    }

    public void stop()
    {
        _action = ActionMode.STOPPED;
    }

    public void play(int speed, bool playImmediately, bool backwards, bool exitOnFinished, int from, int to)
    {
        // With 100 frames, speed 3, from 10 and to -1, the range becomes 10 to 99. Frames 10, 13
        // and so on up to 97 are applied, then _frame reaches 100, is pinned to 99 and play stops.
        int frames = RecordedFrames();
        _playSpeed = Mathf.Max(1, speed);
        _frame = Mathf.Clamp(from, 0, Mathf.Max(0, frames - 1));
        _playTo = to < 0 || to >= frames ? frames - 1 : to;
        _exitOnFinished = exitOnFinished;
        _view = ViewMode.REPLAY;
        _action = frames > 0 ? ActionMode.PLAY : ActionMode.STOPPED;
    }

    public void switchModeTo(ViewMode mode)
    {
        _view = mode;
    }

    public ActionMode getCurrentAction()
    {
        return _action;
    }

    public int getCurrentPosition()
    {
        return _frame;
    }

    int RecordedFrames()
    {
        // The first object's count stands for all of them. An object marked later holds fewer
        // frames, which is why LateUpdate checks each list's own length.
        return _marked.Count > 0 ? _marked[0].positions.Count : 0;
    }

    void LateUpdate()
    {
        // Destroyed objects compare equal to null in Unity, so they are dropped before any
        // transform is touched.
        _marked.RemoveAll(m => m.go == null);
        if (_action == ActionMode.RECORD)
        {
            Capture();
        }
        else if (_action == ActionMode.PLAY)
        {
            foreach (Marked m in _marked)
            {
                if (_frame < m.positions.Count)
                {
                    if (m.isWorldPos)
                    {
                        m.go.transform.position = m.positions[_frame];
                        m.go.transform.rotation = m.rotations[_frame];
                    }
                    else
                    {
                        m.go.transform.localPosition = m.positions[_frame];
                        m.go.transform.localRotation = m.rotations[_frame];
                    }
                }
            }
            _frame += _playSpeed;
            if (_frame > _playTo)
            {
                _frame = _playTo;
                _action = ActionMode.STOPPED;
                if (_exitOnFinished)
                {
                    _view = ViewMode.LIVE;
                }
            }
        }
    }
}
