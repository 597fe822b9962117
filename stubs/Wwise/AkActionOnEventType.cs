// Stand-in for the Wwise action types applied to a playing event.
public enum AkActionOnEventType
{
    AkActionOnEventType_Stop
}
