/*
 * Saves a list of AutoIdItem to an XML file and loads it back, serializing it as an AutoIdItem
 * array. Load returns an empty list when the file does not exist. Both methods wrap any exception
 * in XvdsException with a resource message, and close the stream in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Dorvodor.Xvds.Properties;

namespace Dorvodor.Xvds
{
    public static class AutoIdBypass
    {
        public static IList<AutoIdItem> Load(string path)
        {
            XmlSerializer serializer;
            var items = new List<AutoIdItem>();

            if (!File.Exists(path))
            {
                return items;
            }

            FileStream stream = null;
            try
            {
                // The file was found to exist just above, so this opens the existing file for
                // reading.
                stream = File.Open(path, FileMode.OpenOrCreate, FileAccess.Read);
                serializer = new XmlSerializer(typeof(AutoIdItem[]));
                // Appends the deserialized items to the list created above.
                items.AddRange((AutoIdItem[])serializer.Deserialize(stream));
            }
            catch (Exception exception)
            {
                throw new XvdsException(Resources.ExceptionMessage_Error_FailedToOpenAutoIdItemBypassLogFile, exception);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
            return items;
        }

        public static void Save(string path, IList<AutoIdItem> items)
        {
            FileStream stream = null;
            try
            {
                // FileMode.Create truncates an existing file before writing.
                stream = File.Open(path, FileMode.Create, FileAccess.Write);
                // A null list is written as a null array.
                new XmlSerializer(typeof(AutoIdItem[])).Serialize(stream, items == null ? null : items.ToArray());
            }
            catch (Exception exception)
            {
                throw new XvdsException(Resources.ExceptionMessage_Error_FailedToSaveAutoIdItemBypassLogFile, exception);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
    }
}
