/*
 * Shows a bound collection as a vertical stack of views and rebuilds the whole stack whenever the
 * source, the template or the collection's contents change. OnItemsSourceChanged moves the
 * CollectionChanged subscription from the old source to the new one and then calls Populate.
 * Collection events send Populate to the main thread. Populate clears every child and creates one
 * view per item, choosing the template per item when it is a DataTemplateSelector and taking the
 * View out of a ViewCell. It then attaches a tap recognizer that runs ItemClickCommand with that
 * item.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Control
{
    /// <summary>
    /// A stack of views, one for each item of ItemsSource, made from ItemTemplate (rooted in a
    /// ViewCell or in a View). Tapping an item runs ItemClickCommand with that item.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), null, propertyChanged: (b, o, n) => ((RepeaterView)b).Populate());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public ICommand ItemClickCommand { get; set; }

        public object Tag { get; set; }

        /// <summary>
        /// The old collection is unhooked first, so a replaced source no longer triggers rebuilds
        /// of this view.
        /// </summary>
        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (RepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= repeater.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += repeater.OnCollectionChanged;
            repeater.Populate();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Events may come from any thread. Every change, whatever its action, leads to a full
            // rebuild rather than an incremental update.
            Device.BeginInvokeOnMainThread(Populate);
        }

        private void Populate()
        {
            // Children are cleared before the null check, so a null source or a null template
            // leaves the stack empty.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                // Template content must be a ViewCell or a View; anything else fails this cast.
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, e) =>
                {
                    // ItemClickCommand is read at tap time, not at build time, so a command set
                    // after population still applies. When CanExecute returns false, the tap does
                    // nothing.
                    if (ItemClickCommand != null && ItemClickCommand.CanExecute(item))
                        ItemClickCommand.Execute(item);
                };
                view.GestureRecognizers.Add(tap);
                Children.Add(view);
            }
        }
    }
}
