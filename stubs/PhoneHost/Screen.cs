// Stands in for the phone's renderer: instead of drawing, it writes the shown page (or the top popup) as an
// indented text list of its visible elements, each with a number that the host's commands take.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace PhoneHost
{
    /// <summary>
    /// One numbered line of the screen and the element behind it.
    /// </summary>
    public sealed class ScreenItem
    {
        public int Number;
        public Element Element;
        public object ListItem;
        public Element List;
        public string Text;
    }

    public sealed class Screen
    {
        private readonly Dictionary<(Element list, object source, object item), View> _realised = new Dictionary<(Element, object, object), View>();
        private readonly List<ScreenItem> _items = new List<ScreenItem>();
        private StringBuilder _out;

        public IReadOnlyList<ScreenItem> Items => _items;

        /// <summary>
        /// Whether the last screen showed a running busy indicator.
        /// </summary>
        public bool Busy { get; private set; }

        /// <summary>
        /// Whether the last screen raised a Loaded event, so that what it shows may change.
        /// </summary>
        public bool Loaded { get; private set; }

        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<Element, object> _loaded = new System.Runtime.CompilerServices.ConditionalWeakTable<Element, object>();

        public string Render(Page page, Shell shell, string alert)
        {
            _items.Clear();
            Busy = false;
            Loaded = false;
            _out = new StringBuilder();
            if (alert != null)
            {
                _out.AppendLine(alert);
            }
            if (page == null)
            {
                _out.AppendLine("(no page)");
                return _out.ToString();
            }
            page.IsPlatformEnabled = true;
            // A Shell without its page yet is still starting.
            Busy = page is Shell;
            Line(page, 0, $"== {Describe(page)} ==", false);
            foreach (var toolbarItem in page.ToolbarItems.Where(t => t.IsEnabled))
            {
                Line(toolbarItem, 1, $"[toolbar] {toolbarItem.Text}", true);
            }
            Walk(page, 1);
            if (HasMenu(page, shell))
            {
                _out.AppendLine(shell.FlyoutIsPresented ? "  -- menu (open) --" : "  -- menu --");
                if (shell.FlyoutHeader is View header)
                {
                    Walk(header, 2);
                }
                foreach (var item in shell.Items.Where(i => i.FlyoutItemIsVisible && i.IsVisible))
                {
                    var menuItem = item.GetType().GetProperty("MenuItem")?.GetValue(item) as MenuItem;
                    if (menuItem != null ? !Shell.GetFlyoutItemIsVisible(menuItem) : !item.Items.SelectMany(section => section.Items).Any(Shell.GetFlyoutItemIsVisible))
                    {
                        continue;
                    }
                    Line(item, 2, menuItem != null ? $"[menu] {menuItem.Text}" : $"[menu] {item.Title}", true);
                }
                if (shell.FlyoutFooter is View footer)
                {
                    Walk(footer, 2);
                }
            }
            return _out.ToString();
        }

        /// <summary>
        /// Whether the page shows the Shell's menu (flyout).
        /// </summary>
        public static bool HasMenu(Page page, Shell shell)
        {
            return shell != null && shell.FlyoutBehavior == FlyoutBehavior.Flyout && Shell.GetFlyoutBehavior(page) != FlyoutBehavior.Disabled && !(page is Rg.Plugins.Popup.Pages.PopupPage);
        }

        private static string Describe(Page page)
        {
            var title = string.IsNullOrEmpty(page.Title) ? "" : page.Title + " ";
            return $"{title}({page.GetType().Name})";
        }

        private void Line(Element element, int depth, string text, bool numbered, Element list = null, object listItem = null)
        {
            var indent = new string(' ', depth * 2);
            if (numbered)
            {
                var item = new ScreenItem { Number = _items.Count + 1, Element = element, Text = text, List = list, ListItem = listItem };
                _items.Add(item);
                _out.AppendLine($"{indent}{item.Number}. {text}");
            }
            else
            {
                _out.AppendLine($"{indent}{text}");
            }
        }

        private static bool HasTap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

        private void Walk(Element element, int depth)
        {
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return;
            }
            Load(element);
            var childDepth = depth;
            switch (element)
            {
                case Label label:
                    var text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text) || HasTap(label))
                    {
                        Line(label, depth, HasTap(label) ? $"[tap] {text}" : text, HasTap(label));
                    }
                    return;
                case Button button:
                    Line(button, depth, $"[button] {Name(button, button.Text)}{(button.IsEnabled ? "" : " (disabled)")}", true);
                    return;
                case ImageButton imageButton:
                    Line(imageButton, depth, $"[button] {Name(imageButton, null)}", true);
                    return;
                case Entry entry:
                    Line(entry, depth, $"[entry] {Field(entry.Placeholder, entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}", true);
                    return;
                case Editor editor:
                    Line(editor, depth, $"[editor] {Field(editor.Placeholder, editor.Text)}", true);
                    return;
                case SearchBar searchBar:
                    Line(searchBar, depth, $"[search] {Field(searchBar.Placeholder, searchBar.Text)}", true);
                    return;
                case Switch toggle:
                    Line(toggle, depth, $"[switch] {(toggle.IsToggled ? "on" : "off")}", true);
                    return;
                case CheckBox checkBox:
                    Line(checkBox, depth, $"[check] {(checkBox.IsChecked ? "x" : " ")}", true);
                    return;
                case RadioButton radio:
                    Line(radio, depth, $"[radio] {(radio.IsChecked ? "x" : " ")}", true);
                    return;
                case DatePicker datePicker:
                    Line(datePicker, depth, $"[date] {datePicker.Date:yyyy-MM-dd}", true);
                    return;
                case TimePicker timePicker:
                    Line(timePicker, depth, $"[time] {timePicker.Time:hh\\:mm}", true);
                    return;
                case Picker picker:
                    Line(picker, depth, $"[picker] {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "")} of {string.Join(", ", picker.Items)}", true);
                    return;
                case Microcharts.Forms.ChartView chartView:
                    var entries = chartView.Chart?.Entries ?? Enumerable.Empty<Microcharts.ChartEntry>();
                    Line(chartView, depth, $"[{chartView.Chart?.GetType().Name ?? "chart"}] {string.Join(", ", entries.Select(e => $"{e.Label} {e.ValueLabel ?? e.Value.ToString()}"))}", false);
                    return;
                case Xamarin.Forms.Controls.CircularProgressBar progressBar:
                    Line(progressBar, depth, $"[progress] {progressBar.Progress}%", false);
                    return;
                case SkiaSharp.Views.Forms.SKCanvasView canvas:
                    // Nothing is drawn here: the values the view paints from stand for the drawing.
                    Line(canvas, depth, $"[drawing] {Drawn(canvas.Parent)}", false);
                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        Busy = true;
                        Line(indicator, depth, "(busy)", false);
                    }
                    return;
                case View view when HasTap(view):
                    Line(view, depth, $"[tap] {Name(view, null)}", true);
                    childDepth = depth + 1;
                    break;
            }
            switch (element)
            {
                case Xamarin.Forms.Maps.Map map:
                    Line(map, depth, "[map]", false);
                    foreach (var pin in map.Pins)
                    {
                        Line(pin, depth + 1, $"[pin] {pin.Label}", true);
                    }
                    return;
                case ListView listView:
                    if (((IListViewController)listView).HeaderElement is View header)
                    {
                        Walk(header, depth);
                    }
                    WalkItems(listView, listView.ItemsSource, listView.ItemTemplate, listView.IsGroupingEnabled, depth);
                    return;
                case ItemsView itemsView:
                    WalkItems(itemsView, itemsView.ItemsSource, itemsView.ItemTemplate, itemsView is GroupableItemsView g && g.IsGrouped, depth);
                    return;
            }
            foreach (var child in Children(element))
            {
                Walk(child, childDepth);
            }
        }

        /// <summary>
        /// A renderer raises an element's LifecycleEffect Loaded once, when it first shows the element.
        /// </summary>
        private void Load(Element element)
        {
            if (!(element is VisualElement visual) || _loaded.TryGetValue(element, out _))
            {
                return;
            }
            _loaded.Add(element, null);
            foreach (var effect in visual.Effects.OfType<Xamarin.CommunityToolkit.Effects.LifecycleEffect>().ToList())
            {
                effect.SendLoaded(element);
                Loaded = true;
            }
        }

        private static IEnumerable<Element> Children(Element element)
        {
            switch (element)
            {
                case ContentPage page:
                    return page.Content != null ? new Element[] { page.Content } : Array.Empty<Element>();
                case ScrollView scroll:
                    return scroll.Content != null ? new Element[] { scroll.Content } : Array.Empty<Element>();
                case ContentView content when content.ControlTemplate == null:
                    return content.Content != null ? new Element[] { content.Content } : Array.Empty<Element>();
                default:
                    return ((IElementController)element).LogicalChildren;
            }
        }

        private void WalkItems(Element list, IEnumerable source, DataTemplate template, bool grouped, int depth)
        {
            var items = source?.Cast<object>().ToList() ?? new List<object>();
            if (grouped)
            {
                items = items.SelectMany(g => g is IEnumerable e && !(g is string) ? e.Cast<object>() : new[] { g }).ToList();
            }
            if (items.Count == 0)
            {
                if (list is ItemsView itemsView && itemsView.EmptyView is View emptyView)
                {
                    Walk(emptyView, depth);
                }
                else if (list is ItemsView other && other.EmptyView is string emptyText)
                {
                    Line(list, depth, emptyText, false);
                }
                return;
            }
            foreach (var item in items)
            {
                var view = Realise(list, source, item, template);
                Line(list, depth, $"[item] {(view == null ? item?.ToString() : "")}", true, list, item);
                if (view != null)
                {
                    Walk(view, depth + 1);
                }
            }
        }

        /// <summary>
        /// The item's view, made once for each list and source as a renderer's cell is: a new source gets new cells.
        /// </summary>
        private View Realise(Element list, object source, object item, DataTemplate template)
        {
            if (_realised.TryGetValue((list, source, item), out var cached))
            {
                return cached;
            }
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, list);
            }
            if (template == null)
            {
                return null;
            }
            var content = template.CreateContent();
            View view;
            switch (content)
            {
                case ViewCell viewCell:
                    view = viewCell.View;
                    break;
                case TextCell textCell:
                    textCell.BindingContext = item;
                    // Xamarin.Forms draws a TextCell as a native cell with the detail on its own
                    // line. Here it becomes one Label that joins the text and the detail with " /
                    // ". Because the view is cached, the cell's bindings are read only once, when
                    // it is made.
                    view = new Label { Text = textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " / " + textCell.Detail) };
                    break;
                default:
                    view = content as View;
                    break;
            }
            if (view != null)
            {
                view.BindingContext = item;
                view.Parent = list;
            }
            _realised[(list, source, item)] = view;
            return view;
        }

        /// <summary>
        /// The bindable values the view declares, an object's by its properties.
        /// </summary>
        private static string Drawn(Element view)
        {
            var values = view.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.DeclaredOnly)
                .Where(field => field.GetValue(null) is BindableProperty)
                .Select(field => (Name: field.Name.Replace("Property", ""), Value: view.GetValue((BindableProperty)field.GetValue(null))))
                .SelectMany(p => p.Value == null || p.Value is IConvertible ? new[] { $"{p.Name} {p.Value}" } : p.Value.GetType().GetProperties().Select(q => $"{q.Name} {q.GetValue(p.Value)}"));
            return string.Join(", ", values);
        }

        private static string Field(string placeholder, string text)
        {
            return $"{(string.IsNullOrEmpty(placeholder) ? "" : $"({placeholder}) ")}{text}";
        }

        private static string Name(VisualElement element, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            if (!string.IsNullOrEmpty(element.AutomationId))
            {
                return element.AutomationId;
            }
            if (!string.IsNullOrEmpty(element.StyleId))
            {
                return element.StyleId;
            }
            var source = (element as Image)?.Source ?? (element as ImageButton)?.Source;
            if (source is FileImageSource file)
            {
                return file.File;
            }
            return element.GetType().Name;
        }
    }
}
