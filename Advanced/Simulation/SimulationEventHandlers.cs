
/*
 * Delegate signatures for file-loaded and simulation-failed events, each passing the sender and a
 * typed argument object.
 */
namespace Advanced.Simulation
{
	#region Event Handler Delegates

	public delegate void FileLoadedEventHandler(object sender, FileLoadedEventArgs e);

	public delegate void SimulationFailedEventHandler(object sender, Data.AdvancedErrorEventArgs e);

	#endregion
}
