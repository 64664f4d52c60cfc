using System;
using System.Configuration;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;
using System.Collections.Specialized;

namespace ServiceTool.View
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the mutex stays referenced and owned for the whole run, which
        /// lets a second launch see it taken.
        /// </summary>
        static Mutex m;

        [STAThread]
        static void Main(string[] args)
        {
            String path = "";
            String cultSetting = "";
            bool createNew;
            String copyright = "";

            m = new Mutex(true, "AdvancedServiceTool", out createNew);


            //Get the Culture information so that the decimal are handled fine
            //Don't localize these strings
            NameValueCollection appConfig = ConfigurationManager.AppSettings;

            if (appConfig["Culture"] != null)
            {
                // Culture and Locale are joined with a hyphen, e.g. Culture "de" and Locale "CH"
                // give "de-CH". A Culture without a Locale clears the value, so the system culture
                // stays in effect.
                cultSetting = Convert.ToString(appConfig["Culture"]) + "-";

                if (appConfig["Locale"] != null)
                    cultSetting = cultSetting + Convert.ToString(appConfig["Locale"]);
                else
                    cultSetting = "";
            }


            if (cultSetting != "")
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(cultSetting);
                Thread.CurrentThread.CurrentCulture = new CultureInfo(cultSetting);
            }

			Console.WriteLine(cultSetting);


			// When createNew is false another instance owns the mutex, and Main returns without
			// opening any window.
			if (createNew)
            {
                if (args.Length != 0)
                  path = args[0];

				// Requires the assembly that holds mainForm to carry an
				// AssemblyCopyrightAttribute, since the first match is read directly.
				copyright = ((AssemblyCopyrightAttribute)Assembly.GetAssembly(typeof(mainForm)).GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;

                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                ServiceToolSplash.Splash.ShowSplash(500, copyright);
                Application.Run(new mainForm(path));
            }
        }
    }
}
