/*
 * Code-behind for a popup whose view model is built around a caller-supplied callback taking a
 * TemplateCodeProject. Appearance events are forwarded to the view model when it implements
 * IPageAppearing. The layout overrides switch between portrait and landscape versions of the
 * header, dividers and close controls.
 */
using System;
using DorvoRix.Interfaces;
using DorvoRix.Views.PopUps;
using Time.Models;
using Time.ViewModels.Popups;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Views.Popups
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectCodeView : PreferedOrientationPopup
	{
		public SelectCodeView(Action<TemplateCodeProject> onConfirm)
		{
			InitializeComponent();
			// The view never calls onConfirm itself; only the view model holds it.
			BindingContext = new SelectCodeViewModel(onConfirm);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (BindingContext is IPageAppearing pageAppearing)
			{
				pageAppearing.OnAppearing();
			}
		}

		protected override void OnDisappearing()
		{
			// The view model is notified before base here, but after base on appearing.
			if (BindingContext is IPageAppearing pageAppearing)
			{
				pageAppearing.OnDisappearing();
			}
			base.OnDisappearing();
		}

		protected override void SetupPortraitLayout()
		{
			base.SetupPortraitLayout();
			if (BoxViewPortrait != null)
			{
				BoxViewPortrait.IsVisible = true;
			}
			if (BoxViewLandscape != null)
			{
				BoxViewLandscape.IsVisible = false;
			}
			if (SLHeader != null)
			{
				SLHeader.Orientation = StackOrientation.Vertical;
			}
			if (SLClosePortrait != null)
			{
				SLClosePortrait.IsVisible = true;
			}
			if (SLCloseLandscape != null)
			{
				SLCloseLandscape.IsVisible = false;
			}
		}

		/// <summary>
		/// This sets the same five elements to the opposite states of the portrait method, so keep
		/// both in step.
		/// </summary>
		protected override void SetupLandscapeLayout()
		{
			base.SetupLandscapeLayout();
			if (BoxViewPortrait != null)
			{
				BoxViewPortrait.IsVisible = false;
			}
			if (BoxViewLandscape != null)
			{
				BoxViewLandscape.IsVisible = true;
			}
			if (SLHeader != null)
			{
				SLHeader.Orientation = StackOrientation.Horizontal;
			}
			if (SLClosePortrait != null)
			{
				SLClosePortrait.IsVisible = false;
			}
			if (SLCloseLandscape != null)
			{
				SLCloseLandscape.IsVisible = true;
			}
		}
	}
}
