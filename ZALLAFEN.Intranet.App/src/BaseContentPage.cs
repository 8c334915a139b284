/*
 * Base for pages that hand their life-cycle events to a view model of type T, which is also their
 * binding context. Appearing and disappearing run the base behaviour first and then the view
 * model's command. The hardware back button always goes to BackCommand and returns true, so the
 * platform never pops the page by itself. Size changes derive the orientation from width and
 * height and report only real changes.
 */
using Xamarin.Forms;
using ZALLAFEN.Intranet.App.BL.Constant.Orientation;
using ZALLAFEN.Intranet.App.BL.ViewModel;
using ZALLAFEN.Intranet.App.Pages;

namespace ZALLAFEN.Intranet.App
{
    /// <summary>
    /// A page bound to its view model, to which it hands on appearing, disappearing, rotation and
    /// the hardware back button.
    /// </summary>
    public class BaseContentPage<T> : ContentPage where T : ContentPageViewModel
    {
        private DeviceOrientation? orientation;

        public T ViewModel { get; }

        public BaseContentPage(T viewModel)
        {
            ViewModel = viewModel;
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.AppearingCommand.Execute(null);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.DisappearingCommand.Execute(null);
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.BackCommand.Execute(null);
            return true;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Example: a 400 by 800 size is Portrait, and a later 800 by 400 raises
            // DeviceRotatedCommand with Landscape. A square size counts as Portrait, and the first
            // allocation only records the orientation without reporting it.
            var current = width > height ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
            if (orientation != null && orientation != current)
            {
                ViewModel.DeviceRotatedCommand.Execute(new PageOrientationEventArgs(current));
            }
            orientation = current;
        }
    }

    /// <summary>
    /// A page whose view model has a filter panel.
    /// </summary>
    public class BaseFilteredContentPage<T> : BaseContentPage<T> where T : FilteredContentPageViewModel
    {
        public BaseFilteredContentPage(T viewModel) : base(viewModel)
        {
        }
    }
}
