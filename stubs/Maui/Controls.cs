// Stand-in for MAUI's Microsoft.Maui.Controls: the elements, pages, Shell navigation and commands that
// ElriTra calls. It renders nothing; the Shell prints the page it shows.
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui
{
    public interface IApplication
    {
    }
}

namespace Microsoft.Maui.Controls.Xaml
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlFilePathAttribute(string filePath) : Attribute
    {
        public string FilePath { get; } = filePath;
    }
}

namespace Microsoft.Maui.Controls
{
    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

    public class BindableProperty
    {
        /// <summary>
        /// Drops every argument and stores nothing, so the propertyChanged callback never runs;
        /// MAUI keeps them and calls the callback on each change.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType,
            object defaultValue = null, BindingPropertyChangedDelegate propertyChanged = null) => new();
    }

    public class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A plain property in this stub, with no change notice and no passing down to child
        /// elements as MAUI does.
        /// </summary>
        public object BindingContext { get; set; }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public class Element : BindableObject
    {
        // The stand-in's XAML step makes a field per x:Name.
        public T FindByName<T>(string name) =>
            (T)GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this);

        /// <summary>
        /// Never called in this stub; MAUI calls these as children are added or removed.
        /// </summary>
        protected virtual void OnChildAdded(Element child)
        {
        }

        protected virtual void OnChildRemoved(Element child, int oldLogicalIndex)
        {
        }
    }

    public class VisualElement : Element
    {
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// Never set, so it stays 0; MAUI sets it from layout.
        /// </summary>
        public double Height { get; }
        public double HeightRequest { get; set; } = -1;
        public double MinimumHeightRequest { get; set; } = -1;

        /// <summary>
        /// Does nothing here; MAUI triggers a new measure.
        /// </summary>
        public void InvalidateMeasure()
        {
        }
    }

    public class View : VisualElement
    {
    }

    public class StackLayout : View
    {
    }

    public class Tab : VisualElement
    {
    }

    public class Button : View
    {
        public ICommand Command { get; set; }
        public event EventHandler Clicked;

        public void SendClicked()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
            Command?.Execute(null);
        }
    }

    public class ScrolledEventArgs : EventArgs
    {
        public double ScrollY { get; }
    }

    public class ScrollView : View
    {
        public Size ContentSize { get; }
        /// <summary>
        /// Never raised in this stub, whereas MAUI raises it on scrolling.
        /// </summary>
        public event EventHandler<ScrolledEventArgs> Scrolled;
    }

    public interface IItemsLayout
    {
    }

    public class GridItemsLayout : IItemsLayout
    {
        public int Span { get; set; } = 1;
    }

    public class CollectionView : View
    {
        public IItemsLayout ItemsLayout { get; set; }
        public ICommand RemainingItemsThresholdReachedCommand { get; set; }
        public object RemainingItemsThresholdReachedCommandParameter { get; set; }
    }

    public class ReferenceTypeConverter : TypeConverter
    {
    }

    public class Command(Action execute) : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => execute();
    }

    public class DataTemplate
    {
    }

    public abstract class DataTemplateSelector : DataTemplate
    {
        public DataTemplate SelectTemplate(object item, BindableObject container) => OnSelectTemplate(item, container);

        protected abstract DataTemplate OnSelectTemplate(object item, BindableObject container);
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class QueryPropertyAttribute(string name, string queryId) : Attribute
    {
        public string Name { get; } = name;
        public string QueryId { get; } = queryId;
    }

    public class Page : VisualElement
    {
        protected virtual void OnAppearing()
        {
        }

        internal void SendAppearing() => OnAppearing();

        /// <summary>
        /// Completes at once in this stub; MAUI's task completes only when the user closes the
        /// dialog.
        /// </summary>
        public Task DisplayAlert(string title, string message, string cancel)
        {
            Console.WriteLine($"Alert: {title}: {message} [{cancel}]");
            StandInPhone.Alerts.Enqueue(title);
            return Task.CompletedTask;
        }
    }

    public class ContentPage : Page
    {
    }

    public class Application : Element, IApplication
    {
        Page mainPage;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }

        // Shows the page; a Shell opens on its first ShellContent.
        public Page MainPage
        {
            get => mainPage;
            set
            {
                mainPage = value;
                if (value is Shell shell)
                {
                    shell.GoToAsync("//" + shell.Routes.Keys.First());
                }
            }
        }
    }

    public static class Routing
    {
        internal static readonly Dictionary<string, Type> Routes = [];

        /// <summary>
        /// A route registered again with another type replaces the first one here; MAUI throws for
        /// that.
        /// </summary>
        public static void RegisterRoute(string route, Type type) => Routes[route] = type;
    }

    public class Shell : Page
    {
        internal readonly Dictionary<string, Type> Routes = [];
        readonly Dictionary<string, Page> contents = [];
        readonly Stack<Page> stack = new();

        public static Shell Current => Application.Current?.MainPage as Shell;

        public Page CurrentPage { get; private set; }

        protected void AddRoute(string route, Type page) => Routes.Add(route, page);

        // "//route?k=v" switches to a ShellContent (made once), "route" pushes a registered page, ".." pops.
        public Task GoToAsync(string state)
        {
            string[] parts = state.Split('?');
            if (parts[0] == "..")
            {
                stack.Pop();
            }
            else if (parts[0].StartsWith("//"))
            {
                string route = parts[0][2..];
                if (!contents.TryGetValue(route, out Page page))
                {
                    contents[route] = page = Create(Routes[route]);
                }
                stack.Clear();
                stack.Push(page);
            }
            else
            {
                stack.Push(Create(Routing.Routes[parts[0]]));
            }
            Page shown = stack.Peek();
            if (parts.Length > 1)
            {
                ApplyQuery(shown, parts[1]);
            }
            CurrentPage = shown;
            Console.WriteLine($"Page: {shown.GetType().Name}");
            shown.SendAppearing();
            return Task.CompletedTask;
        }

        static Page Create(Type type) => (Page)(MauiApp.Current?.GetService(type) ?? Activator.CreateInstance(type));

        static void ApplyQuery(Page page, string query)
        {
            foreach (string pair in query.Split('&'))
            {
                string[] keyValue = pair.Split('=');
                foreach (QueryPropertyAttribute property in page.GetType().GetCustomAttributes<QueryPropertyAttribute>())
                {
                    if (property.QueryId == keyValue[0])
                    {
                        page.GetType().GetProperty(property.Name).SetValue(page, Uri.UnescapeDataString(keyValue[1]));
                    }
                }
            }
        }
    }
}
