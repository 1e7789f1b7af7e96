/*
 * Contract for a reader that turns text from a TextReader into an object of a requested Type,
 * tagged with a content type string.
 */
using System.IO;

namespace Brainiac.Serialization
{
  public interface IDataReader
  {
    string ContentType { get; }

    /// <summary>
    /// Returns object, so callers cast the result to the Type they passed.
    /// </summary>
    object Deserialize(TextReader input, System.Type data);
  }
}
