/*
 * Describes a response whose result bundles a list of company items with a list of promotions and
 * a total count. Each Item flattens a company with its category, address, website and distance. It
 * also carries display fields (ImageSource, ButtonText, Link, IsPromotion, Timer) that sit in the
 * same rows as the company fields. Promotion holds a dated entry with position, link, event text
 * and soft-delete audit fields.
 */
using System;
using System.Collections.Generic;

namespace TurnUp.Models.CompanyModel
{
    public class GetBlocksSPOutput
    {
        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        public class Item
        {
            /// <summary>
            /// A byte here, while the neighbouring company models type enabled as int; values above
            /// 255 cannot be held.
            /// </summary>
            public byte enabled { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public int categoryId { get; set; }
            public string categoryName { get; set; }
            public string website { get; set; }
            public double lat { get; set; }
            public double @long { get; set; }
            public int number { get; set; }
            public string city { get; set; }
            public string street { get; set; }
            public string zipcode { get; set; }
            public double distance { get; set; }
            public string ImageSource { get; set; }
            /// <summary>
            /// An int, like Promotion.buttonText, not a text label.
            /// </summary>
            public int ButtonText { get; set; }
            public string Link { get; set; }
            /// <summary>
            /// A string, not a bool, so any test on it compares text.
            /// </summary>
            public string IsPromotion { get; set; }
            // The last-minute slot the dashboard books through the treatment popup (GetTreatment).
            public int userId { get; set; }
            public int id { get; set; }
            public string Timer { get; set; }
        }

        public class Promotion
        {
            public int id { get; set; }
            public string imageFileName { get; set; }
            public int position { get; set; }
            public DateTime startDate { get; set; }
            public DateTime endDate { get; set; }
            public string link { get; set; }
            public string eventName { get; set; }
            public string shortDescription { get; set; }
            public string location { get; set; }
            public int buttonText { get; set; }
            public bool isDeleted { get; set; }
            public string createdBy { get; set; }
            public DateTime createdOn { get; set; }
            public string updatedBy { get; set; }
            public DateTime updatedOn { get; set; }
            public string deletedBy { get; set; }
            /// <summary>
            /// A non-nullable DateTime, so a promotion that was never deleted still holds a date,
            /// default(DateTime) when nothing sets it.
            /// </summary>
            public DateTime deletedOn { get; set; }
        }

        public class Result
        {
            public int totalCount { get; set; }
            public List<Item> items { get; set; }
            public List<Promotion> promotions { get; set; }
        }
    }
}
