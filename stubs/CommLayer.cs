// Stand-in for the host program's communication layer: the link to the DALI bus.
using NetworkLayout;

namespace CommLayerInterface
{
    /// <summary>An answer from the bus.</summary>
    public record CommunicationMessage(byte[] Data);
}

namespace CommLayer
{
    public interface ICommunicationManager
    {
        /// <summary>Reads length bytes of a node's memory bank from address; null when nothing answers.</summary>
        byte[] ReadMemoryBank(NetworkNode node, ushort bank, byte address, byte length);

        void WriteMemoryBank(NetworkNode node, ushort bank, byte address, byte[] data);

        /// <summary>Switches the interface's own bus power supply on.</summary>
        void EnablePowerSupply();
    }
}

namespace CommLayer.InterfaceProxy
{
    public class CommunicationInterfaceProxy
    {
        private readonly ICommunicationManager _commManager;

        public CommunicationInterfaceProxy(ICommunicationManager commManager)
        {
            _commManager = commManager;
        }

        /// <summary>Powers the bus that the node is on from the interface.</summary>
        public void EnablePowerSupply(NetworkNode node)
        {
            _commManager.EnablePowerSupply();
        }
    }
}
