// Stand-in for the host program's feature data handling: stored data, the handler base and its strings.
using System;
using System.Collections.Generic;
using System.Data;
using FeatureGenerics.Scripts;
using FeatureGenerics.ViewModel;
using NetworkLayout;
using Utility;

namespace FeatureGenerics
{
    public static class FeatureGenericStrings
    {
        public const string DataHandler_Error_FeatureDataIsInvalid = "The data of feature {0} is not valid and can't be saved.";
        public const string DataHandler_Error_WhileLoadingFeatureValues = "The values of feature {0} could not be loaded.";
    }
}

namespace FeatureGenerics.DataHandler
{
    /// <summary>A feature's stored data: its items by name.</summary>
    public record FeatureData(string FeatureId, int? FeatureIdExtension, int FeatureVersion)
    {
        public Dictionary<string, FeatureItemData> ItemData { get; } = new Dictionary<string, FeatureItemData>();
    }

    public class FeatureItemData
    {
        public string ItemName { get; set; }
        public DataTable FeatureData { get; set; }
    }

    public interface IFileDataHandler
    {
        bool IsDataValidForSaving();
        FeatureData GetFeatureData(bool allowSaving);
        FeatureViewModel SetFeatureData(FeatureData data, bool allowLoadingEnabled, bool allowLoadingConfiguration);
    }

    public abstract class FeatureDataHandlerBase
    {
        protected FeatureDataHandlerBase(FeatureViewModel model, IFeatures feature)
        {
            Model = model;
            FeatureId = feature.FeatureId;
        }

        /// <summary>Raised with an error text and the exception text, if any, for the host to show.</summary>
        public event Action<string, string> ErrorMessage;

        public FeatureViewModel Model { get; }

        /// <summary>The model that a device read fills, compared by the host with <see cref="Model" />.</summary>
        public FeatureViewModel TempModel { get; private set; }

        public string FeatureId { get; }
        public FeatureScript Script { get; set; }
        public NetworkNode ReadNode { get; set; }
        public NetworkNode WriteNode { get; set; }

        public abstract void ReadEnabled();
        public abstract void WriteEnabled();
        public abstract void HandleFeatureDataReceived(string featureName);

        /// <summary>Runs the action, which queues work on the script, then the script's queue.</summary>
        protected void ExecuteReadWriteFunction(Action action, string featureName)
        {
            TempModel = (FeatureViewModel)Model.Clone();
            action();
            Script.FeatureDataReceived += HandleFeatureDataReceived;
            try
            {
                Script.RunQueue();
            }
            finally
            {
                Script.FeatureDataReceived -= HandleFeatureDataReceived;
            }
        }

        protected void InvokeErrorMessage(string error, string exception)
        {
            ErrorMessage?.Invoke(error, exception);
        }
    }
}
