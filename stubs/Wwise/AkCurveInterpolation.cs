// Stand-in for the Wwise fade curve type.
public enum AkCurveInterpolation
{
    AkCurveInterpolation_Linear
}
