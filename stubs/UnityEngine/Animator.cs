// Stand-in for the Unity engine's Animator: records the triggers, bools and states it is asked for, for the host and
// tests to read; every state plays at speed 1.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> names = new();
        private readonly Dictionary<string, bool> bools = new();

        // Stand-in only: the triggers set and not reset.
        public HashSet<string> Triggers { get; } = new();

        // Stand-in only: the states played, in order.
        public List<string> PlayedStates { get; } = new();

        public static int StringToHash(string name)
        {
            int hash = 0;
            foreach (char c in name)
            {
                hash = hash * 31 + c;
            }
            names[hash] = name;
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
            PlayedStates.Add(names.TryGetValue(stateNameHash, out string name) ? name : stateNameHash.ToString());
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(1f);
        }
    }
}
