namespace MIVEVEX.Xbox.Common.Serialization
{
    public interface ISerialization
    {
        /// <summary>
        /// Deserializes the object into T
        /// </summary>
        /// <typeparam name="T">Class to Deserialize the object into</typeparam>
        /// <param name="data">Data to deserialize</param>
        /// <returns>Deseralized item of T type or null if there is a problem</returns>
        T Deserialize<T>(string data) where T : class;

        /// <summary>
        /// Serializes the object into a string
        /// </summary>
        /// <typeparam name="T">Class of the item to serialize</typeparam>
        /// <param name="item">Item to serialize</param>
        /// <returns>Serialized representation of the item</returns>
        string Serialize<T>(T item) where T : class;
    }
}
