/*
 * Drives the maintenance view through its presenter against services loaded with a written site
 * file, checking what the DevExpress grids show, select, group and filter. The constructor gives
 * each test its own company name, temporary folder, services, presenter and shown form, and fills
 * the grids before any test runs. Dispose removes the folder, the application data directory and
 * the company's registry key. Exports are run the way a user runs them, with DialogDriver
 * answering the save dialog. The files written are then read back as HTML, an Open XML workbook
 * and a PDF whose drawn texts are mapped back to Unicode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using ServiceTool.Presenter;
using ServiceTool.Services;
using ServiceTool.TransferObjects;
using ServiceTool.View;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// The real maintenance view in a shown form, driven through its presenter over the real
    /// services, on the test's site of two nodes.
    /// </summary>
    public class MaintenanceTests : IDisposable
    {
        /// <summary>
        /// A random eight-hex-digit suffix keeps the registry key and application data of each test
        /// apart, because Dispose deletes the whole subtree under this name.
        /// </summary>
        private readonly string company = "ServiceToolTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly ServiceToolServices services;
        private readonly Form form = new Form();
        private readonly ViewMaintenance view;
        private readonly ViewMaintenancePresenter presenter;

        public MaintenanceTests()
        {
            UiThread.Adopt();
            SynchronizationContext.SetSynchronizationContext(null);
            SupportFiles.Load();
            Directory.CreateDirectory(folder);
            // CreateNew has to run before the view and presenter are built on these services and
            // before a site is opened into them.
            services = new ServiceToolServices(company, "", false);
            services.CreateNew();
            view = new ViewMaintenance(form) { Dock = DockStyle.Fill };
            form.Controls.Add(view);
            presenter = new ViewMaintenancePresenter(view, services, company, "");
            // Initialise runs before the form is shown and before the site is opened, so the
            // site's rows reach the grids only through the three Update calls that follow.
            presenter.Initialise();
            form.Show();
            // SiteFiles.Write puts a site file in the folder, and Open must report success or
            // every grid assertion below would be working on empty data.
            Assert.True(SiteFiles.Open(services, SiteFiles.Write(folder)));
            presenter.UpdatePointEntries();
            presenter.UpdateLogEntries();
            presenter.UpdateHistoryEntries();
            // Lets the shown form handle its pending messages so the grids hold the refreshed rows
            // before a test reads them.
            Application.DoEvents();
        }

        public void Dispose()
        {
            form.Dispose();
            services.Cleanup();
            Directory.Delete(folder, true);
            // Backslashes are turned into '/' so that GetDirectoryName splits the path on a Unix
            // runtime; the directory above the application data path is the one removed.
            Directory.Delete(Path.GetDirectoryName(services.ApplicationDataPath.Replace('\\', '/')), true);
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(company);
        }

        /// <summary>
        /// Returns how many data rows Select All picks on the devices tab. In DevExpress grids,
        /// group rows have negative handles, so only handles of 0 or more are counted.
        /// </summary>
        private int SelectedDevices()
        {
            view.ViewTabControl.SelectedTabPage = view.DevicesTabPage;
            presenter.SelectAll();
            return view.MasterGridView.GetSelectedRows().Count(h => h >= 0);
        }

        [Fact]
        public void TheGridsShowTheSitesRowsAndSelectAllSelectsThem()
        {
            Assert.Equal(3, SelectedDevices());
            // The three selected rows' Description cells, sorted, show exactly which devices the
            // site file gave.
            Assert.Equal(new[] { "Hall", "Office", "Stairs" }, view.MasterGridView.GetSelectedRows().Select(h => view.MasterGridView.GetRowCellValue(h, "Description")).OrderBy(d => d));
            view.ViewTabControl.SelectedTabPage = view.LogsTabPage;
            presenter.SelectAll();
            // The log and history grids are each reached by casting their MainView to a GridView,
            // and each holds one row.
            Assert.Single(((DevExpress.XtraGrid.Views.Grid.GridView)view.LogGrid.MainView).GetSelectedRows());
            view.ViewTabControl.SelectedTabPage = view.HistoryTabPage;
            presenter.SelectAll();
            Assert.Single(((DevExpress.XtraGrid.Views.Grid.GridView)view.HistoryGrid.MainView).GetSelectedRows());
        }

        [Fact]
        public void ViewModesGroupTheDevicesAndGroupsCollapseAndExpand()
        {
            presenter.ViewByNode();
            presenter.SelectAll();
            // Grouping by node gives one group row per node, two for this site.
            Assert.Equal(2, view.MasterGridView.GetSelectedRows().Count(h => view.MasterGridView.IsGroupRow(h)));
            presenter.ViewByZone();
            presenter.CollapseAll();
            presenter.SelectAll();
            // With every zone group collapsed, Select All picks the three group rows and no data
            // rows.
            Assert.Equal(3, view.MasterGridView.GetSelectedRows().Count(h => view.MasterGridView.IsGroupRow(h)));
            Assert.Equal(0, view.MasterGridView.GetSelectedRows().Count(h => h >= 0));
            presenter.AutoExpandGroups(true);
            // Turning auto-expand on makes Select All reach the data rows again, so all three
            // devices are counted.
            Assert.True(presenter.AutoExpand);
            Assert.Equal(3, SelectedDevices());
            presenter.ViewAllDevices();
            presenter.SelectAll();
            // Returning to the flat device view leaves no group rows in the selection.
            Assert.DoesNotContain(view.MasterGridView.GetSelectedRows(), h => view.MasterGridView.IsGroupRow(h));
        }

        [Fact]
        public void AFilterQueryNarrowsTheRowsAndAnEmptyOneRestoresThem()
        {
            // Only one device lies in zone 2 or above with a description that doesn't start with
            // "Off".
            presenter.ApplyFilterQueryToGrids("([Zone] >= 2 AND [Description] NOT LIKE 'Off%')");
            Assert.Equal(1, SelectedDevices());
            // The CategoryId clause compares against a freshly made Guid that no row holds, so it
            // removes nothing; the one device left is picked by the BaseMeasurement and Zone
            // clauses.
            presenter.ApplyFilterQueryToGrids("([BaseMeasurement] LIKE '1' AND [Zone] = 3 AND [CategoryId] NOT LIKE '" + Guid.NewGuid() + "')");
            Assert.Equal(1, SelectedDevices());
            // An empty query clears the filter, and all three devices come back.
            presenter.ApplyFilterQueryToGrids("");
            Assert.Equal(3, SelectedDevices());
        }

        [Fact]
        public void ACategoryIsAssignedToTheSelectedDevicesAndUnassigned()
        {
            CategoryTO category = new CategoryTO { Title = "Kitchen", Description = "", Filename = "Categories", Colour = -256 };
            category.CategoryId = services.InsertCategory(category);
            SelectedDevices();
            // With nothing assigned yet, assigning is allowed and unassigning is not.
            Assert.True(presenter.CanAssignCategory());
            Assert.False(presenter.CanUnassignCategory());
            presenter.AssignCategories(category);
            Assert.True(services.IsCategoryAssigned(category.CategoryId));
            // The devices are selected again after the assignment, and only then does the
            // presenter allow unassigning.
            SelectedDevices();
            Assert.True(presenter.CanUnassignCategory());
            presenter.UnAssignCategories();
            Assert.False(services.IsCategoryAssigned(category.CategoryId));
        }

        /// <summary>
        /// Runs an export as the user does: the file is named in the save dialog it opens.
        /// </summary>
        private string Export(Action<string> save, string extension)
        {
            // The path is handed to the dialog and returned to the caller, who then opens the
            // file.
            string file = Path.Combine(folder, "export" + extension);
            DialogDriver.Answering(() => save(" All"), DialogDriver.FileDialog("Save As", file));
            return file;
        }

        /// <summary>The texts a PDF's pages draw, read back through their fonts' maps to Unicode.</summary>
        private static IEnumerable<string> PdfTexts(PdfDocument pdf)
        {
            foreach (PdfPage page in pdf.Pages)
            {
                // Each font's ToUnicode stream is scanned for "<code><code><code>" range entries
                // made of four hex digits each. Only the first code of each range is mapped, to
                // the destination character, and if two fonts give the same code the first entry
                // wins.
                Dictionary<int, char> map = page.Resources.Elements.GetDictionary("/Font").Elements.Values
                    .SelectMany(font => Regex.Matches(Encoding.ASCII.GetString(((PdfDictionary)((PdfReference)font).Value).Elements.GetDictionary("/ToUnicode").Stream.UnfilteredValue), "<(\\w{4})><\\w{4}><(\\w{4})>").Cast<Match>())
                    .GroupBy(m => Convert.ToInt32(m.Groups[1].Value, 16)).ToDictionary(g => g.Key, g => (char)Convert.ToInt32(g.First().Groups[2].Value, 16));
                foreach (CString text in ContentReader.ReadContent(page).OfType<COperator>().Where(op => op.OpCode.Name == "Tj").Select(op => op.Operands[0]).OfType<CString>())
                {
                    // Each Tj string is read two bytes per glyph with the high byte first. For
                    // example, bytes 0x00 and 0x2A form code 42, which becomes map[42]; a code
                    // with no entry throws KeyNotFoundException.
                    yield return new string(Enumerable.Range(0, text.Value.Length / 2).Select(i => map[text.Value[2 * i] << 8 | text.Value[2 * i + 1]]).ToArray());
                }
            }
        }

        [Fact]
        public void ExportsWriteTheDevicesLogsAndHistoriesAndPrintsRunToTheirEnd()
        {
            // Turning these options off keeps the export from opening the file and leaves the
            // History section out, which the HTML check below relies on.
            services.SetOption("OpenFileAfterExport", "False");
            services.SetOption("IncludeHistories", "False");

            string html = File.ReadAllText(Export(presenter.SaveAsHtml, ".html"));
            Assert.Contains("<td>Office</td>", html);
            Assert.Contains("<h2>Logs</h2>", html);
            Assert.DoesNotContain("<h2>History</h2>", html);

            using (var xlsx = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(Export(presenter.SaveAsXlsx, ".xlsx"), false))
            {
                // With histories turned off, the workbook has two worksheets, and "Stairs" appears
                // among the texts of its cells.
                Assert.Equal(2, xlsx.WorkbookPart.WorksheetParts.Count());
                Assert.Contains(xlsx.WorkbookPart.WorksheetParts.SelectMany(p => p.Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Text>()), t => t.Text == "Stairs");
            }

            using (var pdf = PdfSharp.Pdf.IO.PdfReader.Open(Export(presenter.SaveAsPdf, ".pdf"), PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
            {
                // The first PDF page is wider than it is tall.
                Assert.True(pdf.Pages[0].Width > pdf.Pages[0].Height);
                // Every table cell of the HTML export, with entities decoded, has to be among the
                // texts the PDF draws; the set difference must be empty.
                Assert.Empty(Regex.Matches(html, "<td>([^<]+)</td>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).Except(PdfTexts(pdf)));
            }

            // Each print must create this file. It is deleted after the first check so the second
            // print has to write it again.
            string printed = view.PrintingSystem.PrintFileName;
            presenter.QuickPrint(" All");
            Assert.True(File.Exists(printed));
            File.Delete(printed);
            presenter.SendToPrinter(" All");
            Assert.True(File.Exists(printed));
            File.Delete(printed);
        }

        [Fact]
        public void AnExportedFileGoesToTheDesktopsOpenerAndOneNoneCanOpenIsTold()
        {
            // A script named xdg-open is put first on PATH, using ':' as the separator. It writes
            // its first argument to a .log file and exits with the number stored in the .rc file,
            // and the old PATH is restored in the finally block.
            string path = Environment.GetEnvironmentVariable("PATH");
            string opener = Path.Combine(folder, "xdg-open");
            Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            try
            {
                File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > " + opener + ".log\nexit $(cat " + opener + ".rc)\n");
                File.WriteAllText(opener + ".rc", "0");
                // The script can be run only after chmod marks it executable, and WaitForExit
                // makes sure that has happened before the export.
                System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
                string html = Export(presenter.SaveAsHtml, ".html");
                // The opener runs apart from the test, so the test waits up to five seconds for
                // its log and then checks it was given the exported path.
                Assert.True(SpinWait.SpinUntil(() => File.Exists(opener + ".log"), 5000));
                Assert.Equal(html, File.ReadAllText(opener + ".log").Trim());

                // With exit code 3, the export has to show a "ServiceTool" message box. The
                // handler answers it with OK and sets told, and the wait pumps messages so the box
                // can appear.
                File.WriteAllText(opener + ".rc", "3");
                bool told = false;
                DialogDriver.Answering(() =>
                {
                    Export(presenter.SaveAsHtml, ".htm");
                    Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return told; }, 5000));
                }, DialogDriver.Answer("ServiceTool", dialog => { told = true; DialogDriver.Press(dialog, "OK"); }));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void DeletingTheNodesPickedInTheNodesPanelRemovesTheirRows()
        {
            // Both nodes are selected in the nodes panel itself, so the Delete menu item acts on
            // them and not on the device grid.
            view.NodeListLayoutView.SelectAll();
            Assert.Equal(2, view.NodeListLayoutView.SelectedRowsCount);
            view.DeleteMenuItem.PerformClick();
            Assert.Equal(0, SelectedDevices());
            Assert.Empty(services.GetNodesForSite());
        }
    }
}
