/*
 * Fills lookup tables once, on first use of the class, that map numeric codes to measurement
 * types, base measurement texts, visible state texts and battery efficiency and level texts. The
 * static constructor resolves the executable's directory, creates every table and then runs the
 * loaders. Each of the three .ssf loaders reads its file through FileServices with Deflate
 * compression and records that file's version in Versions. A missing file leaves its table empty
 * and adds no version. The public lookups widen a byte code to an int before indexing the
 * measurement table.
 */
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Resources;
using ServiceTool.TransferObjects;
using System.Collections;
using Advanced.Data.Resource;
using System.Collections.Generic;
using Advanced.FileProcessing;
using Advanced.FileProcessing.ServiceTool;
using System;

namespace Advanced.Data
{
    #region Data
    public static class Data
    {

        #region Variables

        #region Private
        /// <summary>
        /// Directory of the running executable; the .ssf file paths are built from it with a
        /// Windows backslash separator.
        /// </summary>
        private static string applicationPath;
       
        /// <summary>
        /// Keyed by each MeasurementTypeTO's Value and holding the whole transfer object, so Base
        /// and Type can both be read from one entry.
        /// </summary>
        private static Hashtable measurements;

        private static Hashtable visibleStates;
        private static Hashtable stateCategories;
        private static Hashtable baseMeasurements;

        private static Hashtable battery_efficiencies;
        private static Hashtable battery_levels;

        /// <summary>
        /// Versions are appended in load order (measurements, base measurements, visible states),
        /// so there are at most three, and fewer when files are absent.
        /// </summary>
        private static List<VersionTO> versions;
        private static readonly ResourceManager resource_manager = Resources.ResourceManager;

        #endregion

        #endregion

        #region Properties
        public static List<VersionTO> Versions
        {
            get { return versions; }
        }
        

        public static Hashtable VisibleStates
        {
            get { return visibleStates; }
        }

        public static Hashtable StateCategories
        {
            get
            {
                return stateCategories;
            }            
        }

        public static Hashtable BaseMeasurements
        {
            get
            {
                return baseMeasurements;
            }
        }

        public static Hashtable Measurements
        {
            get { return measurements; }
        }

        public static Hashtable BatteryEfficiencies
        {
            get { return battery_efficiencies; }
        }

        public static Hashtable BatteryLevels
        {
            get { return battery_levels; }
        }
        
        #endregion
        #region Constructors
        static Data()
        {
            applicationPath = Path.GetDirectoryName(Application.ExecutablePath);
            
            measurements = new Hashtable();
            visibleStates = new Hashtable();
            stateCategories = new Hashtable();
            baseMeasurements = new Hashtable();
            battery_efficiencies = new Hashtable();
            battery_levels = new Hashtable();
            versions = new List<VersionTO>();

            // Every table must exist before these calls, because the loaders Add into them. A
            // duplicate key in any file makes Hashtable.Add throw, and an exception here surfaces
            // as a TypeInitializationException on any later use of Data.
            LoadMeasurements();            
            LoadBaseMeasurements();
            LoadVisibleStates();
            LoadBatteryEfficiencies();
            LoadBatteryLevels();
        }
        #endregion

        #region Private Methods
        private static void LoadMeasurements()
        {
            string measurementFile = applicationPath + @"\Measurement.ssf";
            if (File.Exists(measurementFile))
            {
                // FileServices deserializes the file as a MeasurementTypeFileTO after undoing
                // Deflate compression; the cast assumes the file really holds that type.
                MeasurementTypeFileTO measurementFileTO = (MeasurementTypeFileTO)new FileServices(new FileServiceServiceTool()).Open(measurementFile, typeof(MeasurementTypeFileTO), FileCompression.Deflate);
                versions.Add(measurementFileTO.Version);
                foreach (MeasurementTypeTO measurementTypeTO in measurementFileTO.MeasurementTypes)
                {
                    measurements.Add(measurementTypeTO.Value, measurementTypeTO);
                }
            }
        }

