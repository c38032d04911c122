// Does the phone's part: opens the manifest's start page, runs commands and shows what is seen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Touch;

public static class Program
{
    /// <summary>
    /// Creating App also makes it Application.Current, through the base constructor. The start page
    /// is the NavigationPage of the manifest's first DefaultTask; a null context opens it with no
    /// query, any other as ?context=value. RunPending is needed because Navigate only queues the
    /// page.
    /// </summary>
    public static PhoneApplicationFrame Start(string context)
    {
        var frame = new App().RootFrame;
        var manifest = XElement.Load(typeof(App).Assembly.GetManifestResourceStream("Properties/WMAppManifest.xml"));
        string page = (string)manifest.Descendants("DefaultTask").First().Attribute("NavigationPage");
        frame.Navigate(new Uri("/" + page + (context == null ? "" : "?context=" + context), UriKind.Relative));
        frame.RunPending();
        return frame;
    }

    // Runs a touch command on mainCanvas, "done" or "back".
    public static void Command(PhoneApplicationFrame frame, string line)
    {
        // The padding gives one-word commands and the empty first line two coordinates: "down 10
        // 10" parses to (10, 10) and the extra words are ignored, while "back" or "" gives (0, 0).
        // An unknown or empty first word matches no case and only runs pending navigation.
        string[] words = (line + " 0 0").Split(' ');
        var point = new Point(double.Parse(words[1]), double.Parse(words[2]));
        var page = (FrameworkElement)frame.Content;
        var canvas = page.FindName("mainCanvas") as UIElement;
        switch (words[0])
        {
            // A page without a mainCanvas makes every touch command do nothing.
            case "down": canvas?.Press(point); break;
            case "move": canvas?.Move(point); break;
            case "up": canvas?.Release(point); break;
            case "leave": canvas?.Leave(); break;
            // Button overrides Release to raise Click after the up event.
            case "done": (page.FindName("doneButton") as UIElement)?.Release(point); break;
            case "back": frame.BackKey(); break;
        }
        frame.RunPending();
    }

    public static void Main(string[] args)
    {
        var frame = Start(args.FirstOrDefault());
        // Starting from an empty line prints the state after start-up before any command.
        // MessageBox.Show reads the same standard input, so message answers sit between commands.
        // The loop ends at the end of input, or when going back closes the app and Content becomes
        // null.
        for (string line = ""; line != null && frame.Content != null; line = Console.ReadLine())
        {
            Command(frame, line);
            var page = frame.Content as FrameworkElement;
            // Every canvas child is cast to Line; the output gives their count and the last one as
            // X1,Y1-X2,Y2.
            var lines = (page?.FindName("mainCanvas") as Canvas)?.Children.Cast<Line>().Select(l => $"{l.X1},{l.Y1}-{l.X2},{l.Y2}");
            Console.WriteLine($"page: {page?.GetType().Name}, surface: {(page?.FindName("LayoutRoot") as UIElement)?.Visibility}, "
                + $"Done: {(page?.FindName("doneButton") as UIElement)?.Visibility}, lines: {lines?.Count()} {lines?.LastOrDefault()}, id: {(page?.FindName("idText") as TextBlock)?.Text}, "
                + $"TestSequenceBack: {Application.Current.Resources.GetValueOrDefault("TestSequenceBack")}, nTestResults: {CareTestSequence.ProdTestData.nTestResults}");
        }
    }
}
