/*
 * Reads and writes a node's enabled flag, which is kept in one memory bank and accessed through
 * the base class helpers. A read requests that bank with HandleMessage as the callback, and
 * HandleMessage turns one reply byte into an enabled row. A write unlocks the bank, writes the
 * flag byte and then locks the bank again.
 */
using CommLayer.InterfaceProxy;
using CommLayerInterface;
using NetworkLayout;
using System.Collections.Generic;

internal class TagMemoryController : DaliPowerSupplyScriptBase
{
    private readonly CommunicationInterfaceProxy _commInterfaceProxy;

    #region Constructors
    public TagMemoryController(CommLayer.ICommunicationManager commManager) : base(commManager)
    {
        _commInterfaceProxy = new CommunicationInterfaceProxy(commManager);
    }
    #endregion

    #region MemoryBanks
    /// <summary>
    /// This bank number is the one the read and write paths use, so all of them must change
    /// together.
    /// </summary>
    public override List<ushort> UsedMemoryBanks()
    {
        return new List<ushort>()
        {
            (ushort)ByteConstants.at(4)
        };
    }
    #endregion

    #region Memory Bank Functionality
    protected override void ReadNodeEnabled(NetworkNode node)
    {
        ReadMemoryBank((ushort)ByteConstants.at(4), (byte)ByteConstants.at(3), (byte)ByteConstants.at(0),
            HandleMessage, node);
    }
    #endregion

    #region NodeMessageReceived
    protected override void HandleMessage(CommunicationMessage message)
    {
        var enabledByte = message.Data[ByteConstants.at(1)];
        // WriteNodeEnabled writes this same constant for enabled, so a flag that was written reads
        // back with the same meaning.
        AddEnabledRow(enabledByte == ByteConstants.at(0));
    }
    #endregion

    #region NodeCommand
    protected override void WriteNodeEnabled(bool enabled, NetworkNode node)
    {
        if (!enabled)
        {
            _commInterfaceProxy.EnablePowerSupply(node);
        }

        int value = enabled ? ByteConstants.at(0) : ByteConstants.at(1);

        // The write sits between unlocking and relocking the bank.
        UnlockMemoryBank((ushort)ByteConstants.at(4), node);

        byte[] data = new byte[ByteConstants.at(0)];
        data[ByteConstants.at(1)] = (byte)value;
        WriteMemoryBank((ushort)ByteConstants.at(4), (byte)ByteConstants.at(3), data, node);

        LockMemoryBank((ushort)ByteConstants.at(4), node);
    }
    #endregion
}
