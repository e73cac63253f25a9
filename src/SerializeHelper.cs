/*
 * Writes an object as XML text using an XmlSerializer built for the declared type T rather than
 * the runtime type.
 */
using System.IO;
using System.Xml.Serialization;

namespace MedicalManage.Common.Serialize
{
    public static class SerializeHelper
    {
        public static string Serialize<T>(T entity)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, entity);
            return writer.ToString();
        }
    }
}
