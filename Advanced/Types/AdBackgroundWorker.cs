using System.ComponentModel;
using System.Threading;
using System.Globalization;

namespace Advanced.Types
{
	/// <summary>
	/// Encapsulates an operation to be run on a separate thread.
	/// </summary>
	public class AdBackgroundWorker : BackgroundWorker
	{
		public CultureInfo Culture { get; set; }

		protected override void OnDoWork(DoWorkEventArgs e)
		{
			if (Culture != null)
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo(Culture.Name);
				Thread.CurrentThread.CurrentCulture = new CultureInfo(Culture.Name);
			}

			base.OnDoWork(e);
		}
	}
}
