/*
 * Thrown by HardwareParsEWLAN.Initialize when the device reports a status other than success;
 * HWParamLoader's worker catches it and ends without a result.
 */
using System;
using System.Runtime.Serialization;

namespace Calrito.EDIC.ConfigData
{
    [Serializable]
    public class ErrorGettingHardwareParametersException : Exception
    {
        public ErrorGettingHardwareParametersException() { }
        public ErrorGettingHardwareParametersException(string message) : base(message) { }
        public ErrorGettingHardwareParametersException(string message, System.Exception inner) : base(message, inner) { }
        /// <summary>
        /// Lets runtime serialization rebuild the exception.
        /// </summary>
        protected ErrorGettingHardwareParametersException(
          SerializationInfo info,
          StreamingContext context)
            : base(info, context) { }
    } 
}
