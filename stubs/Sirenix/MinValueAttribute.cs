// Stand-in for the Odin Inspector attribute MinValueAttribute: editor-time only, no behaviour at run time.
using System;

namespace Sirenix.OdinInspector
{
    public class MinValueAttribute : Attribute
    {
        public MinValueAttribute(double minValue)
        {
        }
    }
}
