/*
 * Base for Xamarin.Forms behaviors that remember the control they are attached to and keep their
 * own binding context equal to that control's, so bindings declared on the behavior resolve
 * against the same data.
 */
using System;
using Xamarin.Forms;
namespace DorvoRix.Behaviors
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }
        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);

            AssociatedObject = bindable;

            // The context is copied at attach time because the change event only reports later
            // changes.
            if (bindable.BindingContext != null)
                BindingContext = bindable.BindingContext;

            // Unsubscribed again on detach, so the behavior stops following a removed control.
            bindable.BindingContextChanged += OnBindingContextChanged;
        }
        protected override void OnDetachingFrom(T bindable)
        {
            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            OnBindingContextChanged();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
