/*
 * Contract for writing an object as text to a TextWriter, exposing the encoding, content type and
 * file extension that describe that output.
 */
using System.IO;
using System.Text;

namespace Brainiac.Serialization
{
  public interface IDataWriter
  {
    Encoding ContentEncoding { get; }

    string ContentType { get; }

    string FileExtension { get; }

    void Serialize(TextWriter output, object data);
  }
}
