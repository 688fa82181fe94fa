/*
 * Turns typing in a SearchBar into throttled search commands. Text changes are filtered to at
 * least three characters, held until typing pauses for the configured interval, then run on the UI
 * thread: SearchCommand executes with the latest text and the bar regains focus. Both settings are
 * bindable properties, so a view model can supply the command and the interval.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms;

namespace DorvoRix.Behaviors
{
    public class SearchAsYouTypeBehavior : BehaviorBase<SearchBar>
    {
        #region Properties

        public static readonly BindableProperty SearchCommandProperty =
          BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchAsYouTypeBehavior), null, BindingMode.TwoWay);

        /// <summary>
        /// Falls back to the 1000 ms default below when nothing is bound.
        /// </summary>
        public static readonly BindableProperty MinimumSearchIntervalMillisecondsProperty =
            BindableProperty.Create(nameof(MinimumSearchIntervalMiliseconds), typeof(int), typeof(SearchAsYouTypeBehavior), DefaultMinimumSearchIntervalMilliseconds, BindingMode.TwoWay);

        public const int DefaultMinimumSearchIntervalMilliseconds = 1000;

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        public int MinimumSearchIntervalMiliseconds
        {
            get => (int)GetValue(MinimumSearchIntervalMillisecondsProperty);
            set => SetValue(MinimumSearchIntervalMillisecondsProperty, value);
        }

        #endregion
        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);

            // The interval is read only once, here, so changing MinimumSearchIntervalMiliseconds
            // after attaching has no effect. Filtering happens before Throttle, so typing "abc"
            // and then deleting to "ab" within the interval still searches "abc", because "ab"
            // never reaches the throttle to reset its timer.
            Observable
                .FromEventPattern<TextChangedEventArgs>(x => AssociatedObject.TextChanged += x, x => AssociatedObject.TextChanged -= x)
                .Select(pattern => pattern.EventArgs.NewTextValue)
                .Where(query => !string.IsNullOrEmpty(query) && query.Length >= 3)
                .Throttle(TimeSpan.FromMilliseconds(MinimumSearchIntervalMiliseconds))
                .ObserveOn(SynchronizationContext.Current)
                .Subscribe(query => Device.BeginInvokeOnMainThread(() =>
                                                                      {
                                                                          // If no command is bound, or CanExecute is false for
                                                                          // this text, nothing runs, but focus is still
                                                                          // restored below.
                                                                          if (SearchCommand != null && SearchCommand.CanExecute(query))
                                                                          {
                                                                              SearchCommand?.Execute(query);
                                                                          }

                                                                          if (!AssociatedObject.IsFocused)
                                                                              AssociatedObject.Focus();
                                                                      }));
        }
    }
}
