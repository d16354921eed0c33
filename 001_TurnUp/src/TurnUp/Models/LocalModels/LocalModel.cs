/*
 * Four small holders for app-side values: a first-launch flag, a notification flag with an id, a
 * language name with its id, and a company/employee id pair.
 */
using System;

namespace TurnUp.Models.LocalModels
{
    public class SettingsModel
    {
        public bool firstLaunch { get; set; }
    }

    public class NotificationEnabledModel
    {
        public bool IsNotificationEnabled { get; set; }
        public int id { get; set; }
    }

    public class LangaugeModel
    {
        public String langauge { get; set; }
        public int LanguageID { get; set; }
    }

    public class EmployeeCompanyModel
    {
        public int companyID { get; set; }
        public int employeeID { get; set; }
    }
}
