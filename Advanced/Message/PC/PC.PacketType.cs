namespace Advanced.Message.PC
{
	/// <summary>
	/// Allowable PC types
	/// </summary>
	public enum PacketType
	{
		UPLOAD = 40,
		DOWNLOAD = 42,
		PANEL_DETAILS_SUMMARY = 44,
		BMS = 128,
		FAILED = 200,
	}
}
