// Stand-in for the Unity engine's FormerlySerializedAs: an editor-time rename marker, no behaviour here.
using System;

namespace UnityEngine.Serialization
{
    // One field may carry several former names.
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
