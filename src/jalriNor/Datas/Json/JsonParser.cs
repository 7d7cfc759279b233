using System.Text.Json;

namespace jalriNor.Datas.Json
{
	/// <summary>
	/// JSON writer over an object's public fields and properties.
	/// </summary>
	public static class JsonParser
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ObjectToJson(object o)
		{
			return JsonSerializer.Serialize(o, o.GetType(), options);
		}
	}
}
