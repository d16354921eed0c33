/*
 * Links a customer, by numeric id, to an app version string, with an optional creation time and a
 * creator name.
 */
using System;

namespace TurnUp.Models.AuthenticationModel
{
    public class CustomerAppVersionModel
    {
        public int Id { get; set; }
        public string AppVersion { get; set; }
        public int CustomerId { get; set; }
        public DateTimeOffset? CreatedOn { get; set; }
        public string CreatedBy { get; set; }
    }

}
