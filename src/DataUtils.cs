/// <summary>
/// Thin wrappers that create a new DefiantDataSerializer on each call, either to write an object to
/// a stream or to read one back.
/// </summary>
public static class DataUtils
{
    public static void Serialize< T >(System.IO.Stream a_stream, T a_instance) where T : class, new()
    {
        var serializer = new DefiantDataSerializer();
        serializer.Serialize(a_stream, a_instance);
    }

    public static T Deserialize< T >(System.IO.Stream a_stream) where T : class, new()
    {
        var serializer = new DefiantDataSerializer();
        // Reads into a fresh T; the as cast yields null if the result is not a T.
        return serializer.Deserialize(a_stream, new T(), typeof(T)) as T;
    }
}
