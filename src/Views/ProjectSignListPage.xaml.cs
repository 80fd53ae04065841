/*
 * Code-behind for a XAML-compiled Xamarin.Forms page that adds no logic of its own beyond loading
 * its markup.
 */
using Prism;
using Prism.Ioc;
using Prism.Mvvm;
using QuaviTix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QuaviTix.Models;

namespace QuaviTix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProjectSignListPage : ContentPage
    {
        public ProjectSignListPage()
        {
            // Builds the page's elements from its XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
