namespace Advanced.Message.PC
{
	/// <summary>
	/// PC message failure reason code.
	/// </summary>
	public enum PCMessageFailureReason : int
	{
		UnknownPacket = 0,
		UnknownSubcommand = 1,
		ReferenceOutOfRange = 2,
		DataOutOfRange = 3,
		PanelNotInUploadMode = 4,
		MemoryLocked = 5,
		AccessDenied = 6,
		InapropriatePacket = 7,
		NoMoreData = 8,
		IncompatibleVersion = 9
	}
}
