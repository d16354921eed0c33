// Stand-in for the platform's alert, action sheet and prompt dialogs (the "Xamarin.SendAlert"-style MessagingCenter contract).
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceStandIn
{
    /// <summary>A dialog on screen until it is answered: its lines, its buttons and what answering does.</summary>
    sealed class Dialog
    {
        public string Kind, Title, Message;
        public List<string> Buttons = new List<string>();
        /// <summary>Answers with a button's text (or, for a prompt, the typed text); false when the answer fits no button.</summary>
        public Func<string, bool> Answer;
        /// <summary>What the hardware back key does to it.</summary>
        public Action Dismiss;
    }

    static class Dialogs
    {
        static readonly object subscriber = new object();
        public static readonly List<Dialog> Open = new List<Dialog>();

        public static void Subscribe()
        {
            Open.Clear();
            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName);
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) => Show(Alert(args)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) => Show(Sheet(args)));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) => Show(Prompt(args)));
        }

        static void Show(Dialog dialog) => Open.Add(dialog);

        /// <summary>
        /// A button matches whatever answer equals its text once both are trimmed, in any case,
        /// whereas a real dialog only reacts to a tap on the button itself.
        /// </summary>
        static bool Is(string answer, string button) => button != null && string.Equals(answer.Trim(), button.Trim(), StringComparison.OrdinalIgnoreCase);

        static Dialog Alert(AlertArguments args)
        {
            var dialog = new Dialog { Kind = "alert", Title = args.Title, Message = args.Message };
            if (args.Accept != null) dialog.Buttons.Add(args.Accept);
            if (args.Cancel != null) dialog.Buttons.Add(args.Cancel);
            dialog.Answer = answer =>
            {
                if (Is(answer, args.Accept)) args.SetResult(true);
                else if (Is(answer, args.Cancel)) args.SetResult(false);
                else return false;
                return true;
            };
            dialog.Dismiss = () => args.SetResult(false);
            return dialog;
        }

        static Dialog Sheet(ActionSheetArguments args)
        {
            var dialog = new Dialog { Kind = "action sheet", Title = args.Title };
            dialog.Buttons.AddRange((args.Buttons ?? Enumerable.Empty<string>()).Where(b => b != null));
            if (args.Destruction != null) dialog.Buttons.Add(args.Destruction);
            if (args.Cancel != null) dialog.Buttons.Add(args.Cancel);
            dialog.Answer = answer =>
            {
                var button = dialog.Buttons.FirstOrDefault(b => Is(answer, b));
                if (button == null) return false;
                args.SetResult(button);
                return true;
            };
            dialog.Dismiss = () => args.SetResult(args.Cancel);
            return dialog;
        }

        static Dialog Prompt(PromptArguments args)
        {
            var dialog = new Dialog { Kind = "prompt", Title = args.Title, Message = args.Message };
            // This prompt has no text field, so the placeholder and the initial value go into the
            // message as an extra line, "(placeholder) initial", instead of into an entry box as
            // the platform's prompt shows them.
            if (!string.IsNullOrEmpty(args.Placeholder) || !string.IsNullOrEmpty(args.InitialValue))
                dialog.Message += (dialog.Message == null ? "" : "\n") + "(" + (args.Placeholder ?? "") + ") " + (args.InitialValue ?? "");
            dialog.Buttons.Add(args.Accept);
            dialog.Buttons.Add(args.Cancel);
            // "answer TEXT" types TEXT and accepts; the buttons accept the initial text or cancel.
            dialog.Answer = answer =>
            {
                if (Is(answer, args.Cancel)) args.SetResult(null);
                else args.SetResult(Is(answer, args.Accept) ? args.InitialValue ?? "" : answer);
                return true;
            };
            dialog.Dismiss = () => args.SetResult(null);
            return dialog;
        }

        /// <summary>Answers the topmost dialog; false when there is none or the answer fits none of its buttons.</summary>
        public static bool Answer(string text)
        {
            if (Open.Count == 0) return false;
            var dialog = Open[Open.Count - 1];
            if (!dialog.Answer(text)) return false;
            Open.Remove(dialog);
            return true;
        }

        public static bool DismissTop()
        {
            if (Open.Count == 0) return false;
            var dialog = Open[Open.Count - 1];
            Open.Remove(dialog);
            dialog.Dismiss();
            return true;
        }
    }
}