        private static void LoadStateCategories()
        {
            // Unlike the other loaders, this one resolves its file against the process's current
            // directory rather than the executable's directory.
            string StateCategoryFile = Directory.GetCurrentDirectory() + @"\StateCategory.xml";
            if (File.Exists(StateCategoryFile))
            {
                XmlSerializer str = new XmlSerializer(typeof(StateCategoryFileTO));

                FileStream fs = new FileStream(StateCategoryFile, FileMode.Open);
                // A null XmlResolver stops the reader from fetching external resources such as
                // DTDs while parsing.
                System.Xml.XmlReader xmR = new System.Xml.XmlTextReader(fs) { XmlResolver = null };

                StateCategoryFileTO cFil = (StateCategoryFileTO)str.Deserialize(xmR);
                fs.Close();

                foreach (StateCategoryTO cTO in cFil.StateCategories)
                {
                    stateCategories.Add(cTO.Value, cTO.Text);
                }
            }
        }

        private static void LoadVisibleStates()
        {
            string VisibleStateFile = applicationPath + @"\States.ssf";
            if (File.Exists(VisibleStateFile))
            {
                VisibleStateFileTO visibleStateFileTO = (VisibleStateFileTO)new FileServices (new FileServiceServiceTool ()).Open(VisibleStateFile, typeof(VisibleStateFileTO), FileCompression.Deflate);
                versions.Add(visibleStateFileTO.Version);
                foreach (VisibleStateTO vS in visibleStateFileTO.VisibleStates)
                {
                    visibleStates.Add(vS.Value, vS.Text);
                }
            }
        }

        private static void LoadBaseMeasurements()
        {
            string BaseMeasurementFile = applicationPath + @"\BaseMeasurement.ssf";
            if (File.Exists(BaseMeasurementFile))
            {
                BaseMeasurementFileTO baseMeasurementFileTO = (BaseMeasurementFileTO)new FileServices(new FileServiceServiceTool()).Open(BaseMeasurementFile, typeof(BaseMeasurementFileTO), FileCompression.Deflate);
                versions.Add(baseMeasurementFileTO.Version);
                foreach (BaseMeasurementTypeTO bmT in baseMeasurementFileTO.BaseMeasurementTypes)
                {
                    baseMeasurements.Add( bmT.Value, bmT.Text);
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The byte is converted to int because Hashtable compares boxed keys with Equals, so a
        /// boxed byte would not match an int key. If no entry exists, the indexer yields null and
        /// reading Base throws.
        /// </summary>
        public static int GetBaseMeasurement(byte measurement)
        {            
            return ((MeasurementTypeTO)Data.Measurements[Convert.ToInt32(measurement)]).Base;           
        }

        /// <summary>
        /// Uses the same lookup as GetBaseMeasurement, but any failure, including an unknown code,
        /// is swallowed and the empty string is returned.
        /// </summary>
        public static string FindMeasurement(byte measurement)
        {
            string measurementString = "";
            try
            {
                measurementString = ((MeasurementTypeTO)Data.measurements[Convert.ToInt32(measurement)]).Type;                
            }
            catch { }

            return measurementString;
        }

        /// <summary>
        /// Keys 1 to 3 map to localized texts for bad, normal and good, read from the resource
        /// manager in the current UI culture.
        /// </summary>
        private static void LoadBatteryEfficiencies()
        {
            battery_efficiencies.Add(1, resource_manager.GetString("Battery_Efficiency_Bad"));
            battery_efficiencies.Add(2, resource_manager.GetString("Battery_Efficiency_Normal"));
            battery_efficiencies.Add(3, resource_manager.GetString("Battery_Efficiency_Good"));
        }

        /// <summary>
        /// Keys 1 to 8 map to fixed, non-localized percentage ranges; for example, code 4 maps to
        /// "10-20 %".
        /// </summary>
        private static void LoadBatteryLevels()
        {
            battery_levels.Add(1, "0 %");
            battery_levels.Add(2, "0-5 %");
            battery_levels.Add(3, "5-10 %");
            battery_levels.Add(4, "10-20 %");
            battery_levels.Add(5, "20-30 %");

            battery_levels.Add(6, "30-40 %");
            battery_levels.Add(7, "40-50 %");
            battery_levels.Add(8, "50-100 %");
        }
        #endregion 
    }
    #endregion

    #region NodeAction
    /// <summary>
    /// Backed by int, so INSERT is 0, DELETE is 1 and UPDATE is 2.
    /// </summary>
    public enum NodeActions : int {INSERT, DELETE, UPDATE}
    #endregion
}
