/*
 * Data holders: a signal with a list of FileModel entries, each naming a file, its version, size
 * and url.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Model
{
    public class XmlApiModel
    {
        public int signal { get; set; }
        public List<FileModel> fileModel { get; set; }
    }
    public class FileModel
    {
        public string file { get; set; }
        public string version { get; set; }
        public int size { get; set; }
        public string url { get; set; }
    }
}
