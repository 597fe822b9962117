// Stand-in for the Odin Inspector message kind of ValidateInput: editor only, no behaviour at run time.
namespace Sirenix.OdinInspector
{
    public enum InfoMessageType
    {
        Error
    }
}
