namespace Advanced.Message.PC
{
	/// <summary>
	/// Addresses a PC message can be sent to
	/// </summary>
	public enum ToAddress : ushort
	{
		PANEL = 0,
	}
}
