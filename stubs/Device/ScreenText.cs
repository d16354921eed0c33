// Stand-in for the phone's display: the shown page written as text lines, the things one can touch numbered in tree order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace DeviceStandIn
{
    /// <summary>A numbered line of the screen and what the commands do to it.</summary>
    sealed class Shown
    {
        public Element Element;
        public string Line;
        public bool OfDialog;
        public Action Tap, Toggle;
        public Action<string> Type, Pick;
    }

    sealed class ScreenText
    {
        public readonly List<string> Lines = new List<string>();
        public readonly List<Shown> Items = new List<Shown>();

        /// <summary>A running busy indicator is shown.</summary>
        public bool Busy;

        static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> rowViews = new ConditionalWeakTable<ItemsView, Dictionary<object, View>>();
        static readonly ConditionalWeakTable<Cell, object> appeared = new ConditionalWeakTable<Cell, object>();
        static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

        public void Add(int depth, Shown item)
        {
            Items.Add(item);
            Lines.Add(new string(' ', depth * 2) + "[" + Items.Count + "] " + item.Line);
        }

        public void Plain(int depth, string line) => Lines.Add(new string(' ', depth * 2) + line);

        public void Page(Page page)
        {
            if (page == null) return;
            if (page is TabbedPage tabs)
                Plain(0, "tabs: " + string.Join(" | ", tabs.Children.Select((child, i) => (i + 1) + " " + child.Title + (child == tabs.CurrentPage ? "*" : ""))));
            if (page is FlyoutPage flyout)
            {
                Page(flyout.IsPresented ? flyout.Flyout : flyout.Detail);
                return;
            }
            if (page is IPageContainer<Page> container)
            {
                Page(container.CurrentPage);
                return;
            }
            foreach (var tool in page.ToolbarItems)
            {
                var item = tool;
                Add(0, new Shown { Element = item, Line = "(toolbar) " + item.Text, Tap = () => ((IMenuItemController)item).Activate() });
            }
            foreach (var child in page.LogicalChildren.ToList())
                View(child, 0);
        }

        public void View(Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            Renderers.Ensure(element);
            switch (element)
            {
                case Label label:
                    var text = LabelText(label);
                    if (!string.IsNullOrWhiteSpace(text))
                        Add(depth, new Shown { Element = label, Line = (OwnTap(label) != null ? "(tap) " : "") + text, Tap = () => Tapped(label) });
                    // A span with a tap gesture is a link of its own within the label.
                    foreach (var span in label.FormattedText?.Spans.Where(s => s.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) ?? Enumerable.Empty<Span>())
                    {
                        var link = span.GestureRecognizers.OfType<TapGestureRecognizer>().First();
                        Add(depth + 1, new Shown { Element = span, Line = "(link) " + span.Text, Tap = () => link.SendTapped(label) });
                    }
                    return;
                case Button button:
                    Add(depth, new Shown { Element = button, Line = "(button) " + button.Text, Tap = () => { Enabled(button); button.SendClicked(); } });
                    return;
                case ImageButton imageButton:
                    Add(depth, new Shown { Element = imageButton, Line = "(image button) " + SourceText(imageButton.Source), Tap = () => { Enabled(imageButton); imageButton.SendClicked(); } });
                    return;
                case Entry entry:
                    Add(depth, new Shown { Element = entry, Line = "(entry" + Hint(entry.Placeholder) + ") " + (entry.IsPassword ? new string('*', (entry.Text ?? "").Length) : entry.Text),
                        Type = value => Write(entry, value), Tap = () => entry.SendCompleted() });
                    return;
                case Editor editor:
                    Add(depth, new Shown { Element = editor, Line = "(editor" + Hint(editor.Placeholder) + ") " + editor.Text, Type = value => Write(editor, value) });
                    return;
                case SearchBar search:
                    Add(depth, new Shown { Element = search, Line = "(search" + Hint(search.Placeholder) + ") " + search.Text,
                        Type = value => Write(search, value), Tap = () => ((ISearchBarController)search).OnSearchButtonPressed() });
                    return;
                case Switch toggle:
                    Action flip = () => { Enabled(toggle); toggle.IsToggled = !toggle.IsToggled; };
                    Add(depth, new Shown { Element = toggle, Line = "(switch) " + (toggle.IsToggled ? "on" : "off"), Tap = flip, Toggle = flip });
                    return;
                case CheckBox check:
                    Action tick = () => { Enabled(check); check.IsChecked = !check.IsChecked; };
                    Add(depth, new Shown { Element = check, Line = "(checkbox) " + (check.IsChecked ? "checked" : "unchecked"), Tap = tick, Toggle = tick });
                    return;
                case RadioButton radio:
                    Action choose = () => { Enabled(radio); radio.IsChecked = true; };
                    Add(depth, new Shown { Element = radio, Line = "(radio " + (radio.IsChecked ? "on" : "off") + ") " + (radio.Content is View content ? Texts(content) : radio.Content?.ToString() ?? radio.Value?.ToString()), Tap = choose, Toggle = choose });
                    return;
                case Picker picker:
                    Add(depth, new Shown { Element = picker, Line = "(picker" + Hint(picker.Title) + ") " + (picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : ""),
                        Pick = value => Choose(picker, value) });
                    return;
                case DatePicker date:
                    Add(depth, new Shown { Element = date, Line = "(date) " + date.Date.ToString("yyyy-MM-dd", invariant),
                        Pick = value => { if (!Input(date, "pick", value)) date.Date = DateTime.ParseExact(value, "yyyy-MM-dd", invariant); } });
                    return;
                case TimePicker time:
                    Add(depth, new Shown { Element = time, Line = "(time) " + new DateTime(time.Time.Ticks).ToString("HH:mm", invariant),
                        Pick = value => { if (!Input(time, "pick", value)) time.Time = TimeSpan.ParseExact(value, @"hh\:mm", invariant); } });
                    return;
                case Slider slider:
                    Add(depth, new Shown { Element = slider, Line = "(slider " + slider.Minimum.ToString(invariant) + ".." + slider.Maximum.ToString(invariant) + ") " + slider.Value.ToString(invariant),
                        Pick = value => slider.Value = double.Parse(value, invariant) });
                    return;
                case Stepper stepper:
                    Add(depth, new Shown { Element = stepper, Line = "(stepper) " + stepper.Value.ToString(invariant), Pick = value => stepper.Value = double.Parse(value, invariant) });
                    return;
                case WebView web:
                    var browser = Browser.Of(web);
                    Add(depth, new Shown { Element = web, Line = "(web) " + browser.Url + (browser.State == "" ? "" : " (" + browser.State + ")"), Type = url => browser.LoadUrl(url) });
                    return;
                case ActivityIndicator busy:
                    if (busy.IsRunning) { Busy = true; Plain(depth, "(busy)"); }
                    return;
                case ListView list:
                    ListRows(list, depth);
                    return;
                case ItemsView items:
                    ItemRows(items, depth);
                    return;
                case Image image:
                    if (OwnTap(image) != null)
                        Add(depth, new Shown { Element = image, Line = "(image) " + SourceText(image.Source), Tap = () => Tapped(image) });
                    return;
            }
            // A touchable area reads as one line with its texts; what can be touched inside it follows.
            if (element is View tappable && OwnTap(tappable) != null)
            {
                // A tap area wholly filled by another (a list row around a tappable card) reads as the inner one: a finger reaches that.
                if (Filler(tappable) is View inner)
                {
                    View(inner, depth);
                    return;
                }
                // An empty tap area laid over others reads as what it covers: its container's texts.
                var covered = Texts(tappable);
                if (covered.Length == 0 && tappable.Parent is Layout) covered = Texts(tappable.Parent);
                Add(depth, new Shown { Element = tappable, Line = "(tap) " + covered, Tap = () => Tapped(tappable) });
                foreach (var child in element.LogicalChildren.ToList())
                    Inside(child, depth + 1);
                return;
            }
            foreach (var child in element.LogicalChildren.ToList())
                View(child, depth);
        }

        /// <summary>A list row: its texts on one line, then what can be touched inside it.</summary>
        void Row(int depth, Element content, string selected, Action tap)
        {
            var line = selected + "(row) " + (content == null ? "" : Texts(content));
            var root = content as View;
            Add(depth, new Shown { Element = content, Line = line, Tap = () => { if (root == null || OwnTap(root) == null) tap(); else Tapped(root); } });
            if (content != null)
                foreach (var child in content.LogicalChildren.ToList())
                    Inside(child, depth + 1);
        }

        void Inside(Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            var tappable = element is View view && OwnTap(view) != null;
            if (element is Label || element is Image)
            {
                if (tappable || (element is Label label && label.FormattedText?.Spans.Any(s => s.GestureRecognizers.Count > 0) == true)) View(element, depth);
                return;
            }
            if (tappable || element is Button || element is ImageButton || element is InputView || element is Switch || element is CheckBox
                || element is RadioButton || element is Picker || element is DatePicker || element is TimePicker || element is Slider
                || element is Stepper || element is WebView || element is ListView || element is ItemsView)
            {
                View(element, depth);
                return;
            }
            Renderers.Ensure(element);
            foreach (var child in element.LogicalChildren.ToList())
                Inside(child, depth);
        }

        void ListRows(ListView list, int depth)
        {
            Header(list.Header, depth);
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            if (list.IsGroupingEnabled)
            {
                for (var g = 0; g < items.Count; g++)
                {
                    var group = items.GetGroup(g);
                    if (group.HeaderContent != null) Plain(depth, "-- " + CellTexts(group.HeaderContent));
                    for (var i = 0; i < group.Count; i++)
                        CellRow(list, group[i], depth, g, i);
                }
            }
            else
            {
                for (var i = 0; i < items.Count; i++)
                    CellRow(list, items[i], depth, -1, i);
            }
            Header(list.Footer, depth);
        }

        void CellRow(ListView list, Cell cell, int depth, int group, int index)
        {
            if (!appeared.TryGetValue(cell, out _))
            {
                appeared.Add(cell, null);
                list.SendCellAppearing(cell);
            }
            var selected = list.SelectedItem != null && Equals(list.SelectedItem, cell.BindingContext) ? "* " : "";
            Action tap = () =>
            {
                if (group < 0) list.NotifyRowTapped(index, cell);
                else list.NotifyRowTapped(group, index, cell);
            };
            if (cell is ViewCell viewCell)
                Row(depth, viewCell.View, selected, tap);
            else
                Add(depth, new Shown { Element = cell, Line = selected + "(row) " + CellTexts(cell), Tap = tap });
        }

        static string CellTexts(Cell cell)
        {
            switch (cell)
            {
                case ViewCell view: return view.View == null ? "" : Texts(view.View);
                case TextCell text: return Join(text.Text, text.Detail);
                case SwitchCell toggle: return Join(toggle.Text, toggle.On ? "on" : "off");
                case EntryCell entry: return Join(entry.Label, entry.Text);
                default: return cell.BindingContext?.ToString() ?? "";
            }
        }

        void ItemRows(ItemsView view, int depth)
        {
            var structured = view as StructuredItemsView;
            Header(structured?.Header, depth);
            var source = view.ItemsSource?.Cast<object>().Where(item => item != null).ToList() ?? new List<object>();
            var cache = rowViews.GetOrCreateValue(view);
            var seen = new HashSet<object>();
            if (source.Count == 0)
                Header(view.EmptyView, depth);
            else if (view is CarouselView carousel)
                ItemRow(view, source[Math.Max(0, Math.Min(carousel.Position, source.Count - 1))], view.ItemTemplate, depth, cache, seen);
            else if (view is GroupableItemsView groupable && groupable.IsGrouped)
            {
                foreach (var group in source)
                {
                    var header = groupable.GroupHeaderTemplate == null ? null : RowView(view, group, groupable.GroupHeaderTemplate, cache, seen);
                    Plain(depth, "-- " + (header == null ? group.ToString() : Texts(header)));
                    foreach (var item in ((IEnumerable)group).Cast<object>().Where(item => item != null))
                        ItemRow(view, item, view.ItemTemplate, depth, cache, seen);
                }
            }
            else
                foreach (var item in source)
                    ItemRow(view, item, view.ItemTemplate, depth, cache, seen);
            foreach (var gone in cache.Keys.Where(key => !seen.Contains(key)).ToList())
            {
                view.RemoveLogicalChild(cache[gone]);
                cache.Remove(gone);
            }
            Header(structured?.Footer, depth);
        }

        void ItemRow(ItemsView view, object item, DataTemplate template, int depth, Dictionary<object, View> cache, HashSet<object> seen)
        {
            var content = template == null ? null : RowView(view, item, template, cache, seen);
            var selectable = view as SelectableItemsView;
            var selected = selectable != null && (Equals(selectable.SelectedItem, item) || (selectable.SelectedItems?.Contains(item) ?? false)) ? "* " : "";
            Action tap = () =>
            {
                if (selectable == null || selectable.SelectionMode == SelectionMode.None)
                    throw new InvalidOperationException("this list's rows are not selectable");
                if (selectable.SelectionMode == SelectionMode.Single)
                    selectable.SelectedItem = item;
                else if (selectable.SelectedItems.Contains(item))
                    selectable.SelectedItems.Remove(item);
                else
                    selectable.SelectedItems.Add(item);
            };
            if (content == null)
                Add(depth, new Shown { Element = view, Line = selected + "(row) " + item, Tap = tap });
            else
                Row(depth, content, selected, tap);
        }

        /// <summary>The item's view from its template, made once and kept while the item is in the list (as a platform's recycled cell).</summary>
        static View RowView(ItemsView view, object item, DataTemplate template, Dictionary<object, View> cache, HashSet<object> seen)
        {
            seen.Add(item);
            if (cache.TryGetValue(item, out var made)) return made;
            var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, view) : template;
            var content = chosen.CreateContent();
            made = content as View ?? (content as ViewCell)?.View;
            if (made == null) return null;
            made.BindingContext = item;
            view.AddLogicalChild(made);
            cache[item] = made;
            return made;
        }

        void Header(object header, int depth)
        {
            if (header is View view) View(view, depth);
            else if (header != null) Plain(depth, header.ToString());
        }

        /// <summary>The texts a reader sees in an element, joined.</summary>
        public static string Texts(Element element)
        {
            var texts = new List<string>();
            Collect(element, texts);
            // An area that shows only pictures reads as its first picture.
            var picture = texts.Count == 0 ? element.Descendants().OfType<Image>().FirstOrDefault(i => i.IsVisible && i.Source != null) : null;
            return picture != null ? "(image " + SourceText(picture.Source) + ")" : string.Join(" | ", texts);
        }

        static void Collect(Element element, List<string> texts)
        {
            if (element is VisualElement visual && !visual.IsVisible) return;
            string text = null;
            switch (element)
            {
                case Label label: text = LabelText(label); break;
                case Button button: text = button.Text; break;
                case Entry entry: text = entry.IsPassword ? null : entry.Text; break;
                case Editor editor: text = editor.Text; break;
                case Switch toggle: text = toggle.IsToggled ? "on" : "off"; break;
                case CheckBox check: text = check.IsChecked ? "checked" : "unchecked"; break;
                case ListView _: case ItemsView _: return;
            }
            if (!string.IsNullOrWhiteSpace(text)) texts.Add(text.Trim());
            foreach (var child in element.LogicalChildren.ToList())
                Collect(child, texts);
        }

        static string LabelText(Label label)
        {
            if (label.FormattedText != null)
                return string.Concat(label.FormattedText.Spans.Select(span => span.Text));
            return label.Text;
        }

        static string Join(params string[] parts) => string.Join(" | ", parts.Where(part => !string.IsNullOrEmpty(part)));

        static string Hint(string text) => string.IsNullOrEmpty(text) ? "" : ": " + text;

        static string SourceText(ImageSource source)
        {
            switch (source)
            {
                case FileImageSource file: return file.File;
                case UriImageSource uri: return uri.Uri?.ToString();
                case FontImageSource font: return font.Glyph;
                default: return source?.ToString() ?? "";
            }
        }

        static TapGestureRecognizer OwnTap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault();

        /// <summary>The tappable view that alone fills an element (through wrappers with one visible child each), or null.</summary>
        static View Filler(Element element)
        {
            var children = element.LogicalChildren.Where(child => !(child is VisualElement visual) || visual.IsVisible).ToList();
            if (children.Count != 1 || !(children[0] is View only)) return null;
            return OwnTap(only) != null ? only : Filler(only);
        }

        /// <summary>A touch on a view goes to the nearest tap gesture of it or its containers (not past a list or the page).</summary>
        static void Tapped(View view)
        {
            for (Element element = view; element != null && !(element is Page) && !(element is ItemsView) && !(element is ListView); element = element.Parent)
            {
                if (element is View candidate && OwnTap(candidate) is TapGestureRecognizer tap)
                {
                    Enabled(candidate);
                    tap.SendTapped(candidate);
                    return;
                }
            }
            // A tap that no gesture answers throws here, while on a real screen a touch where
            // nothing listens does nothing.
            throw new InvalidOperationException("nothing answers a tap there");
        }

        /// <summary>
        /// A command on a disabled control throws here, while on a real phone a touch on a disabled
        /// control is simply ignored and nothing else happens.
        /// </summary>
        static void Enabled(VisualElement element)
        {
            if (!element.IsEnabled) throw new InvalidOperationException("it is disabled");
        }

        /// <summary>Typing: the field gets focus, takes the text (cut to its MaxLength, as the keyboard does) and loses focus.</summary>
        static void Write(InputView input, string value)
        {
            Enabled(input);
            if (Input(input, "type", value)) return;
            var controller = (IElementController)input;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
            input.Text = input.MaxLength >= 0 && value.Length > input.MaxLength ? value.Substring(0, input.MaxLength) : value;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
        }

        static void Choose(Picker picker, string value)
        {
            Enabled(picker);
            if (Input(picker, "pick", value)) return;
            var index = picker.Items.IndexOf(picker.Items.FirstOrDefault(item => string.Equals(item, value, StringComparison.OrdinalIgnoreCase)));
            if (index < 0) throw new InvalidOperationException("the picker has no item \"" + value + "\"; it has: " + string.Join(", ", picker.Items));
            picker.SelectedIndex = index;
        }

        static bool Input(Element element, string command, string value)
            => Renderers.Of(element) is IRendererInput input && input.Input(command, value);
    }
}
