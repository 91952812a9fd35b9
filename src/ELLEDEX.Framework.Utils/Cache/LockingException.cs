/*
 * Exception type for cache locking conflicts; the protected constructor lets it be rebuilt from
 * serialized data alongside the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace ELLEDEX.Framework.Utils.Cache
{
    [Serializable]
    public class LockingException : Exception
    {
        public LockingException() { }
        public LockingException(string message) : base(message) { }
        public LockingException(string message, Exception innerException) : base(message, innerException) { }
        protected LockingException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
