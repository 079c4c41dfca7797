// Stand-in for the Unity engine: Animator, legacy Animation and particles (parameters and states recorded, nothing animated).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate,
        CullUpdateTransforms,
        CullCompletely
    }

    public struct AnimatorStateInfo
    {
        private readonly int nameHash;
        private readonly int pathHash;

        internal AnimatorStateInfo(int nameHash, int pathHash)
        {
            this.nameHash = nameHash;
            this.pathHash = pathHash;
        }

        public float normalizedTime
        {
            // Unity reports how far the state has played; here every state reads as finished (1),
            // so a wait on normalizedTime < 1 ends at once.
            get { return 1f; }
        }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == nameHash || hash == pathHash;
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, string> states = new Dictionary<int, string>();

        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int hash = (int)2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return hash;
            }
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            bools[id] = value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            bool value;
            return bools.TryGetValue(id, out value) && value;
        }

        public void SetTrigger(string name)
        {
            // Unity clears a trigger once a transition uses it; here it is a plain bool that stays
            // true until ResetTrigger.
            SetBool(name, true);
        }

        public void SetTrigger(int id)
        {
            SetBool(id, true);
        }

        public void ResetTrigger(string name)
        {
            SetBool(name, false);
        }

        public void SetInteger(string name, int value)
        {
            SetInteger(StringToHash(name), value);
        }

        public void SetInteger(int id, int value)
        {
            ints[id] = value;
        }

        public int GetInteger(string name)
        {
            return GetInteger(StringToHash(name));
        }

        public int GetInteger(int id)
        {
            int value;
            return ints.TryGetValue(id, out value) ? value : 0;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(StringToHash(name), value);
        }

        public void SetFloat(int id, float value)
        {
            floats[id] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(StringToHash(name));
        }

        public float GetFloat(int id)
        {
            float value;
            return floats.TryGetValue(id, out value) ? value : 0f;
        }

        public void Play(string stateName)
        {
            Play(stateName, 0);
        }

        public void Play(string stateName, int layer)
        {
            states[layer < 0 ? 0 : layer] = stateName;
        }

        private string GetPlayedState(int layerIndex)
        {
            string state;
            return states.TryGetValue(layerIndex, out state) ? state : null;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string state = GetPlayedState(layerIndex);
            if (state == null)
            {
                return new AnimatorStateInfo(0, 0);
            }
            // The info reflects only the last Play on that layer, not transitions. The full path
            // hash always uses "Base Layer." even for other layers, unlike Unity, which uses the
            // layer's own name.
            return new AnimatorStateInfo(StringToHash(state), StringToHash("Base Layer." + state));
        }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
        {
        }

        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash)
        {
        }
    }

    public class AnimationState
    {
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public float time { get; set; }
    }

    public class Animation : Behaviour
    {
        private readonly HashSet<string> playing = new HashSet<string>();
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // Unity returns null for a name with no clip; here an unknown name gets a new
                // state, which is kept.
                if (!states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    states[name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            return Play("");
        }

        public bool Play(string animation)
        {
            playing.Clear();
            playing.Add(animation);
            // Unity returns false when there is no such clip; here any name plays and true is
            // returned.
            return true;
        }

        public void CrossFade(string animation)
        {
            Play(animation);
        }

        public bool IsPlaying(string name)
        {
            return playing.Contains(name);
        }

        public void Stop()
        {
            playing.Clear();
        }
    }

    public class ParticleSystem : Component
    {
        private bool playing;

        public Color startColor { get; set; } = Color.white;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            playing = true;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    child.playing = true;
                }
            }
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren)
            {
                foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>())
                {
                    child.playing = false;
                }
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
