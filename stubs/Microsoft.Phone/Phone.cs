// Stand-in for the Windows Phone 8 platform: the page, and the frame that navigates as the phone does.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Navigation
{
    public enum NavigationMode { New, Back }
    public class NavigationEventArgs : EventArgs { }
    /// <summary>
    /// This stub has no Cancel property, so OnNavigatingFrom cannot stop a navigation as it can on
    /// the platform.
    /// </summary>
    public class NavigatingCancelEventArgs(NavigationMode mode) : EventArgs { public NavigationMode NavigationMode => mode; }
    public class NavigationContext { public Dictionary<string, string> QueryString { get; } = new(); }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : ContentControl
    {
        public PhoneApplicationFrame NavigationService { get; internal set; }
        public NavigationContext NavigationContext { get; } = new();
        protected internal virtual void OnBackKeyPress(CancelEventArgs e) { }
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }
    }

    public class PhoneApplicationFrame : ContentControl
    {
        private readonly Stack<PhoneApplicationPage> backStack = new();
        private Action pending;

        public bool CanGoBack => backStack.Count > 0;

        // Opens "/Assembly;component/Page.xaml?query" or a page of the app.
        public bool Navigate(Uri source) => Request(NavigationMode.New, () =>
        {
            string[] parts = source.OriginalString.Split('?', 2);
            var xaml = Xaml.Read(parts[0], out var assembly);
            var page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(xaml.Attributes().First(a => a.Name.LocalName == "Class").Value));
            foreach (string[] pair in parts.Skip(1).SelectMany(query => query.Split('&')).Select(pair => pair.Split('=')))
                page.NavigationContext.QueryString[pair[0]] = pair[1];
            return page;
        });

        // With an empty back stack, going back closes the app.
        public void GoBack() => Request(NavigationMode.Back, () => CanGoBack ? backStack.Pop() : null);

        public void BackKey()
        {
            var e = new CancelEventArgs();
            ((PhoneApplicationPage)Content).OnBackKeyPress(e);
            if (!e.Cancel) GoBack();
        }

        public void RunPending()
        {
            for (Action run = pending; run != null; run = pending)
            {
                pending = null;
                run();
            }
        }

        // As on the phone, a later request replaces a pending one.
        private bool Request(NavigationMode mode, Func<PhoneApplicationPage> next)
        {
            pending = () =>
            {
                if (Content is PhoneApplicationPage old)
                {
                    old.OnNavigatingFrom(new NavigatingCancelEventArgs(mode));
                    if (mode == NavigationMode.New) backStack.Push(old);
                }
                var page = next();
                Content = page;
                // A back request with an empty back stack stops here with Content null; the
                // platform's GoBack throws InvalidOperationException instead.
                if (page == null) return;
                page.NavigationService = this;
                page.OnNavigatedTo(new NavigationEventArgs());
                page.RaiseLoaded();
            };
            return true;
        }
    }
}
