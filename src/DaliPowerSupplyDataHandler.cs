using System.Data;
using CommLayer;
using DeviceLayerInterface;
using FeatureDaliPowerSupply;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.ViewModel;
using Utility.Types;
using FeaturesSet = Utility.FeatureSet;

/// <summary>
/// Data handler for the bus power supply feature; the only stored item is the enabled flag, kept as
/// a one-column, one-row table keyed by FeaturesSet.DaliPowerSupply.Enabled.
/// </summary>
internal class DaliPowerSupplyDataHandler : FeatureDataHandlerBase, IFileDataHandler
{
    public DaliPowerSupplyDataHandler(DaliPowerSupplyViewModel model)
        : base(model, FeaturesSet.DaliPowerSupply)
    {
    }

    /// <summary>
    /// Retrieves the View-model validity to allow saving. When this is <c>true</c>, this means that
    /// the <see cref="DaliPowerSupplyViewModel" /> within the <see cref="FeatureDataHandlerBase" /> instance was successfully validated. Therefore,
    /// this View-model may be saved. In contrast, a <c>false</c> indicates that
    /// the current View-model, <see cref="FeatureViewModel.IsValid" />, is not valid.
    /// </summary>
    /// <returns>Boolean value indicating whether the View-model Is valid.</returns>
    public bool IsDataValidForSaving()
    {
        return Model.IsValid;
    }

    /// <summary>
    /// Casts on every access; throws if the handler was built with a model of another type, and
    /// GetDataHandler passes null when the cast there fails.
    /// </summary>
    private DaliPowerSupplyViewModelData Data => (DaliPowerSupplyViewModelData)Model;

    private DaliPowerSupplyViewModelData TempData => (DaliPowerSupplyViewModelData)TempModel;

    /// <summary>
    /// Packages feature data, that must be saved into a database for future use in the application, at
    /// run-time and once all View models have been successfully validated (see <see cref="IsDataValidForSaving" />
    /// method for more information about this event).
    /// </summary>
    /// <returns>Returns the current data to save. If the View-model is not valid, the method returns null.</returns>
    public FeatureData GetFeatureData(bool allowSaving)
    {
        // This will only return data when the model has been validated (and therefore is valid):
        // When the model is not valid, the data cannot be used:
        if (!Model.IsValid)
        {
            // Reports the error and returns null rather than throwing, so callers must handle a
            // null result.
            var error = string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, FeatureId);
            InvokeErrorMessage(error, null);

            return null;
        }

        // Creates a feature with the data:
        var featureData = new FeatureData(FeatureId, Model.FeatureIdExtension, Model.FeatureVersion);

        // Save feature enabled state:
        var dt = new DataTable();
        // Column name and item key are the same constant, which SetFeatureData relies on when it
        // reads the value back.
        dt.Columns.Add(FeaturesSet.DaliPowerSupply.Enabled, typeof(bool));
        // Exactly one row; loading reads only Rows[0].
        dt.Rows.Add(Model.FeatureEnabled);
        var item = new FeatureItemData { ItemName = FeaturesSet.DaliPowerSupply.Enabled, FeatureData = dt };
        featureData.ItemData.Add(item.ItemName, item);

        return featureData;
    }

    /// <summary>
    /// Sets the <see cref="FeaturesSet.DaliPowerSupply" /> feature values to the View-model.
    /// </summary>
    /// <param name="data">The data containing the <see cref="FeaturesSet.DaliPowerSupply" /> feature values.</param>
    /// <param name="allowLoadingEnabled">If set to <c>true</c> feature enabled state will be loaded.</param>
    /// <param name="allowLoadingConfiguration">If set to <c>true</c> feature configuration will be loaded.</param>
    /// <returns>The loaded View-model, or null when the feature values are missing.</returns>
    public FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration)
    {
        // Try to retrieve the feature data; if so then retrieve it:
        if (!data.ItemData.ContainsKey(FeaturesSet.DaliPowerSupply.Enabled))
        {
            var error = string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, FeatureId);
            InvokeErrorMessage(error, null);

            return null;
        }

        // Creates a clone of the current data:
        var itemValue = (DaliPowerSupplyViewModelData)Data.Clone();
        if (allowLoadingEnabled)
        {
            var item = data.ItemData[FeaturesSet.DaliPowerSupply.Enabled];
            // Throws if the stored table has no rows or a non-bool value; only the key's presence
            // is checked above.
            itemValue.FeatureEnabled = (bool)item.FeatureData.Rows[0][FeaturesSet.DaliPowerSupply.Enabled];
        }

        // When allowLoadingEnabled is false, the clone keeps the current value but is still
        // validated before being returned.
        itemValue.Validate();

        return itemValue;
    }

    public override void ReadEnabled()
    {
        ExecuteReadWriteFunction(ReadFeatureData, FeaturesSet.DaliPowerSupply.Enabled);
    }

    public override void WriteEnabled()
    {
        ExecuteReadWriteFunction(SetFeatureData, FeaturesSet.DaliPowerSupply.Enabled);
    }

    /// <summary>
    /// Ignores data for any other feature name; the received value goes to the temporary model, not
    /// the live one.
    /// </summary>
    public override void HandleFeatureDataReceived(string featureName)
    {
        if (featureName != FeaturesSet.DaliPowerSupply.Enabled)
        {
            return;
        }

        var dataTable = Script.GetData(featureName);
        // Assumes the script added at least one row; QueueReadNode clears the table before each
        // read, so an empty table throws here.
        TempData.FeatureEnabled = (bool)dataTable.Rows[0][FeaturesSet.DaliPowerSupply.Enabled];
    }

    private void ReadFeatureData()
    {
        ((DaliPowerSupplyScriptBase)Script).QueueReadNode(ReadNode);
    }

    /// <summary>
    /// Writes the live model's value, not the temporary one.
    /// </summary>
    private void SetFeatureData()
    {
        ((DaliPowerSupplyScriptBase)Script).QueueWriteNode(Model.FeatureEnabled, WriteNode);
    }
}
