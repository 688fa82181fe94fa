/*
 * Keeps a variable-length list of attachment entries for one dynamic form field, each holding one
 * string id, and stores the current ids as the field's value. A JSON array of id strings seeds the
 * list, either from the default value in the parameterised constructor or from the existing value
 * via Initialize. Each entry reports selection and deletion through callbacks that recompute the
 * value and the add button's state. Every change to the collection redraws the visible stack, and
 * Save waits on all entries at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using DorvoRix.Enums;
using DorvoRix.BralaVo.Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Enrollment.CustomComponents.DynamicEntry
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentsEntry
    {
        private bool isBusy;
        public ObservableCollection<AttachmentEntry> AttachmentEntries { get; set; }

        /// <summary>
        /// All is true on an empty collection, so adding is allowed whenever no entry is still
        /// waiting for a value.
        /// </summary>
        public bool CanAdd => AttachmentEntries.All(e => e.Value != null);

        /// <summary>
        /// This getter builds a new Command on every read; the constructors read it once and bind
        /// that instance to the button.
        /// </summary>
        public ICommand AddEntryCommand => new Command(() =>
            {
                AttachmentEntries.Add(new AttachmentEntry(SelectedCallBack, DeletedCallBack));
                OnPropertyChanged(nameof(CanAdd));
            },
            () => CanAdd);

        public AttachmentsEntry()
        {
            AttachmentEntries = new ObservableCollection<AttachmentEntry>();
            AttachmentEntries.CollectionChanged += AttachmentEntriesOnCollectionChanged;

            InitializeComponent();
            AddButton.Command = AddEntryCommand;

            // Only a string value is parsed as a JSON id list; any other value leaves the list
            // empty.
            if (Value is string guidsString)
            {
                Initialize(guidsString);
            }
        }

        public AttachmentsEntry(in long id
                              , in InputTypeEnum type
                              , in string title
                              , in bool required
                              , in bool editable
                              , in bool checkBoxEditable
                              , in object defaultValue)
            : base(id, type, title, required, editable, checkBoxEditable, null)
        {
            AttachmentEntries = new ObservableCollection<AttachmentEntry>();
            AttachmentEntries.CollectionChanged += AttachmentEntriesOnCollectionChanged;

            InitializeComponent();
            AddButton.Command = AddEntryCommand;

            if (defaultValue is string guidsString)
            {
                var guidList = JsonConvert.DeserializeObject<ICollection<string>>(guidsString);
                // Parameters declared with in cannot be captured by the lambda below, so they are
                // first copied into locals.
                var _id = id;
                var _required = required;
                var _editable = editable;
                var _checkBoxEditable = checkBoxEditable;

                guidList.Select((guid, index) => new AttachmentEntry(in _id,
                                                                     InputTypeEnum.ATTACHMENT,
                                                                     "",
                                                                     in _required,
                                                                     in _editable,
                                                                     in _checkBoxEditable,
                                                                     guid,
                                                                     SelectedCallBack,
                                                                     DeletedCallBack))
                        .ForEach(entry => AttachmentEntries.Add(entry));
            }
        }

        private void Initialize(string guidsString)
        {
            var guidList = JsonConvert.DeserializeObject<ICollection<string>>(guidsString);
            // Clearing fires CollectionChanged, so the stack is emptied before the new entries are
            // drawn.
            AttachmentEntries.Clear();

            // A null or empty array, such as "[]", still gives one blank entry, so the user always
            // has a slot to fill.
            if (guidList != null && guidList.Count > 0)
            {
                guidList.Select((guid, index) => new AttachmentEntry(Id,
                                                                     InputTypeEnum.ATTACHMENT,
                                                                     "",
                                                                     Required,
                                                                     Editable,
                                                                     CheckBoxEditable,
                                                                     guid,
                                                                     SelectedCallBack,
                                                                     DeletedCallBack))
                        .ForEach(entry => AttachmentEntries.Add(entry));
            }
            else
            {
                AttachmentEntries.Add(new AttachmentEntry(SelectedCallBack, DeletedCallBack));
            }

            OnPropertyChanged(nameof(CanAdd));
            Value = GetValue();
        }

        private void DeletedCallBack()
        {
            // An entry whose value is null, empty or not a string counts as empty and is removed.
            // ToList snapshots the matches first, because removing while enumerating the live
            // collection would throw.
            AttachmentEntries.Where(entry => string.IsNullOrEmpty(entry.Value as string))
                             .ToList()
                             .ForEach(entry => AttachmentEntries.Remove(entry));

            if (AttachmentEntries.Count == 0)
            {
                // If nothing is left, this adds back a single blank entry.
                Initialize("[]");
            }

            Value = GetValue();
            OnPropertyChanged(nameof(CanAdd));
        }

        private void SelectedCallBack()
        {
            Value = GetValue();
            OnPropertyChanged(nameof(CanAdd));
        }

        private void AttachmentEntriesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // isBusy stops this handler from running again while it is already rebuilding the
            // stack.
            if (isBusy || !(sender is ICollection<AttachmentEntry> entries))
            {
                return;
            }

            isBusy = true;
            AttachmentStack.Children.Clear();
            // The stack is rebuilt from the whole collection on each change, so its order always
            // matches AttachmentEntries.
            entries.ForEach(AttachmentStack.Children.Add);
            OnPropertyChanged(nameof(Value));
            isBusy = false;
        }

        public override bool Validate()
        {
            // A field that is not required is always valid. A required one needs GetValue to
            // return at least one non-empty id.
            var valid = !Required || (Required && HasValue());
            // The result is also stored in IsValidProperty so that bindings can show the field's
            // state.
            SetValue(IsValidProperty, valid);
            return valid;
        }

        public async Task Save(AttachmentGroup attachmentGroup)
        {
            // All saves start together; if any of them fails, the awaited task fails as well.
            await Task.WhenAll(AttachmentEntries.Select(entry => entry.Save(attachmentGroup)).ToList());
        }

        private bool HasValue()
        {
            var test = GetValue();
            // For example, ["", null] gives false and ["x", ""] gives true.
            return test != null && test.Any(v => !string.IsNullOrEmpty(v));
        }

        private List<string> GetValue()
        {
            // The cast throws if any entry holds a non-string value; null values stay null in the
            // list.
            return AttachmentEntries?.Select(a => (string) a.Value).ToList();
        }
    }
}
