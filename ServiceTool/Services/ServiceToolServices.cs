using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Resources;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using Advanced.Communication.Service;
using Advanced.Data;
using Advanced.FileProcessing;
using Advanced.FileProcessing.NCF;
using Advanced.FileProcessing.ServiceTool;
using Advanced.Simulation;
using Advanced.Simulation.Site;
using Advanced.Types;
using Advanced.Windows;
using Advanced.Windows.Mruf;
using Advanced.Windows.Registry;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using ServiceTool.Controls;
using ServiceTool.DataAccess;
using ServiceTool.Domain;
using ServiceTool.TransferObjects;
using System.Windows.Forms;
using ServiceTool.Services.CommunicationServices;
using Advanced.Debug;


namespace ServiceTool.Services
{
	/// <summary>
	/// This is the API for accessing the functions that the library provides.
	/// </summary>
	public class ServiceToolServices : IServiceToolServices
	{
		#region Fields

		private const FileCompression file_compression = FileCompression.XML;

        private enum FileState
        {
            EMPTY,
            OPENING,
            OPENED
        }

		private string current_file;
        private MrufList mruf_list, ncfMrufList;
		private bool has_been_saved;
		private Site site;
		private AdBackgroundWorker background_worker, saving_background_worker;
        private RegistryServices registry_services;
        private Connection panel_connection;
        private object file_lock = new object();
        private bool communicationCompletedOk;
        private System.Resources.ResourceManager resource_manager;
        private SiteSimulation siteSimulation;
        FileState file_state;
        private string pending_filename;
        private string ncfFileName;
        private bool importingNCFFile;
        string company;
        string locale;

		Repository repository;
        XPServerCollectionSource points_data, log_data, history_data;
        DataTable nodes_data;
        DataView nodes_view;
        string application_path;
        string application_data_path;
        Session session;
        CommunicationService communicationService;

		#endregion

        #region Events
        public event NodeChangedEventHandler OnNodeChanged;
        public event CategoryChangeEventHandler OnCategoryChange;
        public event FilterChangeEventHandler OnFilterChange;
        public event FileLoadCompleteEventHandler OnFileLoadComplete;
        public event FileSaveCompleteEventHandler OnFileSaveComplete;
        public event FileProgressEventHandler OnFileProgressChanged;
        public event DownloadProgressEventHandler OnDownloadProgressChanged;
        public event CommunicationCompleteEventHandler OnCommunicationComplete;
        public event IdentityReceivedEventHandler OnIdentityReceived;
        public event CategroriesReloadedEventHandler  OnCategoriesReloaded;
        public event DataUpdateBeginEventHandler OnDataUpdateBegin;
        public event DataUpdateEndEventHandler OnDataUpdateEnd;
        public event TitleExistsEventHandler OnTitleExists;
        public event EventHandler OnSimulationStarted;
        public event AdvancedErrorEventHandler OnAdvancedError;
        public event EventHandler OnConnectionFailed;
        #endregion

		#region Constructors

		/// <summary>
		/// Instantiates a ServiceTool library object with a company and locale.
		/// </summary>
		/// <param name="company">The company that the software will be released under.</param>
		/// <param name="locale">The country locale the software will be relesased to. Set to "" for GB.</param>
        public ServiceToolServices(string company, string locale, bool debug)
        {
            this.company = company;
            this.locale = locale;
			this.current_file = "";
			this.has_been_saved = false;
            this.communicationCompletedOk = false;
            this.OnCommunicationComplete = null;

            resource_manager = new System.Resources.ResourceManager("ServiceTool.Services.Resources.ServiceToolServices", typeof(ServiceToolServices).Assembly);
            application_path = Path.GetDirectoryName(Application.ExecutablePath);
            if (locale == "")
            {
                application_data_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + company + @"\ServiceTool";
            }
            else if (locale == "GB")
            {
                application_data_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + company + @"\MxPro ServiceTool";
            }
            else if (locale == "US")
            {
                application_data_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + company + @"\AxisAx ServiceTool";
            }
            else
            {
                application_data_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + company + @"\ServiceTool\" + locale;
            }

            repository = new Repository(Repository.Repositories.Database, application_data_path + @"\DB");
            panel_connection = new ServiceTool.Domain.Connection();
            if (locale == "")
            {
                InitialiseRegistry(company + "\\ServiceTool");
            }
            else if (locale == "GB")
            {
                InitialiseRegistry("Software\\" + company + "\\MxPro ServiceTool");
            }
            else if (locale == "US")
            {
                InitialiseRegistry("Software\\" + company + "\\AxisAx ServiceTool");
            }
            else
            {
                InitialiseRegistry("Software\\" + company + "\\" + locale + "\\ServiceTool");
            }
            mruf_list = new MrufList("", registry_services, 9);
            ncfMrufList = new MrufList("ncf", registry_services, 5);
            site = new ServiceTool.Domain.Site();
            CreateDatabaseTables();
            LoadCategories();
            LoadFilters();
            AddBaseMeasurementsFileToDatabase();
            file_state = FileState.EMPTY;
            importingNCFFile = false;
            if (debug)
            {
                AdvancedDebug.Enabled = true;
            }
            else
            {
                AdvancedDebug.Enabled = false;
            }
        }

        private void InitialiseRegistry(string sub_key)
        {
            registry_services = new RegistryServices();

            if (registry_services.OpenSubKey(sub_key) == false)
            {
                registry_services.CreateSubKey(sub_key);
            }

            // Setup the registry keys if they do not allready exist
            if (registry_services.GetValue("IncludeCategories") == null)
            {
                registry_services.SetValue("IncludeCategories", "True");
            }
            if (registry_services.GetValue("IncludeDevices") == null)
            {
                registry_services.SetValue("IncludeDevices", "True");
            }
            if (registry_services.GetValue("IncludeLogs") == null)
            {
                registry_services.SetValue("IncludeLogs", "True");
            }
            if (registry_services.GetValue("IncludeHistories") == null)
            {
                registry_services.SetValue("IncludeHistories", "True");
            }
            if (registry_services.GetValue("OpenFileAfterExport") == null)
            {
                registry_services.SetValue("OpenFileAfterExport", "True");
            }
        }

        private void CreateDatabaseTables()
        {
            // Create the database tables for the classes
            repository.CreateTable(typeof(Site));
            repository.CreateTable(typeof(Node));
            repository.CreateTable(typeof(Zone));
            repository.CreateTable(typeof(Point));
            repository.CreateTable(typeof(Category));
            repository.CreateTable(typeof(Filter));
            repository.CreateTable(typeof(Group));
            repository.CreateTable(typeof(Condition));
            repository.CreateTable(typeof(Operand));
            repository.CreateTable(typeof(BaseMeasurementType));
            repository.CreateTable(typeof(Selection));
            repository.CreateTable(typeof(LogEntry));
            repository.CreateTable(typeof(HistoryEntry));           
            repository.CreateTable(typeof(Point), "OldPoints");

            // Set the status saying that we have no site loaded and not changes have been made
            site.Empty = true;
            site.Dirty = false;

            // Set XPO database type
            XpoDefault.ConnectionString = MSSqlCEConnectionProvider.GetConnectionString(repository.DatabaseConnection.DatabasePath);
            session = XpoDefault.Session;

            // Create the XPO objects for points, logs and history
            XPClassInfo points_info = XpoDefault.Session.GetClassInfo(typeof(ServiceTool.DataClasses.Points));
            points_data = new XPServerCollectionSource(session, points_info);
            points_data.AllowRemove = true;
            points_data.AllowEdit = true;
            points_data.AllowNew = true;

            XPClassInfo logs_info = XpoDefault.Session.GetClassInfo(typeof(ServiceTool.DataClasses.Logs));
            log_data = new XPServerCollectionSource(session, logs_info);
            log_data.AllowRemove = true;
            log_data.AllowEdit = true;
            log_data.AllowNew = true;

            XPClassInfo history_info = XpoDefault.Session.GetClassInfo(typeof(ServiceTool.DataClasses.Histories));
            history_data = new XPServerCollectionSource(session, history_info);
            history_data.AllowRemove = true;
            history_data.AllowEdit = true;
            history_data.AllowNew = true;

            nodes_data = repository.GetTable(typeof(Node));
        }

        private void ClearDatabaseTables()
        {
            // Empty the database tables
            repository.ClearTable(typeof(Site));
            repository.ClearTable(typeof(Node));
            repository.ClearTable(typeof(Zone));
            repository.ClearTable(typeof(Point));
            repository.ClearTable(typeof(Selection));
            repository.ClearTable(typeof(LogEntry));
            repository.ClearTable(typeof(HistoryEntry));

            // Set the status saying that we have no site loaded and not changes have been made
            site.Empty = true;
            site.Dirty = false;

            // Send the NodeChange event to all  observers of this object
            if (OnNodeChanged != null)
            {
                OnNodeChanged(this, new EventArgs());
            }

            // Reload the models for this view
            ReloadData();
        }
		#endregion

		/// <summary>
		/// Disconnects the data sources and the simulation and cleans up the repository.
		/// </summary>
        public void Cleanup()
        {
            XpoDefault.Session.Disconnect();
            if (siteSimulation != null)
            {
                siteSimulation.Disconnect();
            }

            repository.CleanUp();
        }

        private void ReloadData(XPServerCollectionSource datasource, bool dropIdentityMap)
        {
            if (dropIdentityMap)
            {
                datasource.Session.DropIdentityMap();
            }
            datasource.Reload();
        }

        private void ReloadData()
        {
            XpoDefault.Session.DropIdentityMap();
            points_data.Reload();
            log_data.Reload();
            history_data.Reload();
        }

        private DataTable GetNodesData()
        {
            return repository.GetTable(typeof(Node));
        }

        private DataView GetNodesView()
        {
            nodes_view = repository.GetView(typeof(Node));
            if (nodes_view != null)
            {
                nodes_view.Sort = "NetworkId ASC, NodeId ASC";
            }

            return nodes_view;
        }

        /// <summary>
        /// Determines if panel communication is in progress.
        /// </summary>
        /// <returns>True if communicating, false otherwise.</returns>
        private bool GetIsCommunicating()
        {
            bool is_communicating = false;

            if (communicationService != null)
            {
                is_communicating = communicationService.IsCommunicating;
            }
            return is_communicating;
        }

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted query literal.
        /// </summary>
        /// <param name="value">The value to be quoted.</param>
        /// <returns>The escaped value.</returns>
        private static string EscapeQueryValue(string value)
        {
            return (value == null) ? value : value.Replace("'", "''");
        }

        #region Properties

        /// <summary>
        /// Provides a data source for the points grid.
        /// </summary>
        public XPServerCollectionSource PointsData
        {
            get { return this.points_data; }
        }

        /// <summary>
        /// Provides a data source for the logs grid.
        /// </summary>
        public XPServerCollectionSource LogData
        {
            get { return this.log_data; }
        }

        /// <summary>
        /// Provides a data source for the history grid.
        /// </summary>
        public XPServerCollectionSource HistoryData
        {
            get { return this.history_data; }
        }

        /// <summary>
        /// Returns a collection of either a panel or an NCF file for network view.
        /// </summary>
        public XPCollection SiteItems
        {
            get { return GetSiteItems(); }
        }

        /// <summary>
        /// Provides a data source for the panels grid.
        /// </summary>
        public DataTable NodesData
        {
            get { return GetNodesData(); }
        }

        /// <summary>
        /// Provides a data source for the nodes grid.
        /// </summary>
        public DataView NodesView
        {
            get { return GetNodesView(); }
        }

		/// <summary>
		/// Returns true if the loaded site is empty (contains no nodes).
		/// </summary>
		public bool IsEmpty
		{
			get { return site.Empty; }
		}

		/// <summary>
		/// Returns true if the current site data has altered after the file was loaded.
		/// </summary>
		public bool IsDirty
		{
			get { return site.Dirty; }
		}

		/// <summary>
		/// Returns true if the site data has been saved at least once after creating or opening a file.
		/// </summary>
		public bool HasBeenSaved
		{
			get { return has_been_saved; }
		}

        /// <summary>
        /// Returns true if panel communication is active.
        /// </summary>
        public bool IsCommunicating
        {
            get { return GetIsCommunicating(); }
        }

        /// <summary>
        /// Returns true if the last panel connection was successful.
        /// </summary>
        public bool CommunicationCompletedOk
        {
            get { return GetCommunicationCompletedOk(); }
        }

        /// <summary>
        /// Returns true if an NCF file has been loaded.
        /// </summary>
        public bool NCFFileLoaded
        {
            get { return GetNCFFileLoaded(); }
        }

        /// <summary>
        /// Returns true while an NCF file is being loaded.
        /// </summary>
        public bool ImportingNCFFile
        {
            get { return importingNCFFile; }
        }

        /// <summary>
        ///  Returns true whilst simulating
        /// </summary>
        public bool SimulationRunning
        {
            get { return GetSimulationRunning(); }
        }

        /// <summary>
        /// Returns the path to the local application data folder, used for storing data.
        /// </summary>
        public string ApplicationDataPath
        {
            get { return application_data_path; }
        }

        #endregion

        #region Methods

        #region Options
        /// <summary>
        /// Save a registry option
        /// </summary>
        /// <param name="option"></param>
        /// <param name="value"></param>
        public void SetOption(string option, object value)
        {
            registry_services.SetValue(option, value);
        }

        /// <summary>
        /// Load a registry option.
        /// </summary>
        /// <param name="option"></param>
        /// <returns></returns>
        public object GetOption(string option)
        {
            return registry_services.GetValue(option);
        }
        #endregion Options

        #region Nodes
        /// <summary>
        /// Get the maximum node id.
        /// </summary>
        /// <returns></returns>
        public int GetMaximumNodeId()
        {
            return 250;
        }

        /// <summary>
        /// Get the maximum zone number
        /// </summary>
        /// <returns></returns>
        public int GetMaximumZoneNumber()
        {
            return 2000;
        }
        #endregion Nodes

        #region Mruf
        /// <summary>
        /// Returns the most recently used filenames.
        /// </summary>
        /// <returns>A generic list of strings containing the most recently used filenames.</returns>
		public List<string> GetMrufList()
		{
            return new List<string>(mruf_list.Items.ToArray());
		}
        #endregion

        #region Panel Connection
        /// <summary>
        /// Compares two com port names by their port number.
        /// </summary>
        /// <param name="com_port1">The first port name, eg: 'COM1'.</param>
        /// <param name="com_port2">The second port name, eg: 'COM2'.</param>
        /// <returns>Less than zero, zero or greater than zero as for any comparison.</returns>
        private int CompareComPorts(string com_port1, string com_port2)
        {
            int port_number1, port_number2;
            int result = 0;

            if (com_port1 == null)
            {
                if (com_port2 == null)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
            }
            else if (com_port2 == null)
            {
                result = 1;
            }
            else
            {
                port_number1 = Convert.ToInt32(com_port1.Substring(3));
                port_number2 = Convert.ToInt32(com_port2.Substring(3));
                result = port_number1.CompareTo(port_number2);
            }
            return result;
        }

        /// <summary>
        /// Gets the com ports available on this machine, sorted by port number.
        /// </summary>
        /// <returns>An array of com port names.</returns>
        public string[] GetAvailableComPorts()
        {
            string[] available_ports = new string[0];
            int count = 1;

            foreach (string port_name in SerialPort.GetPortNames())
            {
                if (port_name.Substring(0, 3).ToUpper() == "COM")
                {
                    Array.Resize<string>(ref available_ports, count);
                    available_ports[count - 1] = port_name;
                    count++;
                }
            }
            Array.Sort<string>(available_ports, new Comparison<string>(CompareComPorts));
            return available_ports;
        }

