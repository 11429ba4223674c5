/*
 * Connects the DaliPowerSupply feature to the generic feature framework by mapping a script id to
 * a script and building the feature's view model and data handler. GetViewModel creates a
 * DaliPowerSupplyViewModel, and GetDataHandler expects exactly that type, so the two factories are
 * used as a pair.
 */
using CommLayer;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using FeatureGenerics.Interfaces;
using Utility;
using NetworkLayout;
using DeviceLayerInterface;

namespace FeatureDaliPowerSupply
{
    public class FeatureDaliPowerSupply : IFeaturePlugin
    {
        public string FeatureId => Utility.FeatureSet.DaliPowerSupply.FeatureId;

        public FeatureScript GetScript(string scriptId, ICommunicationManager commManager, object specialParametersObject = null)
        {
            // Only the id "DaliPowerSupply" yields a script, a new TagMemoryController on the
            // given communication manager; any other id returns null.
            switch(scriptId)
            {
                case "DaliPowerSupply":
                {
                    return new TagMemoryController(commManager);
                }
                default: return null;
            }
        }

        public FeatureViewModel GetViewModel(int featureVersion, string featureId = null, string readableName = null, object specialParametersObject = null)
        {
            // The featureId, readableName and specialParametersObject arguments are not used; the
            // id and short name always come from FeatureSet.DaliPowerSupply.
            return new DaliPowerSupplyViewModel(Utility.FeatureSet.DaliPowerSupply.FeatureId, Utility.FeatureSet.DaliPowerSupply.ShortName, featureVersion);
        }

        /// <summary>
        /// Left empty, so the device properties and read node have no effect on the view model.
        /// </summary>
        public void InitializeViewModel(IDeviceProperties properties, FeatureViewModel viewModel, NetworkNode readNode = null) {}

        public FeatureDataHandlerBase GetDataHandler(FeatureViewModel viewModel, IFeatures featureSet = null, PrivilegesData privilegesData = null)
        {
            // The as cast passes null for any view model that is not a DaliPowerSupplyViewModel,
            // including a DaliPowerSupplyViewModelData returned by Clone.
            return new DaliPowerSupplyDataHandler(viewModel as DaliPowerSupplyViewModel);
        }
    }
}
