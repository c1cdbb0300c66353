/*
 * Defines filter presets in two layers. The non-generic base holds the preset id, the abstract
 * ApplyPreset and three flags (IsSelected, Enabled and ApplyOnActivate), each of which raises a
 * change only when its value differs. The generic layer keeps a target filter and a separate
 * Preset object of the same filter type. ApplyPreset copies the Preset's values onto the target
 * through reflection, so the target's own setters run and raise their notifications.
 */
using PelveNix.Mobile.Core.ViewModel;
using System;
using System.Reflection;

namespace ZenteTro.ViewModels.ActivityLog
{
    public abstract class FilterPresetViewModel : ViewModelBase
    {
        private bool _isSelected;

        private bool _applyOnActivate;

        private bool _enabled;

        public string Name { get; private set; }

        public ActivityLogFilterViewModel.FilterPresetNames Id { get; private set; }

        public abstract void ApplyPreset();

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    OnPropertyChanged(nameof(Enabled));
                }
            }
        }

        public bool ApplyOnActivate
        {
            get { return _applyOnActivate; }
            set
            {
                if (_applyOnActivate != value)
                {
                    _applyOnActivate = value;
                    OnPropertyChanged(nameof(ApplyOnActivate));
                }
            }
        }

        protected FilterPresetViewModel(ActivityLogFilterViewModel.FilterPresetNames id)
        {
            Id = id;
        }
    }
    public abstract class FilterPresetViewModel<TFilter> : FilterPresetViewModel where TFilter : FilterViewModel
    {
        public TFilter Preset { get; set; }

        private readonly TFilter _filter;

        protected FilterPresetViewModel(ActivityLogFilterViewModel.FilterPresetNames id, TFilter filter) : base(id)
        {
            _filter = filter ?? throw new ArgumentNullException(nameof(filter));
            // The constraint has no new(), so a filter type without a public parameterless
            // constructor fails here at run time rather than at compile time.
            Preset = Activator.CreateInstance<TFilter>();
        }

        public override void ApplyPreset()
        {
            // GetRuntimeProperties lists inherited and non-public properties as well, and the list
            // comes from Preset's runtime type.
            foreach (PropertyInfo property in Preset.GetType().GetRuntimeProperties())
            {
                // SetMethod is also non-null for private setters, so those properties are copied
                // too; read-only properties are skipped. For a date filter this copies FilterName
                // together with each From and To view, in the order reflection returns them.
                if (property.SetMethod != null)
                {
                    property.SetValue(_filter, property.GetValue(Preset));
                }
            }
        }

    }
}
