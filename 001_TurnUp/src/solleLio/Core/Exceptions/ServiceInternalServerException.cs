using System;

namespace solleLio.Core.Exceptions
{
    /// <summary>
    /// This exception represents the backend services being down
    /// </summary>
    public class ServiceInternalServerException : Exception
    {
        /// <summary>
        /// Content that is display to the caller
        /// </summary>
        public string Content { get => "Services are not available, Please contact administration."; }
    }
}
