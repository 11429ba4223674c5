using NetworkLayout;
using CommLayerInterface;
using CommLayer;
using Utility.Types;
using FeaturesSet = Utility.FeatureSet;
using FeatureGenerics.Scripts;
using System.Data;

/// <summary>
/// Base for device scripts of this feature; concrete classes do the actual node reads and writes
/// and fill results through AddEnabledRow.
/// </summary>
internal abstract class DaliPowerSupplyScriptBase : FeatureScript
{
    protected DaliPowerSupplyScriptBase(ICommunicationManager commManager) : base(commManager, null) 
    {
        // Sets the data columns that returns this feature from the script:
        var dataTable = new DataTable(FeaturesSet.DaliPowerSupply.Enabled);
        dataTable.Columns.Add(FeaturesSet.DaliPowerSupply.Enabled, typeof(bool));
        FeatureData.Add(FeaturesSet.DaliPowerSupply.Enabled, dataTable);
    }

    /// <summary>
    /// Gets the feature data.
    /// </summary>
    /// <param name="node">The node.</param>
    internal void QueueReadNode(NetworkNode node)
    {
        // Clears stale results first so the row read afterwards comes from this request only.
        FeatureData[FeaturesSet.DaliPowerSupply.Enabled].Clear();
        QueueAction(() => ReadNodeEnabled(node), FeaturesSet.DaliPowerSupply.Enabled, ReadWriteStatus.Get, node);
    }

    /// <summary>
    /// Sets the feature data.
    /// </summary>
    /// <param name="enabled">if set to <c>true</c> [enabled].</param>
    /// <param name="node">The node.</param>
    internal void QueueWriteNode(bool enabled, NetworkNode node)
    {
        // A write also clears the table, so no previously read value remains after it.
        FeatureData[FeaturesSet.DaliPowerSupply.Enabled].Clear();
        QueueAction(() => WriteNodeEnabled(enabled, node), FeaturesSet.DaliPowerSupply.Enabled, ReadWriteStatus.Set, node);
    }

    /// <summary>
    /// Abstract method to read the enabled state from the node
    /// </summary>
    /// <param name="node">The node.</param>
    protected abstract void ReadNodeEnabled(NetworkNode node);

    /// <summary>
    /// Abstract method to write the enabled state to the node
    /// </summary>
    /// <param name="enabled">Feature is enabled.</param>
    /// <param name="node">The node.</param>
    protected abstract void WriteNodeEnabled(bool enabled, NetworkNode node);

    /// <summary>
    /// Abstract implementation to receive a raw message
    /// </summary>
    /// <param name="message">The message.</param>
    protected abstract void HandleMessage(CommunicationMessage message);

    /// <summary>
    /// Each call appends a row; readers use only Rows[0], so extra rows are ignored.
    /// </summary>
    protected void AddEnabledRow(bool enabled)
    {
        FeatureData[FeaturesSet.DaliPowerSupply.Enabled].Rows.Add(enabled);
    }
}
