/*
 * Holds the enabled state of the DaliPowerSupply feature in two layers:
 * DaliPowerSupplyViewModelData carries the data and handles cloning and device comparison, while
 * the sealed DaliPowerSupplyViewModel wraps copying with event unsubscription and resubscription.
 * The feature has no parameters, so copying and comparison rely on the base class.
 */
using FeatureGenerics.ViewModel;
using Utility.Types;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Interfaces;
using FeatureGenerics.Scripts;
using FeaturesSet = Utility.FeatureSet;
using CommLayer;
using DeviceLayerInterface;
using NetworkLayout;

namespace FeatureDaliPowerSupply
{
    public class DaliPowerSupplyViewModelData : FeatureViewModel
    {
        public DaliPowerSupplyViewModelData(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null) : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            // New instances start with the feature enabled.
            _enabled = true;
        }

        private DaliPowerSupplyViewModelData(DaliPowerSupplyViewModelData model)
            : base(model.FeatureId, model.ReadableName, model.FeatureVersion, model.FeatureIdExtension)
        {
            // This object is exactly a DaliPowerSupplyViewModelData, so the data class's Copy runs
            // here and raises ViewModelChanged with false.
            Copy(model);
        }

        public override object Clone()
        {
            // Always returns the data class, even when called on a DaliPowerSupplyViewModel.
            return new DaliPowerSupplyViewModelData(this);
        }

        public override bool EqualsViewModelFromDevice(FeatureViewModel other, bool compareEnable, bool compareConfiguration)
        {
            var viewmodel = other as DaliPowerSupplyViewModelData;
            if (viewmodel == null)
            {
                // A view model of any other type never compares equal.
                return false;
            }
            return EqualsWithParams(viewmodel, compareEnable, compareConfiguration);
        }

        public override void Copy(FeatureViewModel model)
        {
            base.Copy(model);
            
            InvokeViewModelChanged(false);
        }

        public override void InitializeParameterDictionary()
        {
            // Feature has no parameters to synchronize
        }

    }

    public sealed class DaliPowerSupplyViewModel : DaliPowerSupplyViewModelData
    {
        public DaliPowerSupplyViewModel(string featureId, string readableName, int featureVersion = 1, int? featureIdExtension = null) : base(featureId, readableName, featureVersion, featureIdExtension)
        {
            SubscribeEvents();
        }

        public override void Copy(FeatureViewModel model)
        {
            // The unsubscribe and resubscribe bracket the whole base copy, including the
            // ViewModelChanged(false) that the data class raises, and ViewModelChanged is then
            // raised a second time with true.
            UnsubscribeEvents();
            base.Copy(model);
            SubscribeEvents();
            InvokeViewModelChanged(true);                               
        }    
    }
}
