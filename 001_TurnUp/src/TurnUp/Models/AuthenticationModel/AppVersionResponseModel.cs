/*
 * Wraps the server's newest app version record in the ServiceResponse envelope, so success and
 * error arrive beside it.
 */
using System;

namespace TurnUp.Models.AuthenticationModel
{
    /// <summary>
    /// The latest app version the server knows.
    /// </summary>
    public class AppVersionResponseModel : ServiceResponse
    {
        public Result result { get; set; }

        public class Result
        {
            public int id { get; set; }
            public string version { get; set; }
            public string updates { get; set; }
            /// <summary>
            /// Nullable, so a null creation time can still be read.
            /// </summary>
            public DateTimeOffset? createdOn { get; set; }
            public string createdBy { get; set; }
        }
    }
}
