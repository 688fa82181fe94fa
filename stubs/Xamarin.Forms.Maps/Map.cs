// Stand-in for the Xamarin.Forms.Maps package (Xamarin.Forms.Maps.Map), which no feed here serves. Nothing is drawn
// here; the map keeps its pins, shapes and the region it shows.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Xamarin.Forms.Maps
{
    public class Map : View
    {
        public static readonly BindableProperty HasScrollEnabledProperty = BindableProperty.Create(nameof(HasScrollEnabled), typeof(bool), typeof(Map), true);

        public static readonly BindableProperty HasZoomEnabledProperty = BindableProperty.Create(nameof(HasZoomEnabled), typeof(bool), typeof(Map), true);

        readonly ChildCollection<Pin> pins;
        readonly ChildCollection<MapElement> mapElements;

        public Map()
        {
            pins = new ChildCollection<Pin>(this);
            mapElements = new ChildCollection<MapElement>(this);
        }

        public IList<Pin> Pins => pins;

        public IList<MapElement> MapElements => mapElements;

        public bool HasScrollEnabled
        {
            get { return (bool)GetValue(HasScrollEnabledProperty); }
            set { SetValue(HasScrollEnabledProperty, value); }
        }

        public bool HasZoomEnabled
        {
            get { return (bool)GetValue(HasZoomEnabledProperty); }
            set { SetValue(HasZoomEnabledProperty, value); }
        }

        /// <summary>
        /// The region shown, after the last MoveToRegion.
        /// </summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            OnPropertyChanged(nameof(VisibleRegion));
        }

        /// <summary>
        /// Pins and shapes take the map as parent while they are on it, so they share its binding
        /// context.
        /// </summary>
        class ChildCollection<T> : ObservableCollection<T> where T : Element
        {
            readonly Map owner;

            public ChildCollection(Map owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                item.Parent = owner;
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, T item)
            {
                this[index].Parent = null;
                item.Parent = owner;
                base.SetItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                this[index].Parent = null;
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                foreach (var item in this)
                {
                    item.Parent = null;
                }

                base.ClearItems();
            }
        }
    }
}
