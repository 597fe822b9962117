// Stand-in for the Odin Inspector attribute ValidateInputAttribute: editor-time only, no behaviour at run time.
using System;

namespace Sirenix.OdinInspector
{
    public class ValidateInputAttribute : Attribute
    {
        public ValidateInputAttribute(string condition, string defaultMessage, InfoMessageType messageType)
        {
        }
    }
}
