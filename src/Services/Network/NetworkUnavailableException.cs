/*
 * Exception that signals the reachability probe failed; RequestQueue.executeRequest throws it
 * before sending and addRequest catches it and returns null. Its constructors only forward to
 * Exception.
 */
namespace Services.Network
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    internal class NetworkUnavailableException : Exception
    {
        public NetworkUnavailableException()
        {
        }

        public NetworkUnavailableException(string message) : base(message)
        {
        }

        public NetworkUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected NetworkUnavailableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
