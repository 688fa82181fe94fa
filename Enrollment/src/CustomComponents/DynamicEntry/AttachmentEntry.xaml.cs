/*
 * Provides an attachment input for a dynamic form. Each constructor resolves four services from
 * App.ServiceProvider, builds an AttachmentEntryViewModel with the optional selected and deleted
 * callbacks, and binds AttachmentStackLayout to it. A string default or assigned value is treated
 * as a guid and given to the view model. Reading Value returns the id of the view model's
 * AttachmentWithContentMo. Validate checks that id against Required, and Save hands an
 * AttachmentGroup to the view model.
 */
using System;
using System.Threading.Tasks;
using Microcharts;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.CustomComponents;
using DorvoRix.Enums;
using DorvoRix.Interfaces;
using DorvoRix.Services.Navigation;
using DorvoRix.Services.Picture;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentEntry
    {
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(object), typeof(DynamicEntry), null, BindingMode.OneWay);

        public AttachmentEntryViewModel AttachmentEntryViewModel { get; set; }
        public AttachmentEntry(Action selectedCallBack = null, Action deletedCallBack = null)
        {
            InitializeComponent();
            AttachmentEntryViewModel = new AttachmentEntryViewModel(App.ServiceProvider.GetRequiredService<IBralaVoService>(),
                                                                    App.ServiceProvider.GetRequiredService<IPictureService>(),
                                                                    App.ServiceProvider.GetRequiredService<IFileHelper>(),
                                                                    App.ServiceProvider.GetRequiredService<INavigationService>(),
                                                                    selectedCallBack,
                                                                    deletedCallBack);
            AttachmentStackLayout.BindingContext = AttachmentEntryViewModel;
        }

        /// <summary>
        /// The base receives null for its default value; a string default is applied to the view
        /// model after the view model exists.
        /// </summary>
        public AttachmentEntry(in long id, in InputTypeEnum type, in string title, in bool required, in bool editable, in bool checkBoxEditable, in object defaultValue, in Action selectedCallBack = null, in Action deletedCallBack = null) : base(id, type, title, required, editable, checkBoxEditable, null)
        {
            InitializeComponent();
            AttachmentEntryViewModel = new AttachmentEntryViewModel(App.ServiceProvider.GetRequiredService<IBralaVoService>(),
                                                                    App.ServiceProvider.GetRequiredService<IPictureService>(),
                                                                    App.ServiceProvider.GetRequiredService<IFileHelper>(),
                                                                    App.ServiceProvider.GetRequiredService<INavigationService>(),
                                                                    selectedCallBack,
                                                                    deletedCallBack);
            AttachmentStackLayout.BindingContext = AttachmentEntryViewModel;

            // Defaults that are not strings are ignored, so the view model keeps no guid.
            if (defaultValue is string guid)
            {
                AttachmentEntryViewModel.Guid = guid;
            }
        }
        /// <summary>
        /// Yields null while the view model or its AttachmentWithContentMo is null, so an entry
        /// without an attachment reads as empty.
        /// </summary>
        public override object Value { get => AttachmentEntryViewModel?.AttachmentWithContentMo?.Id;
            // Null and non-string assignments are ignored and leave the current guid unchanged.
            set    { if (value != null ) 
                    { 
                      if (value is string guid) { AttachmentEntryViewModel.Guid = guid;  }
                    }
                } 
        } 


        public override bool Validate()
        {
            // Without Required the entry is always valid; otherwise a null id from Value fails
            // NotNullOrEmpty.
            bool isValid = !Required || (Required && NotNullOrEmpty(Value));

            // Stored in IsValidProperty so that bound UI can reflect the result.
            SetValue(IsValidProperty, isValid);

            return isValid;
        }

        public async Task Save(AttachmentGroup attachmentGroup)
        {
            // Completes when the view model's save completes, and any exception from it reaches
            // the caller.
            await AttachmentEntryViewModel.Save(attachmentGroup);
        }
    }
}
