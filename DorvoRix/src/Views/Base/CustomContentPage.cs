/*
 * Base page that builds barcodes from hardware key presses and hands each one to a
 * ScanBaseViewModel binding context when Enter arrives. It also forwards appearing and
 * disappearing to the binding context, both as a ScanBaseViewModel and as an IPageAppearing.
 */
using DorvoRix.Interfaces;
using DorvoRix.ViewModels.Base;
using System;
using Xamarin.Forms;

namespace DorvoRix.Views.Base
{
    public class CustomContentPage : HomeButtonContentPage
    {

        public string Name { get; set; }

        /// <summary>
        /// Holds the characters received since the last Enter.
        /// </summary>
        private string currentBarcode = "";

        public CustomContentPage() {

        }

        /// <summary>
        /// Empty virtual hook. Subclasses can override it.
        /// </summary>
        public virtual void OnKeyUp(string text, string description) {
            
        }

        public void HandleKeyUp(string key, char displayLabel) {

            // Enter is matched without regard to case. Trailing and leading NUL characters are
            // trimmed before the scan is passed on. The buffer is cleared even when the binding
            // context is not a ScanBaseViewModel.
            if (key != null && key.ToUpper().CompareTo("ENTER") == 0) {

                var vm = this.BindingContext as ScanBaseViewModel;
                if (vm != null) {
                    vm.HardwareScan(currentBarcode.Trim('\0'));
                }

                //clear scan
                currentBarcode = "";
            } else {

                // Keys whose names contain SHIFT, SYSRQ or 521 add nothing. Any other key appends
                // its display label.
                if (!key.ToUpper().Contains("SHIFT") && !key.ToUpper().Contains("SYSRQ") && !key.ToUpper().Contains("521"))
                    currentBarcode += Convert.ToChar(displayLabel);
                
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            var vm = this.BindingContext as ScanBaseViewModel;
            if (vm != null)
            {
                vm.OnAppearing();
            }

            // A binding context that is both types gets both calls.
            var baseView = this.BindingContext as IPageAppearing;
            if (baseView != null)
            {
                baseView.OnAppearing();
            }
        }

        protected override void OnDisappearing()
        {
            var vm = this.BindingContext as ScanBaseViewModel;
            if (vm != null)
            {
                vm.OnDisappearing();
            }

            var baseView = this.BindingContext as IPageAppearing;
            if (baseView != null)
            {
                baseView.OnDisappearing();
            }

            // The base call comes last here, the reverse of the order in OnAppearing.
            base.OnDisappearing();
        }
    }
}
