/*
 * Declares the notification delegates and the contract a UI uses to work with one site database.
 * Through it the UI creates, opens and saves site files, reads node, zone and point data, manages
 * categories and filters, downloads from a panel over a COM port, and replays NCF files in
 * simulation. In ServiceToolServices, opening and saving run on background workers. They report
 * progress through OnFileProgressChanged and finish with OnFileLoadComplete or OnFileSaveComplete.
 * Panel downloads and simulations share one communication service and report through their own
 * events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using Advanced.Communication.Physical;
using Advanced.Communication.Service;
using Advanced.Data;
using Advanced.Debug;
using Advanced.Types;
using Advanced.Windows;
using Advanced.Windows.Registry;
using DevExpress.Utils.Menu;
using DevExpress.Xpo;
using ServiceTool.Controls;
using ServiceTool.DataAccess;
using ServiceTool.DataClasses;
using ServiceTool.Domain;
using ServiceTool.Services.CommunicationServices;
using ServiceTool.Services.Resources;
using ServiceTool.TransferObjects;

namespace ServiceTool.Services
{
    #region Delegate Definitions

    /// <summary>
    /// Percent of work done: the save computes done * 100 / total, so 3 of 12 nodes reports 25.
    /// </summary>
    public delegate void FileProgressEventHandler(int percent);
    public delegate void EmbeddedCategoriesFoundEventHandler(object sender, System.EventArgs e);
    public delegate void CategroriesReloadedEventHandler(object sender, System.EventArgs e);
    public delegate void AssignedCategoriesChangedEventHandler(object sender, System.EventArgs e);

    public delegate void FileSaveCompleteEventHandler(object sender, FileCompleteEventArgs e);
    public delegate void FileLoadCompleteEventHandler(object sender, FileCompleteEventArgs e);

    /// <summary>
    /// Raised while importing filters or categories whose title already exists; the item is
    /// imported only if its title no longer clashes once the handlers return.
    /// </summary>
    public delegate void TitleExistsEventHandler(object sender, TitleExistsEventArgs e);

    #endregion

    public interface IServiceToolServices
    {
        #region Events

        event NodeChangedEventHandler OnNodeChanged;
        event CategoryChangeEventHandler OnCategoryChange;
        event FilterChangeEventHandler OnFilterChange;
        /// <summary>
        /// Carries Ok false when the file cannot be read or loaded and Ok true after a site or NCF
        /// file has loaded.
        /// </summary>
        event FileLoadCompleteEventHandler OnFileLoadComplete;
        event FileSaveCompleteEventHandler OnFileSaveComplete;
        event FileProgressEventHandler OnFileProgressChanged;
        event DownloadProgressEventHandler OnDownloadProgressChanged;
        event CommunicationCompleteEventHandler OnCommunicationComplete;
        event IdentityReceivedEventHandler OnIdentityReceived;
        event CategroriesReloadedEventHandler OnCategoriesReloaded;
        event DataUpdateBeginEventHandler OnDataUpdateBegin;
        event DataUpdateEndEventHandler OnDataUpdateEnd;
        event TitleExistsEventHandler OnTitleExists;
        event AdvancedErrorEventHandler OnAdvancedError;
        event EventHandler OnSimulationStarted;
        event EventHandler OnConnectionFailed;

        #endregion

        #region Properties

        bool IsEmpty { get; }
        bool IsDirty { get; }
        bool HasBeenSaved { get; }
        /// <summary>
        /// False until an NCF file has been opened and the simulation holds data.
        /// </summary>
        bool NCFFileLoaded { get; }
        bool IsCommunicating { get; }
        bool SimulationRunning { get; }
        /// <summary>
        /// Reads the live communication service while one exists, otherwise the result kept from
        /// the last completed session.
        /// </summary>
        bool CommunicationCompletedOk { get; }
        bool ImportingNCFFile { get; }
        XPServerCollectionSource PointsData { get; }
        XPServerCollectionSource LogData { get; }
        XPServerCollectionSource HistoryData { get; }
        XPCollection SiteItems { get; }
        DataTable NodesData { get; }
        DataView NodesView { get; }
        string ApplicationDataPath { get; }

        #endregion

        #region Service Functions

        // Site and File Functions
        void CreateNew();
        /// <summary>
        /// Empty until a file has been opened or saved.
        /// </summary>
        string GetFileName();
        string GetFileName(string path);
        /// <summary>
        /// Blocks, pumping window messages, until the background save has finished.
        /// </summary>
        void SaveToFile(string filename);
        /// <summary>
        /// Clears the database before reading; a call made while a load is running cancels it and
        /// restarts with the newest filename.
        /// </summary>
        void OpenFile(string filename);
        void Exit();
        /// <summary>
        /// Holds up to nine names; the NCF list holds up to five.
        /// </summary>
        List<string> GetMrufList();
        int GetMaximumNodeId();
        int GetMaximumZoneNumber();

        // Start Up Functions
        string GetComPortInUse();
        /// <summary>
        /// Sorted by the number after "COM", so COM10 follows COM9.
        /// </summary>
        string[] GetAvailableComPorts();
        void SetCurrentComPort(string port_name);

        // Functions to retrieve Valid Values
        string GetMeasurementText(int value);
        string GetBaseMeasurementText(int value);
        string GetVisibleStateText(int value);
        string GetStateCategoryText(int value);
        string GetBatteryEfficiencyText(int value);
        string GetBatteryLevelText(int value);
        int GetMinNode();
        int GetMaxNode();
        int GetMinZone();
        int GetMaxZone();
        int GetMinAddress();
        int GetMaxAddress();
        int GetMinSubAddress();
        int GetMaxSubAddress();
        int GetMinLoop();
        int GetMaxLoop();
        int GetMinDetectorNumber();
        int GetMaxDetectorNumber();
        List<IndexedValue> GetVisibleStatesAsObject();
        List<IndexedValue> GetBaseMeasurementTypesAsObject();
        List<IndexedValue> GetCategoriesAsObject();
        List<IndexedValue> GetBatteryEfficiencyAsObject();
        List<IndexedValue> GetBatteryLevelsAsObject();
        /// <summary>
        /// True if any point has a signal strength, battery level or battery efficiency other than
        /// 127.
        /// </summary>
        bool HasAnyWirelessData();

        // Node Management
        List<NodeTO> GetNodesForSite();
        ZoneTO GetZoneForSite(int number);
        IList<PointTO> GetPointsForSite(string condition);
        int GetPointsCount();
        /// <summary>
        /// On a match by network id in the current site, writes the stored NodeId back into nodeto.
        /// </summary>
        bool NodeExistsInSite(ref NodeTO nodeto);

        void DeleteNode(NodeTO nodeto);
        void DeleteNodes(IList<NodeTO> nodes);
        /// <summary>
        /// Replaces the OldPoints table with this node's point keys and categories; call before
        /// reloading the node, then ApplyExistingCategoriesToNewPoints.
        /// </summary>
        void CopyPointsForNode(NodeTO nodeto);

        // Category Management
        void ApplyExistingCategoriesToNewPoints();
        List<CategoryTO> GetCategories();
        List<String> GetCategoryFiles();
        Guid InsertCategory(CategoryTO categoryto);
        void DeleteCategory(CategoryTO categoryto);
        void UpdateCategory(CategoryTO categoryto);
        CategoryTO GetCategory(CategoryTO categoryto);
        bool IsCategoryAssigned(Guid category_id);
        bool IsCategoryInFilter(Guid category_id);
        /// <summary>
        /// True only when exactly one category matches title and file.
        /// </summary>
        bool CategoryTitleExists(string filename, string title, out Guid id);
        /// <summary>
        /// Consecutive point ids are grouped into BETWEEN ranges, so ids 4, 5, 6, 9 give updates
        /// for 4 to 6 and 9 to 9; selected_all updates every point and ignores the list.
        /// </summary>
        void AssignCategory(CategoryTO categoryto, IList<PointTO> points, bool selected_all);
        /// <summary>
        /// A non-empty list takes precedence; selected_all clears every point only when the list is
        /// empty.
        /// </summary>
        void UnAssignCategory(IList<PointTO> points, bool selected_all);
        void RemoveCategoryFromPoints(CategoryTO categoryto);
        int GetCategoryCount();
        bool IsInDefaultCategoryFile(CategoryTO categoryto);
        bool CategoryAssignedInPoints(IList<PointTO> points);
        string GetCategoryFilePath();
        bool ImportCategories(string filename);
        bool CategoriesExistInDefaultFile();

        // Filter Management
        int InsertFilter(FilterTO filter_to);
        void DeleteFilter(FilterTO filterto);
        void UpdateFilter(FilterTO filterto);
        /// <summary>
        /// Returns true for a match in any file, but id stays -1 unless a match lies in the default
        /// filter file.
        /// </summary>
        bool FilterTitleExists(string title, out int id);
        List<FilterTO> GetFilters();
        FilterTO GetFilter(FilterTO filterto);
        List<String> GetFilterFiles();
        bool IsInDefaultFilterFile(FilterTO filterto);
        string GetFilterFilePath();
        bool ImportFilters(string filename);
        bool FiltersExistInDefaultFile();

        // Misc
        bool Exists(string name, object data);
        HistoryEntryTO GetPointHistory(HistoryEntryTO history_entryto);
        List<VersionTO> GetSupportFileVersions();
        bool IsZeroDateTime(DateTime date_time);
        bool IsInvalidDriftValue(sbyte drift_value);
        int GetMinPercentageDrift();
        int GetMaxPercentageDrift();
        void SetOption(string option, object value);
        object GetOption(string option);
        /// <summary>
        /// Only events that have subscribers at the time of this call are forwarded from the
        /// communication service.
        /// </summary>
        bool StartPanelDownload();
        void CancelDownload();
        void ResumeDownload();
        bool CommunicationLost();
        bool CommunicationUserCancelled();
        bool CommunicationFailed();
        bool CommunicationMessageNotRecognised();
        bool CommunicationIncompatibleProduct();

        void Cleanup();

        List<FilterColumn> GetFilterColumns();
        string GetLoopName(object dataRecord);

        #endregion

        #region Simulation Functions

        /// <summary>
        /// Loads on a background worker; ImportingNCFFile stays true until completion is reported
        /// through OnFileLoadComplete.
        /// </summary>
        void OpenNCFFile(string filename);
        List<string> GetNCFMrufList();
        /// <summary>
        /// Needs a loaded NCF file: a successful connection starts the replay, a failed one raises
        /// OnConnectionFailed.
        /// </summary>
        void ConnectSimulation();
        void DisconnectSimulation();
        void SimulateActivate(List<int> oids);
        void SimulateFault(List<int> oids);
        void SimulateNormal(List<int> oids);
        void SimulateDisable(List<int> oids);
        void SimulateEnable(List<int> oids);
        void SimulateClearAll();
        void SimulateClearActive();
        void SimulateClearFault();
        void SimulateClearDisabled();
        bool IsConnectedNode(byte nodeId);
        bool IsConnectedNode(object dataRecord);
        bool OffNormal(object dataRecord);

        bool IsInvalidValue(sbyte value);

        #endregion
    }
}
