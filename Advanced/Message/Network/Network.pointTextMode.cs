namespace Advanced.Message.Network
{
	/// <summary>
	/// Comments on generated class
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
	[System.SerializableAttribute()]
	public enum pointTextMode {
		PointTextIncluded,
		PointTextNotIncluded,
	}
}
