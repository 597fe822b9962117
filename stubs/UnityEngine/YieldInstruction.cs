// Stand-in for the Unity engine's yield instructions that coroutines wait on: WaitForSeconds (scaled clock),
// WaitForEndOfFrame, WaitForSecondsRealtime (unscaled clock), AsyncOperation.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }

        internal float Seconds { get; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        private readonly double waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            waitUntil = Time.ExactRealtime + time;
        }

        internal bool keepWaiting => Time.ExactRealtime < waitUntil;
    }
}
