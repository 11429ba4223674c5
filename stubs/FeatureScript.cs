// Stand-in for the host program's device script base: a queue of node reads and writes on the bus.
using System;
using System.Collections.Generic;
using System.Data;
using CommLayer;
using CommLayerInterface;
using NetworkLayout;
using Utility.Types;

namespace FeatureGenerics.Scripts
{
    public abstract class FeatureScript
    {
        private const byte Locked = 0x00;

        private readonly ICommunicationManager _commManager;
        private readonly Queue<(Action Action, string FeatureName, ReadWriteStatus Status)> _queue = new Queue<(Action, string, ReadWriteStatus)>();

        protected FeatureScript(ICommunicationManager commManager, object specialParametersObject)
        {
            _commManager = commManager;
        }

        /// <summary>Raised with the feature name after each queued read has run.</summary>
        public event Action<string> FeatureDataReceived;

        /// <summary>The script's results: one table per feature name.</summary>
        protected Dictionary<string, DataTable> FeatureData { get; } = new Dictionary<string, DataTable>();

        public DataTable GetData(string featureName)
        {
            return FeatureData[featureName];
        }

        public virtual List<ushort> UsedMemoryBanks()
        {
            return new List<ushort>();
        }

        /// <summary>Runs the queued actions in order.</summary>
        public void RunQueue()
        {
            while (_queue.Count > 0)
            {
                var (action, featureName, status) = _queue.Dequeue();
                action();
                if (status == ReadWriteStatus.Get)
                {
                    FeatureDataReceived?.Invoke(featureName);
                }
            }
        }

        protected void QueueAction(Action action, string featureName, ReadWriteStatus status, NetworkNode node)
        {
            _queue.Enqueue((action, featureName, status));
        }

        /// <summary>Calls back with the node's answer; no answer, no call.</summary>
        protected void ReadMemoryBank(ushort bank, byte address, byte length, Action<CommunicationMessage> callback, NetworkNode node)
        {
            var data = _commManager.ReadMemoryBank(node, bank, address, length);
            if (data != null)
            {
                callback(new CommunicationMessage(data));
            }
        }

        protected void WriteMemoryBank(ushort bank, byte address, byte[] data, NetworkNode node)
        {
            _commManager.WriteMemoryBank(node, bank, address, data);
        }

        protected void UnlockMemoryBank(ushort bank, NetworkNode node)
        {
            WriteMemoryBank(bank, DaliBus.LockByte, new[] { DaliBus.Unlocked }, node);
        }

        protected void LockMemoryBank(ushort bank, NetworkNode node)
        {
            WriteMemoryBank(bank, DaliBus.LockByte, new[] { Locked }, node);
        }
    }
}
