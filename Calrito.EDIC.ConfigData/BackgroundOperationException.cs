using System;
using System.Runtime.Serialization;


namespace Calrito.EDIC.ConfigData
{
    /// <summary>
    /// Throwing this from DoTheWork ends a job quietly; bw_DoWork swallows it.
    /// </summary>
    [Serializable]
    public class BackgroundOperationException : Exception
    {
        public BackgroundOperationException()
        { }
        public BackgroundOperationException(string message)
            : base(message)
        {}
        public BackgroundOperationException(string message, Exception inner) 
            : base(message, inner)
        {}
        /// <summary>
        /// The serialization constructor keeps the exception usable across remoting or
        /// application-domain boundaries.
        /// </summary>
        protected BackgroundOperationException(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {}
    }
}
