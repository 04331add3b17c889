using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace SharedMemoryIPC
{
    /// <summary>The writing end of a named shared-memory channel that holds one SharedData record.</summary>
    public class SharedMemoryWriter
    {
        private readonly MemoryMappedFile mappedFile;

        public SharedMemoryWriter(string channelName)
        {
            ChannelName = channelName;
            mappedFile = MemoryMappedFile.CreateOrOpen(channelName, Marshal.SizeOf(typeof(SharedData)) + 4096);
        }

        public string ChannelName { get; private set; }
    }
}
