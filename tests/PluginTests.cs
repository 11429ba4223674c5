/*
 * Tests the plug-in wired the way the host wires it: a DaliBus with one locked bank for node 0,
 * the model, script and handler. The tests drive read, write, save, load and apply through the
 * handler, then check the bank bytes, the bus's supply flag, the models and the collected error
 * texts. xUnit builds a new instance for each test, so every test starts from fresh state.
 */
using System.Collections.Generic;
using FeatureDaliPowerSupply;
using FeatureGenerics;
using FeatureGenerics.DataHandler;
using FeatureGenerics.Scripts;
using NetworkLayout;
using Xunit;
using Plugin = FeatureDaliPowerSupply.FeatureDaliPowerSupply;

/// <summary>The plug-in joined as the host joins it, with one device on the DALI bus stand-in.</summary>
public class PluginTests
{
    /// <summary>
    /// Index of the supply's byte, just past the lock byte at DaliBus.LockByte (2).
    /// </summary>
    private const int EnabledAddress = 3;
    private readonly Plugin _plugin = new Plugin();
    private readonly DaliBus _bus = new DaliBus();
    private readonly NetworkNode _node = new NetworkNode(0);
    private readonly DaliPowerSupplyViewModel _model;
    private readonly FeatureScript _script;
    private readonly FeatureDataHandlerBase _handler;
    private readonly List<string> _errors = new List<string>();
    /// <summary>
    /// The bank starts locked (lock byte 0, not 0x55) with the supply byte at 1. The bus holds this
    /// same array, so tests read the device's bytes from it directly.
    /// </summary>
    private readonly byte[] _bank = { EnabledAddress, 0, 0, 1 };

    public PluginTests()
    {
        _model = (DaliPowerSupplyViewModel)_plugin.GetViewModel(1);
        _script = _plugin.GetScript(_plugin.FeatureId, _bus);
        // Reads of any other node or bank get null from DaliBus, and the script then makes no
        // callback.
        _bus.MemoryBanks[(_node, _script.UsedMemoryBanks()[0])] = _bank;
        _handler = _plugin.GetDataHandler(_model);
        _handler.Script = _script;
        _handler.ReadNode = _handler.WriteNode = _node;
        _handler.ErrorMessage += (error, exception) => _errors.Add(error);
    }

    private IFileDataHandler File => (IFileDataHandler)_handler;

    [Fact]
    public void PluginHandsOutItsParts()
    {
        Assert.Equal("DaliPowerSupply", _plugin.FeatureId);
        Assert.True(_model.FeatureEnabled);
        Assert.Single(_script.UsedMemoryBanks());
        Assert.Null(_plugin.GetScript("Other", _bus));
        Assert.Same(_model, _handler.Model);
    }

    [Fact]
    public void ReadGivesTheDeviceStateInTempModel()
    {
        // The device now says off while the model says on.
        _bank[EnabledAddress] = 0;
        _handler.ReadEnabled();

        // The read fills a clone, so the live model keeps its on state.
        Assert.NotSame(_model, _handler.TempModel);
        Assert.False(_handler.TempModel.FeatureEnabled);
        Assert.False(_model.EqualsViewModelFromDevice(_handler.TempModel, true, true));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void WriteSetsTheByteAndLocksTheBank(bool enabled)
    {
        _model.FeatureEnabled = enabled;
        _handler.WriteEnabled();

        Assert.Equal(enabled ? 1 : 0, _bank[EnabledAddress]);
        // The byte written while the bank was locked means the write unlocked the bank and then
        // relocked it.
        Assert.NotEqual(DaliBus.Unlocked, _bank[DaliBus.LockByte]);
        // Only switching off powers the bus from the interface first.
        Assert.Equal(!enabled, _bus.PowerSupplyOn);
    }

    [Fact]
    public void SaveGivesOneEnabledItem()
    {
        // The edit also validates the model, which saving needs.
        _model.FeatureEnabled = false;
        Assert.True(File.IsDataValidForSaving());

        var data = File.GetFeatureData(true);

        Assert.Equal(("DaliPowerSupply", (int?)null, 1), (data.FeatureId, data.FeatureIdExtension, data.FeatureVersion));
        var table = data.ItemData["Enabled"].FeatureData;
        Assert.Equal(1, table.Rows.Count);
        Assert.False((bool)table.Rows[0]["Enabled"]);
    
    }

    [Fact]
    public void SaveOfAModelNotValidatedReportsAndGivesNull()
    {
        // Nothing has been edited since construction, so IsValid is still false.
        Assert.False(File.IsDataValidForSaving());
        Assert.Null(File.GetFeatureData(true));
        Assert.Equal(string.Format(FeatureGenericStrings.DataHandler_Error_FeatureDataIsInvalid, "DaliPowerSupply"), Assert.Single(_errors));
    }

    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void LoadGivesAValidatedCopy(bool allowLoadingEnabled, bool expected)
    {
        // Save off, then turn the live model on. Loading the enabled value gives off from the
        // data; otherwise the copy keeps the live model's on.
        _model.FeatureEnabled = false;
        var data = File.GetFeatureData(true);
        _model.FeatureEnabled = true;

        var loaded = File.SetFeatureData(data, allowLoadingEnabled, true);

        Assert.IsType<DaliPowerSupplyViewModelData>(loaded);
        Assert.True(loaded.IsValid);
        Assert.Equal(expected, loaded.FeatureEnabled);
    }

    [Fact]
    public void LoadWithoutTheItemReportsAndGivesNull()
    {
        // Data with no "Enabled" item.
        Assert.Null(File.SetFeatureData(new FeatureData("DaliPowerSupply", null, 1), true, true));
        Assert.Equal(string.Format(FeatureGenericStrings.DataHandler_Error_WhileLoadingFeatureValues, "DaliPowerSupply"), Assert.Single(_errors));
    }

    [Fact]
    public void ApplyAndEditReachTheLiveModelsListenersAsUserChanges()
    {
        var loaded = (DaliPowerSupplyViewModelData)_model.Clone();
        loaded.FeatureEnabled = false;
        var heard = new List<bool>();
        _model.ViewModelChanged += heard.Add;

        // Copy sets FeatureEnabled through the base setter. The live model turns that into
        // ViewModelChanged(true), so the last event heard is checked.
        _model.Copy(loaded);
        Assert.False(_model.FeatureEnabled);
        Assert.True(heard[^1]);

        heard.Clear();
        _model.FeatureEnabled = true;
        Assert.Equal(new[] { true }, heard);
        Assert.True(_model.IsValid);

        // The data-only model raises no user change.
        heard.Clear();
        loaded.ViewModelChanged += heard.Add;
        loaded.Copy(_model);
        Assert.True(loaded.FeatureEnabled);
        // The data-only model may raise false events, or none at all.
        Assert.DoesNotContain(true, heard);
    }
}
