/*
 * Holds one app version record: the version string, its update notes, and when and by whom it was
 * created.
 */
using System;

namespace TurnUp.Models.AuthenticationModel
{
    public class AppVersionModel
    {
        public int Id { get; set; }
        public string Version { get; set; }
        public string Updates { get; set; }
        public DateTimeOffset? CreatedOn { get; set; }
        public string CreatedBy { get; set; }
    }

}
