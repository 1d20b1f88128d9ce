using System;
using System.IO;

namespace BigText
{
    /// <summary>
    /// Sizes in megabytes, the machine's free physical memory and the stream copy that TextModel
    /// uses to load a file.
    /// </summary>
    static class DataModel
    {
        public static long bytesInMb(long bytes)
        {
            return bytes / 1048576;
        }

        public static long getFreeMemory()
        {
            // The memory load is only read at a collection, so one is run to measure it now.
            GC.Collect();
            GCMemoryInfo info = GC.GetGCMemoryInfo();
            return bytesInMb(info.TotalAvailableMemoryBytes - info.MemoryLoadBytes);
        }

        public static void CopyStream(Stream input, Stream output)
        {
            input.CopyTo(output);
        }
    }
}
