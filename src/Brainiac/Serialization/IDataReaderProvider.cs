/*
 * Looks up an IDataReader from a content-type header string; what happens when nothing matches is
 * left to implementations.
 */
namespace Brainiac.Serialization
{
  public interface IDataReaderProvider
  {
    IDataReader Find(string contentTypeHeader);
  }
}
