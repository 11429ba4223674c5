// The host program's part: loads the plug-in, joins its parts to a DALI bus stand-in with one
// device and runs each job. Usage: dotnet run --project example -- <device on|off> <write on|off>
using System;
using FeatureGenerics.DataHandler;
using NetworkLayout;
using Plugin = FeatureDaliPowerSupply.FeatureDaliPowerSupply;

if (args.Length != 2 || Array.Exists(args, word => word != "on" && word != "off"))
{
    Console.WriteLine("usage: dotnet run --project example -- <device on|off> <write on|off>");
    return 2;
}
string State(bool enabled) => enabled ? "on" : "off";

var plugin = new Plugin();
var bus = new DaliBus();
var node = new NetworkNode(0);
var model = plugin.GetViewModel(1);
var script = plugin.GetScript(plugin.FeatureId, bus);
ushort bank = script.UsedMemoryBanks()[0];
// The device's bank: last address, reserved byte, lock byte (locked), the supply's byte.
var memory = new byte[] { 3, 0, 0, (byte)(args[0] == "on" ? 1 : 0) };
bus.MemoryBanks[(node, bank)] = memory;
var handler = plugin.GetDataHandler(model);
handler.Script = script;
handler.ReadNode = handler.WriteNode = node;
handler.ErrorMessage += (error, exception) => Console.WriteLine($"error: {error}");
Console.WriteLine($"feature {plugin.FeatureId}, memory bank {bank}");

handler.ReadEnabled();
Console.WriteLine($"read: {State(handler.TempModel.FeatureEnabled)}, matches configuration: {model.EqualsViewModelFromDevice(handler.TempModel, true, true)}");

model.FeatureEnabled = args[1] == "on";
handler.WriteEnabled();
Console.WriteLine($"written: {State(model.FeatureEnabled)}");
Console.WriteLine($"device: byte {memory[3]}, bank locked: {memory[DaliBus.LockByte] != DaliBus.Unlocked}, interface supply on: {bus.PowerSupplyOn}");

var file = (IFileDataHandler)handler;
var data = file.GetFeatureData(true);
Console.WriteLine($"saved: {State((bool)data.ItemData["Enabled"].FeatureData.Rows[0]["Enabled"])}");

var loaded = file.SetFeatureData(data, true, true);
Console.WriteLine($"loaded: {State(loaded.FeatureEnabled)}");

var heard = false;
model.ViewModelChanged += changedByUser => heard |= changedByUser;
model.Copy(loaded);
Console.WriteLine($"applied: {State(model.FeatureEnabled)}, live model heard a user change: {heard}");
return 0;
