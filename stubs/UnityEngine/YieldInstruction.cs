// Stand-in for the Unity engine's yield instructions that coroutines wait on: WaitForSeconds (scaled clock),
// WaitForEndOfFrame, CustomYieldInstruction and WaitForSecondsRealtime (unscaled clock), AsyncOperation.
using System.Collections;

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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly double waitUntil;

        public WaitForSecondsRealtime(float time)
        {
            waitUntil = Time.ExactRealtime + time;
        }

        public override bool keepWaiting => Time.ExactRealtime < waitUntil;
    }
}
