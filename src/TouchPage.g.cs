// Stands for the partial class that the phone's markup compiler generates from TouchPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Touch
{
    public partial class TouchPage
    {
        internal Grid LayoutRoot;
        internal Canvas mainCanvas;
        internal Button doneButton;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/Touch;component/TouchPage.xaml", UriKind.Relative));
            LayoutRoot = (Grid)FindName("LayoutRoot");
            mainCanvas = (Canvas)FindName("mainCanvas");
            doneButton = (Button)FindName("doneButton");
        }
    }
}
