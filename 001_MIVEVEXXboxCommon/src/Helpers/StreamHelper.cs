namespace MIVEVEX.Xbox.Common.Helpers
{
    using System.IO;

    public static class StreamHelper
    {
        /// <summary>
        /// Reads the rest of the stream into a byte array.
        /// </summary>
        public static byte[] Bytes(Stream stream)
        {
            using (var memoryStream = new MemoryStream())
            {
                stream.CopyTo(memoryStream);
                return memoryStream.ToArray();
            }
        }
    }
}
