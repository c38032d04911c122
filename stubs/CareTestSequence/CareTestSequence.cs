// Stand-in for the test-sequence program that hosts the Touch page.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CareTestSequence
{
    public static class ProdTestData { public static int nTestResults; }

    public class PassFailPage : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        public PassFailPage()
        {
            Application.LoadComponent(this, new Uri("/CareTestSequence;component/PassFailPage.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            ((TextBlock)FindName("idText")).Text = NavigationContext.QueryString["id"];
        }
    }
}
