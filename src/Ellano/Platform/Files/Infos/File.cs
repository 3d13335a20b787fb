/*
 * Carries a file's metadata and passes file-processing requests to whatever handler has subscribed
 * to the static OnFileCreated event.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;

namespace Ellano.Platform.Files.Infos {
	[Serializable()]
	public class File:BaseInfo {
		public long FileId { get; set; }
		public long SourceFileId { get; set; }
		public string FileName { get; set; }
		public string FileType { get; set; }
		public string FilePath { get; set; }
		public string FileTitle { get; set; }
		public long FolderId { get; set; }

        public static event OnFileCreatedHandler OnFileCreated;
        public delegate List<string> OnFileCreatedHandler(string filePath, string documentgroup, string chunkfilepath);

        /// <summary>
        /// Returns an empty list when no handler is attached. With several handlers, the multicast
        /// delegate returns only the last handler's list. The event is static, so one subscription
        /// serves every caller.
        /// </summary>
        public static List<string> GetFileJson(string filePath, string documentgroup, string chunkfilepath) {
            List<string> blocksJson = new List<string>();
            if (OnFileCreated != null) {
                blocksJson = OnFileCreated(filePath, documentgroup, chunkfilepath);
            }
            return blocksJson;
        }
	}
}