        /// <summary>
        /// Get the ComPort setting from the registry or get the first available com port.
        /// </summary>
        /// <returns>String containing the com port name requested.</returns>
        public string GetComPortInUse()
        {
            string[] available_ports;
            string return_value = null;
            object comPortSetting;
            bool comPortSettingNotAvailable = false;

            available_ports = GetAvailableComPorts();
            comPortSetting = registry_services.GetValue("ComPort");

            if (comPortSetting != null && Array.IndexOf(available_ports, Convert.ToString(comPortSetting)) >= 0)
            {
                return_value = Convert.ToString(comPortSetting);
                SetCurrentComPort(return_value);
                comPortSettingNotAvailable = true;
            }
            if (!comPortSettingNotAvailable)
            {
                if (available_ports.Length > 0)
                {
                    return_value = available_ports[0];
                    SetCurrentComPort(return_value);
                }
            }

            return return_value;
        }

		/// <summary>
		/// Sets the communications port that will be used when connecting to a panel.
		/// </summary>
		/// <param name="port_name">The port name, eg: 'COM1'.</param>
        public void SetCurrentComPort(string port_name)
		{
            registry_services.SetValue("ComPort", port_name);
			panel_connection.ComPortName = port_name;
		}

		/// <summary>
		/// Checks whether any nodes exist for this site, used when deleted all nodes to set site.Empty flag.
		/// </summary>
		/// <returns>True if so, false otherwise.</returns>
		private bool NodesExists()
		{
            bool ret = false;
			DataSet ds = repository.Query(typeof(Node), "SiteId = " + Convert.ToString(site.SiteId));
			if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
			{
				ret = true;
			}
            return ret;
		}


        #endregion Panel Connection

