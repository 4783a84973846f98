using System.IO;

namespace UniStdAssist
{
    /// <summary>
    /// Base class for one report file. Name is the file name without its extension and is what
    /// prefix lookups compare against.
    /// </summary>
    public class RDCAReport
    {
        public RDCAReport(string filePath)
        {
            Name = Path.GetFileNameWithoutExtension(filePath);
        }

        public string Name { get; private set; }
    }
}
