// Stand-in for the phone's touch screen and keys: commands read as text lines, the shown page followed and printed after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace DeviceStandIn
{
    public static partial class Screen
    {
        /// <summary>Set by the platform stand-in: makes a renderer of the given type for an element and hands it the element.</summary>
        public static Func<Element, Type, object> RendererFactory { get; set; }

        /// <summary>The renderer made for a shown element, or null.</summary>
        public static object RendererOf(Element element) => Renderers.Of(element);

        /// <summary>How long the main loop must have been idle before the screen is printed (TURNUP_SETTLE_MS, default 400).</summary>
        public static TimeSpan Idle = TimeSpan.FromMilliseconds(int.TryParse(Environment.GetEnvironmentVariable("TURNUP_SETTLE_MS"), out var ms) ? ms : 400);

        static bool quit;
        static ScreenText last;
        static readonly List<string> messages = new List<string>();
        static List<Page> shown = new List<Page>();

        /// <summary>Ends Run after the current command (the app quits).</summary>
        public static void Quit() => quit = true;

        internal static void Reset()
        {
            Popups.Clear();
            TakeNotes();
            messages.Clear();
            quit = false;
            last = null;
            shown = new List<Page>();
            MainLoop.AfterWork = Follow;
        }

        /// <summary>Prints the screen, then runs one command a line until quit or the end of the input.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            output.Write(Show());
            output.Flush();
            string line;
            while (!quit && (line = ReadLine(input)) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                output.WriteLine("> " + line.Trim());
                output.Write(Execute(line));
                output.Flush();
            }
        }

        /// <summary>Reads the next line while the main loop goes on running the app's timers and callbacks.</summary>
        static string ReadLine(TextReader input)
        {
            string line = null;
            using (var read = new System.Threading.ManualResetEvent(false))
            {
                var reader = new System.Threading.Thread(() => { line = input.ReadLine(); read.Set(); }) { IsBackground = true };
                reader.Start();
                MainLoop.RunUntil(read);
            }
            return line;
        }

        /// <summary>Runs one command on the screen as last printed, lets the app settle and returns the screen's text.</summary>
        public static string Execute(string command)
        {
            if (last == null) Look();
            try
            {
                Do(command.Trim());
            }
            catch (Exception ex) when (ex is InvalidOperationException || ex is FormatException || ex is ArgumentException || ex is OverflowException)
            {
                messages.Add("! " + ex.Message);
            }
            catch (Exception ex)
            {
                // The app's own handler failed.
                Crash(ex);
            }
            return Show();
        }

        /// <summary>The number [N] of the first item on the screen as last printed whose line contains the text.</summary>
        public static int NumberOf(string text)
        {
            if (last == null) Look();
            var index = last.Items.FindIndex(item => item.Line.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            if (index < 0) throw new InvalidOperationException("nothing on the screen reads \"" + text + "\"");
            return index + 1;
        }

        /// <summary>
        /// Lets the main loop settle and builds the shown page; while it shows a busy indicator and no dialog
        /// waits for an answer, the user waits on (the app may await work it did not start as an async handler).
        /// </summary>
        static void Look()
        {
            var deadline = DateTime.UtcNow + TimeSpan.FromSeconds(30);
            do
            {
                MainLoop.Settle(Idle, deadline - DateTime.UtcNow);
                Follow();
                last = Build();
            } while (last.Busy && Dialogs.Open.Count == 0 && DateTime.UtcNow < deadline);
        }

        /// <summary>Lets the main loop settle and returns the shown page's text.</summary>
        public static string Show()
        {
            Look();
            var text = new StringBuilder();
            foreach (var message in messages) text.AppendLine(message);
            messages.Clear();
            foreach (var line in last.Lines) text.AppendLine(line);
            foreach (var note in TakeNotes()) text.AppendLine(note);
            return text.ToString();
        }

        static void Do(string command)
        {
            var space = command.IndexOf(' ');
            var name = (space < 0 ? command : command.Substring(0, space)).ToLowerInvariant();
            var rest = space < 0 ? "" : command.Substring(space + 1).Trim();
            switch (name)
            {
                case "tap":
                    (Target(rest, out _).Tap ?? throw new InvalidOperationException("nothing to tap there"))();
                    break;
                case "type":
                    (Target(rest, out var text).Type ?? throw new InvalidOperationException("nothing to type into there"))(text);
                    break;
                case "pick":
                    (Target(rest, out var value).Pick ?? throw new InvalidOperationException("nothing to pick there"))(value);
                    break;
                case "toggle":
                    (Target(rest, out _).Toggle ?? throw new InvalidOperationException("nothing to toggle there"))();
                    break;
                case "answer":
                    if (Dialogs.Open.Count == 0) throw new InvalidOperationException("no dialog is open");
                    if (!Dialogs.Answer(rest)) throw new InvalidOperationException("the dialog has no button \"" + rest + "\"");
                    break;
                case "back":
                    Back();
                    break;
                case "tab":
                    Tab(int.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "pull":
                    Pull();
                    break;
                case "wait":
                    MainLoop.RunFor(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture)));
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    if (!Commands.TryGetValue(name, out var handler))
                        throw new InvalidOperationException("unknown command \"" + name + "\"; commands: tap N, type N TEXT, pick N VALUE, toggle N, back, tab N, answer TEXT, pull, wait SECONDS, quit"
                            + string.Concat(Commands.Keys.Select(key => ", " + key)));
                    handler(rest);
                    break;
            }
        }

        /// <summary>The numbered item of the screen as last printed; the rest of the line after its number comes back.</summary>
        static Shown Target(string rest, out string after)
        {
            var space = rest.IndexOf(' ');
            var number = int.Parse(space < 0 ? rest : rest.Substring(0, space), CultureInfo.InvariantCulture);
            after = space < 0 ? "" : rest.Substring(space + 1).Trim();
            if (number < 1 || number > last.Items.Count) throw new InvalidOperationException("there is no [" + number + "] on the screen");
            var item = last.Items[number - 1];
            if (!item.OfDialog && Dialogs.Open.Count > 0) throw new InvalidOperationException("a dialog is open: answer it first");
            return item;
        }

        /// <summary>The hardware back key: a dialog, then a popup, then a modal page, then the page itself (NavigationPage pops).</summary>
        static void Back()
        {
            if (Dialogs.DismissTop()) return;
            if (Popups.Count > 0)
            {
                var popup = Popups[Popups.Count - 1];
                if (!popup.SendBackButtonPressed()) Popups.Remove(popup);
                return;
            }
            var main = Application.Current?.MainPage;
            if (main == null) return;
            var modals = main.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                if (!modals[modals.Count - 1].SendBackButtonPressed()) main.Navigation.PopModalAsync();
                return;
            }
            if (!main.SendBackButtonPressed())
                messages.Add("! nothing to go back to: the app would close");
        }

        /// <summary>Pulls the shown page down: its first visible RefreshView starts refreshing, as a finger's pull does.</summary>
        static void Pull()
        {
            var refresh = Chain().LastOrDefault()?.Descendants().OfType<RefreshView>()
                .FirstOrDefault(view => view.IsEnabled && Seen(view));
            if (refresh == null) throw new InvalidOperationException("nothing on the screen can be pulled to refresh");
            if (!refresh.IsRefreshing) ((IElementController)refresh).SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
        }

        static bool Seen(Element element)
        {
            for (; element != null; element = element.Parent)
                if (element is VisualElement visual && !visual.IsVisible) return false;
            return true;
        }

        /// <summary>Shows the Nth tab (from 1) of the shown TabbedPage, or of a shown tab control (a view with a SelectedIndex).</summary>
        static void Tab(int number)
        {
            var tabbed = Chain().OfType<TabbedPage>().LastOrDefault();
            if (tabbed != null)
            {
                if (number < 1 || number > tabbed.Children.Count) throw new InvalidOperationException("there is no tab " + number);
                tabbed.CurrentPage = tabbed.Children[number - 1];
                return;
            }
            var leaf = Chain().LastOrDefault();
            var control = leaf?.Descendants().FirstOrDefault(e => e.GetType().Name.Contains("Tab") && e.GetType().GetProperty("SelectedIndex")?.CanWrite == true);
            if (control == null) throw new InvalidOperationException("no tabs are shown");
            control.GetType().GetProperty("SelectedIndex").SetValue(control, number - 1);
        }

        /// <summary>The shown pages from the bottom layer (the main page or the top modal page) through their current pages, then the popups.</summary>
        static List<Page> Chain()
        {
            var chain = new List<Page>();
            var main = Application.Current?.MainPage;
            if (main == null) return chain;
            var modals = main.Navigation.ModalStack;
            AddChain(modals.Count > 0 ? modals[modals.Count - 1] : main, chain);
            foreach (var popup in Popups.ToList()) AddChain(popup, chain);
            return chain;
        }

        static void AddChain(Page page, List<Page> chain)
        {
            while (page != null)
            {
                chain.Add(page);
                page = page is FlyoutPage flyout ? (flyout.IsPresented ? flyout.Flyout : flyout.Detail) : (page as IPageContainer<Page>)?.CurrentPage;
            }
        }

        /// <summary>What a platform does as pages come and go: platform-enabled, Appearing/Disappearing, renderers and web views attached.</summary>
        static void Follow()
        {
            var chain = Chain();
            foreach (var page in Enumerable.Reverse(shown))
                if (!chain.Contains(page)) page.SendDisappearing();
            var before = shown;
            shown = chain;
            foreach (var page in chain)
            {
                page.IsPlatformEnabled = true;
                if (!before.Contains(page)) page.SendAppearing();
            }
            foreach (var page in chain.Where(page => !(page is IPageContainer<Page>) && !(page is FlyoutPage)))
            {
                foreach (var element in page.Descendants().ToList())
                {
                    Renderers.Ensure(element);
                    if (element is WebView web) Browser.Of(web);
                }
            }
        }

        static ScreenText Build()
        {
            var text = new ScreenText();
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                text.Plain(0, "== (nothing shown)");
                return text;
            }
            var modals = main.Navigation.ModalStack;
            Page layer = Popups.Count > 0 ? Popups[Popups.Count - 1] : modals.Count > 0 ? modals[modals.Count - 1] : main;
            var leaf = new List<Page>();
            AddChain(layer, leaf);
            var page = leaf[leaf.Count - 1];
            var kind = Popups.Count > 0 ? " (popup)" : modals.Count > 0 ? " (modal)" : "";
            text.Plain(0, "== " + page.GetType().Name + kind + (string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title));
            text.Page(layer);
            foreach (var dialog in Dialogs.Open)
            {
                var top = dialog == Dialogs.Open[Dialogs.Open.Count - 1];
                text.Plain(0, "-- " + dialog.Kind + (string.IsNullOrEmpty(dialog.Title) ? "" : ": " + dialog.Title));
                if (!string.IsNullOrEmpty(dialog.Message))
                    foreach (var line in dialog.Message.Split('\n')) text.Plain(1, line.TrimEnd('\r'));
                foreach (var button in dialog.Buttons)
                {
                    var answer = button;
                    if (top) text.Add(1, new Shown { Line = "(" + dialog.Kind + " button) " + button, OfDialog = true, Tap = () => Dialogs.Answer(answer) });
                    else text.Plain(1, "(" + dialog.Kind + " button) " + button);
                }
            }
            return text;
        }
    }
}