        #region Filters & Categories
		private void LoadCategories()
		{
            CategoryFileTO categoryfileto;
			IList<Guid> node_identities = new List<Guid>();

			string categoriesdirectory = application_data_path + @"\Categories";

			FileServices fileservices = new FileServices(new FileServiceServiceTool());

			if (System.IO.Directory.Exists(categoriesdirectory))
			{
				string[] files = System.IO.Directory.GetFiles(categoriesdirectory);

				// Only open a file if there are some categories available
                if (files.Length > 0)
				{
					foreach (string file in files)
					{
						try
						{
                            categoryfileto = (CategoryFileTO)fileservices.Open(file, typeof(CategoryFileTO), file_compression);
                            AddCategoryFileToDatabase(file, categoryfileto, ref node_identities);
						}
						catch
						{
						}
					}
				}
				else
				{
					// Load an empty object
                    categoryfileto = new CategoryFileTO();
					fileservices.Save(categoriesdirectory + @"\" + resource_manager.GetString("Str_Categories") + ".ssf",typeof(CategoryFileTO), file_compression, categoryfileto);
				}

				if (OnCategoriesReloaded != null)
				{
					OnCategoriesReloaded(this, new EventArgs());
				}
			}
			else
			{
				// Load an empty object
                categoryfileto = new CategoryFileTO();

				System.IO.Directory.CreateDirectory(categoriesdirectory);
				fileservices.Save(categoriesdirectory + @"\" + resource_manager.GetString("Str_Categories") + ".ssf", typeof(CategoryFileTO), file_compression, categoryfileto);
			}
		}

        /// <summary>
        /// Load in the filter files saved in the filters directory.
        /// </summary>
        private void LoadFilters()
		{
            FilterFileTO filterfileto;
            IList<int> filter_identities = new List<int>();

			string filtersdirectory = application_data_path + @"\Filters";
			FileServices fileservices = new FileServices(new FileServiceServiceTool());

			if (System.IO.Directory.Exists(filtersdirectory))
			{
				string[] files = System.IO.Directory.GetFiles(filtersdirectory);

				// Only open a file if there are some filters available
                if (files.Length > 0)
				{
					foreach (string file in files)
					{
						try
						{
							filterfileto = (FilterFileTO)fileservices.Open(file, typeof(FilterFileTO), file_compression);
                            AddFilterFileToDatabase(file, filterfileto, ref filter_identities);
						}
						catch
						{
						}
					}
				}
				else
				{
					// Load an empty object
					filterfileto = new FilterFileTO();
                    fileservices.Save(filtersdirectory + @"\" + resource_manager.GetString("Str_Filters") + ".ssf", typeof(FilterFileTO), file_compression, filterfileto);
				}
			}
			else
			{
				// Load an empty object
                filterfileto = new FilterFileTO();

				System.IO.Directory.CreateDirectory(filtersdirectory);
                fileservices.Save(filtersdirectory + @"\" + resource_manager.GetString("Str_Filters") + ".ssf", typeof(FilterFileTO), file_compression, filterfileto);
			}
		}

		/// <summary>
		/// Returns the path to the filters file name.
		/// </summary>
		/// <returns>A string containing the file path.</returns>
        public string GetFilterFilePath()
		{
			return this.application_data_path + @"\Filters\" + resource_manager.GetString("Str_Filters") + ".ssf";
		}

		/// <summary>
		/// Imports the filters contained in the file path speified.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
        public bool ImportFilters(string filename)
        {
            bool ok = true;
            int id;
            IList<int> new_filter_identities = new List<int>();
            FilterFileTO filterfileto = new FilterFileTO();
            TitleExistsEventArgs title_exists_args = null;

            FileServices fileservices = new FileServices(new FileServiceServiceTool());

            try
            {
                // Open the file
                FilterFileTO new_filters_filfileto = (FilterFileTO)fileservices.Open(filename, typeof(FilterFileTO), file_compression);
                foreach (FilterTO filterto in new_filters_filfileto.Filters)
                {
                    if (FilterExists(filterto.Title, filterto.Description, filterto.Query, filterto.Filename) == false)
                    {
                        if (FilterTitleExists(filterto.Title, out id) == true)
                        {
                            if (OnTitleExists != null)
                            {
                                title_exists_args = new TitleExistsEventArgs(filterto);
                                OnTitleExists(this, title_exists_args);
                            }
                        }
                        if (FilterTitleExists(filterto.Title, out id) == false)
                        {
                            filterfileto.Filters.Add(filterto);
                        }
                    }
                }
                // Add the file to the database
                if (filterfileto.Filters.Count > 0)
                {
                    AddFilterFileToDatabase(resource_manager.GetString("Str_Filters") + ".ssf", filterfileto, ref new_filter_identities);
                    // Update the current file so the new filter is saved in the default file
                    UpdateFilterFile();
                    // send the OnFilterChange for each category add
                    int i = 0;
                    foreach (FilterTO filterto in filterfileto.Filters)
                    {
                        filterto.FilterId = new_filter_identities[i++];
                        if (OnFilterChange != null)
                        {
                            OnFilterChange(FilterActions.INSERT, filterto);
                        }
                    }
                }
            }
            catch
            {
                // Notify user that file has failed to open
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Returns the measurement string for a non internal message yype.
        /// </summary>
        /// <param name="value">the value of the type</param>
        /// <returns>The measurement string</returns>
        public string GetMeasurementText(int value)
        {
            return ((MeasurementTypeTO)Advanced.Data.Data.Measurements[value]).Text;
        }

        /// <summary>
        /// Returns the base measurement string for an internal message type.
        /// </summary>
        /// <param name="value">The value of the base measurement</param>
        /// <returns>The base measurement string</returns>
        public string GetBaseMeasurementText(int value)
        {
            string ret = value.ToString();

            if (value >= Advanced.Data.Data.BaseMeasurements.Count)
            {
                // don't throw exception just return the message id as string as it
                // will be displayed to the user.
            }
            else
            {
                ret = (string)Advanced.Data.Data.BaseMeasurements[value];
            }
            return ret;
        }

        /// <summary>
        /// Returns a list of IndexedValues relating to internal base measurements.
        /// </summary>
        /// <returns>A generic list of IndexedValues.</returns>
        public List<IndexedValue> GetBaseMeasurementTypesAsObject()
        {
            IndexedValue value;
            List<IndexedValue> base_measurements = new List<IndexedValue>();
            foreach (DictionaryEntry pair in Advanced.Data.Data.BaseMeasurements)
            {
                value = new IndexedValue(Convert.ToInt32(pair.Key), pair.Value);
                base_measurements.Add(value);
            }
            base_measurements.Sort(delegate(IndexedValue value1, IndexedValue value2) { return ((string)value1.Value).CompareTo((string)value2.Value); });

            return base_measurements;
        }

        /// <summary>
        /// Returns a device status string.
        /// </summary>
        /// <param name="value">The status value.</param>
        /// <returns>The status string.</returns>
        public string GetVisibleStateText(int value)
        {
            string ret = value.ToString();
            if (value >= Advanced.Data.Data.VisibleStates.Count)
            {
                // don't throw exception just return the message id as string as it
                // will be displayed to the user.
            }
            else
            {
                ret = Convert.ToString(Advanced.Data.Data.VisibleStates[value]);
            }
            return ret;
        }

        /// <summary>
        /// Returns a list of IndexedValues relating to the device status.
        /// </summary>
        /// <returns>A generic list of IndexedValues.</returns>
        public List<IndexedValue> GetVisibleStatesAsObject()
        {
            List<IndexedValue> visible_states = new List<IndexedValue>();
            IndexedValue value;
            foreach (DictionaryEntry pair in Advanced.Data.Data.VisibleStates)
            {
                value = new IndexedValue(pair.Key, pair.Value);
                visible_states.Add(value);
            }
            visible_states.Sort(delegate(IndexedValue value1, IndexedValue value2) { return ((string)value1.Value).CompareTo((string)value2.Value); });
            return visible_states;
        }

        /// <summary>
        /// Returns a state category string.
        /// </summary>
        /// <param name="value">The state category value.</param>
        /// <returns>The state category.</returns>
        public string GetStateCategoryText(int value)
        {
            string ret = value.ToString();
            if (value >= Advanced.Data.Data.StateCategories.Count)
            {
                // don't throw exception just return the message id as string as it
                // will be displayed to the user.
            }
            else
            {
                ret = Convert.ToString(Advanced.Data.Data.StateCategories[value]);
            }
            return ret;
        }
        #endregion Filters & Categories

        #region Database and Files
        /// <summary>
		/// Creates a new site by emptying the database.
		/// </summary>
		public void CreateNew()
		{
			ClearDatabaseTables();
			site = new Site();
            int identity = repository.Insert(site, typeof(Site));
            site.SiteId = identity;
			has_been_saved = false;
		}

		/// <summary>
		/// Returns the current file name.
		/// </summary>
		/// <returns>A string containing the complete file path.</returns>
		public string GetFileName()
		{
			return this.current_file;
		}

		/// <summary>
		/// Returns a short file name from a complete file path.
		/// </summary>
		/// <param name="path">The complete file path.</param>
		/// <returns>The file name, minus the path.</returns>
		public string GetFileName(string path)
		{
            FileInfo fi;
			fi = new FileInfo(path);
			return fi.Name;
		}

        /// <summary>
        /// Saves the current site data to a format that can be opened again.
        /// </summary>
        /// <param name="filename">A file path to save the data to.</param>
        public void SaveToFile(string filename)
        {
            lock (file_lock)
            {
                pending_filename = filename;
                saving_background_worker = new AdBackgroundWorker();
                saving_background_worker.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                saving_background_worker.WorkerSupportsCancellation = false;
                saving_background_worker.DoWork += new DoWorkEventHandler(SaveFile);
                saving_background_worker.ProgressChanged += new ProgressChangedEventHandler(FileProgressChanged);
                saving_background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SaveFileCompleted);
                saving_background_worker.WorkerReportsProgress = true;
                // save the file in a background thread
                saving_background_worker.RunWorkerAsync(filename);
                // wait until the worker is done
                while (saving_background_worker.IsBusy)
                {
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Background save function.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Arguments associated with the background thread call.</param>
        private void SaveFile(object sender, DoWorkEventArgs e)
        {
            FileServices fileservices = new FileServices(new FileServiceServiceTool());
            int decile = 0;
            int decile_limit = 4;
            int total = 1;
            int done = 0;
            List<ZoneTO> zonesWithPoints = null;
            List<NodeTO> nodesWithPoints = null;
            SiteTO siteto = null;

            // get details
            while (decile <= decile_limit)
            {
                switch (decile)
                {
                    case 0:
                        // first work out the number of work units to be done in total
                        total = GetTotalsForSave();
                        break;
                    case 1:
                        zonesWithPoints = GetZonesForSite(ref done, total);
                        break;
                    case 2:
                        nodesWithPoints = GetNodesWithPointsForSite(ref done, total);
                        break;
                    case 3:
                        siteto = new SiteTO("", nodesWithPoints, zonesWithPoints);
                        break;
                    case 4:
                        fileservices.Save(e.Argument.ToString(), typeof(SiteTO), file_compression, siteto);
                        break;
                }
                decile++;

                if (total > 0)
                {
                    saving_background_worker.ReportProgress((done * 100) / (total));
                }
                else
                {
                    saving_background_worker.ReportProgress(0);
                }
                Thread.Sleep(10);
            }
        }

        private int GetTotalsForSave()
        {
            int total = 0;
            DataSet ds = repository.SqlQuery("SELECT COUNT(*) FROM Nodes");
            total += Convert.ToInt32(ds.Tables[0].Rows[0][0]);
            return total;
        }

        /// <summary>
        /// Opens a file that has been previously saved and reads it into the library.
        /// </summary>
        /// <param name="filename">The file path.</param>
        public void OpenFile(string filename)
        {
            lock (file_lock)
            {
                pending_filename = filename;
                if (file_state == FileState.OPENING)
                {
                    // stop thread and open in event handler
                    background_worker.CancelAsync();
                    return;
                }
                file_state = FileState.OPENING;
                background_worker = new AdBackgroundWorker();
                background_worker.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                background_worker.WorkerSupportsCancellation = true;
                background_worker.DoWork += new DoWorkEventHandler(LoadFile);
                background_worker.ProgressChanged += new ProgressChangedEventHandler(FileProgressChanged);
                background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(LoadFileCompleted);
                background_worker.WorkerReportsProgress = true;

                try
                {
                    ClearDatabaseTables();
                    FileServices fileservices = new FileServices(new FileServiceServiceTool());
                    SiteTO siteto = (SiteTO)fileservices.Open(filename, typeof(SiteTO), file_compression);                
                    background_worker.RunWorkerAsync(siteto);
                    
                }
                catch
                {
                    file_state = FileState.OPENED;
                    if (OnFileLoadComplete != null)
                    {
                        FileCompleteEventArgs args = new FileCompleteEventArgs();
                        args.Ok = false;
                        args.Filename = filename;

                        OnFileLoadComplete(this, args);
                    }
                }
            }
        }

        /// <summary>
        /// Event handler to be called when file loading is complete.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Arguments associated with the background thread call.</param>
        private void LoadFileCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled == false && e.Error != null)
            {
                this.file_state = FileState.OPENED;

                if (OnFileLoadComplete != null)
                {
                    FileCompleteEventArgs args = new FileCompleteEventArgs();
                    args.Ok = false;
                    args.Filename = pending_filename;

                    OnFileLoadComplete(this, args);
                }
            }
            else if (e.Cancelled == false)
            {
                this.file_state = FileState.OPENED;
                this.has_been_saved = true;
                this.mruf_list.InsertItem(pending_filename);
                this.current_file = pending_filename;

                if (OnFileLoadComplete != null)
                {
                    FileCompleteEventArgs args = new FileCompleteEventArgs();
                    args.Ok = true;
                    args.Filename = pending_filename;

                    OnFileLoadComplete(this, args);
                }

                // Load the node data and send the OnNodeChange event
                List<NodeTO> nodesfrom = new List<NodeTO>();
                nodesfrom = GetNodesForSite();

                if (OnNodeChanged != null)
                {
                    OnNodeChanged(this, new EventArgs());
                }

                ReloadData();
            }
            else
            {
                this.file_state = FileState.EMPTY;
                OpenFile(pending_filename);
            }
            if (this.background_worker == sender)
            {
                this.background_worker = null;
            }
        }

        /// <summary>
        /// Event handler to be called when file saving is complete.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Arguments associated with the background thread call.</param>
        private void SaveFileCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                if (OnFileSaveComplete != null)
                {
                    FileCompleteEventArgs error_args = new FileCompleteEventArgs();
                    error_args.Ok = false;
                    error_args.Filename = pending_filename;

                    OnFileSaveComplete(this, error_args);
                }
                return;
            }
            site.Dirty = false;
            repository.Update(site, typeof(Site));
            
            has_been_saved = true;
			current_file = pending_filename;
            this.mruf_list.InsertItem(pending_filename);
            
            if (OnFileSaveComplete != null)
            {
                FileCompleteEventArgs args = new FileCompleteEventArgs();
                args.Filename = pending_filename;

                OnFileSaveComplete(this, args);
            }
        }

        /// <summary>
        /// Background file load function.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Arguments associated with the background thread call.</param>
        private void LoadFile(object sender, DoWorkEventArgs e)
        {
            AdBackgroundWorker worker = (AdBackgroundWorker)sender;

            // Notify any observers on this object that panel data has changed.
            if (OnNodeChanged != null)
            {
                OnNodeChanged(this, new EventArgs());
            }

            // reload the file into the database
            AddSiteToDatabase(e.Argument, worker);

            // flag a cancelled load so it can be restarted when complete
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Event handler to be called when file actions, such as saving and loading, report their status.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Arguments associated with the background thread call.</param>
        private void FileProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (OnFileProgressChanged != null)
            {
                OnFileProgressChanged(e.ProgressPercentage);
            }
        }

        /// <summary>
        /// Add site to the database from the site transfer object.
        /// </summary>
        /// <param name="obj">The site transfer object.</param>
        private void AddSiteToDatabase(object obj, AdBackgroundWorker worker)
        {
            IList<int> node_identities = new List<int>();
            IList<int> zone_identities = new List<int>();
            IList<int> point_identities = new List<int>();
            int done = 0;
            decimal total = 0;

            SiteTO siteto = (SiteTO)obj;

            // Load the site 
            site = new Site(siteto.Text);
            site.Dirty = false;
            site.SiteId = repository.Insert(site, typeof(Site));
            siteto.SiteId = site.SiteId;

            // calculate the total amount of work
            total += siteto.Nodes.Count;
            total += siteto.Zones.Count;
            foreach (NodeTO nodeto in siteto.Nodes)
            {
                total += nodeto.Points.Count;
                total += nodeto.LogEntries.Count;
                total += nodeto.HistoryEntries.Count;
            }

            if (worker.CancellationPending == false)
            {
                node_identities = AddNodesToDatabase(ref site, siteto, worker, ref done, (int)total);
            }
            if (worker.CancellationPending == false)
            {
                AddZonesToDatabase(site, siteto, worker, node_identities, ref done, (int)total);
            }
            if (worker.CancellationPending == false)
            {
                AddPointsToDatabase(siteto, worker, node_identities, ref done, (int)total);
            }
            if (worker.CancellationPending == false)
            {
                AddLogEntriesToDatabase(siteto, worker, node_identities, ref done, (int)total);
            }
            if (worker.CancellationPending == false)
            {
                AddHistoryEntriesToDatabase(siteto, worker, node_identities, ref done, (int)total);
            }
            if (total > 0)
            {
                worker.ReportProgress((int)((done / total) * 100));
            }
            else
            {
                worker.ReportProgress(0);
            }
        }

        private IList<int> AddNodesToDatabase(ref Site site, SiteTO siteto, AdBackgroundWorker worker, ref int done, int total)
        {
            IList<object> objects;
            IList<int> identities = new List<int>();

            // add the nodes for the site
            objects = new List<object>();
            foreach (NodeTO nodeto in siteto.Nodes)
            {
                if (worker.CancellationPending)
                {
                    break;
                }
                Node node = new Node();
                // update the domain from the transfer object
                TOHelper.UpdateDomainFromTO(nodeto, node);
                // associate the site with the node
                node.SiteId = site.SiteId;
                // storing the TO for later as we cannot getif it with out accessing the database
                nodeto.SiteId = site.SiteId;

                // store the node values of node id and network id for use later by the zones and points
                objects.Add(node);

                // report progress after every insert
                done++;
                worker.ReportProgress((int)(((decimal)done / total) * 100) - 1);

                // inidicate we have some data to be cleared
                site.Empty = false;
            } 
            identities = new List<int>();
            repository.BulkInsert(objects, typeof(Node), ref identities);
            return identities;
        }

        private IList<int> AddZonesToDatabase(Site site, SiteTO siteto, AdBackgroundWorker worker, IList<int> node_identities, ref int done, int total)
        {
            IList<object> objects;
            IList<int> identities = new List<int>();

            objects = new List<object>();
            foreach (ZoneTO zoneto in siteto.Zones)
            {
                if (worker.CancellationPending)
                {
                    break;
                }

                zoneto.SiteId = site.SiteId;
                // find the index of the node id in the nodes list
                NodeTO nodeto = siteto.Nodes.Find(delegate(NodeTO nodeto1) { return (nodeto1.NetworkId == zoneto.NetworkId); });
                int index = siteto.Nodes.IndexOf(nodeto);
                zoneto.NodeId = node_identities[index];

                Zone zone = new Zone();
                TOHelper.UpdateDomainFromTO(zoneto, zone);
                objects.Add(zone);

                // report progress after every insert
                done++;
                worker.ReportProgress((int)(((decimal)done / total) * 100) - 1);
            }
            identities = new List<int>();
            repository.BulkInsert(objects, typeof(Zone), ref identities);

            return identities;
        }

        private void AddPointsToDatabase(SiteTO siteto, AdBackgroundWorker worker, IList<int> node_identities,  ref int done, int total)
        {
            IList<object> objects;
            IList<int> identities = new List<int>();

            int node_index = 0;

            foreach (NodeTO nodeto in siteto.Nodes)
            {
                if (worker.CancellationPending)
                {
                    break;
                }
                objects = new List<object>();
                identities.Clear();
                foreach (PointTO pointto in nodeto.Points)
                {
                    // store the values in the points for the database storage
                    Point point = new Point();
                    point.PointIndex = pointto.PointIndex;
                    point.Node = pointto.Node;
                    point.Zone = pointto.Zone;
                    point.Loop = pointto.Loop;
                    point.Address = pointto.Address;
                    point.SubAddress = pointto.SubAddress;
                    point.BaseMeasurement = pointto.BaseMeasurement;
                    point.Description = pointto.Description;
                    point.EngineeringValue = pointto.EngineeringValue;
                    point.Measurement = pointto.Measurement;
                    point.Properties = pointto.Properties;
                    point.SensitivityMode = pointto.SensitivityMode;
                    point.StateCategory = pointto.StateCategory;
                    point.UnitlessValue = pointto.UnitlessValue;
                    point.ValueString = pointto.ValueString;
                    point.VisibleState = pointto.VisibleState;
                    point.Enabled = pointto.Enabled;
                    point.CategoryId = pointto.CategoryId;
                    point.PercentageDrift = pointto.PercentageDrift;
                    point.DetectorNumber = pointto.DetectorNumber;
                    point.PrimarySignalStrength = pointto.PrimarySignalStrength;
                    point.BackupSignalStrength = pointto.BackupSignalStrength;
                    point.BatteryEfficiency = pointto.BatteryEfficiency;
                    point.BatteryLevel = pointto.BatteryLevel;

                    // associate the node for this point
                    point.NodeId = node_identities[node_index];

                    objects.Add(point);

                    // report progress after every insert
                    done++;
                    worker.ReportProgress((int)(((decimal)done / total) * 100) - 1);
                }
                // use the optimised bulk insert function
                repository.BulkInsert(objects, typeof(Point), ref identities);
                node_index++;
            }
        }

        private void AddLogEntriesToDatabase(SiteTO siteto, AdBackgroundWorker worker, IList<int> node_identities,  ref int done, int total)
        {
            DateTimeServices date_time_services = new DateTimeServices();
            IList<object> objects;
            IList<int> identities = new List<int>();
            int progress_interval;

            // set progress ticks to 1, but if there a large number of log entries set it to 100
            if (total > 100)
            {
                progress_interval = 100;
            }
            else
            {
                progress_interval = 30;
            }

            int node_index = 0;

            foreach (NodeTO nodeto in siteto.Nodes)
            {
                if (worker.CancellationPending)
                {
                    break;
                }
                objects = new List<object>();
                identities.Clear();
                foreach (LogEntryTO logto in nodeto.LogEntries)
                {
                    LogEntry logentry = new LogEntry();
                    logentry.Node = logto.Node;
                    logentry.Loop = logto.Loop;
                    logentry.Zone = logto.Zone;
                    logentry.Address = logto.Address;
                    logentry.SubAddress = logto.SubAddress;
                    logentry.AnalogueValue = logto.AnalogueValue;
                    logentry.VisibleState = logto.VisibleState;
                    logentry.AdvancedDateTime = logto.AdvancedDateTime;
                    logentry.Date = date_time_services.GetAdvancedDate(logto.AdvancedDateTime);
                    logentry.Time = date_time_services.GetAdvancedDateTime(logto.AdvancedDateTime);
                    logentry.DetectorNumber = logto.DetectorNumber;

                    // associate this log with the node it belongs to
                    logentry.NodeId = node_identities[node_index];

                    objects.Add(logentry);

                    // report progress after every insert
                    done++;
                    worker.ReportProgress((int)(((decimal)done / total) * 100) - 1);

                    // give the system and UI some time to breathe
                    if ((done % progress_interval) == 0)
                    {
                        Thread.Sleep(5);
                    }
                }
                // use the optimised bulk insert function
                repository.BulkInsert(objects, typeof(LogEntry), ref identities);
                node_index++;
            } 
        }

        private void AddHistoryEntriesToDatabase(SiteTO siteto, AdBackgroundWorker worker, IList<int> node_identities,  ref int done, int total)
        {
            DateTimeServices date_time_services = new DateTimeServices();
            IList<object> objects;
            IList<int> identities = new List<int>();
            int progress_interval;

            // set progress ticks to 1, but if there a large number of history entries set it to 100
            if (total > 100)
            {
                progress_interval = 100;
            }
            else
            {
                progress_interval = 30;
            }

            int node_index = 0;

            foreach (NodeTO nodeto in siteto.Nodes)
            {
                if (worker.CancellationPending)
                {
                    break;
                }
                objects = new List<object>();
                identities.Clear();
                foreach (HistoryEntryTO historyto in nodeto.HistoryEntries)
                {
                    HistoryEntry history = new HistoryEntry();
                    TOHelper.UpdateDomainFromTO(historyto, history);

                    // associate this point with the node it belongs to
                    history.NodeId = node_identities[node_index];

                    // Convert the 6 dates stored as Advanced date and time to .NET format
                    history.Created = date_time_services.GetAdvancedDateTime(historyto.CreatedAdvancedTimeDate);
                    history.LastInputActivated = date_time_services.GetAdvancedDateTime(historyto.LastInputActivatedAdvancedTimeDate);
                    history.LastOutputActivated = date_time_services.GetAdvancedDateTime(historyto.LastOutputActivatedAdvancedTimeDate);
                    history.LastEnable = date_time_services.GetAdvancedDateTime(historyto.LastEnabledAdvancedTimeDate);
                    history.LastDisable = date_time_services.GetAdvancedDateTime(historyto.LastDisabledAdvancedTimeDate);
                    history.LastTest = date_time_services.GetAdvancedDateTime(historyto.LastTestedAdvancedTimeDate);

                    objects.Add(history);

                    // report progress after every insert
                    done++;
                    worker.ReportProgress((int)(((decimal)done / total) * 100) - 1);

                    // give the system and UI some time to breathe
                    if ((done % progress_interval) == 0)
                    {
                        Thread.Sleep(5);
                    }
                }
                // use the optimised bulk insert function
                repository.BulkInsert(objects, typeof(HistoryEntry), ref identities);
                node_index++;
            }
        }

        private void AddCategoriesToDatabase(SiteTO siteto, AdBackgroundWorker worker, ref int done, int total)
        {
            IList<object> objects = new List<object>();
            IList<Guid> identities = new List<Guid>();

            foreach (CategoryTO categoryto in siteto.Categories)
            {
                if (worker.CancellationPending)
                {
                    break;
                }
                Category category = new Category();
                category.CategoryId = categoryto.CategoryId;
                category.Colour = categoryto.Colour;
                category.Description = categoryto.Description;
                category.Title = categoryto.Title;

                objects.Add(category);
            }

            repository.BulkInsert(objects, typeof(Category), ref identities);
        }

        /// <summary>
        /// Save the category file in the categories directory.
        /// </summary>
        /// <param name="filename">The filename to be saved.</param>
        private void UpdateCategoryFile(string filename)
        {
            List<CategoryTO> categories = new List<CategoryTO>();
            string file = application_data_path + @"\Categories\" + resource_manager.GetString("Str_Categories") + ".ssf";
			FileServices fileservices = new FileServices(new FileServiceServiceTool());

            // if the file does not exist then create a new file
            if (File.Exists(file) == false)
            {
                File.Create(file).Close();
            }

            foreach (CategoryTO categoryto in GetCategoriesForFile(filename))
            {
                categories.Add(categoryto);
            }

            CategoryFileTO filefsm = new CategoryFileTO(categories);
            fileservices.Save(file, typeof(CategoryFileTO), file_compression, filefsm);
        }

        /// <summary>
        /// Save the default filter file in the filters directory.
        /// </summary>
        private void UpdateFilterFile()
        {
            List<FilterTO> filters = new List<FilterTO>();
            string file = application_data_path + @"\Filters\" + resource_manager.GetString("Str_Filters") + ".ssf";
            FileServices fileservices = new FileServices(new FileServiceServiceTool());

            // if the file does not exist then create a new file
            if (File.Exists(file) == false)
            {
                File.Create(file).Close();
            }

            foreach (FilterTO filterto in GetFiltersForDefaultFile())
            {
                filters.Add(filterto);
            }

            FilterFileTO filefsm = new FilterFileTO(filters);
            fileservices.Save(file, typeof(FilterFileTO), file_compression, filefsm);
        }

        /// <summary>
        /// Checks whether the filter is in the default filter file
        /// </summary>
        /// <param name="filterto">FilterTO to be checked for filename</param>
        /// <returns>true if filename is the default filter file</returns>
        public bool IsInDefaultFilterFile(FilterTO filterto)
        {
            return (filterto.Filename == resource_manager.GetString("Str_Filters"));
        }

        /// <summary>
        /// Checks whether the category is in the default category file
        /// </summary>
        /// <param name="categoryto">CategoryTO to be checked for filename</param>
        /// <returns>true if filename is the default category file</returns>
        public bool IsInDefaultCategoryFile(CategoryTO categoryto)
        {
            return (categoryto.Filename == resource_manager.GetString("Str_Categories"));
        }

        /// <summary>
        /// Use before exiting the application
        /// </summary>
        public void Exit()
        {
            // Check if the simulator object exists and if so disconnect it
            if (siteSimulation != null)
            {
                siteSimulation.Disconnect();
            }
        }

        #endregion Database and Files

        /// <summary>
        /// Checks whether a Category or Filter exists in the database under the desired name.
        /// </summary>
        /// <param name="name">Name to be checked for existence.</param>
        /// <param name="data">Data object to be checked e.g. PointTO</param>
        /// <returns></returns>
        public bool Exists(string name, object data)
        {
            bool exists = false;
            DataSet data_set = new DataSet();

            if (name != "")
            {
                if (data.GetType() == typeof(ServiceTool.TransferObjects.FilterTO))
                {
                    data_set = repository.Query(typeof(ServiceTool.Domain.Filter), "Title LIKE '" + EscapeQueryValue(name) + "'");
                }
                else if (data.GetType() == typeof(ServiceTool.TransferObjects.CategoryTO))
                {
                    data_set = repository.Query(typeof(ServiceTool.Domain.Category), "Title LIKE '" + EscapeQueryValue(name) + "'");
                }

                if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
                {
                    exists = true;
                }
            }
            else
            {
                exists = true;
            }

            return exists;
        }

        #region Support File Regeneration
        /// <summary>
		/// Adds a category file object to the database.
		/// </summary>
		/// <param name="filename">The source filename of the category file.</param>
		/// <param name="categoryfileto">The category object.</param>
		private void AddCategoryFileToDatabase(string filename, CategoryFileTO categoryfileto, ref IList<Guid> identities)
		{
            IList<object> objects = new List<object>();
            foreach (CategoryTO categoryto in categoryfileto.Categories)
            {
                // Set the filename for this category
                categoryto.Filename = Path.GetFileNameWithoutExtension(filename);

                Category category = new Category();
                TOHelper.UpdateDomainFromTO(categoryto, category);
                objects.Add(category);
            }
			repository.BulkInsert(objects, typeof(Category), ref identities);
		}

		/// <summary>
		/// Adds a filter file object to the database.
		/// </summary>
		/// <param name="filename">The source filename of the filter file.</param>
		/// <param name="filterfileto">The filter object.</param>
        private void AddFilterFileToDatabase(string filename, FilterFileTO filterfileto, ref IList<int> filter_identities)
        {
            // IList<int> container objects so we know the identities of those items in case there are a bulk insert
            IList<int> identities = new List<int>();

            // Defi containe objects so we can do a bulk insert to database
            IList<object> filters = new List<object>();
            IList<object> groups = new List<object>();
            IList<object> conditions = new List<object>();
            IList<object> operands = new List<object>();

            int filter_index, group_index;
            bool add_filter = true;
            bool run_de_arab = (locale == "DE");

            // Build up the filters
            foreach (FilterTO filterto in filterfileto.Filters)
            {
                add_filter = true;
                // Hide filters that refer to the detector number unless running the DE locale
                if (filterto.Query.Contains("DetectorNumber"))
                {
                    add_filter = run_de_arab;
                }
                if (add_filter)
                {
                    // Set the file name for this filter
                    filterto.Filename = Path.GetFileNameWithoutExtension(filename);

                    // Update the domain
                    Filter filter = new Filter();
                    TOHelper.UpdateDomainFromTO(filterto, filter);
                    filters.Add(filter);
                }
            }

            repository.BulkInsert(filters, typeof(Filter), ref filter_identities);

            // Update using the identities from the filters creating groups
            filter_index = 0;
            foreach (FilterTO filterto in filterfileto.Filters)
            {
                add_filter = true;
                // Hide filters that refer to the detector number unless running the DE locale
                if (filterto.Query.Contains("DetectorNumber"))
                {
                    add_filter = run_de_arab;
                }
                if (add_filter)
                {
                    foreach (GroupTO groupto in filterto.Groups)
                    {
                        // update the domain
                        Group group = new Group();
                        // associate the filters with the group
                        groupto.FilterId = filter_identities[filter_index];
                        TOHelper.UpdateDomainFromTO(groupto, group);
                        groups.Add(group);
                    }
                    filter_index++;
                }
            }
            // and finally commit this insert to the database
            identities = new List<int>();
            repository.BulkInsert(groups, typeof(Group), ref identities);

            group_index = 0;
            foreach (FilterTO filterto in filterfileto.Filters)
            {
                add_filter = true;
                // Hide filters that refer to the detector number unless running the DE locale
                if (filterto.Query.Contains("DetectorNumber"))
                {
                    add_filter = run_de_arab;
                }
                if (add_filter)
                {
                    // use the group it to insert into the conditions
                    foreach (GroupTO groupto in filterto.Groups)
                    {
                        foreach (ConditionTO conditionto in groupto.Conditions)
                        {
                            // update the domain
                            Condition condition = new Condition();
                            // associate the groups with the conditions
                            conditionto.GroupId = identities[group_index];
                            TOHelper.UpdateDomainFromTO(conditionto, condition);
                            conditions.Add(condition);
                        }
                        group_index++;
                    }
                }
            }
            // and finally commit this insert to the database
            repository.BulkInsert(conditions, typeof(Condition), ref identities);

            // Build up the operands
            filter_index = 0;
            foreach (FilterTO filterto in filterfileto.Filters)
            {
                add_filter = true;
                // Hide filters that refer to the detector number unless running the DE locale
                if (filterto.Query.Contains("DetectorNumber"))
                {
                    add_filter = run_de_arab;
                }
                if (add_filter)
                {
                    foreach (OperandTO operandto in filterto.Operands)
                    {
                        Operand operand = new Operand();
                        operandto.FilterId = filter_identities[filter_index];
                        TOHelper.UpdateDomainFromTO(operandto, operand);
                        operands.Add(operand);
                    }
                    filter_index++;
                }
            }
            repository.BulkInsert(operands, typeof(Operand), ref identities); 
		}

		/// <summary>
		/// Adds the base measurement file in the application folder to the database.
		/// </summary>
		private void AddBaseMeasurementsFileToDatabase()
		{
            IList<int> identities = new List<int>();
            IList<object> objects = new List<object>();
			string file = application_path + @"\BaseMeasurement.ssf";
			FileServices fileservices = new FileServices(new FileServiceServiceTool());
            foreach (BaseMeasurementTypeTO basemeasurementtypeto in ((BaseMeasurementFileTO)fileservices.Open(file, typeof(BaseMeasurementFileTO), file_compression)).BaseMeasurementTypes)
            {
                BaseMeasurementType docate = new BaseMeasurementType();
                basemeasurementtypeto.SiteId = site.SiteId;
                TOHelper.UpdateDomainFromTO(basemeasurementtypeto, docate);
                objects.Add(docate);               
            }
            identities = new List<int>();
            repository.BulkInsert(objects, typeof(BaseMeasurementType), ref identities);
		}

        /// <summary>
		/// Returns a generic list of nodes associated with this site.
		/// </summary>
		/// <returns>A generic list of node transfer objects.</returns>
        public List<NodeTO> GetNodesForSite()
        {
            List<NodeTO> nodesfrom = new List<NodeTO>();
            DataSet ds = new DataSet();

            ds = repository.Query(typeof(Node), "SiteId = " + Convert.ToString(site.SiteId));
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dataRow_Node in ds.Tables[0].Rows)
                {
                    // set the values required so we can access the points and get this nodes data as a transfer object
                    NodeTO nodeto = new NodeTO();
                    TOHelper.UpdateTOFromDataSet(nodeto, ds.Tables[0].Columns, dataRow_Node);
                    nodesfrom.Add(nodeto);
                }
            }

            // Sort the panels into order of network id
            nodesfrom.Sort(delegate(NodeTO nodeto1, NodeTO nodeto2) { return nodeto1.NetworkId.CompareTo(nodeto2.NetworkId); });
            return nodesfrom;
        }

        public List<NodeTO> GetNodesWithPointsForSite(ref int done, int total)
        {
            List<NodeTO> nodesfrom = new List<NodeTO>();
            DataSet ds = new DataSet();


            ds = repository.Query(typeof(Node), "SiteId = " + Convert.ToString(site.SiteId));
            foreach (DataRow dataRow_Node in ds.Tables[0].Rows)
            {
                // set the values required so we can access the points and get this nodes data as a transfer object
                NodeTO nodeto = new NodeTO();
                TOHelper.UpdateTOFromDataSet(nodeto, ds.Tables[0].Columns, dataRow_Node);

                // Go and get the points and log entries from the respective databases
                nodeto.Points = GetPointsFromDatabase(nodeto.NetworkId);
                nodeto.LogEntries = GetLogsFromDatabase(nodeto.NodeId);
                nodeto.HistoryEntries = GetHistoryFromDatabase(nodeto.NetworkId);

                nodesfrom.Add(nodeto);

                done++;
                saving_background_worker.ReportProgress((done * 100) / total);
            }

            // Sort the panels into order of network id
            nodesfrom.Sort(delegate(NodeTO nodeto1, NodeTO nodeto2) { return nodeto1.NetworkId.CompareTo(nodeto2.NetworkId); });
            return nodesfrom;
        }

		/// <summary>
		/// Returns a generic list of points associated with this network id.
		/// </summary>
        /// <param name="node">The network id to show all the points for.</param>
        /// <returns>A generic list of point transfer objects.</returns>
		private List<PointTO> GetPointsFromDatabase(int node)
		{
            DatabaseConnection databaseConnection = new DatabaseConnection(false, application_data_path + @"\DB");
            MemoryStream memory_stream = new MemoryStream();
            repository.CreateDataSet("MyPoints");
            repository.CreateDataAdapter("Points", "SELECT NetworkId FROM Nodes WHERE NetworkId = " + node.ToString(), databaseConnection);
            repository.FillAdapter("MyPoints", "Points");
            repository.CreateDataAdapter("Point", "SELECT * FROM Points WHERE Node = " + node.ToString() + " ORDER BY PointIndex ASC", databaseConnection);
            repository.FillAdapter("MyPoints", "Point");
            repository.CreateRelation("MyPoints", "Points", "Point", "NetworkId", "Node");
            repository.WriteXml("MyPoints", memory_stream);
            XmlSerializer xsPoints = new XmlSerializer(typeof(PointsTO));
            memory_stream.Position = 0;
            XmlReader xmlr = new XmlTextReader(memory_stream);
            return ((PointsTO)xsPoints.Deserialize(xmlr)).Points;
        }

		/// <summary>
		/// Returns a generic list of log entries associated with this node id.
		/// </summary>
        /// <param name="node_id">The node id to show all the log entries for.</param>
		/// <returns>A generic list of log entry transfer objects.</returns>
        private List<LogEntryTO> GetLogsFromDatabase(int node_id)
		{
			List<LogEntryTO> logsfrom = new List<LogEntryTO>();
            DataSet ds = repository.Query(typeof(LogEntry), "NodeId = " + node_id.ToString());
            if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
            {
                DataColumnCollection columns = ds.Tables[0].Columns;

                foreach (DataRow datarow_Log in ds.Tables[0].Rows)
                {
                    LogEntryTO logto = new LogEntryTO();
                    TOHelper.UpdateTOFromDataSet(logto, columns, datarow_Log);
                    logsfrom.Add(logto);
                }
            }

            return logsfrom;
		}

        /// <summary>
        /// Returns a generic list of History entries associated with this network id.
        /// </summary>
        /// <param name="node">The network id to show all the history entries for.</param>
        /// <returns>A generic list of history entry transfer objects.</returns>
        private List<HistoryEntryTO> GetHistoryFromDatabase(int node)
        {
            DatabaseConnection databaseConnection = new DatabaseConnection(false, application_data_path + @"\DB");
            MemoryStream memory_stream = new MemoryStream();
            repository.CreateDataSet("MyHistories");
            repository.CreateDataAdapter("HistoryEntries", "SELECT NetworkId FROM Nodes WHERE NetworkId = " + node.ToString(), databaseConnection);
            repository.FillAdapter("MyHistories", "HistoryEntries");
            repository.CreateDataAdapter("HistoryEntry", "SELECT * FROM Histories WHERE Node = " + node.ToString(), databaseConnection);
            repository.FillAdapter("MyHistories", "HistoryEntry");
            repository.CreateRelation("MyHistories", "HistoryEntries", "HistoryEntry", "NetworkId", "Node");
            repository.WriteXml("MyHistories", memory_stream);
            XmlSerializer xsHistories = new XmlSerializer(typeof(HistoryEntriesTO));
            memory_stream.Position = 0;
            XmlReader xmlr = new XmlTextReader(memory_stream);
            return ((HistoryEntriesTO)xsHistories.Deserialize(xmlr)).HistoryEntries;
        }

		/// <summary>
        /// Deletes a panel from the site.
		/// </summary>
		/// <param name="nodeto">The node transfer object to be deleted.</param>
		public void DeleteNode(NodeTO nodeto)
		{
            repository.Delete(typeof(Point), "NodeId = " + nodeto.NodeId.ToString());
            repository.Delete(typeof(Zone), "NodeId = " + Convert.ToString(nodeto.NodeId) + " AND SiteId = " + Convert.ToString(site.SiteId));
            repository.Delete(typeof(LogEntry), "NodeId = " + nodeto.NodeId.ToString());
            repository.Delete(typeof(HistoryEntry), "NodeId = " + nodeto.NodeId.ToString());

            repository.Delete(typeof(Node), "NodeId = " + Convert.ToString(nodeto.NodeId));

            // Notify any observers on this object that panel data has changed.
            if (OnNodeChanged != null)
            {
                List<NodeTO> nodestoUpdate = new List<NodeTO>();
                nodestoUpdate.Add(nodeto);
                OnNodeChanged(this, new EventArgs());
            } 

            // Update the empty status and mark the site as changed
			site.Empty = !NodesExists();
            site.Dirty = true;
            repository.Update(site, typeof(Site));

            // Reload the models for this view 
            ReloadData();
        }

		/// <summary>
		/// Deletes a list or panels from the site.
		/// </summary>
		/// <param name="nodes">A generic list of node transfer objects to be deleted.</param>
		public void DeleteNodes(IList<NodeTO> nodes)
		{
			foreach (NodeTO nodeto in nodes)
			{
                DeleteNode(nodeto);
            }

            // Notify any observers on this object that panel data has changed.
            if (OnNodeChanged != null)
            {
                OnNodeChanged(this, new EventArgs());
            }
		}

		/// <summary>
		/// Copies the points of a node to the OldPoints table.
		/// </summary>
		/// <param name="nodeto">The node transfer object whose points are copied.</param>
		public void CopyPointsForNode(NodeTO nodeto)
		{
            DataSet data_set = new DataSet();
            string sql;
            
            // Remove all rows from OldPoints
            sql = "DELETE OldPoints";
            repository.SqlQuery(sql);

            // Copy specific rows into OldPoints
            sql = "INSERT INTO OldPoints ([pointindex], [node], [loop], [zone], [address], [subaddress], [categoryid]) SELECT [pointindex], [node], [loop], [zone], [address], [subaddress], [categoryid] FROM Points WHERE Points.Nodeid = " + nodeto.NodeId.ToString();
            repository.SqlQuery(sql);
		}

		/// <summary>
		/// Applies categories to points which mach in the OldPoints table.
		/// </summary>
		public void ApplyExistingCategoriesToNewPoints()
		{
			// Get all of the points 
            List<object> points = new List<object>();
            Point point;
            string sql = "SELECT OldPoints.CategoryId, Points.PointId FROM OldPoints JOIN Points ON Points.Node = OldPoints.Node AND Points.Loop = OldPoints.Loop AND Points.Address = OldPoints.Address AND Points.SubAddress = OldPoints.SubAddress AND Points.Zone = OldPoints.Zone AND OldPoints.CategoryId <> '00000000-0000-0000-0000-000000000000'";
            DataSet ds = new DataSet();
            ds = repository.SqlQuery(sql);
            if (ds.Tables.Count > 0)
            {
			    foreach (DataRow dataRow_Point in ds.Tables[0].Rows)
			    {
                    point = new Point();
                    point.PointId = Convert.ToInt32(dataRow_Point["PointId"]);
                    point.CategoryId = (Guid)dataRow_Point["CategoryId"];
                    points.Add(point);
			    }
                repository.BulkUpdate(points, typeof(Point), "CategoryId");

                // Reload the views
                ReloadData();
            }
		}

        /// <summary>
        /// Gets the minimum node ids and network ids.
        /// </summary>
        /// <returns>The minimum id as an integer.</returns>
        public int GetMinNode()
        {
            return Node.GetMin();
        }

        /// <summary>
        /// Gets the maximum node ids and network ids.
        /// </summary>
        /// <returns>The maximum id as an integer.</returns>
        public int GetMaxNode()
        {
            return Node.GetMax();
        }

        /// <summary>
        /// Gets the minimum address.
        /// </summary>
        /// <returns>The minimum address as integer.</returns>
        public int GetMinAddress()
        {
            return Address.GetMin();
        }

        /// <summary>
        /// Gets the maximum address.
        /// </summary>
        /// <returns>The maximum address as integer.</returns>
        public int GetMaxAddress()
        {
            return Address.GetMax();
        }

        /// <summary>
        /// Gets the minimum sub address.
        /// </summary>
        /// <returns>The minimum sub address as integer.</returns>
        public int GetMinSubAddress()
        {
            return SubAddress.GetMin();
        }

        /// <summary>
        /// Gets the maximum sub address.
        /// </summary>
        /// <returns>The maximum sub address as integer.</returns>
        public int GetMaxSubAddress()
        {
            return SubAddress.GetMax();
        }

        /// <summary>
        /// Gets the minimum detector number.
        /// </summary>
        /// <returns>The minimum detector number as integer.</returns>
        public int GetMinDetectorNumber()
        {
            return DetectorNumber.GetMin();
        }

        /// <summary>
        /// Gets the maximum detector number.
        /// </summary>
        /// <returns>The maximum detector number as integer.</returns>
        public int GetMaxDetectorNumber()
        {
            return DetectorNumber.GetMax();
        }

        /// <summary>
        /// Gets the minimum Loop.
        /// </summary>
        /// <returns>The minimum loop as integer.</returns>
        public int GetMinLoop()
        {
            return Loop.GetMin();
        }

        /// <summary>
        /// Gets the maximum Loop.
        /// </summary>
        /// <returns>The maximum Loop as integer.</returns>
        public int GetMaxLoop()
        {
            return Loop.GetMax();
        }
#endregion Support File Regeneration

        #region Zones and Points
        /// <summary>
        /// Finds out if this panel has already been added to a site based on its network id and returns its identity in the database.
        /// </summary>
        /// <param name="nodeto">The node transfer object to search for.</param>
        /// <returns>The panel identity.</returns>
        public bool NodeExistsInSite(ref NodeTO nodeto)
        {
            bool exists = false;
            DataSet ds = new DataSet();

            ds = repository.Query(typeof(Node), "NetworkId = " + Convert.ToString(nodeto.NetworkId) + " AND SiteId = " + Convert.ToString(site.SiteId));

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                nodeto.NodeId = Convert.ToInt32(ds.Tables[0].Rows[0]["NodeId"]);
                exists = true;
            }
            return exists;
        }

        /// <summary>
        /// Gets all of the zones for this database.
        /// </summary>
        /// <returns></returns>
        public List<ZoneTO> GetZonesForSite(ref int done, int total)
        {
            List<ZoneTO> zonesfrom = new List<ZoneTO>();
            DataSet ds = new DataSet();

            ds = repository.Select(typeof(Zone));
            foreach (DataRow dataRow_Zone in ds.Tables[0].Rows)
            {
                ZoneTO zoneto = new ZoneTO();
                TOHelper.UpdateTOFromDataSet(zoneto, ds.Tables[0].Columns, dataRow_Zone);
                zonesfrom.Add(zoneto);
            }
            return zonesfrom;
        }

        /// <summary>
        /// Gets the minimum zone.
        /// </summary>
        /// <returns>The minimum zone as an integer.</returns>
        public int GetMinZone()
        {
            return Zone.GetMin();
        }

        /// <summary>
        /// Gets the maximum zone.
        /// </summary>
        /// <returns>The maximum zone as an integer.</returns>
        public int GetMaxZone()
        {
            return Zone.GetMax();
        }

        /// <summary>
        /// Gets the Zone for the selected number.
        /// </summary>
        /// <param name="number">The Zone number.</param>
        /// <returns>The zone transfer object.</returns>
        public ZoneTO GetZoneForSite(int number)
        {
            DataRow datarow_Temp;
            ZoneTO zoneto = new ZoneTO();
            DataSet ds = repository.Query(typeof(Zone), "Number = " + Convert.ToString(number) + " AND SiteId = " + site.SiteId);
            if (ds.Tables[0].Rows.Count > 0)
            {
                datarow_Temp = ds.Tables[0].Rows[0];
                TOHelper.UpdateTOFromDataSet(zoneto, ds.Tables[0].Columns, datarow_Temp);
            }
            return zoneto;
        }

        /// <summary>
        /// Gets all of the points from the database.
        /// </summary>
        /// <param name="condition">Not used.</param>
        /// <returns>A list of point transfer objects.</returns>
        public IList<PointTO> GetPointsForSite(string condition)
        {
            IList<PointTO> pointsfrom = new List<PointTO>();

            pointsfrom.Clear();
            DataSet ds = repository.Select(typeof(Point));
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow datarow_Point in ds.Tables[0].Rows)
                {
                    PointTO pointto = new PointTO(datarow_Point);
                    pointsfrom.Add(pointto);
                }
            }
            return pointsfrom;
        }

