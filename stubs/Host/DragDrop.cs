// Stands in for the host's drag-and-drop transfer objects (ELDENIA.ADK.UI DataItem, DtoHelper and the source/target interfaces).
using System;
using System.Diagnostics;
using System.Windows.Forms;
using ELDENIA.ADK.UI.BusinessClasses;
using ELDENIA.ADK.UI.Services;

namespace ELDENIA.ADK.UI
{
    public enum DataItemType { ModelObject, OutlineView, InProgram, InstanceDefinition, Unknown }

    public delegate void DTOContextChangedEventHandler(object sender, EventArgs e);

    /// <summary>One dragged object: its data and where it comes from. InstanceID is the id of the process it was made in.</summary>
    [Serializable]
    public class DataItem
    {
        public DataItem(string application, string documentFullName, object data, DataItemType dataType, string dataID,
            string fullClassName, DragDropEffects effects, string optimizationRootID)
        {
            Application = application; DocumentFullName = documentFullName; Data = data; DataType = dataType; DataID = dataID;
            FullClassName = fullClassName; Effects = effects; OptimizationRootID = optimizationRootID;
            InstanceID = Process.GetCurrentProcess().Id.ToString();
        }
        public string Application { get; }
        public string DocumentFullName { get; }
        public object Data { get; set; }
        public DataItemType DataType { get; set; }
        public string DataID { get; set; }
        public string FullClassName { get; }
        public DragDropEffects Effects { get; }
        public string OptimizationRootID { get; }
        public string InstanceID { get; }
    }

    /// <summary>Packs data items into a WinForms DataObject under FormatName and back.</summary>
    public static class DtoHelper
    {
        public static readonly string FormatName = typeof(DataItem[]).FullName;

        public static DataObject CreateDataObject(DataItem[] items) { return new DataObject(FormatName, items); }

        public static DataItem[] DataItemsFromDataObject(IDataObject data) { return data.GetData(FormatName) as DataItem[]; }

        /// <summary>A data item for a business object: its data object, ID and data type, from the open document.</summary>
        public static DataItem CreateDataItem(BCBase bc)
        {
            return new DataItem("Visualization", CDataAccessServiceProvider.Instance.DocumentPort.DocumentFullName, bc.Data, DataItemType.Unknown,
                bc.ID, bc.UnderlyingData.GetType().FullName, DragDropEffects.Copy, null);
        }
    }

    public interface IDataSourceItem
    {
        DataItem CreateDataItem();
        DragDropEffects GetSourceEffects();
    }

    public interface IDataTargetItem
    {
        DragDropEffects GetTargetEffects(IDataObject data);
        void TransferData(TransferDataDTArgs args);
    }

    public class TransferDataDTArgs : EventArgs
    {
        public TransferDataDTArgs(IDataObject data, DragDropEffects transferType) { Data = data; TransferType = transferType; }
        public IDataObject Data { get; }
        public DragDropEffects TransferType { get; }
    }
}
