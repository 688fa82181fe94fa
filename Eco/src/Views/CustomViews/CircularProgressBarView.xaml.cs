/*
 * A circular score gauge whose bindable properties each forward their new value to named child
 * elements (progressBar, leafLabel, scoreLabel), which InitializeComponent creates. Every change
 * callback casts the bindable back to this view and sets one or more child properties. TotalScore
 * does the most: it picks a color from application resources and applies it to the bar and both
 * labels. Because the callbacks reach the children directly, a value can only be applied once the
 * constructor has run.
 */
using Xamarin.Forms;

namespace Eco.Views.CustomViews
{
	public partial class CircularProgressBarView : ContentView
	{
		#region Bindable Property

		/// <summary>
		/// The int is handed to progressBar.Progress as is, with no scaling or clamping in this
		/// class.
		/// </summary>
		public static readonly BindableProperty TotalScorePercentProperty = BindableProperty.Create("TotalScorePercentProperty", typeof(int), typeof(CircularProgressBarView), default, BindingMode.TwoWay,
																	 propertyChanged: OnTotalScorePercentChanged);

		public int TotalScorePercent
		{
			get { return (int)GetValue(TotalScorePercentProperty); }
			set { SetValue(TotalScorePercentProperty, value); }
		}

		static void OnTotalScorePercentChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((CircularProgressBarView)bindable).progressBar.Progress = (int)newValue;
		}

		public static readonly BindableProperty TotalScoreProperty = BindableProperty.Create("TotalScoreProperty", typeof(string), typeof(CircularProgressBarView), default, BindingMode.TwoWay,
																	 propertyChanged: OnTotalScoreChanged);

		public string TotalScore
		{
			get { return (string)GetValue(TotalScoreProperty); }
			set { SetValue(TotalScoreProperty, value); }
		}

		/// <summary>
		/// Only the exact strings "A" to "D" get their own resource color; anything else, such as
		/// null, "a" or "E", keeps RestColor.
		/// </summary>
		static void OnTotalScoreChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var circularProgressBarView = (CircularProgressBarView)bindable;
			// Every key looked up here must exist in the application resources and hold a Color,
			// or the cast fails.
			var color = (Color)Xamarin.Forms.Application.Current.Resources["RestColor"];
			switch (newValue?.ToString())
			{
				case "A":
					color = (Color)Application.Current.Resources["AColor"];
					break;
				case "B":
					color = (Color)Application.Current.Resources["BColor"];
					break;
				case "C":
					color = (Color)Application.Current.Resources["CColor"];
					break;
				case "D":
					color = (Color)Application.Current.Resources["DColor"];
					break;
			}

			// One color is shared by the bar, the leaf and the score label, so "B" tints all three
			// with BColor and shows "B".
			circularProgressBarView.progressBar.Color = color;
			circularProgressBarView.leafLabel.TextColor = color;
			// A null score shows "0" but still uses RestColor.
			circularProgressBarView.scoreLabel.Text = newValue?.ToString() ?? "0";
			circularProgressBarView.scoreLabel.TextColor = color;
		}

		/// <summary>
		/// Sizes the score text only; LeafFontSize sizes the leaf label separately.
		/// </summary>
		public static readonly BindableProperty LabelFontSizeProperty = BindableProperty.Create("LabelFontSizeProperty", typeof(int), typeof(CircularProgressBarView), default, BindingMode.TwoWay,
																			 propertyChanged: OnLabelFontSizeChanged);

		public int LabelFontSize
		{
			get { return (int)GetValue(LabelFontSizeProperty); }
			set { SetValue(LabelFontSizeProperty, value); }
		}

		static void OnLabelFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((CircularProgressBarView)bindable).scoreLabel.FontSize = (int)newValue;
		}

		public static readonly BindableProperty LeafFontSizeProperty = BindableProperty.Create("LeafFontSizeProperty", typeof(int), typeof(CircularProgressBarView), default, BindingMode.TwoWay,
																			 propertyChanged: OnLeafFontSizeChanged);

		public int LeafFontSize
		{
			get { return (int)GetValue(LeafFontSizeProperty); }
			set { SetValue(LeafFontSizeProperty, value); }
		}

		static void OnLeafFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((CircularProgressBarView)bindable).leafLabel.FontSize = (int)newValue;
		}

		public static readonly BindableProperty BarStrokeProperty = BindableProperty.Create("BarStrokeProperty", typeof(int), typeof(CircularProgressBarView), default, BindingMode.TwoWay,
																			 propertyChanged: OnBarStrokeChanged);

		public int BarStroke
		{
			get { return (int)GetValue(BarStrokeProperty); }
			set { SetValue(BarStrokeProperty, value); }
		}

		static void OnBarStrokeChanged(BindableObject bindable, object oldValue, object newValue)
		{
			((CircularProgressBarView)bindable).progressBar.Stroke = (int)newValue;
		}

		#endregion

		public CircularProgressBarView()
		{
			// Creates the named children that every change callback writes to.
			InitializeComponent();
		}
	}
}
