// Stand-in for the Unity engine's Behaviour: a component that can be enabled and disabled; enabling it on a live
// GameObject runs its OnEnable, disabling it its OnDisable.
using System;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] private bool enabledFlag = true;
        [NonSerialized] internal bool enabledState;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value)
                {
                    return;
                }
                enabledFlag = value;
                if (value && owner is not null && owner.IsLive)
                {
                    Activate();
                }
                else if (!value)
                {
                    Deactivate();
                }
            }
        }

        // True once OnEnable has run and until OnDisable, as in the engine.
        public bool isActiveAndEnabled => enabledState;

        internal override void Activate()
        {
            base.Activate();
            if (enabledFlag && !enabledState && !isDestroyed && owner.IsLive)
            {
                enabledState = true;
                Enabled();
            }
        }

        internal override void Deactivate()
        {
            if (enabledState)
            {
                enabledState = false;
                Disabled();
            }
        }

        internal virtual void Enabled()
        {
        }

        internal virtual void Disabled()
        {
        }
    }
}
