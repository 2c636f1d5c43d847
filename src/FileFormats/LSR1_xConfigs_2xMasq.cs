using System;
using System.IO;

namespace roaster_core.FileFormats {
    /// <summary>
    /// this is a masquerade class to handle merging and conversion of an LSR 1.x config file to a v2.0
    /// file.
    /// </summary>
    public class LSR1_xConfigs_2xMasq : LSR2xConfigsBase
    {
        /// <summary>
        /// Holds a 1.x config so that a 2.x config can take it as a merge source; it cannot be
        /// loaded, saved or merged into.
        /// </summary>
        public LSR1_xConfigs_2xMasq(Beijer1xConfig config) : base(config)
        {
        }

        public Beijer1xConfig Beijer1xConfig
        {
            get => _associated1XFile as Beijer1xConfig;
        }

        /// <summary>
        /// Only ever a merge source, never a merge target.
        /// </summary>
        public override void Merge(LSR2xConfigsBase Config1x2Convert)
        {
            throw new NotImplementedException("LSR1_xConfigs_2xMasq cannot be merged to.");
        }

        protected override bool FileTypeTestNLoad(StreamReader passedStream)
        {
            throw new NotImplementedException("LSR1_xConfigs_2xMasq does not need to be Tested for Loading");
        }

        protected override void SaveFile(FileInfo FileNew)
        {
            throw new NotImplementedException("LSR1_xConfigs_2xMasq cannot be saved");
        }
    }
}
