// The app: makes the frame that shows its pages the root visual.
using System.Windows;
using Microsoft.Phone.Controls;

namespace Touch
{
    public class App : Application
    {
        public App()
        {
            RootVisual = RootFrame;
        }

        public PhoneApplicationFrame RootFrame { get; } = new PhoneApplicationFrame();
    }
}
