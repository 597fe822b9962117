// Stand-in for the Odin Inspector attribute VerticalGroupAttribute: editor-time only, no behaviour at run time.
using System;

namespace Sirenix.OdinInspector
{
    public class VerticalGroupAttribute : Attribute
    {
        public VerticalGroupAttribute(string groupId, float order)
        {
        }
    }
}
