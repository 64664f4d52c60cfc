/*
 * Describes a message with an id byte and data stream, available as array or stream, plus response
 * and timeout settings.
 */
using System.IO;

using Advanced.Message;

namespace Advanced.Message
{
	/// <summary>
	/// Summary description for IAdvancedMessage.
	/// </summary>
	public interface IAdvancedMessage
	{
		byte Id
		{
			get;
		}

		MemoryStream Data
		{
			get;
		}

		bool ExpectResponse
		{
			get;
			set;
		}

		int Timeout
		{
			get;
			set;
		}

		byte[] ToArray();

		MemoryStream ToMemoryStream();
	}
}
