/*
 * Chooses an IDataWriter either by file extension or by accept and content-type headers, with a
 * default writer exposed separately.
 */
namespace Brainiac.Serialization
{
  public interface IDataWriterProvider
  {
    IDataWriter DefaultDataWriter { get; }

    IDataWriter Find(string extension);

    IDataWriter Find(string acceptHeader, string contentTypeHeader);
  }
}
