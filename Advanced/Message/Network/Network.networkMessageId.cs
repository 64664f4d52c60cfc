namespace Advanced.Message.Network 
{
	/// <summary>
	/// Enumeration of network messages
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	public enum networkMessageId 
	{
		contains_LIGHTING_POINT = 221,
		contains_EVENT_REQD = 222,
		contains_EVENT_STATE = 223,
		contains_NO_MORE_MESSAGES = 224,
		contains_ZONE_STATE = 225,
		contains_ZONE_TEXT = 226,
		contains_POINT_CV = 227,
		contains_CONTROL_KEYS = 228,
		contains_REQUEST = 229,
		contains_APP_DATA = 230,
		contains_ANSWER_TO_SEARCH_INDEX = 231,
		contains_TIME_DATE = 232,
		contains_INVESTIGATION_CONTROL = 233,
		contains_NODE_OVERVIEW = 234,
		contains_NET_CLEAR = 235,
		contains_NEW_POINT_ALARM = 236,
		contains_POINT_SUMMARY = 237,
		contains_SYNCH_OUTPUTS = 238,
		contains_OUTPUT_ACTIVATED_BY_BMS = 239,
		contains_PANEL_POINT_CV = 240,
		contains_CHANGE_REMOTE_ACCESS_CONSENT = 241,
	}
}
