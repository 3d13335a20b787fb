namespace Ellano.Core.Helpers
{
    /// <summary>
    /// The JSON reading callers write on the text itself: json.DeserializeJson&lt;T&gt;().
    /// </summary>
    public static class JsonExtensions
    {
        public static T DeserializeJson<T>(this string json)
        {
            return JsonHelper.DeserializeJson<T>(json);
        }
    }
}
