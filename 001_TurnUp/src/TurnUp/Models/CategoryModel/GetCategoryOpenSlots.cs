/*
 * Open slots for a category, wrapped in a response envelope whose Result holds a count and a list
 * of items. Each Item describes one treatment offer: company, user, category, street address,
 * coordinates, start and expiry times, and a distance kept as text. Only Timer raises
 * PropertyChanged when set, so a bound view can follow a changing time string while the other
 * properties stay fixed once loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TurnUp.Models.CategoryModel
{
    public class GetCategoryOpenSlots
    {
        public Result result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        public class Item : INotifyPropertyChanged
        {
            /// <summary>
            /// Shows 00:00:00 until something assigns Timer.
            /// </summary>
            private string timer = "00:00:00";

            public int treatmentId { get; set; }
            public string treatmentTitle { get; set; }
            public int companyId { get; set; }
            public string companyName { get; set; }
            public int userId { get; set; }
            public string userName { get; set; }
            public int categoryId { get; set; }
            public string categoryName { get; set; }
            public string city { get; set; }
            public double lat { get; set; }
            public double @long { get; set; }
            public int number { get; set; }
            public string street { get; set; }
            public string zipcode { get; set; }
            public DateTime startsAt { get; set; }
            public DateTime expiresAt { get; set; }
            public string distance { get; set; }
            public int id { get; set; }
            public string Timer
            {
                get
                {
                    return timer;
                }
                set
                {
                    timer = value;
                    // CallerMemberName supplies "Timer" here, so listeners receive that property
                    // name.
                    NotifyPropertyChanged();
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
            {
                // The null-conditional call does nothing when no handler is attached.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public class Result
        {
            /// <summary>
            /// totalCount is stored as sent and is not computed from items.
            /// </summary>
            public int totalCount { get; set; }
            public List<Item> items { get; set; }
        }
    }
}
