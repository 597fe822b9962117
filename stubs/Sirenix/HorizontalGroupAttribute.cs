// Stand-in for the Odin Inspector attribute HorizontalGroupAttribute: editor-time only, no behaviour at run time.
using System;

namespace Sirenix.OdinInspector
{
    public class HorizontalGroupAttribute : Attribute
    {
        public HorizontalGroupAttribute(float width, int marginLeft, int marginRight, float order)
        {
        }
    }
}
