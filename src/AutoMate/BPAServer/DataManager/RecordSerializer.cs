/*
 * Converts record objects to XML text and back, and caches what it looks up along the way.
 * Serialize is static and works from the record's own runtime type. Deserialize works the other
 * way: it reads the root element's name and resolves it to a class in the namespace given to the
 * constructor. Both paths share one static cache of XmlSerializer objects keyed by type, and each
 * instance keeps its own cache of class names already resolved. A lock guards each cache, so
 * several threads can use one instance at once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace AutoMate.BPAServer.DataManager
{
    /// <summary>
    /// Turns records into XML and back. The XML's root element names the record's class, which is
    /// looked up in one version's constructs namespace (for example AutoMate.Constructs.v10).
    /// </summary>
    public sealed class RecordSerializer
    {
        /// <summary>
        /// Shared by every instance and keyed by record type, because building an XmlSerializer for
        /// a type is costly and the same types recur for every record.
        /// </summary>
        private static readonly Dictionary<Type, XmlSerializer> s_Serializers = new Dictionary<Type, XmlSerializer>();

        private readonly string m_ConstructsNamespace;
        /// <summary>
        /// Maps a root element's local name to the type found for it in this instance's namespace;
        /// only successful lookups are added.
        /// </summary>
        private readonly Dictionary<string, Type> m_Types = new Dictionary<string, Type>();

        public RecordSerializer(string ConstructsNamespace)
        {
            m_ConstructsNamespace = ConstructsNamespace;
        }

        public static string Serialize(object Record)
        {
            XmlWriterSettings Settings = new XmlWriterSettings();
            Settings.OmitXmlDeclaration = true;
            // Characters XML does not allow (control characters in a script, say) are written as
            // character references instead of failing the write.
            Settings.CheckCharacters = false;

            using (StringWriter Text = new StringWriter())
            {
                using (XmlWriter Writer = XmlWriter.Create(Text, Settings))
                {
                    // The serializer is chosen by the record's runtime type, not a declared base
                    // type, so a TaskConstruct passed as object is written with its own fields.
                    SerializerFor(Record.GetType()).Serialize(Writer, Record);
                }
                // Read only after the inner using has disposed the XmlWriter, because disposing it
                // flushes any buffered output into Text.
                return Text.ToString();
            }
        }

        public object Deserialize(string Xml)
        {
            XmlReaderSettings Settings = new XmlReaderSettings();
            // Matches the writer's setting, so text written with characters XML does not allow can
            // be read back.
            Settings.CheckCharacters = false;

            using (XmlReader Reader = XmlReader.Create(new StringReader(Xml), Settings))
            {
                // Skips any declaration, whitespace or comments so that LocalName is the root
                // element's name.
                Reader.MoveToContent();
                return SerializerFor(TypeFor(Reader.LocalName)).Deserialize(Reader);
            }
        }

        private Type TypeFor(string ClassName)
        {
            lock (m_Types)
            {
                Type Found;
                if (!m_Types.TryGetValue(ClassName, out Found))
                {
                    // For example, a root named TaskConstruct with the namespace
                    // AutoMate.Constructs.v10 looks up "AutoMate.Constructs.v10.TaskConstruct";
                    // Assembly.GetType searches only this assembly and returns null when the name
                    // is not found.
                    Found = typeof(RecordSerializer).Assembly.GetType(m_ConstructsNamespace + "." + ClassName);
                    if (Found == null)
                        throw new InvalidOperationException("No record type " + ClassName + " in " + m_ConstructsNamespace + ".");
                    m_Types.Add(ClassName, Found);
                }
                return Found;
            }
        }

        private static XmlSerializer SerializerFor(Type RecordType)
        {
            lock (s_Serializers)
            {
                XmlSerializer Serializer;
                if (!s_Serializers.TryGetValue(RecordType, out Serializer))
                {
                    Serializer = new XmlSerializer(RecordType);
                    s_Serializers.Add(RecordType, Serializer);
                }
                return Serializer;
            }
        }
    }
}
