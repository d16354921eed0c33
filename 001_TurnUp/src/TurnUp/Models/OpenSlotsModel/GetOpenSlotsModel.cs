/*
 * The response envelope for open slots. It carries success, error, unAuthorizedRequest and __abp
 * flags around a result list. Each Result is one slot with its time window, size, fill state and
 * treatment id. The nested Treatment object holds title, duration, price and the owning User, so
 * one slot in the JSON is read as three levels: slot, treatment, user. Members typed object
 * (title, phone, language, color, targetUrl, error) accept any JSON value, including null, without
 * failing.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.OpenSlotsModel
{
    public class GetOpenSlotsModel
    {
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        public class User
        {
            public string name { get; set; }
            public string lastname { get; set; }
            public string email { get; set; }
            public object phone { get; set; }
            /// <summary>
            /// verified and complete are kept as integers, not bools, matching numeric values in
            /// the JSON.
            /// </summary>
            public int verified { get; set; }
            public int complete { get; set; }
            public int languageId { get; set; }
            public int roleId { get; set; }
            public object language { get; set; }
            public int id { get; set; }
        }

        public class Treatment
        {
            public string title { get; set; }
            public string description { get; set; }
            public int duration { get; set; }
            public double price { get; set; }
            public int colorId { get; set; }
            public int userId { get; set; }
            public object color { get; set; }
            public User user { get; set; }
            public int id { get; set; }
        }

        public class Result
        {
            public object title { get; set; }
            public string description { get; set; }
            public int promotion { get; set; }
            public DateTime startsAt { get; set; }
            /// <summary>
            /// size and full are integers. full is numeric, not boolean.
            /// </summary>
            public int size { get; set; }
            public DateTime expiresAt { get; set; }
            public int full { get; set; }
            public string sentNotifications { get; set; }
            public int treatmentId { get; set; }
            /// <summary>
            /// Duplicates treatmentId with the full object when the payload embeds it. If the
            /// payload leaves it out, it stays null while treatmentId is still set.
            /// </summary>
            public Treatment treatment { get; set; }
            public int id { get; set; }
        }
    }
}
