// Stand-in for the Unity engine's Animator: records the triggers, bools and state it is asked for, for the host and
// tests to read; every state plays at speed 1.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only: the triggers set and not reset.
        public HashSet<string> Triggers { get; } = new();

        // Stand-in only: the state last asked for with Play.
        public int PlayedState { get; private set; }

        private readonly Dictionary<string, bool> bools = new();

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public void ResetTrigger(string name)
        {
            Triggers.Remove(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void Play(int stateNameHash)
        {
            PlayedState = stateNameHash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(1f);
        }
    }
}
