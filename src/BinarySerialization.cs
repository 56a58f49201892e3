using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace StanfordBinet
{
    /// <summary>
    /// Writes a [Serializable] object graph to a file and reads it back. Writing overwrites the
    /// file; reading a missing file throws.
    /// </summary>
    public static class BinarySerialization
    {
        public static void WriteToBinaryFile<T>(string path, T value)
        {
            using (Stream stream = File.Open(path, FileMode.Create))
            {
                new BinaryFormatter().Serialize(stream, value);
            }
        }

        public static T ReadFromBinaryFile<T>(string path)
        {
            using (Stream stream = File.Open(path, FileMode.Open))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
