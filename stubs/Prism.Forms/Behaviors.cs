// Stand-in for Prism.Forms (not served here): runs a command when an event of the view is raised.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string EventName { get; set; }

        /// <summary>
        /// A property of the event's arguments to hand to the command, such as "Item"; none hands
        /// on the arguments themselves.
        /// </summary>
        public string EventArgsParameterPath { get; set; }

        VisualElement _associated;
        EventInfo _event;
        Delegate _handler;

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _associated = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            _event = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"No event {EventName} on {bindable.GetType().Name}");
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            _event.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e) => BindingContext = _associated.BindingContext;

        void OnEvent(object sender, EventArgs eventArgs)
        {
            object parameter = eventArgs;
            if (!string.IsNullOrEmpty(EventArgsParameterPath))
            {
                // A name that is not a property of the value gives null here and the walk goes on
                // with null, where Prism's behavior throws a MissingMemberException. This stub
                // also has no CommandParameter or EventArgsConverter that could supply the
                // parameter instead.
                foreach (var name in EventArgsParameterPath.Split('.'))
                    parameter = parameter?.GetType().GetRuntimeProperty(name)?.GetValue(parameter);
            }
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
