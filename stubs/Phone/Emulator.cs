// The emulator of this stand-in: launches the app as the phone does, shows its page as text and takes a user's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;

namespace PhoneEmulator
{
    public class Emulator
    {
        /// <summary>Every line the phone has shown: pages, messages, tasks and tiles.</summary>
        public static readonly List<string> Output = new List<string>();
        private readonly XElement _manifest;
        private readonly Assembly _assembly;

        /// <summary>Starts the app, or when activated brings it back in a new process after it was tombstoned.</summary>
        private Emulator(Assembly assembly, bool activated)
        {
            _assembly = assembly;
            _manifest = XElement.Load(Path.Combine(Path.GetDirectoryName(assembly.Location), "Properties", "WMAppManifest.xml"));
            Do(() => Activator.CreateInstance(assembly.GetTypes().First(t => t.IsSubclassOf(typeof(Application)))));
            Do(activated ? PhoneApplicationService.Current.RaiseActivated : PhoneApplicationService.Current.RaiseLaunching);
            Go("/" + Task("DefaultTask").Attribute("NavigationPage").Value);
        }

        public static Emulator Launch(Assembly app, bool activated = false)
        {
            return new Emulator(app, activated);
        }

        public static void Print(string text)
        {
            Output.Add(text);
            System.Console.WriteLine(text);
        }

        public PhoneApplicationPage Page { get { return PhoneApplicationFrame.Current.Page; } }

        public static void Main(string[] args)
        {
            var emulator = Launch(Assembly.LoadFrom(Path.GetFullPath(args[0])), args.Contains("activated"));
            Print(emulator.Screen());
            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                if (line.Trim() == "")
                    continue;
                Print("> " + line);
                try
                {
                    if (!emulator.Run(line))
                        return;
                    Print(emulator.Screen());
                }
                catch (Exception e)
                {
                    Print("? " + e.Message);
                }
            }
            emulator.Close();
        }

        /// <summary>Runs one typed command; false once the app has closed.</summary>
        public bool Run(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            var parts = rest.Split(' ', 2);
            var hash = rest.LastIndexOf('#');
            switch (words[0])
            {
                case "tap":
                case "check":
                    if (hash < 0)
                        Tap(rest);
                    else
                        Tap(hash > 0 ? rest.Substring(0, hash).Trim() : null, int.Parse(rest.Substring(hash + 1)));
                    return true;
                case "type":
                    Do(() => ((TextBox)Page.FindName(parts[0])).Text = parts.Length > 1 ? parts[1] : "");
                    return true;
                case "key":
                    Do(() => Page.RaiseKeyDown(new KeyEventArgs { Key = Enum.Parse<Key>(rest, true) }));
                    return true;
                case "back":
                    if (PhoneApplicationFrame.Current.BackStack.Count == 0)
                    {
                        Close();
                        return false;
                    }
                    Do(PhoneApplicationFrame.Current.GoBack);
                    return true;
                case "go":
                    Go(rest);
                    return true;
                case "agent":
                    RunAgent();
                    return true;
                case "deactivate":
                    // The phone reactivates an app only when the user returns to it. Here
                    // Activated follows Deactivated at once, in the same process.
                    Do(PhoneApplicationService.Current.RaiseDeactivated);
                    Print("app deactivated");
                    Do(PhoneApplicationService.Current.RaiseActivated);
                    Print("app activated");
                    return true;
                default:
                    throw new ArgumentException("commands: tap TEXT [#N] | tap #N | check TEXT | type NAME TEXT | key KEY | back | go URI | agent | deactivate");
            }
        }

        private void Go(string uri)
        {
            Do(() => PhoneApplicationFrame.Current.Navigate(new Uri(uri, UriKind.Relative)));
        }

        /// <summary>
        /// Taps what shows label: a button, menu item, radio button or application bar button, in
        /// list item number item when one is given. A number alone selects that list item.
        /// </summary>
        private void Tap(string label, int item = 0)
        {
            var scope = item > 0 ? Items()[item - 1] : Page;
            if (label == null)
            {
                Do(() => ((ListBox)scope.Parent).Select(scope.DataContext));
                return;
            }
            var button = new[] { scope }.Concat(scope.Descendants()).OfType<ButtonBase>()
                .FirstOrDefault(b => b.Name == label || (b is MenuItem ? ((MenuItem)b).Header : b.Content)?.ToString() == label);
            if (button != null && button.IsEnabled)
                Do(button.OnClick);
            else if (button == null)
                Do((Page.ApplicationBar?.Buttons.OfType<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == label)
                    ?? throw new ArgumentException("nothing to tap shows " + label)).OnClick);
        }

        private void RunAgent()
        {
            // Only the first scheduled task is run, once and at the moment it is asked for, and
            // its completion is checked after Do has pumped pending answers. The phone runs
            // periodic agents on its own schedule in a separate process.
            var task = ScheduledActionService.Actions.OfType<ScheduledTask>().FirstOrDefault();
            if (task == null)
            {
                Print("agent: no task is scheduled");
                return;
            }
            var agent = (ScheduledTaskAgent)Activator.CreateInstance(_assembly.GetType(Task("BackgroundServiceAgent").Attribute("Type").Value, true));
            Do(() => agent.Invoke(task));
            Print(agent.Completed ? "agent: complete" : "agent: did not complete");
        }

        public void Close()
        {
            Do(PhoneApplicationService.Current.RaiseClosing);
            Print("app closed");
        }

        /// <summary>The page as text: one line an element, list items numbered, then the application bar.</summary>
        public string Screen()
        {
            var lines = new List<string> { "=== " + Page.GetType().Name };
            Write(Page, lines, Items());
            if (Page.ApplicationBar != null)
                lines.Add("app bar: " + string.Join(" ", Page.ApplicationBar.Buttons.OfType<ApplicationBarIconButton>().Select(b => "[" + b.Text + "]")));
            return string.Join(Environment.NewLine, lines);
        }

        private List<FrameworkElement> Items()
        {
            return Page.Descendants().Where(e => e.Parent is ItemsControl).ToList();
        }

        private static void Write(FrameworkElement element, List<string> lines, List<FrameworkElement> items)
        {
            if (element.Parent is ItemsControl)
                lines.Add(items.IndexOf(element) + 1 + ". " + string.Join(" ", new[] { element }.Concat(element.Descendants()).Select(Text).Where(t => !string.IsNullOrEmpty(t))));
            else if (Text(element) != null)
                lines.Add(Text(element));
            else
                foreach (var child in element.Children)
                    Write(child, lines, items);
        }

        private static string Text(FrameworkElement element)
        {
            switch (element)
            {
                case TextBlock text: return text.Text;
                case TextBox box: return box.Name + ": [" + box.Text + "]";
                case RadioButton radio: return (radio.IsChecked == true ? "(o) " : "( ) ") + radio.Content;
                case CheckBox check: return (check.IsChecked == true ? "[x] " : "[ ] ") + check.Content;
                case MenuItem menu: return "[" + menu.Header + "]";
                case ButtonBase button: return "[" + button.Content + "]";
                default: return null;
            }
        }

        private XElement Task(string name)
        {
            return _manifest.Descendants().First(e => e.Name.LocalName == name);
        }

        /// <summary>Runs a user's action on the UI thread, then lets layout and pending answers finish.</summary>
        private void Do(Action action)
        {
            SynchronizationContext.SetSynchronizationContext(Dispatcher.Instance);
            Dispatcher.Run(action);
            if (PhoneApplicationFrame.Current?.Page != null)
                Dispatcher.Run(Page.RaiseLayoutUpdated);
            Dispatcher.Instance.Pump();
        }
    }
}
