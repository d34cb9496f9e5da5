/*
 * Converts the localization dictionaries between Dictionary<string, string> and bytes with
 * BinaryFormatter. RosettaStone.ReadDictionary calls Deserialize on each culture file's bytes, and
 * Serialize produces the same byte form from a dictionary.
 */
using System.Collections.Generic;

namespace GALLAVEL.Localization
{
    public class SerializationAdapter
    {
        public static Dictionary<string, string> Deserialize(byte[] bytes)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            Dictionary<string, string> obj;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(bytes))
            {
                // The cast throws InvalidCastException when the stored object is not a
                // Dictionary<string, string>.
                obj = (Dictionary<string, string>)bf.Deserialize(ms);
                ms.Flush();
            }
            return obj;
        }

        public static byte[] Serialize(Dictionary<string, string> obj)
        {
            System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
            byte[] bytes;
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                bf.Serialize(ms, obj);
                bytes = ms.ToArray();
            }
            return bytes;
        }
    }
}
