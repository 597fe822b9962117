// Stand-in for the Firebase App's exception type, which carries a service error code; no stand-in throws it.
using System;

namespace Firebase
{
    public class FirebaseException : Exception
    {
        public int ErrorCode { get; }
    }
}
