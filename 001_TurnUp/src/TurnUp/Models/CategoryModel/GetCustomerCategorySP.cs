/*
 * A customer's category settings, returned as a list inside a response envelope. Each Result pairs
 * a category with its images, a state flag and a nullable notification switch. Only that switch
 * raises PropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace TurnUp.Models.CategoryModel
{
    public class GetCustomerCategorySP
    {
        public List<Result> result { get; set; }
        public object targetUrl { get; set; }
        public bool success { get; set; }
        public object error { get; set; }
        public bool unAuthorizedRequest { get; set; }
        public bool __abp { get; set; }

        public class Result : INotifyPropertyChanged
        {
            /// <summary>
            /// Starts as false, so the getter returns false rather than null before any assignment.
            /// </summary>
            private bool? enabled = false;

            public int? id { get; set; }
            public int? customerId { get; set; }
            public int categoryId { get; set; }
            public string categoryName { get; set; }
            public bool state { get ; set; }
            public string smallImage { get; set; }
            public string mediumImage { get; set; }
            public bool? isNoticationEnabled
            {
                get => enabled;
                set
                {
                    // Null is stored as false, and this path raises no PropertyChanged. For
                    // example, setting true and then null leaves the field false, and only the
                    // first change is notified.
                    if(value == null)
                    {
                        enabled = false;
                    }
                    else
                    {
                        enabled = value;
                        // Fires on every non-null assignment, even when the value is unchanged.
                        NotifyPropertyChanged();
                    }

                }
            }


            public event PropertyChangedEventHandler PropertyChanged;

            protected void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

    }
}
