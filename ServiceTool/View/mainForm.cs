/*
 * Main ribbon window behind IViewMain. It lays out a Home page and a Simulation page, with menus,
 * galleries, file dialogs and a printing system, and exposes most of these controls through
 * read-only properties so a presenter can attach handlers and fill in content. The constructor
 * only builds the controls and stores the start-up file name. OnLoad reads the Company, Debug and
 * Locale app settings, creates the maintenance and simulation sub-views around this form, then
 * builds ViewMainPresenter and calls Initialise with that name before the base load runs.
 * Message-box and file-dialog helpers return the DialogResult and hand the chosen path back
 * through ref or out parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;

using ServiceTool.Presenter;

namespace ServiceTool.View
{
	public class mainForm : DevExpress.XtraBars.Ribbon.RibbonForm, IViewMain
    {
        /// <summary>
        /// Stays null until OnLoad creates the presenter, so nothing on this form can reach it
        /// before the window has loaded.
        /// </summary>
        private Presenter.ViewMainPresenter presenter = null;
        /// <summary>
        /// Created in OnLoad with this form as its host; ViewMainenance returns null until then.
        /// </summary>
        private ViewMaintenance viewMaintenance;
        /// <summary>
        /// Created in OnLoad with this form as its host; the ViewSimulation property returns null
        /// until then.
        /// </summary>
        private ViewSimulation viewSimulation;
        /// <summary>
        /// Path given to the constructor and passed unchanged to presenter.Initialise in OnLoad;
        /// whatever the caller supplied, including null or empty, reaches the presenter as is.
        /// </summary>
        private string filename;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hosts both ribbon pages, the quick toolbar and the status bar; the two caption
        /// properties read and write straight through to it.
        /// </summary>
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpHome;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgEdit;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private System.Windows.Forms.ImageList ilSmallImages;
        protected System.Windows.Forms.ImageList ilLargeImages;
        private DevExpress.XtraBars.BarButtonItem pasteButton;
        private DevExpress.XtraBars.BarButtonItem cutButton;
        private DevExpress.XtraBars.BarButtonItem copyButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private BarCheckItem limitToSelectedNodesButton;
        private DevExpress.XtraBars.Ribbon.ApplicationMenu amAppMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgFilters;
        private DevExpress.XtraBars.BarButtonItem newButton;
        private DevExpress.XtraBars.BarButtonItem openButton;
        private DevExpress.XtraBars.BarButtonItem saveButton;
        private DevExpress.XtraBars.BarButtonItem saveAsButton;
        private DevExpress.XtraBars.BarButtonItem newFilterButton;
        private System.Windows.Forms.ImageList imageList1;
        private DevExpress.XtraBars.BarButtonItem newCategoryButton;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgCategories;
        private DevExpress.XtraBars.BarButtonItem manageCategoriesButton;
        private DevExpress.XtraBars.BarButtonItem downloadButton;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgComms;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        /// <summary>
        /// Progress bar in the status bar, set up with value 0 and Visibility Never, so it stays
        /// hidden until code using ProgressEditItem shows it.
        /// </summary>
        private DevExpress.XtraBars.BarEditItem fileProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private BarButtonItem helpButton;
        private System.Windows.Forms.ContextMenuStrip gridContextMenu;
        private ToolStripMenuItem assignCategoryToolStripMenuItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
        /// <summary>
        /// COM-port picker in the comms group; its combo hides the text editor, so a port can only
        /// be chosen from the list, which is filled through ComPortsCombo.
        /// </summary>
        private BarEditItem comportEditItem;
        private RepositoryItemComboBox repositoryItemComPortCombo;
        /// <summary>
        /// Right pane of the application menu, holding mrufPanel under mrufHeader; it is parented
        /// in mainPanel but shown by the application menu.
        /// </summary>
        private DevExpress.XtraBars.PopupControlContainer mrufPopupControlContainer;
        private BarButtonItem cancelDownloadButton;
        private BarButtonItem closeButton;
        private ToolStripMenuItem expandallToolStripMenuItem;
        private ToolStripMenuItem collapseallToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private BarButtonItem expandAllButtonItem;
        private BarButtonItem collapseAllButtonItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit2;
        private DevExpress.XtraEditors.PanelControl mrufPanel;
        private DevExpress.XtraEditors.LabelControl mrufHeader;
        private DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit repositoryItemRichTextEdit1;
        private BarButtonItem assignCategoryButtonItem;
        private BarButtonItem unassignCategoryButtonItem;
        private BarButtonItem selectallButtonItem;
        private System.Windows.Forms.ImageList ilCustomDrawImages;
        private RibbonPageGroup rpgView;
        private DevExpress.XtraBars.BarSubItem saveAsSubItem;
        private BarButtonItem saveasPdfButton;
        private PrintingSystem printingSystem;
        private PrintableComponentLink printableComponentLink1;
        private BarButtonItem saveasHTMLButton;
        private BarButtonItem saveasXlsxButton;
        private PrintableComponentLink printableComponentLink2;
        private DevExpress.XtraBars.Ribbon.GalleryDropDown filtersGalleryDropDown;
        private DevExpress.XtraBars.BarButtonItem deleteFilterButton;
        private DefaultLookAndFeel defaultLookAndFeel1;
        private DevExpress.XtraBars.RibbonGalleryBarItem filtersGallery;
        private BarAndDockingController barAndDockingController1;
        private BarButtonItem manageFiltersButton;
        private BarButtonItem editButton;
        private BarButtonItem deleteButton;
        private BarButtonItem renameButton;
        private PopupMenu alterPopupMenu;
        private BarButtonItem viewByNodeButton;
        private BarButtonItem viewByZoneButton;
        private BarButtonItem viewByDeviceTypeButton;
        private BarButtonItem expandGroupButton;
        private BarButtonItem collapseGroupButton;
        private BarButtonItem deleteNodeButton;
        private BarButtonItem pasteNodeButton;
        private RibbonGalleryBarItem nodesGallery;
        private RibbonPageGroup rpgNodes;
        private PopupMenu nodesPopupMenu;
        private BarEditItem autoExpandEditItem;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemAutoExpand;
        private BarButtonItem printButton;
        private BarCheckItem printCategoriesCheckItem;
        private BarSubItem htmlSubItem;
        private BarSubItem pdfSubItem;
        private BarSubItem xlsxSubItem;
        private BarSubItem printSubItem;
        private PopupControlContainer applicationMenuPopupControlContainer;
        private System.Windows.Forms.Button optionsButton;
        private DevExpress.XtraBars.BarButtonItem quickPrintButton;
        private DevExpress.XtraBars.BarButtonItem viewNodesButton;
        private DevExpress.XtraBars.BarButtonItem viewAllButton;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.Utils.ToolTipController toolTipController;
        private System.Windows.Forms.ToolTip tooltip;
        private DevExpress.XtraBars.BarButtonItem viewByLoopButton;
        private DevExpress.XtraBars.Ribbon.RibbonPage rpSimulation;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rgImport;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rgState;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rgSimulationComms;
        private DevExpress.XtraBars.Docking.DockManager dockManager1;
        private DevExpress.XtraBars.BarButtonItem importNCFButton;
        private DevExpress.XtraBars.BarButtonItem activateStateButton;
        private DevExpress.XtraBars.BarButtonItem faultStateButton;
        private DevExpress.XtraBars.BarButtonItem normalStateButton;
        private DevExpress.XtraBars.BarButtonItem disableStateButton;
        private DevExpress.XtraBars.BarButtonItem enableStateButton;
        private DevExpress.XtraBars.BarButtonItem connectSimulationButton;
        private DevExpress.XtraBars.BarButtonItem disconnectSimulationButton;
        private DevExpress.XtraBars.BarButtonItem clearAllStateButton;
        private DevExpress.XtraBars.BarButtonItem clearActiveStateButton;
        private DevExpress.XtraBars.BarSubItem clearStateSubItem;
        private DevExpress.XtraBars.Ribbon.GalleryDropDown categoriesGalleryDropdown;
        private PopupMenu gridPopupMenu;
        private PopupMenu ncfMrufPopupMenu;
        private PopupMenu simulationPopupMenu;
        private DevExpress.XtraBars.BarButtonItem clearFaultStateButton;
        private DevExpress.XtraBars.BarButtonItem clearDisabledStateButton;
        /// <summary>
        /// Enabled from start-up with the default interval, and its Tick is wired to timer1_Tick.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private DevExpress.XtraEditors.PanelControl dataPanelContainer;


        /// <summary>
        /// Both MainForm and Window return this form: one gives ribbon-form access, the other
        /// serves as an owner window for dialogs.
        /// </summary>
        public DevExpress.XtraBars.Ribbon.RibbonForm MainForm { get { return this; } }
        public System.Windows.Forms.IWin32Window Window { get { return this; } }
        public DevExpress.XtraBars.Ribbon.RibbonControl RibbonControl { get { return ribbonControl; } }
        /// <summary>
        /// Reads and writes the ribbon's application caption, so the title changes without touching
        /// the form's Text.
        /// </summary>
        public string ApplicationCaption
        {
            get
            {
                return ribbonControl.ApplicationCaption;
            }
            set
            {
                ribbonControl.ApplicationCaption = value;
            }
        }

        /// <summary>
        /// Document part of the ribbon title, kept separate from ApplicationCaption so the open
        /// file name can change on its own.
        /// </summary>
        public string DocumentCaption
        {
            get
            {
                return ribbonControl.ApplicationDocumentCaption;
            }
            set
            {
                ribbonControl.ApplicationDocumentCaption = value;
            }
        }
        
        public DevExpress.XtraBars.BarButtonItem HelpButton { get { return helpButton; } }
        public DevExpress.XtraBars.BarButtonItem NewButton
        {
            get { return newButton; }
        }

        public DevExpress.XtraBars.BarButtonItem OpenButton
        {
            get { return openButton; }
        }
        public DevExpress.XtraBars.BarButtonItem SaveButton
        {
            get { return saveButton; }
        }
        public DevExpress.XtraBars.BarButtonItem SaveAsButton
        {
            get { return saveAsButton; }
        }
        public DevExpress.XtraBars.BarSubItem SaveAsSubItem { get { return saveAsSubItem; } }
        public DevExpress.XtraBars.BarButtonItem CloseButton
        {
            get { return closeButton; }
        }
        public DevExpress.XtraBars.BarButtonItem PasteButton { get { return pasteButton; } }
        public DevExpress.XtraBars.BarButtonItem CopyButton { get { return copyButton; } }
        public DevExpress.XtraBars.BarButtonItem CutButton { get { return cutButton; } }

        /// <summary>
        /// The view-by buttons, auto-expand and view-all buttons all sit in the rpgView group on
        /// the Home page.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem ViewByNodeButton { get { return viewByNodeButton; } }
        public DevExpress.XtraBars.BarButtonItem ViewByZoneButton { get { return viewByZoneButton; } }
        public DevExpress.XtraBars.BarButtonItem ViewByDeviceType { get { return viewByDeviceTypeButton; } }

        public DevExpress.XtraBars.BarButtonItem ViewByLoopButton { get { return viewByLoopButton; } }
        
        public DevExpress.XtraBars.BarCheckItem LimitToSelectedNodesButton { get { return limitToSelectedNodesButton; } }

        public DevExpress.XtraBars.BarButtonItem NewFilterButton { get { return newFilterButton; } }
        public DevExpress.XtraBars.RibbonGalleryBarItem FiltersGallery { get { return filtersGallery; } }

        public DevExpress.XtraBars.BarButtonItem NewCategoryButton { get { return newCategoryButton; } }
        public DevExpress.XtraBars.BarButtonItem ManageCategoriesButton { get { return manageCategoriesButton; } }
        public DevExpress.XtraBars.Ribbon.RibbonPageGroup CategoryGroup { get { return rpgCategories; } }

        /// <summary>
        /// Download sits in the comms group with F11 as its shortcut; AllowAllUp is set, and Cancel
        /// sits next to it in the same group.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem DownloadButton { get { return downloadButton; } }
        public DevExpress.XtraBars.BarButtonItem CancelDownloadButton { get { return cancelDownloadButton; } }
        
        /// <summary>
        /// Parent of the data panel and of the two application-menu pop-up containers.
        /// </summary>
        public Panel MainPanel { get { return mainPanel; } }
        public XtraPanel DataPanel { get { return dataPanelContainer; } }
        public BarEditItem ProgressEditItem { get { return fileProgress; } }
        /// <summary>
        /// Ribbon pop-up with expand-all, collapse-all, then assign and unassign category after a
        /// separator; GridContextMenu beside it is a separate WinForms menu with its own items.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu GridPopupMenu { get { return gridPopupMenu; } }
        public System.Windows.Forms.ContextMenuStrip GridContextMenu { get { return gridContextMenu; } }

        public DevExpress.XtraBars.BarButtonItem ExpandAllButton { get { return expandAllButtonItem; } }
        public DevExpress.XtraBars.BarButtonItem CollapseAllButton { get { return collapseAllButtonItem; } }
        /// <summary>
        /// Both are created hidden and are linked into no group or menu here; they carry plain Add
        /// and Subtract shortcuts, while ExpandAll and CollapseAll use Ctrl+Add and Ctrl+Subtract.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem ExpandGroupButton { get { return expandGroupButton; } }
        public DevExpress.XtraBars.BarButtonItem CollapseGroupButton { get { return collapseGroupButton; } }
        public DevExpress.XtraBars.BarButtonItem DeleteNodeButton { get { return deleteNodeButton; } }
        
        public DevExpress.XtraBars.BarEditItem ComPortEditItem { get { return comportEditItem; } }
        /// <summary>
        /// Exposes the combo's repository item, whose Items list feeds every place the COM-port
        /// editor appears.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox ComPortsCombo { get { return repositoryItemComPortCombo; } }
        public DevExpress.XtraEditors.PanelControl MrufPanel { get { return mrufPanel; } }
        /// <summary>
        /// The application menu lists new, open, save, save-as and print, then close after a
        /// separator; OptionsButton sits in its bottom pane and the MRU panel in its right pane.
        /// </summary>
        public DevExpress.XtraBars.Ribbon.ApplicationMenu ApplicationMenu { get { return amAppMain; } }
        public DevExpress.XtraBars.Ribbon.GalleryDropDown CategoriesGalleryDropDown { get { return categoriesGalleryDropdown; } }
        /// <summary>
        /// Drop-down button whose drop-down is categoriesGalleryDropdown; the same item is linked
        /// in both the categories group and the grid pop-up, so one ItemClick handler serves both
        /// places.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem AssignCategoriesButton { get { return assignCategoryButtonItem; } }
        public DevExpress.XtraBars.BarButtonItem UnAssignCategoryButton { get { return unassignCategoryButtonItem; } }
        public DevExpress.XtraBars.BarButtonItem SelectAllButton { get { return selectallButtonItem; } }
        public System.Windows.Forms.ImageList CustomDrawImages { get { return ilCustomDrawImages; } }

        /// <summary>
        /// Holds two printable component links, the first set to landscape; neither has a component
        /// assigned here, so a printable control must be attached before printing.
        /// </summary>
        public PrintingSystem PrintingSystem { get { return printingSystem; } }

        public DevExpress.XtraBars.Ribbon.GalleryDropDown FiltersGalleryDropDown { get { return filtersGalleryDropDown; } }
        public DevExpress.XtraBars.BarButtonItem DeleteFilterButton { get { return deleteFilterButton; } }
        public DevExpress.XtraBars.BarButtonItem ManageFiltersButton { get { return manageFiltersButton; } }

        /// <summary>
        /// AlterPopupMenu links the edit and delete buttons; NodesPopupMenu links only delete-node.
        /// </summary>
        public DevExpress.XtraBars.PopupMenu AlterPopupMenu { get { return alterPopupMenu; } }
        public DevExpress.XtraBars.PopupMenu NodesPopupMenu { get { return nodesPopupMenu; } }
        
        public DevExpress.XtraBars.BarButtonItem DeleteButton { get { return deleteButton; } }
        public DevExpress.XtraBars.BarButtonItem EditButton { get { return editButton; } }
        /// <summary>
        /// Sits in rpgNodes, which starts with Visible false, so the gallery is not shown until
        /// that group is made visible.
        /// </summary>
        public DevExpress.XtraBars.RibbonGalleryBarItem NodesGallery { get { return nodesGallery; } }
        public DevExpress.XtraBars.Ribbon.RibbonPageGroup NodeGroup { get { return rpgNodes; } }

        public DevExpress.XtraBars.BarEditItem AutoExpandEditItem { get { return autoExpandEditItem; } }

        /// <summary>
        /// Links print and quick-print; quick-print also appears on the quick-access toolbar.
        /// </summary>
        public DevExpress.XtraBars.BarSubItem PrintSubItem { get { return printSubItem; } }
        public DevExpress.XtraBars.BarButtonItem PrintButton { get { return printButton; } }
        public DevExpress.XtraBars.BarButtonItem QuickPrintButton { get { return quickPrintButton; } }
        public DevExpress.XtraBars.BarButtonItem SaveAsXlsxButton { get { return saveasXlsxButton; } }
        public DevExpress.XtraBars.BarButtonItem SaveAsHtmlButton { get { return saveasHTMLButton; } }
        public DevExpress.XtraBars.BarButtonItem SaveAsPdfButton { get { return saveasPdfButton; } }
        public System.Windows.Forms.SaveFileDialog SaveFileDialog { get { return saveFileDialog; } }
        public System.Windows.Forms.OpenFileDialog OpenFileDialog { get { return openFileDialog; } }

        /// <summary>
        /// Starts with Visibility Never, unlike ViewAllButton beside it, which is visible.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem ViewNodesButton { get { return viewNodesButton; } }
        public DevExpress.XtraBars.BarButtonItem ViewAllButton { get { return viewAllButton; } }
        public System.Windows.Forms.Button OptionsButton { get { return optionsButton; } }

        /// <summary>
        /// Rounded DevExpress tooltip controller attached to the ribbon; ToolTip below is a
        /// separate WinForms tooltip set to OwnerDraw and ShowAlways, so its text is painted only
        /// by a Draw handler.
        /// </summary>
        public DevExpress.Utils.ToolTipController TooltipController { get { return toolTipController; } }
        public System.Windows.Forms.ToolTip ToolTip { get { return  tooltip; } }


        /// <summary>
        /// Both return null before OnLoad has created the sub-views.
        /// </summary>
        public IViewMaintenance ViewMainenance { get { return viewMaintenance; } }
        public IViewSimulation ViewSimulation { get { return viewSimulation; } }
        /// <summary>
        /// Import is a drop-down whose list is ncfMrufPopupMenu; that menu has no links here, so
        /// its entries must be added at run time.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem ImportNCFButton { get { return importNCFButton; } }
        /// <summary>
        /// The state buttons are linked into both the rgState group and simulationPopupMenu;
        /// because the two links share one item, a handler attached here fires from either place.
        /// </summary>
        public DevExpress.XtraBars.BarButtonItem ActivateStateButton { get { return activateStateButton; } }
        public DevExpress.XtraBars.BarButtonItem FaultStateButton { get { return faultStateButton; } }
        public DevExpress.XtraBars.BarButtonItem NormalStateButton { get { return normalStateButton; } }
        public DevExpress.XtraBars.BarButtonItem DisableStateButton { get { return disableStateButton; } }
        public DevExpress.XtraBars.BarButtonItem EnableStateButton { get { return enableStateButton; } }
        
        /// <summary>
        /// Groups the four clear buttons (all, active, fault, disabled) in one large ribbon
        /// drop-down.
        /// </summary>
        public DevExpress.XtraBars.BarSubItem ClearStateSubItem { get { return clearStateSubItem; } }
        public DevExpress.XtraBars.BarButtonItem ClearAllButton { get { return clearAllStateButton; } }
        public DevExpress.XtraBars.BarButtonItem ClearActiveStateButton { get { return clearActiveStateButton; } }
        public DevExpress.XtraBars.BarButtonItem ClearFaultStateButton { get { return clearFaultStateButton; } }
        public DevExpress.XtraBars.BarButtonItem ClearDisabledStateButton { get { return clearDisabledStateButton; } }
        public DevExpress.XtraBars.PopupMenu NCFMrufPopupMenu { get { return ncfMrufPopupMenu; } }
        public DevExpress.XtraBars.BarButtonItem ConnectSimulationButton { get { return connectSimulationButton; } }
        public DevExpress.XtraBars.BarButtonItem DisconnectSimulationButton { get { return disconnectSimulationButton; } }
        public DevExpress.XtraBars.PopupMenu SimulationPopupMenu { get { return simulationPopupMenu; } }

        /// <summary>
        /// The status bar holds only the fileProgress item.
        /// </summary>
        public DevExpress.XtraBars.Ribbon.RibbonStatusBar RibbonStatusBar { get { return ribbonStatusBar; } }

        #region Constructor
        /// <summary>
        /// Only builds controls and stores the file name; the presenter and sub-views do not exist
        /// until OnLoad, so callers must not rely on them straight after construction.
        /// </summary>
        public mainForm(string filename)
        {
            InitializeComponent();
            this.filename = filename;
        }
        #endregion

        #region Helpers
        public void Clear()
        {
        }
        #endregion
        #region Windows Message Box Handling

        /// <summary>
        /// Offers Yes, No and Cancel, so the result is one of those three, and closing the box also
        /// gives Cancel. Parameters arrive as caption then text, but MessageBox.Show takes text
        /// first, hence the swapped order.
        /// </summary>
        public DialogResult ShowYesNoDialog(string caption, string text)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNoCancel);
        }

        /// <summary>
        /// Single OK button with the error icon; the call returns only after the user dismisses it.
        /// </summary>
        public void ShowErrorDialog(string caption, string text)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Seeds the dialog with the caller's name and overwrites the ref argument only on OK. For
        /// example, "a.dat" becomes "b.dat" if the user picks b.dat, but stays "a.dat" after
        /// Cancel.
        /// </summary>
        public DialogResult ShowFileSaveDialog(ref string filename)
        {
            saveFileDialog.FileName = filename;
            DialogResult retval = saveFileDialog.ShowDialog();
            if (retval == DialogResult.OK)
            {
                filename = saveFileDialog.FileName;
            }
            return retval;
        }

        /// <summary>
        /// The out value is set to an empty string first so it is always assigned, and it stays
        /// empty unless the user confirms with OK. The dialog instance is reused, so it keeps the
        /// folder and name from its previous use.
        /// </summary>
        public DialogResult ShowFileOpenDialog(out string filename)
        {
            filename = "";
            DialogResult retval = openFileDialog.ShowDialog();
            if (retval == DialogResult.OK)
            {
                filename = openFileDialog.FileName;
            }

            return retval;
        }
        #endregion

        /// <summary>
        /// AppSettings.Get returns null for a missing key. Company is passed on as null in that
        /// case, Debug stays false and Locale stays empty. A Debug value that Convert.ToBoolean
        /// cannot parse, such as "yes", throws a FormatException here and stops the load.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            string company = "";
            string locale = "";
            bool debug = false;
            company = System.Configuration.ConfigurationManager.AppSettings.Get("Company");
            if (System.Configuration.ConfigurationManager.AppSettings.Get("Debug") != null)
            {
                debug = Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings.Get("Debug"));
            }
            if (System.Configuration.ConfigurationManager.AppSettings.Get("Locale") != null)
            {
                locale = Convert.ToString(System.Configuration.ConfigurationManager.AppSettings.Get("Locale"));
            }
            // The sub-views are created before the presenter so that, when it reads ViewMainenance
            // or ViewSimulation from this form, they are already set.
            viewMaintenance = new ViewMaintenance(this);

            viewSimulation = new ViewSimulation(this);

            presenter = new Presenter.ViewMainPresenter(this,
                                                        company,
                                                        locale,
                                                        debug);
            // Runs before base.OnLoad, so the presenter is fully initialised before the Load
            // event, and with it mainForm_Load, is raised.
            presenter.Initialise(filename);
            base.OnLoad(e);
            // Fading the splash last keeps it on screen for the whole of the presenter's
            // initialisation and the base load.
            ServiceToolSplash.Splash.Fadeout();
        }
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(mainForm));
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup1 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup2 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup3 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions editorButtonImageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraBars.Ribbon.GalleryItemGroup galleryItemGroup4 = new DevExpress.XtraBars.Ribbon.GalleryItemGroup();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.amAppMain = new DevExpress.XtraBars.Ribbon.ApplicationMenu(this.components);
            this.applicationMenuPopupControlContainer = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.optionsButton = new System.Windows.Forms.Button();
            this.newButton = new DevExpress.XtraBars.BarButtonItem();
            this.openButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveAsSubItem = new DevExpress.XtraBars.BarSubItem();
            this.saveAsButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveasPdfButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveasXlsxButton = new DevExpress.XtraBars.BarButtonItem();
            this.saveasHTMLButton = new DevExpress.XtraBars.BarButtonItem();
            this.printSubItem = new DevExpress.XtraBars.BarSubItem();
            this.printButton = new DevExpress.XtraBars.BarButtonItem();
            this.quickPrintButton = new DevExpress.XtraBars.BarButtonItem();
            this.closeButton = new DevExpress.XtraBars.BarButtonItem();
            this.mrufPopupControlContainer = new DevExpress.XtraBars.PopupControlContainer(this.components);
            this.mrufPanel = new DevExpress.XtraEditors.PanelControl();
            this.mrufHeader = new DevExpress.XtraEditors.LabelControl();
            this.barAndDockingController1 = new DevExpress.XtraBars.BarAndDockingController(this.components);
            this.ilSmallImages = new System.Windows.Forms.ImageList(this.components);
            this.pasteButton = new DevExpress.XtraBars.BarButtonItem();
            this.cutButton = new DevExpress.XtraBars.BarButtonItem();
            this.copyButton = new DevExpress.XtraBars.BarButtonItem();
            this.limitToSelectedNodesButton = new DevExpress.XtraBars.BarCheckItem();
            this.newFilterButton = new DevExpress.XtraBars.BarButtonItem();
            this.newCategoryButton = new DevExpress.XtraBars.BarButtonItem();
            this.manageCategoriesButton = new DevExpress.XtraBars.BarButtonItem();
            this.downloadButton = new DevExpress.XtraBars.BarButtonItem();
            this.fileProgress = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.helpButton = new DevExpress.XtraBars.BarButtonItem();
            this.comportEditItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComPortCombo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.cancelDownloadButton = new DevExpress.XtraBars.BarButtonItem();
            this.expandAllButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.collapseAllButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.assignCategoryButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.categoriesGalleryDropdown = new DevExpress.XtraBars.Ribbon.GalleryDropDown(this.components);
            this.unassignCategoryButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.selectallButtonItem = new DevExpress.XtraBars.BarButtonItem();
            this.deleteFilterButton = new DevExpress.XtraBars.BarButtonItem();
            this.filtersGallery = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.manageFiltersButton = new DevExpress.XtraBars.BarButtonItem();
            this.editButton = new DevExpress.XtraBars.BarButtonItem();
            this.deleteButton = new DevExpress.XtraBars.BarButtonItem();
            this.renameButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewByNodeButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewByZoneButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewByDeviceTypeButton = new DevExpress.XtraBars.BarButtonItem();
            this.expandGroupButton = new DevExpress.XtraBars.BarButtonItem();
            this.collapseGroupButton = new DevExpress.XtraBars.BarButtonItem();
            this.deleteNodeButton = new DevExpress.XtraBars.BarButtonItem();
            this.nodesGallery = new DevExpress.XtraBars.RibbonGalleryBarItem();
            this.autoExpandEditItem = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemAutoExpand = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.printCategoriesCheckItem = new DevExpress.XtraBars.BarCheckItem();
            this.htmlSubItem = new DevExpress.XtraBars.BarSubItem();
            this.pdfSubItem = new DevExpress.XtraBars.BarSubItem();
            this.xlsxSubItem = new DevExpress.XtraBars.BarSubItem();
            this.viewNodesButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewAllButton = new DevExpress.XtraBars.BarButtonItem();
            this.viewByLoopButton = new DevExpress.XtraBars.BarButtonItem();
            this.importNCFButton = new DevExpress.XtraBars.BarButtonItem();
            this.ncfMrufPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.activateStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.faultStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.normalStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.disableStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.enableStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.connectSimulationButton = new DevExpress.XtraBars.BarButtonItem();
            this.disconnectSimulationButton = new DevExpress.XtraBars.BarButtonItem();
            this.clearAllStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.clearActiveStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.clearStateSubItem = new DevExpress.XtraBars.BarSubItem();
            this.clearFaultStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.clearDisabledStateButton = new DevExpress.XtraBars.BarButtonItem();
            this.ilLargeImages = new System.Windows.Forms.ImageList(this.components);
            this.rpHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpgEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgView = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgNodes = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgFilters = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgCategories = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgComms = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpSimulation = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rgImport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rgState = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rgSimulationComms = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemDateEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
            this.repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.repositoryItemPopupContainerEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            this.repositoryItemRichTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemRichTextEdit();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.toolTipController = new DevExpress.Utils.ToolTipController(this.components);
            this.gridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.assignCategoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.dataPanelContainer = new DevExpress.XtraEditors.PanelControl();
            this.gridPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.filtersGalleryDropDown = new DevExpress.XtraBars.Ribbon.GalleryDropDown(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.ilCustomDrawImages = new System.Windows.Forms.ImageList(this.components);
            this.printingSystem = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.printableComponentLink2 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.alterPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.nodesPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.dockManager1 = new DevExpress.XtraBars.Docking.DockManager(this.components);
            this.simulationPopupMenu = new DevExpress.XtraBars.PopupMenu(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amAppMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenuPopupControlContainer)).BeginInit();
            this.applicationMenuPopupControlContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mrufPopupControlContainer)).BeginInit();
            this.mrufPopupControlContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mrufPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComPortCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.categoriesGalleryDropdown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAutoExpand)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ncfMrufPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRichTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            this.gridContextMenu.SuspendLayout();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataPanelContainer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filtersGalleryDropDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.alterPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodesPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.simulationPopupMenu)).BeginInit();
            this.SuspendLayout();
            // 
            // ribbonControl
            // 
            this.ribbonControl.ApplicationButtonDropDownControl = this.amAppMain;
            this.ribbonControl.ApplicationButtonImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("ribbonControl.ApplicationButtonImageOptions.Image")));
            this.ribbonControl.ApplicationButtonKeyTip = "F";
            resources.ApplyResources(this.ribbonControl, "ribbonControl");
            this.ribbonControl.Controller = this.barAndDockingController1;
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Images = this.ilSmallImages;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.pasteButton,
            this.cutButton,
            this.copyButton,
            this.limitToSelectedNodesButton,
            this.newButton,
            this.openButton,
            this.saveButton,
            this.saveAsButton,
            this.newFilterButton,
            this.newCategoryButton,
            this.manageCategoriesButton,
            this.downloadButton,
            this.fileProgress,
            this.helpButton,
            this.comportEditItem,
            this.cancelDownloadButton,
            this.closeButton,
            this.expandAllButtonItem,
            this.collapseAllButtonItem,
            this.assignCategoryButtonItem,
            this.unassignCategoryButtonItem,
            this.selectallButtonItem,
            this.saveAsSubItem,
            this.saveasPdfButton,
            this.saveasHTMLButton,
            this.saveasXlsxButton,
            this.deleteFilterButton,
            this.filtersGallery,
            this.manageFiltersButton,
            this.editButton,
            this.deleteButton,
            this.renameButton,
            this.viewByNodeButton,
            this.viewByZoneButton,
            this.viewByDeviceTypeButton,
            this.expandGroupButton,
            this.collapseGroupButton,
            this.deleteNodeButton,
            this.nodesGallery,
            this.autoExpandEditItem,
            this.printButton,
            this.printCategoriesCheckItem,
            this.htmlSubItem,
            this.pdfSubItem,
            this.xlsxSubItem,
            this.printSubItem,
            this.quickPrintButton,
            this.viewNodesButton,
            this.viewAllButton,
            this.viewByLoopButton,
            this.importNCFButton,
            this.activateStateButton,
            this.faultStateButton,
            this.normalStateButton,
            this.disableStateButton,
            this.enableStateButton,
            this.connectSimulationButton,
            this.disconnectSimulationButton,
            this.clearAllStateButton,
            this.clearActiveStateButton,
            this.clearStateSubItem,
            this.clearFaultStateButton,
            this.clearDisabledStateButton});
            this.ribbonControl.ItemsVertAlign = DevExpress.Utils.VertAlignment.Top;
            this.ribbonControl.LargeImages = this.ilLargeImages;
            this.ribbonControl.MaxItemId = 118;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.PageHeaderItemLinks.Add(this.helpButton);
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rpHome,
            this.rpSimulation});
            this.ribbonControl.QuickToolbarItemLinks.Add(this.newButton, "N");
            this.ribbonControl.QuickToolbarItemLinks.Add(this.openButton, "O");
            this.ribbonControl.QuickToolbarItemLinks.Add(this.saveButton, "S");
            this.ribbonControl.QuickToolbarItemLinks.Add(this.quickPrintButton);
            this.ribbonControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemProgressBar1,
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2,
            this.repositoryItemDateEdit1,
            this.repositoryItemComPortCombo,
            this.repositoryItemPopupContainerEdit1,
            this.repositoryItemPopupContainerEdit2,
            this.repositoryItemRichTextEdit1,
            this.repositoryItemAutoExpand,
            this.repositoryItemCheckEdit2});
            this.ribbonControl.ShowToolbarCustomizeItem = false;
            this.ribbonControl.StatusBar = this.ribbonStatusBar;
            this.ribbonControl.Toolbar.ShowCustomizeItem = false;
            this.ribbonControl.ToolTipController = this.toolTipController;
            this.ribbonControl.TransparentEditorsMode = DevExpress.Utils.DefaultBoolean.True;
            // 
            // amAppMain
            // 
            this.amAppMain.BottomPaneControlContainer = this.applicationMenuPopupControlContainer;
            this.amAppMain.ItemLinks.Add(this.newButton);
            this.amAppMain.ItemLinks.Add(this.openButton);
            this.amAppMain.ItemLinks.Add(this.saveButton);
            this.amAppMain.ItemLinks.Add(this.saveAsSubItem);
            this.amAppMain.ItemLinks.Add(this.printSubItem, true);
            this.amAppMain.ItemLinks.Add(this.closeButton, true);
            this.amAppMain.MenuAppearance.AppearanceMenu.Normal.BackColor = System.Drawing.Color.White;
            this.amAppMain.MenuAppearance.AppearanceMenu.Normal.Font = ((System.Drawing.Font)(resources.GetObject("amAppMain.MenuAppearance.AppearanceMenu.Normal.Font")));
            this.amAppMain.MenuAppearance.AppearanceMenu.Normal.Options.UseBackColor = true;
            this.amAppMain.MenuAppearance.AppearanceMenu.Normal.Options.UseFont = true;
            this.amAppMain.MenuAppearance.MenuBar.BackColor = System.Drawing.Color.Transparent;
            this.amAppMain.MenuAppearance.MenuBar.ForeColor = System.Drawing.Color.White;
            this.amAppMain.MenuAppearance.MenuBar.Options.UseBackColor = true;
            this.amAppMain.MenuAppearance.MenuBar.Options.UseForeColor = true;
            this.amAppMain.Name = "amAppMain";
            this.amAppMain.Ribbon = this.ribbonControl;
            this.amAppMain.RightPaneControlContainer = this.mrufPopupControlContainer;
            this.amAppMain.ShowRightPane = true;
            // 
            // applicationMenuPopupControlContainer
            // 
            this.applicationMenuPopupControlContainer.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.applicationMenuPopupControlContainer.Appearance.Options.UseBackColor = true;
            this.applicationMenuPopupControlContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.applicationMenuPopupControlContainer.Controls.Add(this.optionsButton);
            resources.ApplyResources(this.applicationMenuPopupControlContainer, "applicationMenuPopupControlContainer");
            this.applicationMenuPopupControlContainer.Name = "applicationMenuPopupControlContainer";
            this.applicationMenuPopupControlContainer.Ribbon = this.ribbonControl;
            // 
            // optionsButton
            // 
            resources.ApplyResources(this.optionsButton, "optionsButton");
            this.optionsButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.UseVisualStyleBackColor = true;
            // 
            // newButton
            // 
            resources.ApplyResources(this.newButton, "newButton");
            this.newButton.Id = 20;
            this.newButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("newButton.ImageOptions.ImageIndex")));
            this.newButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("newButton.ImageOptions.LargeImageIndex")));
            this.newButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N));
            this.newButton.Name = "newButton";
            // 
            // openButton
            // 
            resources.ApplyResources(this.openButton, "openButton");
            this.openButton.Id = 21;
            this.openButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("openButton.ImageOptions.ImageIndex")));
            this.openButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("openButton.ImageOptions.LargeImageIndex")));
            this.openButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O));
            this.openButton.Name = "openButton";
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.Id = 22;
            this.saveButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("saveButton.ImageOptions.ImageIndex")));
            this.saveButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("saveButton.ImageOptions.LargeImageIndex")));
            this.saveButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
            this.saveButton.Name = "saveButton";
            // 
            // saveAsSubItem
            // 
            resources.ApplyResources(this.saveAsSubItem, "saveAsSubItem");
            this.saveAsSubItem.Id = 68;
            this.saveAsSubItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("saveAsSubItem.ImageOptions.LargeImageIndex")));
            this.saveAsSubItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F12);
            this.saveAsSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.saveAsButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveasPdfButton, true),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveasXlsxButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.saveasHTMLButton)});
            this.saveAsSubItem.Name = "saveAsSubItem";
            this.saveAsSubItem.ShowMenuCaption = true;
            // 
            // saveAsButton
            // 
            resources.ApplyResources(this.saveAsButton, "saveAsButton");
            this.saveAsButton.Id = 23;
            this.saveAsButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("saveAsButton.ImageOptions.ImageIndex")));
            this.saveAsButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("saveAsButton.ImageOptions.LargeImageIndex")));
            this.saveAsButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F12);
            this.saveAsButton.Name = "saveAsButton";
            // 
            // saveasPdfButton
            // 
            resources.ApplyResources(this.saveasPdfButton, "saveasPdfButton");
            this.saveasPdfButton.Id = 69;
            this.saveasPdfButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("saveasPdfButton.ImageOptions.ImageIndex")));
            this.saveasPdfButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("saveasPdfButton.ImageOptions.LargeImageIndex")));
            this.saveasPdfButton.Name = "saveasPdfButton";
            // 
            // saveasXlsxButton
            // 
            resources.ApplyResources(this.saveasXlsxButton, "saveasXlsxButton");
            this.saveasXlsxButton.Id = 71;
            this.saveasXlsxButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("saveasXlsxButton.ImageOptions.ImageIndex")));
            this.saveasXlsxButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("saveasXlsxButton.ImageOptions.LargeImageIndex")));
            this.saveasXlsxButton.Name = "saveasXlsxButton";
            // 
            // saveasHTMLButton
            // 
            resources.ApplyResources(this.saveasHTMLButton, "saveasHTMLButton");
            this.saveasHTMLButton.Id = 70;
            this.saveasHTMLButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("saveasHTMLButton.ImageOptions.LargeImageIndex")));
            this.saveasHTMLButton.Name = "saveasHTMLButton";
            // 
            // printSubItem
            // 
            resources.ApplyResources(this.printSubItem, "printSubItem");
            this.printSubItem.Id = 94;
            this.printSubItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("printSubItem.ImageOptions.LargeImageIndex")));
            this.printSubItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P));
            this.printSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.printButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.quickPrintButton)});
            this.printSubItem.Name = "printSubItem";
            this.printSubItem.ShowMenuCaption = true;
            // 
            // printButton
            // 
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Id = 89;
            this.printButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("printButton.ImageOptions.LargeImageIndex")));
            this.printButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P));
            this.printButton.Name = "printButton";
            // 
            // quickPrintButton
            // 
            resources.ApplyResources(this.quickPrintButton, "quickPrintButton");
            this.quickPrintButton.Id = 95;
            this.quickPrintButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("quickPrintButton.ImageOptions.ImageIndex")));
            this.quickPrintButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("quickPrintButton.ImageOptions.LargeImageIndex")));
            this.quickPrintButton.Name = "quickPrintButton";
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Id = 52;
            this.closeButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("closeButton.ImageOptions.LargeImageIndex")));
            this.closeButton.Name = "closeButton";
            // 
            // mrufPopupControlContainer
            // 
            this.mrufPopupControlContainer.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.mrufPopupControlContainer.Controls.Add(this.mrufPanel);
            this.mrufPopupControlContainer.Controls.Add(this.mrufHeader);
            resources.ApplyResources(this.mrufPopupControlContainer, "mrufPopupControlContainer");
            this.mrufPopupControlContainer.Name = "mrufPopupControlContainer";
            this.mrufPopupControlContainer.Ribbon = this.ribbonControl;
            // 
            // mrufPanel
            // 
            this.mrufPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            resources.ApplyResources(this.mrufPanel, "mrufPanel");
            this.mrufPanel.Name = "mrufPanel";
            // 
            // mrufHeader
            // 
            this.mrufHeader.Appearance.Font = ((System.Drawing.Font)(resources.GetObject("mrufHeader.Appearance.Font")));
            this.mrufHeader.Appearance.Options.UseFont = true;
            resources.ApplyResources(this.mrufHeader, "mrufHeader");
            this.mrufHeader.Name = "mrufHeader";
            // 
            // barAndDockingController1
            // 
            this.barAndDockingController1.PropertiesBar.AllowLinkLighting = false;
            // 
            // ilSmallImages
            // 
            this.ilSmallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmallImages.ImageStream")));
            this.ilSmallImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.ilSmallImages.Images.SetKeyName(0, "copy_16.bmp");
            this.ilSmallImages.Images.SetKeyName(1, "cut_16.bmp");
            this.ilSmallImages.Images.SetKeyName(2, "arrow-forward_16.bmp");
            this.ilSmallImages.Images.SetKeyName(3, "delete_16.bmp");
            this.ilSmallImages.Images.SetKeyName(4, "card file.bmp");
            this.ilSmallImages.Images.SetKeyName(5, "expand_grey.png");
            this.ilSmallImages.Images.SetKeyName(6, "collapse_grey.png");
            this.ilSmallImages.Images.SetKeyName(7, "help-2.bmp");
            this.ilSmallImages.Images.SetKeyName(8, "select all-2.bmp");
            this.ilSmallImages.Images.SetKeyName(9, "Filter-2.bmp");
            this.ilSmallImages.Images.SetKeyName(10, "16 x 16 - Xlsx.ico");
            this.ilSmallImages.Images.SetKeyName(11, "16 x 16 - Save As.ico");
            this.ilSmallImages.Images.SetKeyName(12, "16 x 16 - Save.ico");
            this.ilSmallImages.Images.SetKeyName(13, "16 x 16 - New.ico");
            this.ilSmallImages.Images.SetKeyName(14, "16 x 16 - Open.ico");
            this.ilSmallImages.Images.SetKeyName(15, "16 x 16 - Quit.ico");
            this.ilSmallImages.Images.SetKeyName(16, "16 x 16 - Save As PDF.ico");
            this.ilSmallImages.Images.SetKeyName(17, "Manage Categories.ico");
            this.ilSmallImages.Images.SetKeyName(18, "Assign Category.ico");
            this.ilSmallImages.Images.SetKeyName(19, "Unassign Category.ico");
            this.ilSmallImages.Images.SetKeyName(20, "Manage Filters.ico");
            this.ilSmallImages.Images.SetKeyName(21, "Zone.ico");
            this.ilSmallImages.Images.SetKeyName(22, "Node.ico");
            this.ilSmallImages.Images.SetKeyName(23, "Objects.ico");
            this.ilSmallImages.Images.SetKeyName(24, "grid.ico");
            this.ilSmallImages.Images.SetKeyName(25, "NodeList.ico");
            this.ilSmallImages.Images.SetKeyName(26, "Cards.ico");
            this.ilSmallImages.Images.SetKeyName(27, "Quick Print.ico");
            this.ilSmallImages.Images.SetKeyName(28, "Full Expand.ico");
            this.ilSmallImages.Images.SetKeyName(29, "Full Collapse.ico");
            this.ilSmallImages.Images.SetKeyName(30, "edit.ico");
            this.ilSmallImages.Images.SetKeyName(31, "loop.ico");
            this.ilSmallImages.Images.SetKeyName(32, "activate.ico");
            this.ilSmallImages.Images.SetKeyName(33, "Disable.ico");
            this.ilSmallImages.Images.SetKeyName(34, "Enable.ico");
            this.ilSmallImages.Images.SetKeyName(35, "Fault.ico");
            this.ilSmallImages.Images.SetKeyName(36, "Normal.ico");
            this.ilSmallImages.Images.SetKeyName(37, "Clear.ico");
            this.ilSmallImages.Images.SetKeyName(38, "activateClear.ico");
            this.ilSmallImages.Images.SetKeyName(39, "DisableClear.ico");
            this.ilSmallImages.Images.SetKeyName(40, "FaultClear.ico");
            // 
            // pasteButton
            // 
            resources.ApplyResources(this.pasteButton, "pasteButton");
            this.pasteButton.Id = 0;
            this.pasteButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("pasteButton.ImageOptions.LargeImageIndex")));
            this.pasteButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V));
            this.pasteButton.Name = "pasteButton";
            // 
            // cutButton
            // 
            resources.ApplyResources(this.cutButton, "cutButton");
            this.cutButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.cutButton.Id = 1;
            this.cutButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("cutButton.ImageOptions.ImageIndex")));
            this.cutButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X));
            this.cutButton.Name = "cutButton";
            // 
            // copyButton
            // 
            resources.ApplyResources(this.copyButton, "copyButton");
            this.copyButton.Id = 2;
            this.copyButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("copyButton.ImageOptions.ImageIndex")));
            this.copyButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.copyButton.Name = "copyButton";
            // 
            // limitToSelectedNodesButton
            // 
            resources.ApplyResources(this.limitToSelectedNodesButton, "limitToSelectedNodesButton");
            this.limitToSelectedNodesButton.Id = 15;
            this.limitToSelectedNodesButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("limitToSelectedNodesButton.ImageOptions.ImageIndex")));
            this.limitToSelectedNodesButton.Name = "limitToSelectedNodesButton";
            // 
            // newFilterButton
            // 
            resources.ApplyResources(this.newFilterButton, "newFilterButton");
            this.newFilterButton.Id = 26;
            this.newFilterButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("newFilterButton.ImageOptions.LargeImageIndex")));
            this.newFilterButton.Name = "newFilterButton";
            // 
            // newCategoryButton
            // 
            resources.ApplyResources(this.newCategoryButton, "newCategoryButton");
            this.newCategoryButton.Id = 28;
            this.newCategoryButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("newCategoryButton.ImageOptions.LargeImageIndex")));
            this.newCategoryButton.Name = "newCategoryButton";
            // 
            // manageCategoriesButton
            // 
            resources.ApplyResources(this.manageCategoriesButton, "manageCategoriesButton");
            this.manageCategoriesButton.Id = 31;
            this.manageCategoriesButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("manageCategoriesButton.ImageOptions.ImageIndex")));
            this.manageCategoriesButton.Name = "manageCategoriesButton";
            // 
            // downloadButton
            // 
            resources.ApplyResources(this.downloadButton, "downloadButton");
            this.downloadButton.AllowAllUp = true;
            this.downloadButton.Id = 36;
            this.downloadButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("downloadButton.ImageOptions.LargeImageIndex")));
            this.downloadButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F11);
            this.downloadButton.Name = "downloadButton";
            // 
            // fileProgress
            // 
            resources.ApplyResources(this.fileProgress, "fileProgress");
            this.fileProgress.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.fileProgress.Edit = this.repositoryItemProgressBar1;
            this.fileProgress.EditHeight = 15;
            this.fileProgress.EditValue = 0;
            this.fileProgress.Id = 37;
            this.fileProgress.Name = "fileProgress";
            this.fileProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Id = 38;
            this.helpButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("helpButton.ImageOptions.ImageIndex")));
            this.helpButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F1);
            this.helpButton.Name = "helpButton";
            // 
            // comportEditItem
            // 
            resources.ApplyResources(this.comportEditItem, "comportEditItem");
            this.comportEditItem.Edit = this.repositoryItemComPortCombo;
            this.comportEditItem.Id = 47;
            this.comportEditItem.Name = "comportEditItem";
            // 
            // repositoryItemComPortCombo
            // 
            resources.ApplyResources(this.repositoryItemComPortCombo, "repositoryItemComPortCombo");
            this.repositoryItemComPortCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComPortCombo.Buttons"))))});
            this.repositoryItemComPortCombo.Name = "repositoryItemComPortCombo";
            this.repositoryItemComPortCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // cancelDownloadButton
            // 
            resources.ApplyResources(this.cancelDownloadButton, "cancelDownloadButton");
            this.cancelDownloadButton.Id = 48;
            this.cancelDownloadButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("cancelDownloadButton.ImageOptions.LargeImageIndex")));
            this.cancelDownloadButton.Name = "cancelDownloadButton";
            // 
            // expandAllButtonItem
            // 
            resources.ApplyResources(this.expandAllButtonItem, "expandAllButtonItem");
            this.expandAllButtonItem.Id = 54;
            this.expandAllButtonItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("expandAllButtonItem.ImageOptions.ImageIndex")));
            this.expandAllButtonItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Add));
            this.expandAllButtonItem.Name = "expandAllButtonItem";
            // 
            // collapseAllButtonItem
            // 
            resources.ApplyResources(this.collapseAllButtonItem, "collapseAllButtonItem");
            this.collapseAllButtonItem.Id = 55;
            this.collapseAllButtonItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("collapseAllButtonItem.ImageOptions.ImageIndex")));
            this.collapseAllButtonItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Subtract));
            this.collapseAllButtonItem.Name = "collapseAllButtonItem";
            // 
            // assignCategoryButtonItem
            // 
            resources.ApplyResources(this.assignCategoryButtonItem, "assignCategoryButtonItem");
            this.assignCategoryButtonItem.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.assignCategoryButtonItem.DropDownControl = this.categoriesGalleryDropdown;
            this.assignCategoryButtonItem.GroupIndex = 1;
            this.assignCategoryButtonItem.Id = 63;
            this.assignCategoryButtonItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("assignCategoryButtonItem.ImageOptions.ImageIndex")));
            this.assignCategoryButtonItem.Name = "assignCategoryButtonItem";
            // 
            // categoriesGalleryDropdown
            // 
            this.categoriesGalleryDropdown.Gallery.ColumnCount = 3;
            this.categoriesGalleryDropdown.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup1});
            this.categoriesGalleryDropdown.Gallery.ShowItemText = true;
            this.categoriesGalleryDropdown.MenuDrawMode = DevExpress.XtraBars.MenuDrawMode.SmallImagesText;
            this.categoriesGalleryDropdown.Name = "categoriesGalleryDropdown";
            this.categoriesGalleryDropdown.Ribbon = this.ribbonControl;
            resources.ApplyResources(galleryItemGroup1, "galleryItemGroup1");
            // 
            // unassignCategoryButtonItem
            // 
            resources.ApplyResources(this.unassignCategoryButtonItem, "unassignCategoryButtonItem");
            this.unassignCategoryButtonItem.GroupIndex = 1;
            this.unassignCategoryButtonItem.Id = 65;
            this.unassignCategoryButtonItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("unassignCategoryButtonItem.ImageOptions.ImageIndex")));
            this.unassignCategoryButtonItem.Name = "unassignCategoryButtonItem";
            // 
            // selectallButtonItem
            // 
            resources.ApplyResources(this.selectallButtonItem, "selectallButtonItem");
            this.selectallButtonItem.Id = 66;
            this.selectallButtonItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("selectallButtonItem.ImageOptions.ImageIndex")));
            this.selectallButtonItem.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A));
            this.selectallButtonItem.Name = "selectallButtonItem";
            // 
            // deleteFilterButton
            // 
            resources.ApplyResources(this.deleteFilterButton, "deleteFilterButton");
            this.deleteFilterButton.Id = 72;
            this.deleteFilterButton.Name = "deleteFilterButton";
            // 
            // filtersGallery
            // 
            resources.ApplyResources(this.filtersGallery, "filtersGallery");
            this.filtersGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.Options.UseTextOptions = true;
            this.filtersGallery.Gallery.Appearance.ItemCaptionAppearance.Normal.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.filtersGallery.Gallery.ColumnCount = 3;
            this.filtersGallery.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup2});
            this.filtersGallery.Gallery.ImageSize = new System.Drawing.Size(16, 16);
            this.filtersGallery.Gallery.MinimumColumnCount = 3;
            this.filtersGallery.Gallery.ShowItemText = true;
            this.filtersGallery.Id = 73;
            this.filtersGallery.Name = "filtersGallery";
            resources.ApplyResources(galleryItemGroup2, "galleryItemGroup2");
            // 
            // manageFiltersButton
            // 
            resources.ApplyResources(this.manageFiltersButton, "manageFiltersButton");
            this.manageFiltersButton.Id = 74;
            this.manageFiltersButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("manageFiltersButton.ImageOptions.ImageIndex")));
            this.manageFiltersButton.Name = "manageFiltersButton";
            // 
            // editButton
            // 
            resources.ApplyResources(this.editButton, "editButton");
            this.editButton.Id = 75;
            this.editButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("editButton.ImageOptions.ImageIndex")));
            this.editButton.Name = "editButton";
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Id = 76;
            this.deleteButton.Name = "deleteButton";
            // 
            // renameButton
            // 
            resources.ApplyResources(this.renameButton, "renameButton");
            this.renameButton.Id = 77;
            this.renameButton.Name = "renameButton";
            // 
            // viewByNodeButton
            // 
            resources.ApplyResources(this.viewByNodeButton, "viewByNodeButton");
            this.viewByNodeButton.Id = 79;
            this.viewByNodeButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("viewByNodeButton.ImageOptions.ImageIndex")));
            this.viewByNodeButton.Name = "viewByNodeButton";
            // 
            // viewByZoneButton
            // 
            resources.ApplyResources(this.viewByZoneButton, "viewByZoneButton");
            this.viewByZoneButton.Id = 80;
            this.viewByZoneButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("viewByZoneButton.ImageOptions.ImageIndex")));
            this.viewByZoneButton.Name = "viewByZoneButton";
            // 
            // viewByDeviceTypeButton
            // 
            resources.ApplyResources(this.viewByDeviceTypeButton, "viewByDeviceTypeButton");
            this.viewByDeviceTypeButton.Id = 81;
            this.viewByDeviceTypeButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("viewByDeviceTypeButton.ImageOptions.ImageIndex")));
            this.viewByDeviceTypeButton.Name = "viewByDeviceTypeButton";
            // 
            // expandGroupButton
            // 
            resources.ApplyResources(this.expandGroupButton, "expandGroupButton");
            this.expandGroupButton.Id = 82;
            this.expandGroupButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Add);
            this.expandGroupButton.Name = "expandGroupButton";
            this.expandGroupButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // collapseGroupButton
            // 
            resources.ApplyResources(this.collapseGroupButton, "collapseGroupButton");
            this.collapseGroupButton.Id = 83;
            this.collapseGroupButton.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Subtract);
            this.collapseGroupButton.Name = "collapseGroupButton";
            this.collapseGroupButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // deleteNodeButton
            // 
            resources.ApplyResources(this.deleteNodeButton, "deleteNodeButton");
            this.deleteNodeButton.Id = 84;
            this.deleteNodeButton.Name = "deleteNodeButton";
            // 
            // nodesGallery
            // 
            resources.ApplyResources(this.nodesGallery, "nodesGallery");
            this.nodesGallery.Gallery.ColumnCount = 3;
            this.nodesGallery.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup3});
            this.nodesGallery.Gallery.ImageSize = new System.Drawing.Size(16, 16);
            this.nodesGallery.Gallery.MinimumColumnCount = 3;
            this.nodesGallery.Gallery.ShowItemText = true;
            this.nodesGallery.Id = 86;
            this.nodesGallery.Name = "nodesGallery";
            resources.ApplyResources(galleryItemGroup3, "galleryItemGroup3");
            // 
            // autoExpandEditItem
            // 
            resources.ApplyResources(this.autoExpandEditItem, "autoExpandEditItem");
            this.autoExpandEditItem.Edit = this.repositoryItemAutoExpand;
            this.autoExpandEditItem.Id = 88;
            this.autoExpandEditItem.Name = "autoExpandEditItem";
            this.autoExpandEditItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // repositoryItemAutoExpand
            // 
            this.repositoryItemAutoExpand.Appearance.ForeColor = System.Drawing.Color.MidnightBlue;
            this.repositoryItemAutoExpand.Appearance.Options.UseForeColor = true;
            this.repositoryItemAutoExpand.Appearance.Options.UseTextOptions = true;
            this.repositoryItemAutoExpand.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            resources.ApplyResources(this.repositoryItemAutoExpand, "repositoryItemAutoExpand");
            this.repositoryItemAutoExpand.Name = "repositoryItemAutoExpand";
            this.repositoryItemAutoExpand.NullStyle = DevExpress.XtraEditors.Controls.StyleIndeterminate.Grayed;
            // 
            // printCategoriesCheckItem
            // 
            resources.ApplyResources(this.printCategoriesCheckItem, "printCategoriesCheckItem");
            this.printCategoriesCheckItem.CloseSubMenuOnClickMode = DevExpress.Utils.DefaultBoolean.False;
            this.printCategoriesCheckItem.Id = 90;
            this.printCategoriesCheckItem.Name = "printCategoriesCheckItem";
            // 
            // htmlSubItem
            // 
            resources.ApplyResources(this.htmlSubItem, "htmlSubItem");
            this.htmlSubItem.Id = 91;
            this.htmlSubItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("htmlSubItem.ImageOptions.LargeImageIndex")));
            this.htmlSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.printCategoriesCheckItem)});
            this.htmlSubItem.Name = "htmlSubItem";
            // 
            // pdfSubItem
            // 
            resources.ApplyResources(this.pdfSubItem, "pdfSubItem");
            this.pdfSubItem.Id = 92;
            this.pdfSubItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("pdfSubItem.ImageOptions.ImageIndex")));
            this.pdfSubItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("pdfSubItem.ImageOptions.LargeImageIndex")));
            this.pdfSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.printCategoriesCheckItem)});
            this.pdfSubItem.Name = "pdfSubItem";
            // 
            // xlsxSubItem
            // 
            resources.ApplyResources(this.xlsxSubItem, "xlsxSubItem");
            this.xlsxSubItem.Id = 93;
            this.xlsxSubItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("xlsxSubItem.ImageOptions.ImageIndex")));
            this.xlsxSubItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("xlsxSubItem.ImageOptions.LargeImageIndex")));
            this.xlsxSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.printCategoriesCheckItem)});
            this.xlsxSubItem.Name = "xlsxSubItem";
            // 
            // viewNodesButton
            // 
            resources.ApplyResources(this.viewNodesButton, "viewNodesButton");
            this.viewNodesButton.Id = 96;
            this.viewNodesButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("viewNodesButton.ImageOptions.ImageIndex")));
            this.viewNodesButton.Name = "viewNodesButton";
            this.viewNodesButton.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // viewAllButton
            // 
            resources.ApplyResources(this.viewAllButton, "viewAllButton");
            this.viewAllButton.Id = 97;
            this.viewAllButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("viewAllButton.ImageOptions.ImageIndex")));
            this.viewAllButton.Name = "viewAllButton";
            // 
            // viewByLoopButton
            // 
            resources.ApplyResources(this.viewByLoopButton, "viewByLoopButton");
            this.viewByLoopButton.Id = 101;
            this.viewByLoopButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("viewByLoopButton.ImageOptions.ImageIndex")));
            this.viewByLoopButton.Name = "viewByLoopButton";
            // 
            // importNCFButton
            // 
            resources.ApplyResources(this.importNCFButton, "importNCFButton");
            this.importNCFButton.ButtonStyle = DevExpress.XtraBars.BarButtonStyle.DropDown;
            this.importNCFButton.DropDownControl = this.ncfMrufPopupMenu;
            this.importNCFButton.Id = 102;
            this.importNCFButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("importNCFButton.ImageOptions.LargeImageIndex")));
            this.importNCFButton.Name = "importNCFButton";
            // 
            // ncfMrufPopupMenu
            // 
            this.ncfMrufPopupMenu.Name = "ncfMrufPopupMenu";
            this.ncfMrufPopupMenu.Ribbon = this.ribbonControl;
            // 
            // activateStateButton
            // 
            resources.ApplyResources(this.activateStateButton, "activateStateButton");
            this.activateStateButton.Id = 103;
            this.activateStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("activateStateButton.ImageOptions.ImageIndex")));
            this.activateStateButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("activateStateButton.ImageOptions.LargeImageIndex")));
            this.activateStateButton.Name = "activateStateButton";
            // 
            // faultStateButton
            // 
            resources.ApplyResources(this.faultStateButton, "faultStateButton");
            this.faultStateButton.Id = 104;
            this.faultStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("faultStateButton.ImageOptions.ImageIndex")));
            this.faultStateButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("faultStateButton.ImageOptions.LargeImageIndex")));
            this.faultStateButton.Name = "faultStateButton";
            // 
            // normalStateButton
            // 
            resources.ApplyResources(this.normalStateButton, "normalStateButton");
            this.normalStateButton.Id = 105;
            this.normalStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("normalStateButton.ImageOptions.ImageIndex")));
            this.normalStateButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("normalStateButton.ImageOptions.LargeImageIndex")));
            this.normalStateButton.Name = "normalStateButton";
            // 
            // disableStateButton
            // 
            resources.ApplyResources(this.disableStateButton, "disableStateButton");
            this.disableStateButton.Id = 106;
            this.disableStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("disableStateButton.ImageOptions.ImageIndex")));
            this.disableStateButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("disableStateButton.ImageOptions.LargeImageIndex")));
            this.disableStateButton.Name = "disableStateButton";
            // 
            // enableStateButton
            // 
            resources.ApplyResources(this.enableStateButton, "enableStateButton");
            this.enableStateButton.Id = 107;
            this.enableStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("enableStateButton.ImageOptions.ImageIndex")));
            this.enableStateButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("enableStateButton.ImageOptions.LargeImageIndex")));
            this.enableStateButton.Name = "enableStateButton";
            // 
            // connectSimulationButton
            // 
            resources.ApplyResources(this.connectSimulationButton, "connectSimulationButton");
            this.connectSimulationButton.Id = 108;
            this.connectSimulationButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("connectSimulationButton.ImageOptions.LargeImageIndex")));
            this.connectSimulationButton.Name = "connectSimulationButton";
            // 
            // disconnectSimulationButton
            // 
            resources.ApplyResources(this.disconnectSimulationButton, "disconnectSimulationButton");
            this.disconnectSimulationButton.Id = 109;
            this.disconnectSimulationButton.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("disconnectSimulationButton.ImageOptions.LargeImageIndex")));
            this.disconnectSimulationButton.Name = "disconnectSimulationButton";
            // 
            // clearAllStateButton
            // 
            resources.ApplyResources(this.clearAllStateButton, "clearAllStateButton");
            this.clearAllStateButton.Id = 110;
            this.clearAllStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("clearAllStateButton.ImageOptions.ImageIndex")));
            this.clearAllStateButton.Name = "clearAllStateButton";
            // 
            // clearActiveStateButton
            // 
            resources.ApplyResources(this.clearActiveStateButton, "clearActiveStateButton");
            this.clearActiveStateButton.Id = 111;
            this.clearActiveStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("clearActiveStateButton.ImageOptions.ImageIndex")));
            this.clearActiveStateButton.Name = "clearActiveStateButton";
            // 
            // clearStateSubItem
            // 
            resources.ApplyResources(this.clearStateSubItem, "clearStateSubItem");
            this.clearStateSubItem.Id = 112;
            this.clearStateSubItem.ImageOptions.ImageIndex = ((int)(resources.GetObject("clearStateSubItem.ImageOptions.ImageIndex")));
            this.clearStateSubItem.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("clearStateSubItem.ImageOptions.LargeImageIndex")));
            this.clearStateSubItem.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.clearAllStateButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.clearActiveStateButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.clearFaultStateButton),
            new DevExpress.XtraBars.LinkPersistInfo(this.clearDisabledStateButton)});
            this.clearStateSubItem.Name = "clearStateSubItem";
            this.clearStateSubItem.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // clearFaultStateButton
            // 
            resources.ApplyResources(this.clearFaultStateButton, "clearFaultStateButton");
            this.clearFaultStateButton.Id = 115;
            this.clearFaultStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("clearFaultStateButton.ImageOptions.ImageIndex")));
            this.clearFaultStateButton.Name = "clearFaultStateButton";
            // 
            // clearDisabledStateButton
            // 
            resources.ApplyResources(this.clearDisabledStateButton, "clearDisabledStateButton");
            this.clearDisabledStateButton.Id = 116;
            this.clearDisabledStateButton.ImageOptions.ImageIndex = ((int)(resources.GetObject("clearDisabledStateButton.ImageOptions.ImageIndex")));
            this.clearDisabledStateButton.Name = "clearDisabledStateButton";
            // 
            // ilLargeImages
            // 
            this.ilLargeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLargeImages.ImageStream")));
            this.ilLargeImages.TransparentColor = System.Drawing.Color.Fuchsia;
            this.ilLargeImages.Images.SetKeyName(0, "paste_32.ico");
            this.ilLargeImages.Images.SetKeyName(1, "delete_32.bmp");
            this.ilLargeImages.Images.SetKeyName(2, "arrow-down_32.bmp");
            this.ilLargeImages.Images.SetKeyName(3, "Filter.bmp");
            this.ilLargeImages.Images.SetKeyName(4, "arrow-back_32.ico");
            this.ilLargeImages.Images.SetKeyName(5, "Connect.bmp");
            this.ilLargeImages.Images.SetKeyName(6, "32 x 32 - Save.ico");
            this.ilLargeImages.Images.SetKeyName(7, "32 x 32 - Open.ico");
            this.ilLargeImages.Images.SetKeyName(8, "32 x 32 - Quit.ico");
            this.ilLargeImages.Images.SetKeyName(9, "32 x 32 - Save as PDF.ico");
            this.ilLargeImages.Images.SetKeyName(10, "32 x 32 - Xlsx.ico");
            this.ilLargeImages.Images.SetKeyName(11, "32 x 32 - Save As.ico");
            this.ilLargeImages.Images.SetKeyName(12, "New.ico");
            this.ilLargeImages.Images.SetKeyName(13, "New Category.ico");
            this.ilLargeImages.Images.SetKeyName(14, "New Filter.ico");
            this.ilLargeImages.Images.SetKeyName(15, "Save As Html.ico");
            this.ilLargeImages.Images.SetKeyName(16, "32 x 32 - Print.ico");
            this.ilLargeImages.Images.SetKeyName(17, "Quick Print.ico");
            this.ilLargeImages.Images.SetKeyName(18, "32 x 32 - Stop Transfer.ico");
            this.ilLargeImages.Images.SetKeyName(19, "Spacer.ico");
            this.ilLargeImages.Images.SetKeyName(20, "Enable.ico");
            this.ilLargeImages.Images.SetKeyName(21, "Disable.ico");
            this.ilLargeImages.Images.SetKeyName(22, "Fault.ico");
            this.ilLargeImages.Images.SetKeyName(23, "activate.ico");
            this.ilLargeImages.Images.SetKeyName(24, "Normal.ico");
            this.ilLargeImages.Images.SetKeyName(25, "activateClear.ico");
            this.ilLargeImages.Images.SetKeyName(26, "Clear.ico");
            this.ilLargeImages.Images.SetKeyName(27, "DisableClear.ico");
            this.ilLargeImages.Images.SetKeyName(28, "FaultClear.ico");
            this.ilLargeImages.Images.SetKeyName(29, "Connect.ico");
            this.ilLargeImages.Images.SetKeyName(30, "Disconnect.ico");
            this.ilLargeImages.Images.SetKeyName(31, "ImportNCF.ico");
            // 
            // rpHome
            // 
            this.rpHome.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpgEdit,
            this.rpgView,
            this.rpgNodes,
            this.rpgFilters,
            this.rpgCategories,
            this.rpgComms});
            this.rpHome.Name = "rpHome";
            resources.ApplyResources(this.rpHome, "rpHome");
            // 
            // rpgEdit
            // 
            this.rpgEdit.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rpgEdit.ItemLinks.Add(this.pasteButton, "V");
            this.rpgEdit.ItemLinks.Add(this.cutButton, "X");
            this.rpgEdit.ItemLinks.Add(this.copyButton, "C");
            this.rpgEdit.ItemLinks.Add(this.selectallButtonItem);
            this.rpgEdit.Name = "rpgEdit";
            resources.ApplyResources(this.rpgEdit, "rpgEdit");
            this.rpgEdit.Visible = false;
            // 
            // rpgView
            // 
            this.rpgView.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rpgView.ItemLinks.Add(this.autoExpandEditItem, true);
            this.rpgView.ItemLinks.Add(this.viewByNodeButton, true);
            this.rpgView.ItemLinks.Add(this.viewByZoneButton);
            this.rpgView.ItemLinks.Add(this.viewByDeviceTypeButton);
            this.rpgView.ItemLinks.Add(this.viewByLoopButton);
            this.rpgView.ItemLinks.Add(this.viewAllButton);
            this.rpgView.ItemLinks.Add(this.viewNodesButton);
            this.rpgView.Name = "rpgView";
            resources.ApplyResources(this.rpgView, "rpgView");
            // 
            // rpgNodes
            // 
            this.rpgNodes.ItemLinks.Add(this.nodesGallery);
            this.rpgNodes.Name = "rpgNodes";
            resources.ApplyResources(this.rpgNodes, "rpgNodes");
            this.rpgNodes.Visible = false;
            // 
            // rpgFilters
            // 
            this.rpgFilters.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rpgFilters.ItemLinks.Add(this.filtersGallery);
            this.rpgFilters.ItemLinks.Add(this.newFilterButton, "NF");
            this.rpgFilters.ItemLinks.Add(this.manageFiltersButton);
            this.rpgFilters.Name = "rpgFilters";
            resources.ApplyResources(this.rpgFilters, "rpgFilters");
            // 
            // rpgCategories
            // 
            this.rpgCategories.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rpgCategories.ItemLinks.Add(this.newCategoryButton, "NC");
            this.rpgCategories.ItemLinks.Add(this.manageCategoriesButton, "M");
            this.rpgCategories.ItemLinks.Add(this.assignCategoryButtonItem);
            this.rpgCategories.ItemLinks.Add(this.unassignCategoryButtonItem);
            this.rpgCategories.Name = "rpgCategories";
            resources.ApplyResources(this.rpgCategories, "rpgCategories");
            // 
            // rpgComms
            // 
            this.rpgComms.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rpgComms.ItemLinks.Add(this.downloadButton, "DL");
            this.rpgComms.ItemLinks.Add(this.cancelDownloadButton);
            this.rpgComms.ItemLinks.Add(this.comportEditItem);
            this.rpgComms.Name = "rpgComms";
            resources.ApplyResources(this.rpgComms, "rpgComms");
            // 
            // rpSimulation
            // 
            this.rpSimulation.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rgImport,
            this.rgState,
            this.rgSimulationComms});
            this.rpSimulation.Name = "rpSimulation";
            resources.ApplyResources(this.rpSimulation, "rpSimulation");
            // 
            // rgImport
            // 
            this.rgImport.AllowTextClipping = false;
            this.rgImport.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rgImport.ItemLinks.Add(this.importNCFButton);
            this.rgImport.Name = "rgImport";
            resources.ApplyResources(this.rgImport, "rgImport");
            // 
            // rgState
            // 
            this.rgState.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rgState.ItemLinks.Add(this.activateStateButton);
            this.rgState.ItemLinks.Add(this.faultStateButton);
            this.rgState.ItemLinks.Add(this.normalStateButton);
            this.rgState.ItemLinks.Add(this.disableStateButton);
            this.rgState.ItemLinks.Add(this.enableStateButton);
            this.rgState.ItemLinks.Add(this.clearStateSubItem);
            this.rgState.Name = "rgState";
            resources.ApplyResources(this.rgState, "rgState");
            // 
            // rgSimulationComms
            // 
            this.rgSimulationComms.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.rgSimulationComms.ItemLinks.Add(this.connectSimulationButton);
            this.rgSimulationComms.ItemLinks.Add(this.disconnectSimulationButton);
            this.rgSimulationComms.Name = "rgSimulationComms";
            resources.ApplyResources(this.rgSimulationComms, "rgSimulationComms");
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // repositoryItemDateEdit1
            // 
            resources.ApplyResources(this.repositoryItemDateEdit1, "repositoryItemDateEdit1");
            this.repositoryItemDateEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemDateEdit1.Buttons"))))});
            this.repositoryItemDateEdit1.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemDateEdit1.Name = "repositoryItemDateEdit1";
            // 
            // repositoryItemPopupContainerEdit1
            // 
            resources.ApplyResources(this.repositoryItemPopupContainerEdit1, "repositoryItemPopupContainerEdit1");
            this.repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemPopupContainerEdit1.Buttons"))))});
            this.repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            // 
            // repositoryItemPopupContainerEdit2
            // 
            resources.ApplyResources(this.repositoryItemPopupContainerEdit2, "repositoryItemPopupContainerEdit2");
            this.repositoryItemPopupContainerEdit2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            editorButtonImageOptions1.EnableTransparency = false;
            resources.ApplyResources(editorButtonImageOptions1, "editorButtonImageOptions1");
            this.repositoryItemPopupContainerEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemPopupContainerEdit2.Buttons"))), resources.GetString("repositoryItemPopupContainerEdit2.Buttons1"), ((int)(resources.GetObject("repositoryItemPopupContainerEdit2.Buttons2"))), ((bool)(resources.GetObject("repositoryItemPopupContainerEdit2.Buttons3"))), ((bool)(resources.GetObject("repositoryItemPopupContainerEdit2.Buttons4"))), ((bool)(resources.GetObject("repositoryItemPopupContainerEdit2.Buttons5"))), editorButtonImageOptions1, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, serializableAppearanceObject2, serializableAppearanceObject3, serializableAppearanceObject4, resources.GetString("repositoryItemPopupContainerEdit2.Buttons6"), resources.GetObject("repositoryItemPopupContainerEdit2.Buttons7"), ((DevExpress.Utils.SuperToolTip)(resources.GetObject("repositoryItemPopupContainerEdit2.Buttons8"))), ((DevExpress.Utils.ToolTipAnchor)(resources.GetObject("repositoryItemPopupContainerEdit2.Buttons9"))))});
            this.repositoryItemPopupContainerEdit2.Name = "repositoryItemPopupContainerEdit2";
            this.repositoryItemPopupContainerEdit2.PopupBorderStyle = DevExpress.XtraEditors.Controls.PopupBorderStyles.Flat;
            this.repositoryItemPopupContainerEdit2.PopupSizeable = false;
            this.repositoryItemPopupContainerEdit2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // repositoryItemRichTextEdit1
            // 
            this.repositoryItemRichTextEdit1.Name = "repositoryItemRichTextEdit1";
            this.repositoryItemRichTextEdit1.ShowCaretInReadOnly = false;
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.fileProgress);
            resources.ApplyResources(this.ribbonStatusBar, "ribbonStatusBar");
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbonControl;
            // 
            // toolTipController
            // 
            this.toolTipController.Rounded = true;
            // 
            // gridContextMenu
            // 
            this.gridContextMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.gridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandallToolStripMenuItem,
            this.collapseallToolStripMenuItem,
            this.toolStripSeparator1,
            this.assignCategoryToolStripMenuItem});
            this.gridContextMenu.Name = "gridContextMenu";
            resources.ApplyResources(this.gridContextMenu, "gridContextMenu");
            // 
            // expandallToolStripMenuItem
            // 
            this.expandallToolStripMenuItem.Name = "expandallToolStripMenuItem";
            resources.ApplyResources(this.expandallToolStripMenuItem, "expandallToolStripMenuItem");
            // 
            // collapseallToolStripMenuItem
            // 
            this.collapseallToolStripMenuItem.Name = "collapseallToolStripMenuItem";
            resources.ApplyResources(this.collapseallToolStripMenuItem, "collapseallToolStripMenuItem");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // assignCategoryToolStripMenuItem
            // 
            this.assignCategoryToolStripMenuItem.Name = "assignCategoryToolStripMenuItem";
            resources.ApplyResources(this.assignCategoryToolStripMenuItem, "assignCategoryToolStripMenuItem");
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.mrufPopupControlContainer);
            this.mainPanel.Controls.Add(this.applicationMenuPopupControlContainer);
            this.mainPanel.Controls.Add(this.dataPanelContainer);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // dataPanelContainer
            // 
            resources.ApplyResources(this.dataPanelContainer, "dataPanelContainer");
            this.dataPanelContainer.Name = "dataPanelContainer";
            // 
            // gridPopupMenu
            // 
            this.gridPopupMenu.ItemLinks.Add(this.expandAllButtonItem);
            this.gridPopupMenu.ItemLinks.Add(this.collapseAllButtonItem);
            this.gridPopupMenu.ItemLinks.Add(this.assignCategoryButtonItem, true);
            this.gridPopupMenu.ItemLinks.Add(this.unassignCategoryButtonItem);
            this.gridPopupMenu.Name = "gridPopupMenu";
            this.gridPopupMenu.Ribbon = this.ribbonControl;
            // 
            // filtersGalleryDropDown
            // 
            this.filtersGalleryDropDown.Gallery.ColumnCount = 3;
            this.filtersGalleryDropDown.Gallery.Groups.AddRange(new DevExpress.XtraBars.Ribbon.GalleryItemGroup[] {
            galleryItemGroup4});
            this.filtersGalleryDropDown.Gallery.ShowGroupCaption = false;
            this.filtersGalleryDropDown.Gallery.ShowItemText = true;
            this.filtersGalleryDropDown.Name = "filtersGalleryDropDown";
            this.filtersGalleryDropDown.Ribbon = this.ribbonControl;
            resources.ApplyResources(galleryItemGroup4, "galleryItemGroup4");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Fuchsia;
            this.imageList1.Images.SetKeyName(0, "Address Book.bmp");
            // 
            // ilCustomDrawImages
            // 
            this.ilCustomDrawImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilCustomDrawImages.ImageStream")));
            this.ilCustomDrawImages.TransparentColor = System.Drawing.Color.Transparent;
            this.ilCustomDrawImages.Images.SetKeyName(0, "expand.bmp");
            this.ilCustomDrawImages.Images.SetKeyName(1, "collapse.bmp");
            // 
            // printingSystem
            // 
            this.printingSystem.Links.AddRange(new object[] {
            this.printableComponentLink1,
            this.printableComponentLink2});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.Landscape = true;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem;
            // 
            // printableComponentLink2
            // 
            this.printableComponentLink2.PrintingSystemBase = this.printingSystem;
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Sharp";
            // 
            // alterPopupMenu
            // 
            this.alterPopupMenu.ItemLinks.Add(this.editButton);
            this.alterPopupMenu.ItemLinks.Add(this.deleteButton);
            this.alterPopupMenu.Name = "alterPopupMenu";
            this.alterPopupMenu.Ribbon = this.ribbonControl;
            // 
            // nodesPopupMenu
            // 
            this.nodesPopupMenu.ItemLinks.Add(this.deleteNodeButton);
            this.nodesPopupMenu.Name = "nodesPopupMenu";
            this.nodesPopupMenu.Ribbon = this.ribbonControl;
            // 
            // tooltip
            // 
            this.tooltip.OwnerDraw = true;
            this.tooltip.ShowAlways = true;
            // 
            // dockManager1
            // 
            this.dockManager1.Controller = this.barAndDockingController1;
            this.dockManager1.Form = this;
            this.dockManager1.TopZIndexControls.AddRange(new string[] {
            "DevExpress.XtraBars.BarDockControl",
            "System.Windows.Forms.StatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonStatusBar",
            "DevExpress.XtraBars.Ribbon.RibbonControl"});
            // 
            // simulationPopupMenu
            // 
            this.simulationPopupMenu.ItemLinks.Add(this.activateStateButton);
            this.simulationPopupMenu.ItemLinks.Add(this.faultStateButton);
            this.simulationPopupMenu.ItemLinks.Add(this.normalStateButton);
            this.simulationPopupMenu.ItemLinks.Add(this.disableStateButton);
            this.simulationPopupMenu.ItemLinks.Add(this.enableStateButton);
            this.simulationPopupMenu.ItemLinks.Add(this.clearStateSubItem);
            this.simulationPopupMenu.Name = "simulationPopupMenu";
            this.simulationPopupMenu.Ribbon = this.ribbonControl;
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // mainForm
            // 
            this.AllowFormGlass = DevExpress.Utils.DefaultBoolean.True;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbonControl);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("mainForm.IconOptions.Icon")));
            this.Name = "mainForm";
            this.Ribbon = this.ribbonControl;
            this.StatusBar = this.ribbonStatusBar;
            this.Load += new System.EventHandler(this.mainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amAppMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.applicationMenuPopupControlContainer)).EndInit();
            this.applicationMenuPopupControlContainer.ResumeLayout(false);
            this.applicationMenuPopupControlContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mrufPopupControlContainer)).EndInit();
            this.mrufPopupControlContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mrufPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barAndDockingController1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComPortCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.categoriesGalleryDropdown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemAutoExpand)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ncfMrufPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemDateEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemPopupContainerEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemRichTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            this.gridContextMenu.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataPanelContainer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filtersGalleryDropDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.alterPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nodesPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dockManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.simulationPopupMenu)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        /// <summary>
        /// Subscribed to Load in InitializeComponent; it is raised from base.OnLoad, after the
        /// presenter has been set up.
        /// </summary>
        private void mainForm_Load(object sender, EventArgs e)
        {
            
        }



        /// <summary>
        /// Explicit interface implementation that lets code holding only IViewMain close the
        /// window; Form.Close raises FormClosing, so handlers attached through the interface event
        /// can still cancel.
        /// </summary>
        void IViewMain.Close()
        {
            this.Close();
        }

        /// <summary>
        /// base.GetType is object.GetType, so code using the interface gets the runtime type of the
        /// form.
        /// </summary>
        Type IViewMain.GetType()
        {
            return base.GetType();
        }

        /// <summary>
        /// Forwards subscribe and unsubscribe to the form's own FormClosing, so handlers attached
        /// through the interface get the real FormClosingEventArgs and can set Cancel.
        /// </summary>
        event FormClosingEventHandler IViewMain.FormClosing
        {
            add
            {
                this.FormClosing += value;
            }

            remove
            {
                this.FormClosing -= value;
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container holds every component created with it in
            // InitializeComponent, such as the image lists, pop-up menus, printing system and
            // timer, and disposing it releases them. Controls are released by base.Dispose, and
            // when disposing is false only the base call runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
