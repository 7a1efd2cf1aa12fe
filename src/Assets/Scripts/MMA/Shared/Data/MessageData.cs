/*
 * Declares the message contract, which exposes only an integer identifier.
 */
namespace com.gardedex.mma.shared.data
{
	public interface MessageData
	{
		int MessageId { get; }
	}
}