        /// <summary>
        /// Gets the number of points.
        /// </summary>
        /// <returns>The number of points.</returns>
        public int GetPointsCount()
        {
          DataSet data_set = repository.SqlQuery("SELECT COUNT(*) FROM POINTS");
          return Convert.ToInt32(data_set.Tables[0].Rows[0][0]);
        }
        #endregion Zones and Points

        #region Categories
        /// <summary>
		/// Gets a generic list of all of the categories in the database
		/// </summary>
		/// <returns>A list of category transfer objects</returns>
		public List<CategoryTO> GetCategories()
        {
            List<CategoryTO> categoriesfrom = new List<CategoryTO>();
            DataSet ds = new DataSet();
            ds = repository.Select(typeof(Category));
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dataRow_Category in ds.Tables[0].Rows)
                {
                    CategoryTO categoryto = new CategoryTO();
                    TOHelper.UpdateTOFromDataSet(categoryto, ds.Tables[0].Columns, dataRow_Category);
                    categoriesfrom.Add(categoryto);
                }
                // sort by filename then title
                categoriesfrom.Sort(delegate(CategoryTO p1, CategoryTO p2)
                                       {
                                           return p1.Filename.CompareTo(p2.Filename) != 0
                                                      ? p1.Filename.CompareTo(p2.Filename)
                                                      : p1.Title.CompareTo(p2.Title);
                                       });
            }
            return categoriesfrom;
        }

        /// <summary>
        /// Gets a list of all of the filenames associated with categories
        /// </summary>
        public List<string> GetCategoryFiles()
        {
            List<string> filenames = new List<string>();
            DataSet ds = new DataSet();
            ds = repository.Select(typeof(Category));
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dataRow_Category in ds.Tables[0].Rows)
                {
                    CategoryTO categoryto = new CategoryTO();
                    TOHelper.UpdateTOFromDataSet(categoryto, ds.Tables[0].Columns, dataRow_Category);
                    if (filenames.Contains(categoryto.Filename) == false)
                    {
                        filenames.Add(categoryto.Filename);
                    }
                }
            }
            // sort by filename
            filenames.Sort(delegate(string filename1, string filename2) { return filename1.CompareTo(filename2); });

            return filenames;
        }

        /// <summary>
		/// Gets the list of all categories in a filename.
		/// </summary>
		/// <param name="filename">The base name of the category file.</param>
		/// <returns>A list of category transfer objects.</returns>
		public List<CategoryTO> GetCategoriesForFile(string filename)
        {
            List<CategoryTO> categories = new List<CategoryTO>();
            DataSet ds = new DataSet();
            ds = repository.Query(typeof(Category), "Filename LIKE '" + EscapeQueryValue(filename) + "'");
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dataRow_DataSAPCATG in ds.Tables[0].Rows)
                {
                    CategoryTO categoryto = new CategoryTO();
                    TOHelper.UpdateTOFromDataSet(categoryto, ds.Tables[0].Columns, dataRow_DataSAPCATG);
                    categories.Add(categoryto);
                }
            }

            return categories;
        }

        /// <summary>
        /// Returns a list of category transfer objects that have been used to categorise points
        /// </summary>
        /// <returns>A list of category transfer objects</returns>
        public List<CategoryTO> GetCategoriesInUse()
        {
            List<CategoryTO> categories = new List<CategoryTO>();
            List<Guid> identities = new List<Guid>();
            DataSet ds = new DataSet();
            ds = repository.Query(typeof(Point), "CategoryId <> '" + Guid.Empty.ToString() + "'");
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow datarow_Temp in ds.Tables[0].Rows)
                {
                    Guid guid_temp = (Guid)datarow_Temp["CategoryId"];
                    if (identities.Contains(guid_temp) == false)
                    {
                        identities.Add(guid_temp);
                    }
                }
                foreach (Guid identity in identities)
                {
                    CategoryTO categoryto = new CategoryTO();
                    categoryto.CategoryId = identity;
                    CategoryTO categoryto1 = GetCategory(categoryto);
                    if (categoryto1 != null)
                    {
                        categories.Add(categoryto1);
                    }
                }
                return categories;
            }
            return categories;
        }

        /// <summary>
        /// Get the total number of categories available 
        /// </summary>
        /// <returns>A total number of categories</returns>
        public int GetCategoryCount()
        {
            int count = 0;
            DataSet ds = new DataSet();
            ds = repository.Select(typeof(Category));
            if (ds.Tables.Count > 0)
            {
                count = ds.Tables[0].Rows.Count;
            }
            return count;
        }

        /// <summary>
        /// Returns a list of IndexedValues of category titles and their identities.
        /// </summary>
        /// <returns></returns>
        public List<IndexedValue> GetCategoriesAsObject()
        {
            IndexedValue value;
            List<IndexedValue> categories = new List<IndexedValue>();
            foreach (CategoryTO categoryto in GetCategories())
            {
                value = new IndexedValue(categoryto.CategoryId, categoryto.Title);
                categories.Add(value);
            }
            categories.Sort(delegate(IndexedValue value1, IndexedValue value2) { return ((string)value1.Value).CompareTo((string)value2.Value); });

            return categories;
        }

        /// <summary>
        /// Gets the file path of the Category File
        /// </summary>
        public string GetCategoryFilePath()
        {
            return application_data_path + @"\Categories\" + resource_manager.GetString("Str_Categories") + ".ssf";
        }

        /// <summary>
		/// Insert a category to the database.
        /// </summary>
        /// <param name="categoryto">Category Transfer object.</param>
		public Guid InsertCategory(CategoryTO categoryto)
		{
			Category category = new Category();
			categoryto.CategoryId = Guid.NewGuid();
			TOHelper.UpdateDomainFromTO(categoryto, category);
			repository.InsertAsGuid(category, typeof(Category));

			// Update the corresponding file with the new category
			UpdateCategoryFile(categoryto.Filename);

			if (OnCategoryChange != null)
			{
				OnCategoryChange(CategoryActions.INSERT, categoryto);
			}

			return categoryto.CategoryId;
		}

		/// <summary>
		/// Deletes a category from the database.
		/// </summary>
		/// <param name="categoryto">The category transfer object to be deleted.</param>
		public void DeleteCategory(CategoryTO categoryto)
		{
            DataSet data_set;

            Category category = new Category();
            CategoryTO categoryto1 = new CategoryTO();

            // get filename
            TOHelper.UpdateDomainFromTO(categoryto, category);
            data_set = repository.Query(typeof(Category), "CategoryId = '" + categoryto.CategoryId.ToString() + "'");
            repository.Delete(category, typeof(Category));
            TOHelper.UpdateTOFromDataSet(categoryto1, data_set.Tables[0].Columns, data_set.Tables[0].Rows[0]);

            // Update the corresponding file with the new category
            UpdateCategoryFile(categoryto1.Filename);
            
			if (OnCategoryChange != null)
			{
				OnCategoryChange(CategoryActions.DELETE, categoryto);
			}
		}

		/// <summary>
		/// Updates a category from the database.
		/// </summary>
		/// <param name="categoryto">The category transfer object to be updated.</param>
		public void UpdateCategory(CategoryTO categoryto)
		{
            Category category = new Category();
            TOHelper.UpdateDomainFromTO(categoryto, category);
            repository.Update(category, typeof(Category));

            // Update the corresponding file with the new category
            UpdateCategoryFile(categoryto.Filename);			

			if (OnCategoryChange != null)
			{
				OnCategoryChange(CategoryActions.UPDATE, categoryto);
			}
		}

		/// <summary>
		/// Removes a category from all the points in the database
		/// </summary>
		/// <param name="categoryto">The category transfer object to be used as a point qualifier.</param>
		public void RemoveCategoryFromPoints(CategoryTO categoryto)
        {
            repository.QueryUpdateColumn(typeof(Point), "CategoryId", "CategoryId = '" + categoryto.CategoryId.ToString() + "'", Guid.Empty);

			// Set the site as dirty
			site.Dirty = true;
            repository.Update(site, typeof(Site));

            // Reload the category files used to show points
            ReloadData();
		}

		/// <summary>
		/// Determines if a category is being used on any points in the loaded site.
		/// </summary>
		/// <param name="category_id">The identifier of the category.</param>
		/// <returns>True if the category is being used in any points.</returns>
		public bool IsCategoryAssigned(Guid category_id)
		{
            bool category_exists = false;
            DataSet data_set = repository.Query(typeof(Point), "CategoryId = '" + category_id.ToString() + "'");
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
            {
                category_exists = true;
            }

            return category_exists;
		}

        /// <summary>
        /// Determines if a category is used in a filter condition.
        /// </summary>
        /// <param name="category_id">Category identifier.</param>
        /// <returns>True if category used in filter, false otherwise.</returns>
        public bool IsCategoryInFilter(Guid category_id)
        {
            bool category_exists = false;
            DataSet data_set = repository.Query(typeof(Condition), "ColumnName LIKE 'CategoryId' AND ValueString LIKE '" + category_id.ToString() + "'");
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
            {
                category_exists = true;
            }

            return category_exists;
        }
		/// <summary>
		/// Return the matching category transfer object related to the passed arguments
		/// </summary>
		/// <param name="categoryto">Category transfer object used to search for its equivalent object in the database.</param>
		/// <returns>The matching category transfer object or null if not exisiting in the database</returns>
        public CategoryTO GetCategory(CategoryTO categoryto)
        {
            DataSet data_set = new DataSet();
            CategoryTO return_value = null;

            data_set = repository.Query(typeof(Category), "CategoryId = '" + categoryto.CategoryId.ToString() + "'");

            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count == 1)
            {
                return_value = new CategoryTO();
                // Copy into the new Category Transfer object everything except the points collection.
                return_value.CategoryId = (Guid)data_set.Tables[0].Rows[0]["CategoryId"];
                return_value.Colour = Convert.ToInt32(data_set.Tables[0].Rows[0]["Colour"]);
                return_value.Description = Convert.ToString(data_set.Tables[0].Rows[0]["Description"]);
                return_value.Title = Convert.ToString(data_set.Tables[0].Rows[0]["Title"]);
                return_value.Filename = Convert.ToString(data_set.Tables[0].Rows[0]["Filename"]);
            }


            return return_value;
        }

        /// <summary>
        /// Check if the category title exists in the named category file and returns the identity so it can be
        /// overwritten.
        /// </summary>
        /// <param name="filename">The base name of the category file.</param>
        /// <param name="title">The category title to be found.</param>
        /// <returns>True if the category title exists.</returns>
        public bool CategoryTitleExists(string filename, string title, out System.Guid id)
        {
            bool exists = false;
            id = System.Guid.Empty;
            DataSet data_set = new DataSet();

            data_set = repository.Query(typeof(Category), "Title LIKE '" + EscapeQueryValue(title) + "' AND Filename LIKE '" + EscapeQueryValue(filename) + "'");
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count == 1)
            {
                exists = true;
                id = (Guid)data_set.Tables[0].Rows[0]["CategoryId"];
            }

            return exists;
        }

        /// <summary>
        /// Sets the category identifier of a selection of points.
        /// </summary>
        /// <param name="categoryto">The identifier of the set of points.</param>
        /// <param name="points">A list of points.</param>
        /// <param name="selected_all">Sets all points to the category.</param>
        public void AssignCategory(CategoryTO categoryto, IList<PointTO> points, bool selected_all)
        {
            List<object> point_lists = new List<object>();
            string sql;
            int id=-1;
            IList<PointTO> current_list;
            PointTO current_start_element, current_end_element;

            if (!selected_all)
            {
                if (points.Count > 0)
                {
                    // Mark the Site as dirty to indicate that we will need to re-save later.
                    site.Dirty = true;
                    repository.Update(site, typeof(Site));

                    // break up points into a list of lists of consecutive points where first item in list
                    // is consecutive to the previous list, and last item in list is consecutive to the next
                    // list. This is to enable the use of a more efficient SQL query.
                    current_list = new List<PointTO>();
                    point_lists.Add(current_list);
                    foreach (PointTO pointto in points)
                    {
                        if ((pointto.PointId == (id + 1)) || (id == -1))
                        {
                            current_list.Add(pointto);
                            id = pointto.PointId;
                        }
                        else
                        {
                            current_list = new List<PointTO>();
                            point_lists.Add(current_list);
                            current_list.Add(pointto);
                            id = pointto.PointId;
                        }
                    }
                    // For each list update the database using the first and last id values (inclusive) to update something like:
                    // Update POINTS Set CategoryId = '[00000000-0000-0000-0000-000000000000]' WHERE PointId BETWEEN 4 AND 5
                    // Which will update points with id's 4 and 5 with the CategoryId '[00000000-0000-0000-0000-000000000000]'
                    foreach (List<PointTO> current_point_list in point_lists)
                    {
                        current_start_element = current_point_list[0];
                        current_end_element = current_point_list[current_point_list.Count - 1];
                        sql = "UPDATE POINTS SET CategoryId = '" + categoryto.CategoryId.ToString() + "' WHERE PointId BETWEEN " + current_start_element.PointId.ToString() + " AND " + current_end_element.PointId.ToString();
                        repository.SqlQuery(sql);
                    }

                    // Re read the database into the available views
                    ReloadData();
                }
            }
            else
            {
                // Update all rows using a slightly different bit of the SQL syntax
                sql = "UPDATE POINTS SET CategoryId = '" + categoryto.CategoryId.ToString() + "'";
                repository.SqlQuery(sql);

                // Re read the database into the available views
                ReloadData();
            }
        }

        /// <summary>
        /// Unsets the category of the selected set of points.
        /// </summary>
        /// <param name="points">A list of points.</param>
        /// <param name="selected_all">Sets all points to the category</param>
        public void UnAssignCategory(IList<PointTO> points, bool selected_all)
        {
            List<object> point_lists = new List<object>();

            string sql;

            int id=-1;
            IList<PointTO> current_list;
            PointTO current_start_element, current_end_element;

            if (points.Count > 0)
            {
                // Mark the Site as dirty to indicate that we will need to re-save later.
                site.Dirty = true;
                repository.Update(site, typeof(Site));

                // break up points into a list of lists of consecutive points where first item in list
                // is consecutive to the previous list, and last item in list is consecutive to the next
                // list. This is to enable the use of a more efficient SQL query.
                current_list = new List<PointTO>();
                point_lists.Add(current_list);
                foreach (PointTO pointto in points)
                {
                    if ((pointto.PointId == (id + 1)) || (id == -1))
                    {
                        current_list.Add(pointto);
                        id = pointto.PointId;
                    }
                    else
                    {
                        current_list = new List<PointTO>();
                        point_lists.Add(current_list);
                        current_list.Add(pointto);
                        id = pointto.PointId;
                    }
                }
                // For each list update the database using the first and last id values (inclusive) to update something like:
                // Update POINTS Set CategoryId = '[00000000-0000-0000-0000-000000000000]' WHERE PointId BETWEEN 4 AND 5
                // Which will update points with id's 4 and 5 with the CategoryId '[00000000-0000-0000-0000-000000000000]'
                foreach (List<PointTO> current_point_list in point_lists)
                {
                    current_start_element = current_point_list[0];
                    current_end_element = current_point_list[current_point_list.Count - 1];
                    sql = "UPDATE POINTS SET CategoryId = '" + Guid.Empty.ToString() + "' WHERE PointId BETWEEN " + current_start_element.PointId.ToString() + " AND " + current_end_element.PointId.ToString();
                    repository.SqlQuery(sql);
                }

                // Re read the database into the available views
                ReloadData();
            }
            else if (selected_all)
            {
                sql = "UPDATE POINTS SET CategoryId = '" + Guid.Empty.ToString() + "'";
                repository.SqlQuery(sql);
                // Re read the database into the available views
                ReloadData();
            }
        }

        /// <summary>
        /// Find out if a category has already been assigned to a the selected set of points.
        /// </summary>
        /// <param name="points">A list of points.</param>
        /// <returns>true if some categories have already been assigned to a point.</returns>
        public bool CategoryAssignedInPoints(IList<PointTO> points)
        {
            bool assigned = false;

            // Find out if all the points have not been assigned a category
            foreach (PointTO point in points)
            {
                if (point.CategoryId != Guid.Empty)
                {
                    assigned = true;
                    break;
                }
            }
            return assigned;
        }

		/// <summary>
		/// Imports the categories contained in the file path speified.
		/// </summary>
		/// <param name="filename">The file path.</param>
		/// <returns>Returns true if the file was loaded OK.</returns>
		public bool ImportCategories(string filename)
		{
            bool ok = true;
            Guid id;
			IList<Guid> new_category_identities = new List<Guid>();
            CategoryFileTO categoryfileto = new CategoryFileTO();
            TitleExistsEventArgs title_exists_args = null;

			FileServices fileservices = new FileServices(new FileServiceServiceTool());

			try
			{
				// Open the file
				CategoryFileTO new_categories_filfileto = (CategoryFileTO)fileservices.Open(filename, typeof(CategoryFileTO), file_compression);
				foreach (CategoryTO categoryto in new_categories_filfileto.Categories)
				{
					if (CategoryExists(categoryto.CategoryId) == false)
					{
                        if (CategoryTitleExists(resource_manager.GetString("Str_Categories"), categoryto.Title, out id) == true)
                        {
                            if (OnTitleExists != null)
                            {
                                title_exists_args = new TitleExistsEventArgs(categoryto);
                                OnTitleExists(this, title_exists_args);
                            }
                        }
                        if (CategoryTitleExists(resource_manager.GetString("Str_Categories"), categoryto.Title, out id) == false)
                        {
                            categoryfileto.Categories.Add(categoryto);
                        }
					}
				}
				// Add the file to the database
				if (categoryfileto.Categories.Count > 0)
				{
                    AddCategoryFileToDatabase(resource_manager.GetString("Str_Categories") + ".ssf", categoryfileto, ref new_category_identities);
					// Update the current file so the new categories are save in the default file
					UpdateCategoryFile(resource_manager.GetString("Str_Categories"));
				}
			}
			catch
			{
				// Notify user that file has failed to open
                ok = false;
			}
            return ok;
		}

		/// <summary>
		/// Determines if a category exists given the category identifier.
		/// </summary>
		/// <param name="category_id">The category identifier.</param>
		/// <returns>True if the category exists.</returns>
		public bool CategoryExists(Guid category_id)
		{
            bool category_exists = false;
            DataSet data_set = new DataSet();
            string condition;

            // Check if it exists in the database
            condition = "CategoryId LIKE '" + category_id.ToString() + "' AND Filename LIKE 'categories'";
            data_set = repository.Query(typeof(Category), condition);
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
            {
                if ((Guid)data_set.Tables[0].Rows[0]["CategoryId"] == category_id)
                {
                    category_exists = true;
                }
            }
            return category_exists;
		}

		/// <summary>
		/// Determines if any categories exist in the default category file.
		/// </summary>
		/// <returns>True if categories exist in the default file.</returns>
        public bool CategoriesExistInDefaultFile()
		{
            bool category_exists = false;
            DataSet data_set = new DataSet();
            string condition;

            // Check if it exists in the database
            condition = "Filename LIKE 'categories'";
            data_set = repository.Query(typeof(Category), condition);
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
            {
                category_exists = true;
            }

            return category_exists;
		}

		#endregion Categories

		#region Filters

		/// <summary>
		/// Inserts a filter into the database.
		/// </summary>
		/// <param name="filterto">The filter transfer object.</param>
		/// <returns>The filter identity.</returns>
		public int InsertFilter(FilterTO filterto)
		{
            // insert the filter values
            Filter filter = new Filter();
            TOHelper.UpdateDomainFromTO(filterto, filter);
            int filter_identity = repository.Insert(filter, typeof(Filter));
            filterto.FilterId = filter_identity;

            // insert the group values
            Group group;
            int group_identity;

            foreach (GroupTO groupto in filterto.Groups)
            {
                group = new Group();
                groupto.FilterId = filter_identity;
                TOHelper.UpdateDomainFromTO(groupto, group);
                group_identity = repository.Insert(group, typeof(Group));

                Condition condition;
                foreach (ConditionTO conditionto in groupto.Conditions)
                {
                    condition = new Condition();
                    conditionto.GroupId = group_identity;
                    TOHelper.UpdateDomainFromTO(conditionto, condition);
                    repository.Insert(condition, typeof(Condition));
                }
            }

            Operand operand;
            foreach (OperandTO operandto in filterto.Operands)
            {
                operand = new Operand();
                operandto.FilterId = filter_identity;
                TOHelper.UpdateDomainFromTO(operandto, operand);
                repository.Insert(operand, typeof(Operand));
            }

			// Update the corresponding file with the new filter            
			UpdateFilterFile();

			if (OnFilterChange != null)
			{
				OnFilterChange(FilterActions.INSERT, filterto);
			}

			return filter_identity;
		}

        /// <summary>
        /// Gets a list of all the filters for all the files.
        /// </summary>
        /// <returns>A list of filter transfer objects.</returns>
        public List<FilterTO> GetFilters()
        {
            FilterTO filterto;
            GroupTO groupto;
            ConditionTO conditionto;
            OperandTO operandto;

            List<FilterTO> filtersfrom = new List<FilterTO>();
            DataSet data_set_filter = new DataSet();
            DataSet data_set_group = new DataSet();
            DataSet data_set_condition = new DataSet();
            DataSet data_set_operand = new DataSet();

            // Get the filter rows first
            data_set_filter = repository.Select(typeof(Filter));

            if (data_set_filter.Tables.Count > 0)
            {
                foreach (DataRow data_row_filter in data_set_filter.Tables[0].Rows)
                {
                    filterto = new FilterTO();
                    TOHelper.UpdateTOFromDataSet(filterto, data_set_filter.Tables[0].Columns, data_row_filter);

                    // Get the groups
                    data_set_group = repository.Query(typeof(Group), "FilterId = " + filterto.FilterId.ToString());

                    foreach (DataRow data_row_group in data_set_group.Tables[0].Rows)
                    {
                        groupto = new GroupTO();
                        TOHelper.UpdateTOFromDataSet(groupto, data_set_group.Tables[0].Columns, data_row_group);

                        // Get the conditions
                        data_set_condition = repository.Query(typeof(Condition), "GroupId = " + groupto.GroupId.ToString());

                        foreach (DataRow data_row_condition in data_set_condition.Tables[0].Rows)
                        {
                            conditionto = new ConditionTO();
                            TOHelper.UpdateTOFromDataSet(conditionto, data_set_condition.Tables[0].Columns, data_row_condition);
                            groupto.Conditions.Add(conditionto);
                        }
                        filterto.Groups.Add(groupto);
                    }

                    // Get the operands
                    data_set_operand = repository.Query(typeof(Operand), "FilterId = " + filterto.FilterId.ToString());
                    if (data_set_operand.Tables.Count > 0)
                    {
                        foreach (DataRow data_row_operand in data_set_operand.Tables[0].Rows)
                        {
                            operandto = new OperandTO();
                            TOHelper.UpdateTOFromDataSet(operandto, data_set_operand.Tables[0].Columns, data_row_operand);
                            filterto.Operands.Add(operandto);
                        }
                    }

                    filtersfrom.Add(filterto);
                }
            }
            filtersfrom.Sort(delegate(FilterTO p1, FilterTO p2)
                                 {
                                     return p1.Filename.CompareTo(p2.Filename) != 0
                                                ? p1.Filename.CompareTo(p2.Filename)
                                                : p1.Title.CompareTo(p2.Title);
                                 });
            return filtersfrom;
        }

        /// <summary>
        /// Gets a list of all the filters for the default file.
        /// </summary>
        /// <returns>A list of filter transfer objects.</returns>
        public List<FilterTO> GetFiltersForDefaultFile()
        {
            FilterTO filterto;
            GroupTO groupto;
            ConditionTO conditionto;
            OperandTO operandto;

            List<FilterTO> filtersfrom = new List<FilterTO>();
            DataSet data_set_filter = new DataSet();
            DataSet data_set_group = new DataSet();
            DataSet data_set_condition = new DataSet();
            DataSet data_set_operand = new DataSet();

            // Get the filter rows first
            data_set_filter = repository.Query(typeof(Filter), "Filename LIKE '" + resource_manager.GetString("Str_Filters") + "'");

            if (data_set_filter.Tables.Count > 0)
            {
                foreach (DataRow data_row_filter in data_set_filter.Tables[0].Rows)
                {
                    filterto = new FilterTO();
                    TOHelper.UpdateTOFromDataSet(filterto, data_set_filter.Tables[0].Columns, data_row_filter);

                    // Get the groups
                    data_set_group = repository.Query(typeof(Group), "FilterId = " + filterto.FilterId.ToString());

                    foreach (DataRow data_row_group in data_set_group.Tables[0].Rows)
                    {
                        groupto = new GroupTO();
                        TOHelper.UpdateTOFromDataSet(groupto, data_set_group.Tables[0].Columns, data_row_group);

                        // Get the conditions
                        data_set_condition = repository.Query(typeof(Condition), "GroupId = " + groupto.GroupId.ToString());

                        foreach (DataRow data_row_condition in data_set_condition.Tables[0].Rows)
                        {
                            conditionto = new ConditionTO();
                            TOHelper.UpdateTOFromDataSet(conditionto, data_set_condition.Tables[0].Columns, data_row_condition);
                            groupto.Conditions.Add(conditionto);
                        }
                        filterto.Groups.Add(groupto);
                    }

                    // Get the operands
                    data_set_operand = repository.Query(typeof(Operand), "FilterId = " + filterto.FilterId.ToString());
                    if (data_set_operand.Tables.Count > 0)
                    {
                        foreach (DataRow data_row_operand in data_set_operand.Tables[0].Rows)
                        {
                            operandto = new OperandTO();
                            TOHelper.UpdateTOFromDataSet(operandto, data_set_operand.Tables[0].Columns, data_row_operand);
                            filterto.Operands.Add(operandto);
                        }
                    }

                    filtersfrom.Add(filterto);
                }
            }
            return filtersfrom;
        }

		/// <summary>
		/// Gets a generic list of all filter filenames..
		/// </summary>
		/// <returns>A generic list of filter filenames.</returns>
        public List<string> GetFilterFiles()
        {
            List<string> filenames = new List<string>();
            DataSet data_set = new DataSet();
            data_set = repository.Select(typeof(Filter));
            if (data_set.Tables.Count > 0)
            {
                foreach (DataRow data_row_filter in data_set.Tables[0].Rows)
                {
                    FilterTO filterto = new FilterTO();
                    TOHelper.UpdateTOFromDataSet(filterto, data_set.Tables[0].Columns, data_row_filter);
                    if (filenames.Contains(filterto.Filename) == false)
                    {
                        filenames.Add(filterto.Filename);
                    }
                }
            }
            // sort by filename
            filenames.Sort(delegate(string filename1, string filename2) { return filename1.CompareTo(filename2); });

            return filenames;
        }

        /// <summary>
        /// Deletes a filter from the database.
        /// </summary>
        /// <param name="filterto">The filter to be deleted.</param>
        public void DeleteFilter(FilterTO filterto)
        {
            foreach (DataRow data_row_group in repository.Query(typeof(Group), "FilterId = " + filterto.FilterId.ToString()).Tables[0].Rows)
            {
                repository.Delete(typeof(Condition), "GroupId = " + Convert.ToString(data_row_group["GroupId"]));
            }
            repository.Delete(typeof(Group), "FilterId = " + filterto.FilterId.ToString());
            repository.Delete(typeof(Operand), "FilterId = " + filterto.FilterId.ToString());
            repository.Delete(typeof(Filter), "FilterId = " + filterto.FilterId.ToString());

            UpdateFilterFile();

            if (OnFilterChange != null)
            {
                OnFilterChange(FilterActions.DELETE, filterto);
            }
        }

        /// <summary>
        /// Updates a filter in the database.
        /// </summary>
        /// <param name="filterto">The filter to be updated.</param>
        public void UpdateFilter(FilterTO filterto)
        {

            // delete the group values
            foreach (GroupTO groupto in filterto.Groups)
            {
                repository.Delete(typeof(Condition), "GroupId = " + groupto.GroupId.ToString());
            }
            repository.Delete(typeof(Group), "FilterId = " + filterto.FilterId.ToString());

            // delete the operands
            repository.Delete(typeof(Operand), "FilterId = " + filterto.FilterId.ToString());

            // update the filter values
            Filter filter = new Filter();
            TOHelper.UpdateDomainFromTO(filterto, filter);
            repository.Update(filter, typeof(Filter));

            // insert the new group values
            Group group;
            int group_identity;

            foreach (GroupTO groupto in filterto.Groups)
            {
                group = new Group();
                groupto.FilterId = filterto.FilterId;
                TOHelper.UpdateDomainFromTO(groupto, group);
                group_identity = repository.Insert(group, typeof(Group));

                Condition condition;
                foreach (ConditionTO conditionto in groupto.Conditions)
                {
                    condition = new Condition();
                    conditionto.GroupId = group_identity;
                    TOHelper.UpdateDomainFromTO(conditionto, condition);
                    repository.Insert(condition, typeof(Condition));
                }
            }

            Operand operand;
            foreach (OperandTO operandto in filterto.Operands)
            {
                operand = new Operand();
                operandto.FilterId = filterto.FilterId;
                TOHelper.UpdateDomainFromTO(operandto, operand);
                repository.Insert(operand, typeof(Operand));
            }

            // Update the file with changes
            UpdateFilterFile();
            
			if (OnFilterChange != null)
			{
				OnFilterChange(FilterActions.UPDATE, filterto);
			}
        }

        /// <summary>
        /// Gets a filter.        
        /// </summary>
        /// <param name="filterto">The filter transfer object to be retrieved.</param>
        /// <returns>A filter transfer object.</returns>
        public FilterTO GetFilter(FilterTO filterto)
        {
            FilterTO filterto1 = null;
            GroupTO groupto;
            ConditionTO conditionto;
            OperandTO operandto;

            List<FilterTO> filtersfrom = new List<FilterTO>();
            DataSet data_set_filter = new DataSet();
            DataSet data_set_group = new DataSet();
            DataSet data_set_condition = new DataSet();
            DataSet data_set_operand = new DataSet();


            // Get the filter rows first
            data_set_filter = repository.Query(typeof(Filter), "FilterId = " + filterto.FilterId.ToString());

            if (data_set_filter.Tables.Count > 0 && data_set_filter.Tables[0].Rows.Count > 0)
            {
                filterto1 = new FilterTO();
                TOHelper.UpdateTOFromDataSet(filterto1, data_set_filter.Tables[0].Columns, data_set_filter.Tables[0].Rows[0]);

                // Get the groups
                data_set_group = repository.Query(typeof(Group), "FilterId = " + filterto.FilterId.ToString());

                foreach (DataRow data_row_group in data_set_group.Tables[0].Rows)
                {
                    groupto = new GroupTO();
                    TOHelper.UpdateTOFromDataSet(groupto, data_set_group.Tables[0].Columns, data_row_group);

                    // Get the conditions
                    data_set_condition = repository.Query(typeof(Condition), "GroupId = " + groupto.GroupId.ToString());

                    foreach (DataRow data_row_condition in data_set_condition.Tables[0].Rows)
                    {
                        conditionto = new ConditionTO();
                        TOHelper.UpdateTOFromDataSet(conditionto, data_set_condition.Tables[0].Columns, data_row_condition);
                        groupto.Conditions.Add(conditionto);
                    }
                    filterto1.Groups.Add(groupto);
                }

                // Get the operands
                data_set_operand = repository.Query(typeof(Operand), "FilterId = " + filterto.FilterId.ToString());
                if (data_set_operand.Tables.Count > 0)
                {
                    foreach (DataRow data_row_operand in data_set_operand.Tables[0].Rows)
                    {
                        operandto = new OperandTO();
                        TOHelper.UpdateTOFromDataSet(operandto, data_set_operand.Tables[0].Columns, data_row_operand);
                        filterto1.Operands.Add(operandto);
                    }
                }
            }

            return filterto1;
        }

        /// <summary>
        /// Check if the filter title exists and returns the identity so it can be
        /// overwritten.
        /// </summary>
        /// <param name="title">The filter title to be found.</param>
        /// <param name="id">The filter identifier.</param>
        /// <returns>True if exists, false otherwise</returns>
        public bool FilterTitleExists(string title, out int id)
        {
            bool exists = false;
            id = -1;
            DataSet data_set = new DataSet();

            data_set = repository.Query(typeof(Filter), "Title LIKE '" + EscapeQueryValue(title) + "'");
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
            {
                exists = true;
                foreach (DataRow data_row in data_set.Tables[0].Rows)
                {
                    if (Convert.ToString(data_row["Filename"]) == resource_manager.GetString("Str_Filters"))
                    {
                        id = Convert.ToInt32(data_row["FilterId"]);
                    }
                }
            }
            return exists;
        }

        /// <summary>
        /// Check title, description, query and filename to see if a filter exists.
        /// </summary>
        /// <param name="filename">The file where the filter may exist.</param>
        /// <param name="title">The filter title to check.</param>
        /// <param name="description">The filter description to check.</param>
        /// <param name="query">The filter query to check.</param>
        /// <returns>true if filter exists in filename, false otherwise.</returns>
        private bool FilterExists(string title, string description, string query, string filename)
        {
            bool filter_exists = false;
            DataSet data_set = new DataSet();
            string condition;

            // Check if it exists in the database
            condition = "Title LIKE '" + EscapeQueryValue(title) + "' AND Filename LIKE '" + EscapeQueryValue(filename) + "'";
            data_set = repository.Query(typeof(Filter), condition);
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
            {
                if ((Convert.ToString(data_set.Tables[0].Rows[0]["Query"]) == query) &&
                    (Convert.ToString(data_set.Tables[0].Rows[0]["Description"]) == description))
                {
                    filter_exists = true;
                }
            }
            return filter_exists;
        }

        /// <summary>
        /// Check if filters exists in the "filters" file
        /// </summary>
        /// <returns>true if filters exist in default file, false otherwise.</returns>
        public bool FiltersExistInDefaultFile()
        {
            bool filter_exists = false;
            DataSet data_set = new DataSet();
            string condition;

            // Check if it exists in the database
            condition = "Filename LIKE 'filters'";
            data_set = repository.Query(typeof(Filter), condition);
            if (data_set.Tables.Count > 0 && data_set.Tables[0].Rows.Count > 0)
            {
                filter_exists = true;
            }

            return filter_exists;
        }
		#endregion Filters

		#region Communications
		/// <summary>
		/// Starts the communcation object, downloading data from the panel.
		/// Raises the StartPanelDownload event before the operation starts.
		/// Raises the EndPanelDownload event after the operation completes.
		/// </summary>
		public bool StartPanelDownload()
		{
            communicationService = new CommunicationService(new CommunicationServiceServiceTool(repository, site, registry_services));

            if (OnIdentityReceived != null)
            {
                communicationService.OnIdentityReceived += new IdentityReceivedEventHandler(IdentityReceived);
            }
            if (OnDownloadProgressChanged != null)
            {
                communicationService.OnDownloadProgressChanged += new DownloadProgressEventHandler(DownloadProgressChanged);
            }
            if (OnCommunicationComplete != null)
            {
                communicationService.OnCommunicationComplete += new CommunicationCompleteEventHandler(CommunicationComplete);
            }
            if (OnDataUpdateBegin != null)
            {
                communicationService.OnDataUpdateBegin += new DataUpdateBeginEventHandler(DataUpdateBegin);
            }
            if (OnDataUpdateEnd != null)
            {
                communicationService.OnDataUpdateEnd += new DataUpdateEndEventHandler(OnDataUpdateEnd);
            }
            if (OnNodeChanged != null)
            {
                communicationService.OnNodeChanged += new NodeChangedEventHandler(OnNodeChanged);
            }

            return communicationService.Download();
		}

        /// <summary>
        /// Event handler for when the data update end event occurs in the communications DLL.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Arguments associated with this method call.</param>
        private void DataUpdateEnd(object sender, EventArgs e)
        {
            if (OnDataUpdateEnd != null)
            {
                OnDataUpdateEnd(this, e);
            }
        }

        /// <summary>
        /// Event handler for the data update begin event from the communications DLL.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Arguments associated with this method call.</param>
        private void DataUpdateBegin(object sender, EventArgs e)
        {
            if (OnDataUpdateBegin != null)
            {
                OnDataUpdateBegin(this, e);
            }
        }

        /// <summary>
        /// Event handler for the Identity Received event from Advanced.Communication.Service.
        /// This starts downloading the identities transfer object
        /// from the selected panel.
        /// </summary>
        /// <param name="sender">The function call that made the callback.</param>
        /// <param name="e">Arguments for the callback.</param>
        private void IdentityReceived(object sender, IdentityReceivedEventArgs e)
        {
            if (OnIdentityReceived != null)
            {
                OnIdentityReceived(this, e);
            }
        }

		/// <summary>
		/// Event handler for the OnDownloadProgressChanged event.
		/// This function is called by part of the communication library
		/// while it is downloading data from a panel.
		/// </summary>
		/// <param name="percent">The progress of the download as an integer between 0 and 100</param>
        private void DownloadProgressChanged(int percent)
		{
			if (OnDownloadProgressChanged != null)
			{
				OnDownloadProgressChanged(percent);
			}
		}

		/// <summary>
		/// Event handler for the OnCommunicationComplete event.
		/// This function is called by the communications library
		/// when a transfer operation is complete.
		/// </summary>
        private void CommunicationComplete()
		{
			communicationCompletedOk = communicationService.CommunicationCompletedOk;

            // Reload the category files used to show points
            ReloadData();

			// Notify the client that this transmission has finished.
			if (OnCommunicationComplete != null)
			{
				OnCommunicationComplete();
			}

			// Finished with the communications library.
			communicationService.Dispose();
            communicationService = null;
		}

        /// <summary>
        /// Resume a communications operation.
        /// </summary>
        public void ResumeDownload()
        {
            if (communicationService != null)
            {
                communicationService.Resume();
            }
        }

        /// <summary>
        /// Cancel a communications operation.
        /// </summary>
        public void CancelDownload()
        {
            if (communicationService != null)
            {
                communicationService.Cancel();
            }
		}

		/// <summary>
		/// Event handler for the OnDownloadProgressChanged event.
		/// This function is called by part of the communication library
		/// while it is downloading data from a panel.
		/// </summary>
		/// <param name="sender">The function call that made the callback.</param>
		/// <param name="e">Arguments for the callback.</param>
		private void DownloadProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (OnDownloadProgressChanged != null)
			{
				OnDownloadProgressChanged(e.ProgressPercentage);
			}
		}

        /// <summary>
        /// Determines if communications have completed because the user has cancelled.
        /// </summary>
        /// <returns>true if user cancelled.</returns>
        public bool CommunicationUserCancelled()
        {
            return (communicationService.CancelationReason == Advanced.Communication.Service.CancelationReason.USER_CANCELLED);
        }

        /// <summary>
        /// Determines if communications have completed because the communications link has been lost.
        /// </summary>
        /// <returns>true if link lost.</returns>
        public bool CommunicationLost()
        {
            return (communicationService.CancelationReason == Advanced.Communication.Service.CancelationReason.LOST);
        }
        /// <summary>
        /// Determines if communications have completed because the communications failed.
        /// </summary>
        /// <returns>true if link failed.</returns>
        public bool CommunicationFailed()
        {
            return (communicationService.CancelationReason == Advanced.Communication.Service.CancelationReason.FAILED);
        }

        /// <summary>
        /// Determines if communications have completed because the communications was not recognised.
        /// </summary>
        /// <returns>true if message not recognised.</returns>
        public bool CommunicationMessageNotRecognised()
        {
            return (communicationService.CancelationReason == Advanced.Communication.Service.CancelationReason.MESSAGE_NOT_RECOGNISED);
        }

        /// <summary>
        /// Determines if communications have completed because this version of program is not compatible with the panel version.
        /// </summary>
        /// <returns>true if version is not compatible.</returns>
        public bool CommunicationIncompatibleProduct()
        {
            return (communicationService.CancelationReason == Advanced.Communication.Service.CancelationReason.INCOMPATIBLE);
        }

        /// <summary>
        /// Determines if the last communications session was completed OK.
        /// </summary>
        /// <returns>true if the last communications session was completed OK.</returns>
        private bool GetCommunicationCompletedOk()
        {
            if (communicationService == null)
            {
                return communicationCompletedOk;
            }
            return communicationService.CommunicationCompletedOk;
        }
		#endregion Communications

		public HistoryEntryTO GetPointHistory(HistoryEntryTO history_entryto)
		{
			HistoryEntryTO history_entry_to = null;
            DataSet data_set;
            string condition;

            condition = "Node = " + history_entryto.Node.ToString() + " AND PointIndex = " + history_entryto.PointIndex.ToString();
            data_set = repository.Query(typeof(HistoryEntry), condition);

			if (data_set.Tables.Count > 0)
			{
				foreach (DataRow datarow in data_set.Tables[0].Rows)
				{
					history_entry_to = new HistoryEntryTO();
					TOHelper.UpdateTOFromDataSet(history_entry_to, data_set.Tables[0].Columns, datarow);
				}
			}
			return history_entry_to;
		}

		public List<VersionTO> GetSupportFileVersions()
		{
			return Advanced.Data.Data.Versions;
		}

        /// <summary>
        /// Determines if a date_time is equal to zero date.
        /// </summary>
        /// <param name="date_time">DateTime to check.</param>
        /// <returns>True if date_time equals the MaxDate of the HistoryEntry.</returns>
        public bool IsZeroDateTime(DateTime date_time)
        {
            return (date_time == HistoryEntry.ZeroDateTime);
        }
        /// <summary>
        /// Determines if a drift value is invalid.
        /// </summary>
        /// <param name="drift_value">Value to check.</param>
        /// <returns>True if value is not valid.</returns>
        public bool IsInvalidDriftValue(sbyte drift_value)
        {
            return (Point.IsInvalidDriftValue(drift_value));
        }


        /// <summary>
        /// Gets the minimum Drift reading.
        /// </summary>
        /// <returns>The minimum drift reading as integer.</returns>
        public int GetMinPercentageDrift()
        {
            return Point.GetMinPercentageDrift();
        }

        /// <summary>
        /// Gets the maximum Drift reading.
        /// </summary>
        /// <returns>The maximum drift reading as integer.</returns>
        public int GetMaxPercentageDrift()
        {
            return Point.GetMaxPercentageDrift();
        }

        /// <summary>
        /// Gets the filter columns.
        /// </summary>
        /// <returns>List, where each item in list has details of the column that can be filtered</returns>
        public List<FilterColumn> GetFilterColumns()
        {
            List<FilterColumn> filter_columns = new List<FilterColumn>();

            FilterColumn filter_column = new FilterColumn(resource_manager.GetString("Str_Node"), "Node", typeof(NodeTO), typeof(int));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Zone"), "Zone", typeof(ZoneTO), typeof(int));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Loop"), "Loop", typeof(LoopTO), typeof(int));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Address"), "Address", typeof(AddressTO), typeof(int));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_SubAddress"), "SubAddress", typeof(SubAddressTO), typeof(int));
            filter_columns.Add(filter_column);
            if (locale == "DE")
            {
                filter_column = new FilterColumn(resource_manager.GetString("Str_Detector_Number"), "DetectorNumber", typeof(DetectorNumberTO), typeof(int));
                filter_columns.Add(filter_column);
            }
            filter_column = new FilterColumn(resource_manager.GetString("Str_Description"), "Description", typeof(string), typeof(string));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Device_Status"), "VisibleState", typeof(VisibleStateTO), typeof(List<>));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Device_Type"), "BaseMeasurement", typeof(BaseMeasurementTypeTO), typeof(List<>));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Value"), "UnitlessValue", typeof(ValueTO), typeof(decimal));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Drift"), "PercentageDrift", typeof(PercentageDriftTO), typeof(int), (sbyte)127); 
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Enabled"), "Enabled", typeof(Boolean), typeof(Boolean));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Created_Date"), "CreatedDate", typeof(DateTime), typeof(DateTime), HistoryEntry.ZeroDateTime);
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Last_Activated_Date"), "LastActivatedDate", typeof(DateTime), typeof(DateTime), HistoryEntry.ZeroDateTime);
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Last_Tested_Date"), "LastTestDate", typeof(DateTime), typeof(DateTime), HistoryEntry.ZeroDateTime);
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Last_Disable_Date"), "LastDisableDate", typeof(DateTime), typeof(DateTime), HistoryEntry.ZeroDateTime);
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Last_Enable_Date"), "LastEnableDate", typeof(DateTime), typeof(DateTime), HistoryEntry.ZeroDateTime);
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_Logged_Date"), "Date", typeof(DateTime), typeof(DateTime));
            filter_columns.Add(filter_column);
            if (GetCategoryCount() > 0)
            {
                filter_column = new FilterColumn(resource_manager.GetString("Str_Category"), "CategoryId", typeof(CategoryTO), typeof(List<>), typeof(string));
                filter_columns.Add(filter_column);
            }
            filter_column = new FilterColumn(resource_manager.GetString("Str_BatteryLevel"), "BatteryLevel", typeof(BatteryLevelTO), typeof(int));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_PrimarySignalStrength"), "PrimarySignalStrength", typeof(PrimarySignalStrengthTO), typeof(int));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_BackupSignalStrength"), "BackupSignalStrength", typeof(BackupSignalStrengthTO), typeof(int));
            filter_columns.Add(filter_column);
            filter_column = new FilterColumn(resource_manager.GetString("Str_BatteryEfficiency"), "BatteryEfficiency", typeof(BatteryEfficiencyTO), typeof(int));
            filter_columns.Add(filter_column);

            return filter_columns;
        }
        /// <summary>
        /// Gets the loop name for a particular row.
        /// </summary>
        /// <param name="dataRecord">GridView DataRecord object.</param>
        /// <returns>string containing the device loop name.</returns>
        public string GetLoopName(object dataRecord)
        {
            int loopNumber;
            string ret = "";

            if (siteSimulation != null)
            {
                loopNumber = siteSimulation.GetLoopNumber(dataRecord);
                ret = Advanced.Domain.Node.GetLoopName(siteSimulation.GetProductCode(dataRecord), loopNumber);
            }
            return ret;
        }
        
        /// <summary>
        /// Returns a list of indexed values of battery efficiency measures.
        /// </summary>
        /// <returns>A generic list of IndexedValue objects</returns>
        public List<IndexedValue> GetBatteryEfficiencyAsObject()
        {
            IndexedValue value;
            List<IndexedValue> battery_efficiencies = new List<IndexedValue>();

            foreach (DictionaryEntry pair in Advanced.Data.Data.BatteryEfficiencies)
            {
                value = new IndexedValue(Convert.ToInt32(pair.Key), pair.Value);
                battery_efficiencies.Add(value);
            }

            return battery_efficiencies;
        }

        /// <summary>
        /// Returns the battery efficiency string.
        /// </summary>
        /// <param name="value">the value of the efficiency</param>
        /// <returns>The battery efficiency string</returns>
        public string GetBatteryEfficiencyText(int value)
        {
            string text = "-";

            if (Advanced.Data.Data.BatteryEfficiencies.ContainsKey(value))
            {
                text = Convert.ToString(Advanced.Data.Data.BatteryEfficiencies[value]);
            }

            return text;
        }

        /// <summary>
        /// Returns a list of indexed values of battery level measures.
        /// </summary>
        /// <returns>A generic list of IndexedValue objects</returns>
        public List<IndexedValue> GetBatteryLevelsAsObject()
        {
            IndexedValue value;
            List<IndexedValue> battery_levels = new List<IndexedValue>();

            foreach (DictionaryEntry pair in Advanced.Data.Data.BatteryLevels)
            {
                value = new IndexedValue(Convert.ToInt32(pair.Key), pair.Value);
                battery_levels.Add(value);
            }

            return battery_levels;
        }

        /// <summary>
        /// Returns the battery level string.
        /// </summary>
        /// <param name="value">the value of the level</param>
        /// <returns>The battery level string</returns>
        public string GetBatteryLevelText(int value)
        {
            string text = "-";

            if (Advanced.Data.Data.BatteryLevels.ContainsKey(value))
            {
                text = Convert.ToString(Advanced.Data.Data.BatteryLevels[value]);
            }

            return text;
        }

        /// <summary>
        /// Determines if a value is invalid.
        /// </summary>
        /// <param name="value">Value to check.</param>
        /// <returns>True if value is not within bounds.</returns>
        public bool IsInvalidValue(sbyte value)
        {
            return (Point.IsInvalidValue(value));
        }

        /// <summary>
        /// Determines if jupiter wireless data is available for the selected site.
        /// </summary>
        /// <returns>true if wireless data is available</returns>
        public bool HasAnyWirelessData()
        {
            sbyte invalid_value = 127;

            // Query to return number of wireless points
            DataSet data_set = repository.SqlQuery("SELECT COUNT(*) FROM Points " + 
                                                    "WHERE (PrimarySignalStrength != " + invalid_value.ToString() + ") OR " +
                                                    "(BackupSignalStrength != " + invalid_value.ToString() + ") OR " +
                                                    "(BatteryLevel != " + invalid_value.ToString() + ") OR " + 
                                                    "(BatteryEfficiency != " + invalid_value.ToString() + ")");

            return (Convert.ToInt32(data_set.Tables[0].Rows[0][0]) > 0);
        }
		#region NCF

        /// <summary>
        /// Opens an NCF (Neutral Communication Format) file and parses it into the points, zones,
        /// categories and nodes data.
        /// An NCF file is a text file of panel commands and readings separated by null terminators.
        /// </summary>
        /// <param name="filename">Path to an NCF file.</param>
        /// <remarks>An event handler can listen for LoadFileComplete to find out when loading is complete.</remarks>
        public void OpenNCFFile(string filename)
        {
            importingNCFFile = true;
            if (siteSimulation == null)
            {
                siteSimulation = new SiteSimulation(repository, application_data_path);
                siteSimulation.LoadFileComplete += new FileLoadedEventHandler(ImportFileCompleted);
                siteSimulation.ProgressChanged += new ProgressChangedEventHandler(FileProgressChanged);
                siteSimulation.SimulationFailed += new SimulationFailedEventHandler(SiteSimulationSimulationFailed);
                siteSimulation.SimulationStarted += new EventHandler(SiteSimulationSimulationStarted);
            }

            background_worker = new AdBackgroundWorker();
            background_worker.Culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            background_worker.DoWork += new DoWorkEventHandler(OpenNCFBackgroundWorker);
            background_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OpenNCFBackgroundWorkerRunWorkerCompleted);

            background_worker.RunWorkerAsync(filename);
        }

        /// <summary>
        /// This event is called when the open NCF background work has completed.
        /// Checks the value of Result and if false reports the failed load.
        /// </summary>
        /// <param name="sender">The background worker.</param>
        /// <param name="e">The background worker complete event args.</param>
        private void OpenNCFBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (((bool)e.Result) == false)
            {
                if (OnFileLoadComplete != null)
                {
                    FileCompleteEventArgs args = new FileCompleteEventArgs();
                    args.Ok = false;
                    args.Filename = ncfFileName;

                    OnFileLoadComplete(this, args);
                    importingNCFFile = false;
                }
            }
            
        }

        /// <summary>
        /// Background worker to open the specified NCF file and load it into the database.
        /// </summary>
        /// <param name="sender">The background worker.</param>
        /// <param name="e">The background worker do work events args.</param>
        private void OpenNCFBackgroundWorker(object sender, DoWorkEventArgs e)
        {
            NCFFile ncffile = null;
		    FileServices fileservices = new FileServices(new FileServiceNCF(application_data_path));
            ncfFileName = (string)e.Argument;
            try
            {
                ncffile = (NCFFile)fileservices.Open(ncfFileName, null, FileCompression.NONE);
                
                ncffile.Name = ncfFileName;
                siteSimulation.LoadFile(ncffile);
                e.Result = true;
            }
            catch
            {
                e.Result = false;
            }
        }

        /// <summary>
        /// Sends Simulation started event
        /// </summary>
        /// <param name="sender">Site Simulation</param>
        /// <param name="e">Standard EventArgs</param>
        void SiteSimulationSimulationStarted(object sender, EventArgs e)
        {
            if (OnSimulationStarted != null)
            {
                OnSimulationStarted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sends SimulationFailed event
        /// </summary>
        /// <param name="sender">SiteSimulation</param>
        /// <param name="e">Arguments used in the AdvancedError event.</param>
        void SiteSimulationSimulationFailed(object sender, AdvancedErrorEventArgs e)
        {
            DisconnectSimulation();
            if (OnAdvancedError != null)
            {
                OnAdvancedError(this, e);
            }
        }

        /// <summary>
        /// Event handler for when the NCF file has been loaded into the database.
        /// </summary>
        /// <param name="sender">The object that called this method.</param>
        /// <param name="e">Assumed argument of string containing filename for this file.</param>
        void ImportFileCompleted(object sender, FileLoadedEventArgs e)
        {
            if (!e.Cancelled && OnFileLoadComplete != null)
            {
                FileCompleteEventArgs args = new FileCompleteEventArgs();
                args.Ok = true;
                args.Filename = e.FileName;

                ncfMrufList.InsertItem(args.Filename);

                OnFileLoadComplete(this, args);
            }
            importingNCFFile = false;
        }

        #region NCF Simulation
        /// <summary>
        /// Returns true if a network site file has been loaded.
        /// </summary>
        /// <returns></returns>
        public bool GetNCFFileLoaded()
        {
            bool network_site_file_loaded = false;

            if (siteSimulation != null)
            {
                network_site_file_loaded = (siteSimulation.Empty == false);
            }

            return network_site_file_loaded;
        }

        /// <summary>
        /// Checks to see if the node is connected.
        /// </summary>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public bool IsConnectedNode(byte nodeId)
        {
            bool node_connected = false;

            if (siteSimulation != null)
            {
                node_connected = siteSimulation.IsConnectedNode(nodeId);
            }
            return node_connected;
        }

        /// <summary>
        /// Check to see if the associated node object is connected.
        /// </summary>
        /// <param name="dataRecord"></param>
        /// <returns></returns>
        public bool IsConnectedNode(object dataRecord)
        {
            bool node_connected = false;
            IndexedItem data_records = (IndexedItem)dataRecord;

            if ((siteSimulation != null) && (data_records.Parent != null))
            {
                node_connected = siteSimulation.IsConnectedNode(data_records.Parent.Number);
            }
            return node_connected;
        }

        /// <summary>
        /// Returns true if NCF simulation running.
        /// </summary>
        /// <returns></returns>
        public bool GetSimulationRunning()
        {
            bool simulation_running = false;

            if (siteSimulation != null)
            {
                simulation_running = siteSimulation.IsRunning;
            }
            return simulation_running;
        }
        #endregion

        /// <summary>
        /// Returns a collection of data source items for the tree node view which could
        /// be a list of NCF file items or a list of panel nodes.
        /// </summary>
        /// <returns>XPCollection downcast up to a common base class.</returns>
        private XPCollection GetSiteItems()
        {
            XPCollection site_items = null;

            if (siteSimulation != null)
            {
                site_items = siteSimulation.SiteItems;
            }
            return site_items;
        }

        /// <summary>
        /// Determines if the requested parameter is off or not.
        /// </summary>
        /// <param name="dataRecord">Advanced.Simulation.Site.Parameter.</param>
        /// <returns>true if parameter 'off', otherwise false.</returns>
        public bool OffNormal(object dataRecord)
        {
            return siteSimulation.OffNormal(dataRecord);
        }
		#endregion NCF

		#region Connection

        /// <summary>
        /// Get a list of file locations of the most recently used NCF files.
        /// </summary>
        /// <returns></returns>
        public List<string> GetNCFMrufList()
        {
            return new List<string>(ncfMrufList.Items.ToArray());
        }

        #region Simulation

        /// <summary>
        /// Connects simulation to replay engine.
        /// </summary>
		public void ConnectSimulation()
		{
			communicationService = new CommunicationService(new CommunicationServiceSimulation());
			communicationService.OnConnection += new ConnectionEventHandler(CommunicationServiceOnConnection);
			communicationService.OnCommunicationComplete += new CommunicationCompleteEventHandler(CommunicationServiceOnCommunicationComplete);
            communicationService.Connect();
		}

        /// <summary>
        /// Notifies that communication is complete and stops the simulation.
        /// </summary>
        private void CommunicationServiceOnCommunicationComplete()
        {
            if (OnCommunicationComplete != null)
            {
                OnCommunicationComplete();
            }
            siteSimulation.Stop();
        }

        /// <summary>
        /// On the communication service object connecting and success event sets off
        /// the simulation process.
        /// </summary>
        /// <param name="sender">communication service object, not used</param>
        /// <param name="e">ConnectionEventArgs used to determine state of connection attempt.</param>
        private void CommunicationServiceOnConnection(object sender, ConnectionEventArgs e)
        {
			if (e.Success)
            {
                siteSimulation.Start(communicationService);
			}
			else
			{
				communicationService.OnConnection -= new ConnectionEventHandler(CommunicationServiceOnConnection);
				communicationService.Disconnect();
                communicationService.Dispose();
                communicationService = null;
                if (OnConnectionFailed != null)
                {
                    OnConnectionFailed(this, new EventArgs());
                }
			}
        }

        /// <summary>
        /// Stop and disconnect simulation.
        /// </summary>
        public void DisconnectSimulation()
        {
            // disconnecting the connection stops the simulation
            communicationService.OnConnection -= new ConnectionEventHandler(CommunicationServiceOnConnection);
            communicationService.Disconnect();
        }

        /// <summary>
        /// Starts a list of simulated parameters into active mode.
        /// </summary>
        /// <param name="oids">A list of identifiers for the Parameters.</param>
        public void SimulateActivate(List<int> oids)
        {
            siteSimulation.SimulateActivate(oids);
        }

        /// <summary>
        /// Starts a list of simulated parameters into fault mode.
        /// </summary>
        /// <param name="oids">A list of identifiers for the Parameters.</param>
        public void SimulateFault(List<int> oids)
        {
            siteSimulation.SimulateFault(oids);
        }

        /// <summary>
        /// Starts a list of simulated parameters into normal mode.
        /// </summary>
        /// <param name="oids">A list of identifiers for the Parameters.</param>
        public void SimulateNormal(List<int> oids)
        {
            siteSimulation.SimulateNormal(oids);
        }

        /// <summary>
        /// Starts a list of parameters into a 'disabled' mode, in NCF parlance
        /// any event, fault or incoming simulated messages will be culled.
        /// </summary>
        /// <param name="oids">A list of identifiers for the Parameters.</param>
        public void SimulateDisable(List<int> oids)
        {
            siteSimulation.SimulateDisable(oids);
        }

        /// <summary>
        /// Switches any disabled parameters to normal operation.
        /// </summary>
        /// <param name="oids">A list of identifiers for the Parameters.</param>
        public void SimulateEnable(List<int> oids)
        {
            siteSimulation.SimulateEnable(oids);
        }

        /// <summary>
        /// Clears all active and fault simulation.
        /// </summary>
        public void SimulateClearAll()
        {
            siteSimulation.ClearAll();
        }

        /// <summary>
        /// Clears all active simulation.
        /// </summary>
        public void SimulateClearActive()
        {
            siteSimulation.ClearActive();
        }

        /// <summary>
        /// Clears all fault simulation.
        /// </summary>
        public void SimulateClearFault()
        {
            siteSimulation.ClearFault();
        }

        /// <summary>
        /// Clears all disabled simulation.
        /// </summary>
        public void SimulateClearDisabled()
        {
            siteSimulation.ClearDisabled();
        }
        #endregion Simulation
        #endregion

        #endregion
    }
}
