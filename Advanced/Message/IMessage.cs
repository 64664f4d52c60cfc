using System.IO;

namespace Advanced.Message
{
	/// <summary>
	/// Defines the protocol interface for communication with the Collection.
	/// </summary>
	public interface IMessage
	{
		void Receive(MemoryStream data);

		void PrepareToSend(ref AdvancedMessage message);
	}
}
