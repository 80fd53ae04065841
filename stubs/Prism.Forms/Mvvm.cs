// Stand-in for Prism.Forms (not served here): BindableBase and the view-model locator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }

    /// <summary>
    /// Views.X gets ViewModels.XViewModel of the same assembly as its binding context, built with a
    /// navigation service bound to the view's page.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    if ((bool)newValue)
                        Autowire((Element)bindable);
                });

        public static bool GetAutowireViewModel(BindableObject bindable) => (bool)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool value) => bindable.SetValue(AutowireViewModelProperty, value);

        static void Autowire(Element view)
        {
            var viewType = view.GetType();
            // Prism's default appends only "Model" to a view name that ends in "View", but this
            // always appends "ViewModel". The view model is also built here with just a navigation
            // service passed to its constructor, not resolved from a container.
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
            var vmType = viewType.Assembly.GetType(name);
            if (vmType == null)
                return;
            view.BindingContext = Activator.CreateInstance(vmType, new PageNavigationService(view as Page));
        }
    }
}
