/*
 * Builds the page from a view model keyed by the filter's CursId, and passes refresh taps,
 * instructor property changes and date selections on to that view model.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using ZALLAFEN.Intranet.App.BL.Model;
using ZALLAFEN.Intranet.App.BL.ViewModel.SeguimentPractiques;
using Xamarin.Forms;

namespace ZALLAFEN.Intranet.App.Pages.SeguimentPractiques
{
    public partial class NovaPracticaPage : BaseContentPage<NovaPracticaViewModel>
    {
        public NovaPracticaPage(SeguimentPractiquesFilter filter) : base(new NovaPracticaViewModel(filter.CursId))
        {
            InitializeComponent();

            // The refresh action reruns the view model's InitCommand with no parameter.
            ToolbarItems.Add(new ToolbarItem("Refresh", "ic_refresh.png", ()=>
            {
                ViewModel.InitCommand.Execute(null);
            }, ToolbarItemOrder.Default, 0));
        }

        /// <summary>
        /// Event handlers must return void, so each handler awaits the view model's task inside
        /// itself instead of returning it.
        /// </summary>
        public async void Instructor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            await ViewModel.Instructor_PropertyChanged(sender, e);
        }

        public async void OnDateSelected(object sender, DateChangedEventArgs e)
        {
            await ViewModel.OnDateSelected(sender, e);
        }
    }
}
