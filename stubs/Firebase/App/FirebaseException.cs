// Stand-in for the Firebase App's exception type, which carries a service error code.
using System;

namespace Firebase
{
    public class FirebaseException : Exception
    {
        public FirebaseException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; }
    }
}
