/*
 * Carries the HTTP status code alongside an HttpRequestException, so catch blocks can filter on
 * it, as the open-slots service does for NotFound.
 */
using System;
using System.Net;
using System.Net.Http;

namespace TurnUp.Services.Implementations
{
    public class HttpRequestExceptionEx : HttpRequestException
    {
        public HttpStatusCode HttpCode { get; }

        /// <summary>
        /// Message and inner exception are passed to the base as null.
        /// </summary>
        public HttpRequestExceptionEx(HttpStatusCode code)
            : this(code, null, null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message)
            : this(code, message, null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner)
            : base(message, inner)
        {
            HttpCode = code;
        }
    }
}
