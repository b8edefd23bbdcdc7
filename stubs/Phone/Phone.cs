// Stand-in for the Windows Phone 7.1 SDK and toolkit (Microsoft.Phone.*): pages and frame, shell, tasks and scheduler, as far as the app uses them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Navigation;
using PhoneEmulator;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page
    {
        public ApplicationBar ApplicationBar { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected virtual void OnNavigatingFrom(NavigatingCancelEventArgs e) { }

        internal void NavigatedTo(NavigationEventArgs e) { OnNavigatedTo(e); }
        internal void NavigatingFrom(NavigatingCancelEventArgs e) { OnNavigatingFrom(e); }
    }

    /// <summary>Navigates by URI to the page whose XAML lies at that path, and keeps the back stack.</summary>
    public class PhoneApplicationFrame : Frame
    {
        internal static PhoneApplicationFrame Current;
        internal readonly Stack<PhoneApplicationPage> BackStack = new Stack<PhoneApplicationPage>();

        public PhoneApplicationFrame()
        {
            Current = this;
        }

        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        internal PhoneApplicationPage Page { get { return Content as PhoneApplicationPage; } }

        /// <summary>
        /// Navigation finishes before this returns: the page is built and shown, and Navigated is
        /// raised at once, whereas the phone navigates asynchronously. A Cancel set in
        /// OnNavigatingFrom is ignored here, while the phone stops the navigation.
        /// </summary>
        public bool Navigate(Uri source)
        {
            var parts = source.OriginalString.Split('?');
            Type type;
            try
            {
                type = Xaml.ClassOf(Application.Current.GetType().Assembly, parts[0].TrimStart('/'));
            }
            catch (Exception e)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs { Uri = source, Exception = e });
                return false;
            }
            var page = (PhoneApplicationPage)Activator.CreateInstance(type);
            page.NavigationService = new NavigationService { Frame = this };
            page.NavigationContext = new NavigationContext
            {
                QueryString = (parts.Length > 1 ? parts[1] : "").Split('&', StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => p.Split('=')).ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""))
            };
            if (Page != null)
            {
                Page.NavigatingFrom(new NavigatingCancelEventArgs());
                BackStack.Push(Page);
            }
            Show(page, source);
            return true;
        }

        public void GoBack()
        {
            Page.NavigatingFrom(new NavigatingCancelEventArgs());
            // The restored page gets a null Uri in its NavigationEventArgs, where the phone passes
            // the page's own URI.
            Show(BackStack.Pop(), null);
        }

        private void Show(PhoneApplicationPage page, Uri uri)
        {
            Content = page;
            var args = new NavigationEventArgs { Uri = uri };
            page.NavigatedTo(args);
            Navigated?.Invoke(this, args);
            // Loaded and LayoutUpdated fire once, straight after navigation; on the phone they
            // follow layout, and LayoutUpdated recurs with each layout pass.
            page.RaiseLoaded();
            page.RaiseLayoutUpdated();
        }
    }

    public class TransitionFrame : PhoneApplicationFrame { }

    public class ContextMenu : FrameworkElement { }

    public class MenuItem : ButtonBase
    {
        public object Header { get; set; }
        public object CommandParameter { get; set; }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }
    public class ActivatedEventArgs : EventArgs { }
    public class DeactivatedEventArgs : EventArgs { }
    public class ClosingEventArgs : EventArgs { }

    /// <summary>The app's lifetime object: the emulator raises its events as the phone would.</summary>
    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        /// <summary>
        /// The value is only stored; on the phone, Disabled keeps the screen from locking while the
        /// user is idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching() { Launching?.Invoke(this, new LaunchingEventArgs()); }
        internal void RaiseActivated() { Activated?.Invoke(this, new ActivatedEventArgs()); }
        internal void RaiseDeactivated() { Deactivated?.Invoke(this, new DeactivatedEventArgs()); }
        internal void RaiseClosing() { Closing?.Invoke(this, new ClosingEventArgs()); }
    }

    public class ApplicationBar
    {
        public IList Buttons { get; } = new List<object>();
    }

    public class ApplicationBarIconButton
    {
        public string Text { get; set; }
        public event EventHandler Click;

        internal void OnClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public string BackTitle { get; set; }
        public string BackContent { get; set; }
    }

    /// <summary>The tiles pinned to start; each change is printed as the start screen would show it.</summary>
    public class ShellTile
    {
        private static readonly List<ShellTile> Tiles = new List<ShellTile>();

        /// <summary>
        /// The list starts empty, while on the phone the app's own primary tile is always the first
        /// entry.
        /// </summary>
        public static IEnumerable<ShellTile> ActiveTiles { get { return Tiles; } }
        public Uri NavigationUri { get; private set; }

        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            Tiles.Add(new ShellTile { NavigationUri = navigationUri });
            Emulator.Print("tile pinned: " + Describe(initialData));
        }

        public void Update(ShellTileData data)
        {
            Emulator.Print("tile updated: " + Describe(data));
        }

        private static string Describe(ShellTileData data)
        {
            var standard = (StandardTileData)data;
            return standard.Title + " | " + standard.BackTitle + " | " + standard.BackContent;
        }
    }
}

namespace Microsoft.Phone.Tasks
{
    public class WebBrowserTask
    {
        public string URL { get; set; }
        /// <summary>
        /// Only prints the address; the phone opens the browser and deactivates the app.
        /// </summary>
        public void Show() { Emulator.Print("browser: " + URL); }
    }

    public class EmailComposeTask
    {
        public string To { get; set; }
        public string Subject { get; set; }
        public void Show() { Emulator.Print("e-mail to " + To + ": " + Subject); }
    }

    public class MarketplaceReviewTask
    {
        public void Show() { Emulator.Print("store: review this app"); }
    }
}

namespace Microsoft.Phone.Scheduler
{
    public abstract class ScheduledAction
    {
        public string Name { get; protected set; }
        public string Description { get; set; }
    }

    public abstract class ScheduledTask : ScheduledAction { }

    public class PeriodicTask : ScheduledTask
    {
        public PeriodicTask(string name)
        {
            Name = name;
        }
    }

    /// <summary>Keeps the app's scheduled tasks; the emulator runs the agent for them.</summary>
    public static class ScheduledActionService
    {
        internal static readonly List<ScheduledAction> Actions = new List<ScheduledAction>();

        public static ScheduledAction Find(string name)
        {
            return Actions.FirstOrDefault(a => a.Name == name);
        }

        public static void Add(ScheduledAction action)
        {
            if (Find(action.Name) != null)
                throw new InvalidOperationException("A task named " + action.Name + " already exists.");
            Actions.Add(action);
        }

        public static void Remove(string name)
        {
            Actions.Remove(Find(name));
        }
    }

    public abstract class ScheduledTaskAgent
    {
        internal bool Completed;

        protected abstract void OnInvoke(ScheduledTask task);

        protected void NotifyComplete()
        {
            Completed = true;
        }

        internal void Invoke(ScheduledTask task) { OnInvoke(task); }
    }
}
