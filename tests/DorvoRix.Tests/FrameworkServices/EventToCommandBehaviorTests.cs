/*
 * Tests EventToCommandBehavior on a ListView. A selection turns the ItemSelected event into a call
 * of the page's command, with the converter passing the selected item as the argument. Once the
 * behavior is removed from the list, selections no longer reach the command.
 */
using System.Collections.Generic;
using DorvoRix.Behaviors;
using DorvoRix.Converters;
using Xamarin.Forms;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    [Collection("FrameworkServices")]
    public class EventToCommandBehaviorTests
    {
        private class ListPage
        {
            public readonly List<object> Selected = new List<object>();

            /// <summary>
            /// Returns a new Command on every read, but each one adds to the same Selected list.
            /// </summary>
            public Command<object> ItemSelectedCommand => new Command<object>(item => Selected.Add(item));
        }

        [Fact]
        public void RunsTheBoundCommandWithTheConvertedEventArgs()
        {
            TestPlatform.Init();
            var page = new ListPage();
            var behavior = new EventToCommandBehavior
            {
                EventName = "ItemSelected",
                Converter = new SelectedItemEventArgsToSelectedItemConverter()
            };
            // The binding path names the page's command property, and the page is the list's
            // BindingContext.
            behavior.SetBinding(EventToCommandBehavior.CommandProperty, new Binding(nameof(ListPage.ItemSelectedCommand)));
            var items = new List<string> { "first", "second" };
            var list = new ListView { ItemsSource = items, BindingContext = page };
            list.Behaviors.Add(behavior);

            list.SelectedItem = "second";

            Assert.Equal(new object[] { "second" }, page.Selected);

            list.Behaviors.Remove(behavior);
            list.SelectedItem = "first";

            // Still one item: the selection made after removal ran no command.
            Assert.Single(page.Selected);
        }
    }
}
