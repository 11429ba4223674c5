// Stand-in for the host program's utility, device and network namespaces: only the members the
// plug-in uses.
namespace Utility
{
    public interface IFeatures
    {
        string FeatureId { get; }
    }

    /// <summary>The bus power supply feature's names: its id, readable name and item/column name.</summary>
    public sealed class DaliPowerSupplyFeature : IFeatures
    {
        public string FeatureId => "DaliPowerSupply";
        public string ShortName => "DALI bus power supply";
        public string Enabled => "Enabled";
    }

    public static class FeatureSet
    {
        public static readonly DaliPowerSupplyFeature DaliPowerSupply = new DaliPowerSupplyFeature();
    }

    public class PrivilegesData
    {
    }
}

namespace Utility.Types
{
    public enum ReadWriteStatus { Get, Set }
}

namespace DeviceLayerInterface
{
    public interface IDeviceProperties
    {
    }
}

namespace NetworkLayout
{
    /// <summary>A device on the DALI bus, by its short address.</summary>
    public record NetworkNode(byte ShortAddress);
}
