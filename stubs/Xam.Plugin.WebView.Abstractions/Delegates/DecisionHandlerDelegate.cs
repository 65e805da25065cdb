// Stand-in for the navigation decision of the Xam.Plugin.WebView package: the address about to be
// loaded, and whether a handler cancelled it.
namespace Xam.Plugin.WebView.Abstractions.Delegates
{
    public class DecisionHandlerDelegate
    {
        public string Uri { get; set; }

        public bool Cancel { get; set; }
    }
}
