/*
 * Contracts for objects that give their bytes and size, or give a block for transfer.
 */
namespace SerialCommunication
{
	public interface ISerializable
	{
		byte[] ToArray();
		int getSize();
	}

	public interface ITransferable
	{
		byte[] ToTransferDataBlock();
	}
}
