// Stand-in for the Odin Inspector attribute PropertyOrderAttribute: editor-time only, no behaviour at run time.
using System;

namespace Sirenix.OdinInspector
{
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(float order)
        {
        }
    }
}
