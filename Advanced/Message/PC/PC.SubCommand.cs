namespace Advanced.Message.PC
{
	/// <summary>
	/// Sub commands of a PC message
	/// </summary>
	public enum SubCommand : byte
	{
		NONE = 0,
		SETUP_TEXT = 1,
	}
}
