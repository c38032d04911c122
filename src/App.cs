// The app: holds the frame that shows its pages.
using System.Windows;
using Microsoft.Phone.Controls;

namespace Touch
{
    public class App : Application
    {
        public PhoneApplicationFrame RootFrame { get; } = new PhoneApplicationFrame();
    }
}
