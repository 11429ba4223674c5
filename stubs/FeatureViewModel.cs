// Stand-in for the host program's feature view model base.
using System;

namespace FeatureGenerics.ViewModel
{
    public abstract class FeatureViewModel : ICloneable
    {
        protected bool _enabled;

        protected FeatureViewModel(string featureId, string readableName, int featureVersion, int? featureIdExtension)
        {
            FeatureId = featureId;
            ReadableName = readableName;
            FeatureVersion = featureVersion;
            FeatureIdExtension = featureIdExtension;
        }

        /// <summary>Raised with true when the user changed the model, with false otherwise.</summary>
        public event Action<bool> ViewModelChanged;

        private event Action FieldChanged;

        public string FeatureId { get; }
        public string ReadableName { get; }
        public int FeatureVersion { get; }
        public int? FeatureIdExtension { get; }
        public bool IsValid { get; private set; }

        public bool FeatureEnabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                FieldChanged?.Invoke();
            }
        }

        /// <summary>A feature without configuration parameters is always valid.</summary>
        public bool Validate()
        {
            return IsValid = true;
        }

        public abstract object Clone();

        public abstract bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration);

        public abstract void InitializeParameterDictionary();

        /// <summary>Features without configuration parameters compare only their enabled state.</summary>
        protected bool EqualsWithParams(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            return !compareEnable || FeatureEnabled == other.FeatureEnabled;
        }

        public virtual void Copy(FeatureViewModel model)
        {
            FeatureEnabled = model.FeatureEnabled;
        }

        protected void InvokeViewModelChanged(bool changedByUser)
        {
            ViewModelChanged?.Invoke(changedByUser);
        }

        /// <summary>Hooks the model to its field changes: an edit validates it and counts as a user change.</summary>
        protected void SubscribeEvents()
        {
            FieldChanged += OnFieldChanged;
        }

        protected void UnsubscribeEvents()
        {
            FieldChanged -= OnFieldChanged;
        }

        private void OnFieldChanged()
        {
            Validate();
            InvokeViewModelChanged(true);
        }
    }
}
