/*
 * Lets the user draw freehand on a canvas by joining successive touch positions with short black
 * line segments, and changes its exit flow when the "context" query value is CareTestSequence. The
 * page stays hidden until the Loaded handler has shown an instruction message. In that context the
 * Done button appears and leads to a pass/fail page. The pressed flag and the two points are
 * shared by the down, move, up and leave handlers, so each stroke starts with a button-down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;

namespace Touch
{
    public partial class TouchPage : PhoneApplicationPage
    {
        /// <summary>
        /// Set only between a button-down and the next up or leave; move events draw only while it
        /// is true.
        /// </summary>
        private bool bLeftMouseBtnDown = false;
        private Point curPoint;
        /// <summary>
        /// Previous position in the stroke; each move draws from the new point back to this one and
        /// then advances it, so the segments chain into one continuous line.
        /// </summary>
        private Point oldPoint;
        
        public TouchPage()
        {
            InitializeComponent();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);
            // Removing first keeps the Add from failing on an existing key, so the flag ends up
            // true on every back press.
            Application.Current.Resources.Remove("TestSequenceBack");
            Application.Current.Resources.Add("TestSequenceBack", true);            
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
        }

        protected override void OnNavigatingFrom(System.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // Only backward navigation resets the results, so moving forward to the pass/fail page
            // keeps them.
            if (e.NavigationMode == System.Windows.Navigation.NavigationMode.Back)
            {
                CareTestSequence.ProdTestData.nTestResults = 0;
            }
            base.OnNavigatingFrom(e);
        }

        private void MainCanvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bLeftMouseBtnDown = true;
            curPoint = e.GetPosition(mainCanvas);
            // Starting both points at the touch-down position makes the first move draw from here
            // rather than from the end of the previous stroke.
            oldPoint = curPoint;
        }

        private void MainCanvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            bLeftMouseBtnDown = false;
            // Outside the test sequence the Done button stays hidden and the back key is the way
            // out.
            if (GetRunContext() == "CareTestSequence")
            {                
                if (doneButton.Visibility == System.Windows.Visibility.Collapsed)
                {
                    doneButton.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void MainCanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (bLeftMouseBtnDown)
            {                
                curPoint = e.GetPosition(mainCanvas);                
                // Example: touch-down at (10,10) then a move to (14,13) adds the segment
                // (14,13)-(10,10); a next move to (20,15) adds (20,15)-(14,13). Each segment is a
                // separate canvas child, so the child count grows with every move.
                Line line = new Line() { X1 = curPoint.X, Y1 = curPoint.Y, X2 = oldPoint.X, Y2 = oldPoint.Y };                
                line.Stroke = new SolidColorBrush(Colors.Black);
                line.StrokeThickness = 3;
                mainCanvas.Children.Add(line);
                oldPoint = curPoint;
            }
        }

        private void MainCanvas_MouseLeave(object sender, MouseEventArgs e)
        {
            bLeftMouseBtnDown = false;
            if (GetRunContext() == "CareTestSequence")
            {
                if (doneButton.Visibility != System.Windows.Visibility.Collapsed)
                {
                    doneButton.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            string strNavigateString = this.GetExitNavString();            
            // An empty string means there is no test-sequence context, so only the back step below
            // runs.
            if (strNavigateString.Length > 0)
            {                
                NavigationService.Navigate(new System.Uri(strNavigateString, UriKind.Relative));                
            }
            else if (NavigationService.CanGoBack)
            {
                NavigationService.GoBack();
            }            
        }

        private string GetExitNavString()
        {
            string strNavigateString = "";            
            if(GetRunContext() == "CareTestSequence")
            {
                // The id query value names this test for the pass/fail page.
                strNavigateString = "/CareTestSequence;component/PassFailPage.xaml?id=Touch Test";                
            }            
            return strNavigateString;
        }
        private string GetRunContext()
        {
            string strRunContext = "";            
            // A missing "context" key yields an empty string, which matches no context comparison,
            // so the page acts as standalone.
            if (this.NavigationContext.QueryString.ContainsKey("context"))
            {
                strRunContext = this.NavigationContext.QueryString["context"];
            }            
            return strRunContext;
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            string strMessage = "Draw something on the white screen. Please press back button, when you are finished.";
            string stTestSequenceMessage = "Draw something on the white screen. Please press Done button, when you are finished.";
            MessageBoxResult result;
            if (GetRunContext() == "CareTestSequence")
            {
                result = MessageBox.Show(stTestSequenceMessage);
            }
            else
            {
                result = MessageBox.Show(strMessage);
            }

            // On a None result the page sets the sequence back flag and tries to leave; the return
            // skips showing the surface only when GoBack does not throw.
            if (result == MessageBoxResult.None)
            {
                Application.Current.Resources.Remove("TestSequenceBack");
                Application.Current.Resources.Add("TestSequenceBack", true);
                if (NavigationService.CanGoBack)
                {
                    try
                    {
                        NavigationService.GoBack();
                        return;
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex.Message);
                    }
                }
            }

            // The XAML starts the layout root collapsed, so the drawing surface appears only after
            // the message has been answered.
            LayoutRoot.Visibility = System.Windows.Visibility.Visible;
            if (GetRunContext() == "CareTestSequence")
            {
                doneButton.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
