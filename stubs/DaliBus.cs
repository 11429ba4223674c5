// Stand-in for the DALI bus and its devices: memory banks held as byte arrays, with DALI's lock byte.
using System.Collections.Generic;
using CommLayer;
using NetworkLayout;

public class DaliBus : ICommunicationManager
{
    /// <summary>Address of a bank's lock byte, and the value that unlocks the bank for writing.</summary>
    public const byte LockByte = 2, Unlocked = 0x55;

    /// <summary>The devices' memory banks by node and bank number, set up by the caller.</summary>
    public Dictionary<(NetworkNode Node, ushort Bank), byte[]> MemoryBanks { get; } = new Dictionary<(NetworkNode, ushort), byte[]>();

    public bool PowerSupplyOn { get; private set; }

    public byte[] ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte length)
    {
        if (!MemoryBanks.TryGetValue((node, bank), out var memory) || address + length > memory.Length)
        {
            return null;
        }
        return memory[address..(address + length)];
    }

    /// <summary>Only the lock byte is writable while the bank is locked.</summary>
    public void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data)
    {
        if (!MemoryBanks.TryGetValue((node, bank), out var memory))
        {
            return;
        }
        for (int i = 0; i < data.Length && address + i < memory.Length; i++)
        {
            if (address + i == LockByte || memory[LockByte] == Unlocked)
            {
                memory[address + i] = data[i];
            }
        }
    }

    public void EnablePowerSupply()
    {
        PowerSupplyOn = true;
    }
}
