using System;

namespace Advanced.Message.Network
{

	/// <summary>
	/// Comments on generated class
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[Serializable()]
	public enum requestMessageId {
		request_ZONE_TEXT = 128,
		request_POINT_CV_BY_INDEX = 129,
		request_POINT_CV_BY_ADDRESS = 130,
		request_ZONE_DISENABLE = 131,
		request_POINT_DISENABLE_BY_INDEX = 132,
		request_POINT_DISENABLE_BY_ADDRESS = 133,
		request_SEARCH_FOR_INDEX = 134,
		request_GROUP_DISENABLE = 135,
		request_ZONE_TEST = 136,
		request_POINT_TEST_BY_INDEX = 137,
		request_NODE_OVERVIEW = 138,
		request_POINT_SUMMARY = 139,
		request_LIGHTING_POINT = 140,
		request_OUTPUT_ACTIVATE_BY_ADDRESS = 141,
		request_PANEL_POINT_CV_BY_INDEX = 142,
		request_PURPOSE_DISENABLE = 143,
	}
}
