namespace Advanced.Message.Network
{
	/// <summary>
	/// MS/TP frame type
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	public enum frameType {
		TOKEN_FRAME,
		POLL_FOR_MASTER,
		REPLY_TO_POLL_FOR_MASTER,
		TEST_REQUEST,
		TEST_RESPONSE,
		BACNET_DATA_EXPECTING_REPLY,
		BACNET_DATA_NOT_EXPECTING_REPLY,
		REPLY_POSTPONED,
	}
}
