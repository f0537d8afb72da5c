/*
 * A message with a ushort protocol ID in the range 0 to 65535 and a byte-array form.
 */
namespace FrameWork.Net.Socket
{
    public interface IProto
    {
        ushort ProtoID { get; }

        byte[] ToArray();
    }
}
