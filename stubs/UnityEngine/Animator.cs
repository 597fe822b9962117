// Stand-in for the Unity engine's Animator: records the triggers it is asked for, for the host and tests to read;
// every state plays at speed 1.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Stand-in only: the triggers set and not reset.
        public HashSet<string> Triggers { get; } = new();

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
        }

        public void Play(int stateNameHash)
        {
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(1f);
        }
    }
}
