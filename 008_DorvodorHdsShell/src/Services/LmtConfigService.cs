/*
 * Reads the LMT configuration by XML-deserializing a file, by default LmtConfig.xml in the
 * application's base directory. The internal constructor accepts any other path.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Dorvodor.Hds.Shell.Entities;

namespace Dorvodor.Hds.Shell.Services {
    public class LmtConfigService : ILmtConfigService {
        public LmtConfigService() : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LmtConfig.xml")) {
        }

        internal LmtConfigService(string fileName) {
            FileName = fileName;
        }

        public string FileName { get; }

        public ILmtConfigCategory ReadConfiguration() {
            // Opens the file on each call and returns a fresh object. A missing file, or XML that
            // does not fit LmtConfigRoot, throws to the caller.
            using (var stream = File.OpenRead(FileName)) {
                return (LmtConfigRoot)new XmlSerializer(typeof(LmtConfigRoot)).Deserialize(stream);
            }
        }
    }
}
