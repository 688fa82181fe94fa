/*
 * Hooks a view event to a command by reflection. OnAttachedTo finds the event named by EventName
 * on the view's runtime type and adds a delegate to OnEvent built for that event's handler type;
 * OnDetachingFrom removes it. Changing EventName while attached moves the hook to the new event.
 * The eventHandler field holds the one delegate currently added, so the exact same instance can be
 * removed later.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorvoRix.Behaviors
{
    /// <summary>
    /// Runs Command when the named event of the view fires. The command gets CommandParameter when
    /// one is set, otherwise the event args, passed through Converter when one is set.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null, propertyChanged: OnEventNameChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty ConverterProperty =
            BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// The delegate currently added to the view's event; it is kept so DeregisterEvent removes
        /// that same instance, and it is null when nothing is hooked.
        /// </summary>
        private Delegate eventHandler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }

        public IValueConverter Converter
        {
            get => (IValueConverter)GetValue(ConverterProperty);
            set => SetValue(ConverterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // Runs after the base attach; if AssociatedObject is still null, RegisterEvent hooks
            // nothing.
            RegisterEvent(EventName);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // Unhooks before the base detach, because DeregisterEvent does nothing once
            // AssociatedObject is null.
            DeregisterEvent(EventName);
            base.OnDetachingFrom(bindable);
        }

        private void RegisterEvent(string name)
        {
            // A blank name or no attached view is not an error: nothing is hooked, and a later
            // attach or EventName change tries again.
            if (string.IsNullOrWhiteSpace(name) || AssociatedObject == null)
            {
                return;
            }

            // The lookup uses the view's actual type, so events declared on subclasses such as
            // ListView are found even though the behavior targets View.
            EventInfo eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name);
            if (eventInfo == null)
            {
                // An unknown name, such as a typo in XAML, fails loudly at attach time instead of
                // never firing.
                throw new ArgumentException($"EventToCommandBehavior: can't register the '{name}' event.");
            }

            // OnEvent takes (object, object), so CreateDelegate can bind it to the event's
            // specific handler type, whose sender and args are assignable to object.
            MethodInfo methodInfo = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            eventHandler = methodInfo.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(AssociatedObject, eventHandler);
        }

        private void DeregisterEvent(string name)
        {
            // With no stored delegate (never hooked, or already removed) there is nothing to
            // remove.
            if (string.IsNullOrWhiteSpace(name) || eventHandler == null || AssociatedObject == null)
            {
                return;
            }

            EventInfo eventInfo = AssociatedObject.GetType().GetRuntimeEvent(name);
            // Unlike RegisterEvent, a name that is not found is skipped silently, and the stored
            // delegate is cleared either way.
            eventInfo?.RemoveEventHandler(AssociatedObject, eventHandler);
            eventHandler = null;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            if (Command == null)
            {
                return;
            }

            object resolvedParameter;
            // An explicit CommandParameter wins, and the Converter is used only without one; e.g.
            // ItemSelected with SelectedItemEventArgsToSelectedItemConverter passes the selected
            // item.
            if (CommandParameter != null)
            {
                resolvedParameter = CommandParameter;
            }
            else if (Converter != null)
            {
                // The converter gets object as target type and a null parameter and culture.
                resolvedParameter = Converter.Convert(eventArgs, typeof(object), null, null);
            }
            else
            {
                resolvedParameter = eventArgs;
            }

            // CanExecute is asked with the same resolved parameter that Execute would receive.
            if (Command.CanExecute(resolvedParameter))
            {
                Command.Execute(resolvedParameter);
            }
        }

        private static void OnEventNameChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var behavior = (EventToCommandBehavior)bindable;
            // Before attach only the stored value changes; OnAttachedTo then registers whatever
            // name is current.
            if (behavior.AssociatedObject == null)
            {
                return;
            }

            // The old event is unhooked first, so at most one event feeds the command.
            behavior.DeregisterEvent((string)oldValue);
            behavior.RegisterEvent((string)newValue);
        }
    }
}
