/// <summary>
/// The byte values and memory-bank positions that the memory-bank script reads and writes.
/// </summary>
internal static class ByteConstants
{
    // 0: byte count and "enabled" value; 1: byte index and "disabled" value; 2: the bank's lock
    // byte; 3: the byte's address, past the lock byte; 4: the manufacturer memory bank.
    private static readonly int[] Table = { 1, 0, 2, 3, 2 };

    public static int at(int index)
    {
        return Table[index];
    }
}
