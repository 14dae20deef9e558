/*
 * Serialises objects to XML with XmlSerializer and reads them back, either through streams or
 * through files. File reads and writes share one system-wide named mutex, so they never overlap
 * with each other in any process that uses this class. Errors are swallowed throughout: reads
 * return null, and a failed write gives no sign.
 */
using System;
using System.IO;
using System.Threading;
using System.Xml.Serialization;

namespace neoXPartner
{
    public static class Xml
    {
        private const string mutex = "neo10XmlWrite";
        /// <summary>
        /// The object is serialised before the mutex is taken, so the lock is held only while the
        /// bytes are written.
        /// </summary>
        public static void WriteFile<T>(string fileName, T obj)
        {
            using (MemoryStream ms = WriteStream<T>(obj))
            {
                Mutex writeMutex = new Mutex(false, mutex);

                if (writeMutex.WaitOne())
                {
                    try
                    {
                        File.WriteAllBytes(fileName, ms.ToArray());
                    }
                    catch (Exception)
                    {
                    }

                    writeMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Returns null for a missing or unreadable file, or for XML that does not match T.
        /// </summary>
        public static T ReadFile<T>(string fileName) where T : class
        {
            Mutex readMutex = new Mutex(false, mutex);
            T obj = null;

            if (readMutex.WaitOne())
            {
                try
                {
                    using (FileStream ms = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                    {
                        obj = ReadStream<T>(ms);
                    }
                }
                catch
                {
                    obj = null;
                }

                readMutex.ReleaseMutex();
            }
            return obj;
        }

        /// <summary>
        /// The output is UTF-16 text, as Encoding.Unicode sets. The returned stream is left
        /// positioned at its end, so a reader must rewind it, and it is null if serialisation
        /// failed.
        /// </summary>
        public static MemoryStream WriteStream<T>(T obj)
        {
           
            System.Xml.Serialization.XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            MemoryStream ms = null;
            try
            {
                MemoryStream stream = new MemoryStream();
                System.Text.Encoding eod = System.Text.Encoding.Unicode;
                using (StreamWriter writer = new StreamWriter(stream, eod))
                {
                    xmlSerializer.Serialize(writer, obj);
                    ms = new MemoryStream();
                    // The bytes are copied out before the writer is disposed, because disposing
                    // the writer closes the underlying stream.
                    ms.Write(stream.ToArray(), 0, (int)stream.Length);
                    stream.Close();
                }
            }
            catch (Exception)
            {
            }
            return ms;
        }

        public static T ReadStream<T>(Stream readStream) where T : class
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            try
            {
                T readObject = (T)serializer.Deserialize(readStream);
                return readObject;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
