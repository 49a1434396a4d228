using System.Text.Json;

/// <summary>
/// Turns save data into JSON text and back. Save data keeps its values in public fields, as Unity's
/// serializer expects.
/// </summary>
public static class Serializer
{
    private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static string SaveToString<T>(T obj)
    {
        return JsonSerializer.Serialize(obj, options);
    }

    public static T LoadFromString<T>(string text)
    {
        return JsonSerializer.Deserialize<T>(text, options);
    }
}
