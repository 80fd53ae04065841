// Stand-in for Acr.UserDialogs (not served here): toasts, loading, alerts and action sheets kept
// as state that the phone stand-in's screen shows and answers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Acr.UserDialogs
{
    public class ToastConfig
    {
        public ToastConfig(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class AlertConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public string OkText { get; set; } = "OK";
    }

    public class ActionSheetConfig
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public List<(string Text, Action Action)> Options { get; } = new List<(string, Action)>();
        public (string Text, Action Action)? Cancel { get; private set; }
        public (string Text, Action Action)? Destructive { get; private set; }

        public ActionSheetConfig Add(string text, Action action = null, string icon = null)
        {
            Options.Add((text, action));
            return this;
        }

        public ActionSheetConfig SetCancel(string text = null, Action action = null, string icon = null)
        {
            Cancel = (text ?? "Cancel", action);
            return this;
        }

        public ActionSheetConfig SetDestructive(string text = null, Action action = null, string icon = null)
        {
            Destructive = (text ?? "Remove", action);
            return this;
        }

        public ActionSheetConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }
    }

    public interface IProgressDialog
    {
        bool IsShowing { get; }
        void Show();
        void Hide();
    }

    /// <summary>
    /// An alert or action sheet on screen: its text and the options one can answer.
    /// </summary>
    public class OpenDialog
    {
        public string Title;
        public string Message;
        public List<(string Text, Action Action)> Options;
    }

    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        /// <summary>Raised with each toast's text as it comes.</summary>
        public event Action<string> Toasted;

        public List<OpenDialog> Open { get; } = new List<OpenDialog>();

        public List<IProgressDialog> Loadings { get; } = new List<IProgressDialog>();

        /// <summary>
        /// The dismiss timer is ignored in this stub, unlike Acr.UserDialogs, which hides the toast
        /// when it runs out.
        /// </summary>
        public void Toast(string message, TimeSpan? dismissTimer = null) => Toasted?.Invoke(message);

        public void Toast(ToastConfig config) => Toast(config.Message);

        /// <summary>
        /// The title and cancel options are ignored here, whereas Acr.UserDialogs shows the title
        /// in its loading dialog.
        /// </summary>
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true)
        {
            var dialog = new ProgressDialog(this);
            if (show)
                dialog.Show();
            return dialog;
        }

        public void Alert(string message, string title = null, string okText = null)
        {
            Alert(new AlertConfig { Message = message, Title = title, OkText = okText ?? "OK" });
        }

        public void Alert(AlertConfig config)
        {
            lock (Open)
                Open.Add(new OpenDialog { Title = config.Title, Message = config.Message, Options = new List<(string, Action)> { (config.OkText, null) } });
        }

        public void ActionSheet(ActionSheetConfig config)
        {
            var options = config.Options.ToList();
            if (config.Destructive != null)
                options.Add(config.Destructive.Value);
            if (config.Cancel != null)
                options.Add(config.Cancel.Value);
            lock (Open)
                Open.Add(new OpenDialog { Title = config.Title, Message = config.Message, Options = options });
        }

        class ProgressDialog : IProgressDialog
        {
            readonly UserDialogs _owner;
            public ProgressDialog(UserDialogs owner) { _owner = owner; }
            public bool IsShowing { get; private set; }

            public void Show()
            {
                IsShowing = true;
                lock (_owner.Loadings)
                    _owner.Loadings.Add(this);
            }

            public void Hide()
            {
                IsShowing = false;
                lock (_owner.Loadings)
                    _owner.Loadings.Remove(this);
            }
        }
    }
}
