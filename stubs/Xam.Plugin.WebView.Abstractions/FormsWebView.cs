// Stand-in for the FormsWebView control of the Xam.Plugin.WebView package, which is not served here.
// It holds the address the page shows; the phone stand-in plays the web content's part through
// Navigate (a link followed) and CallGlobalCallback (the page's script calling the app).
using System;
using System.Collections.Generic;
using Xam.Plugin.WebView.Abstractions.Delegates;
using Xamarin.Forms;

namespace Xam.Plugin.WebView.Abstractions
{
    public class FormsWebView : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(FormsWebView), null);

        static readonly Dictionary<string, Action<string>> GlobalCallbacks = new Dictionary<string, Action<string>>();

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public event EventHandler<DecisionHandlerDelegate> OnNavigationStarted;

        /// <summary>
        /// Registers a function the page's script can call by name; a later registration under the
        /// same name replaces the earlier one.
        /// </summary>
        public static void AddGlobalCallback(string functionName, Action<string> action)
        {
            GlobalCallbacks[functionName] = action;
        }

        /// <summary>
        /// What the web view does when a link is followed: the handlers may cancel it, else the
        /// address is loaded.
        /// </summary>
        public void Navigate(string uri)
        {
            var decision = new DecisionHandlerDelegate { Uri = uri };
            OnNavigationStarted?.Invoke(this, decision);
            if (!decision.Cancel)
                Source = uri;
        }

        /// <summary>
        /// What the web view does when the page's script calls a registered function.
        /// </summary>
        public static void CallGlobalCallback(string functionName, string data)
        {
            GlobalCallbacks[functionName](data);
        }
    }
}
