/*
 * Scripts the Touch page through Program's Start and Command and checks drawing, messages, flags
 * and navigation. Start feeds the answers string to standard input, which MessageBox.Show reads,
 * and captures standard output so the shown messages can be searched. Find looks a name up on
 * whatever page the frame shows at that moment. ProdTestData.nTestResults, Application.Current and
 * Console are shared static state, so the tests that check nTestResults set it before Start.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using CareTestSequence;
using Microsoft.Phone.Controls;
using Xunit;

public class TouchPageTests
{
    private readonly StringWriter output = new();
    private PhoneApplicationFrame frame;

    private void Start(string context, string answers, params string[] commands)
    {
        Console.SetIn(new StringReader(answers));
        Console.SetOut(output);
        frame = Program.Start(context);
        foreach (string command in commands) Program.Command(frame, command);
    }

    private T Find<T>(string name) => (T)((FrameworkElement)frame.Content).FindName(name);

    [Theory]
    [InlineData(null, "press back button", Visibility.Collapsed)]
    [InlineData("CareTestSequence", "press Done button", Visibility.Visible)]
    public void StartShowsMessageThenSurface(string context, string message, Visibility done)
    {
        Start(context, "ok");
        Assert.Contains(message, output.ToString());
        Assert.Equal((Visibility.Visible, done), (Find<Grid>("LayoutRoot").Visibility, Find<Button>("doneButton").Visibility));
    }

    [Fact]
    public void DrawingChainsBlackLinesFromEachStrokesDownPoint()
    {
        // The move before any press draws nothing. While pressed, each move adds a line from the
        // new point back to the previous one, (14,13)-(10,10) and then (20,15)-(14,13). Moves
        // after up or leave draw nothing.
        Start(null, "ok", "move 1 1", "down 10 10", "move 14 13", "move 20 15", "up 20 15", "move 30 30", "down 50 50", "move 60 60", "leave", "move 7 7");
        var lines = Find<Canvas>("mainCanvas").Children.Cast<Line>();
        Assert.Equal(new[] { (14.0, 13.0, 10.0, 10.0), (20, 15, 14, 13), (60, 60, 50, 50) }, lines.Select(l => (l.X1, l.Y1, l.X2, l.Y2)));
        Assert.All(lines, l => Assert.Equal((Colors.Black, 3.0), (((SolidColorBrush)l.Stroke).Color, l.StrokeThickness)));
    }

    [Fact]
    public void BackKeySetsFlagAndLeavingBackwardsResetsResults()
    {
        ProdTestData.nTestResults = 5;
        // Back with an empty back stack leaves Content null.
        Start(null, "ok", "back");
        Assert.Null(frame.Content);
        Assert.Equal((true, 0), (Application.Current.Resources["TestSequenceBack"], ProdTestData.nTestResults));
    }

    [Fact]
    public void DoneOpensPassFailPageAndKeepsResults()
    {
        ProdTestData.nTestResults = 5;
        Start(null, "ok\nok");
        frame.Navigate(new Uri("/TouchPage.xaml?context=CareTestSequence", UriKind.Relative));
        frame.RunPending();
        Program.Command(frame, "done");
        // The PassFailPage stub copies the id query parameter into idText.
        Assert.Equal(("Touch Test", 5), (Find<TextBlock>("idText").Text, ProdTestData.nTestResults));
    }

    [Fact]
    public void DismissedMessageSetsFlagAndGoesBackWhenItCan()
    {
        Start(null, "back\nback\nok");
        Assert.Equal((true, Visibility.Visible), (Application.Current.Resources["TestSequenceBack"], Find<Grid>("LayoutRoot").Visibility));
        var first = frame.Content;
        frame.Navigate(new Uri("/TouchPage.xaml?context=CareTestSequence", UriKind.Relative));
        frame.RunPending();
        // The second page's dismissed message goes back, so the frame again shows the first page
        // object, popped from the back stack.
        Assert.Same(first, frame.Content);
    }
}
