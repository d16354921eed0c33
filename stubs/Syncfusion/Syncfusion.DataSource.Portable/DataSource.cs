// Stand-in for Syncfusion.DataSource.Portable: DataSource with its group descriptors, and the groups it makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Syncfusion.DataSource
{
    /// <summary>
    /// Groups a list's items by the properties its GroupDescriptors name. SfListView asks it for
    /// the groups of its ItemsSource and listens to Changed, raised when a descriptor is added,
    /// removed or renamed.
    /// </summary>
    public class DataSource
    {
        public DataSource()
        {
            GroupDescriptors.CollectionChanged += (s, e) =>
            {
                foreach (var descriptor in e.NewItems?.OfType<GroupDescriptor>() ?? Enumerable.Empty<GroupDescriptor>())
                    descriptor.Changed += OnChanged;
                OnChanged(this, EventArgs.Empty);
            };
        }

        public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptor>();

        /// <summary>Raised when the grouping changes, so a list shows its items again.</summary>
        public event EventHandler Changed;

        void OnChanged(object sender, EventArgs e) => Changed?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// The items grouped by the first descriptor (the app never sets more than one), groups in
        /// the order their first item comes; null when there is no descriptor.
        /// </summary>
        public IList<GroupResult> Group(IEnumerable items)
        {
            if (GroupDescriptors.Count == 0)
                return null;
            return (items?.Cast<object>() ?? Enumerable.Empty<object>())
                .GroupBy(GroupDescriptors[0].KeyOf)
                .Select(g => new GroupResult(g.Key, g.ToList()))
                .ToList();
        }
    }

    /// <summary>Groups by the value of the item property PropertyName (a dotted path reaches deeper).</summary>
    public class GroupDescriptor
    {
        string propertyName;

        public string PropertyName
        {
            get => propertyName;
            set { propertyName = value; Changed?.Invoke(this, EventArgs.Empty); }
        }

        internal event EventHandler Changed;

        internal object KeyOf(object item)
        {
            foreach (var name in (PropertyName ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            return item;
        }
    }

    /// <summary>One group: its Key (what a group header binds to), its Items and their Count.</summary>
    public class GroupResult
    {
        public GroupResult(object key, IList<object> items)
        {
            Key = key;
            Items = items;
        }

        public object Key { get; }

        public IList<object> Items { get; }

        public int Count => Items.Count;
    }
}
