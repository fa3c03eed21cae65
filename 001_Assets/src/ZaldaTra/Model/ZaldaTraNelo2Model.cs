/*
 * Carries eight string properties and turns them into one flat JSON object through
 * UnityJson.JsonWriter. ToJson creates a fresh StringBuilder and writer on each call, so calls
 * share no state. It writes each property name followed by its value, in a fixed order from userId
 * to location. It then closes the object and returns the built text.
 */
namespace ZaldaTra
{
	public class ZaldaTraNelo2Model
	{
		public ZaldaTraNelo2Model ()
		{
		}
		// NRQ Field
		public string userId { set; get; }
		public string key { set; get; }
		public string value { set; get; }
		public string level { set; get; }
		public string stabilityCode { set; get; }
		public string message { set; get; }
		public string errorCode { set; get; }
		public string location { set; get; }

		/// <summary>
		/// Key order in the output is set by the sequence of writer calls below, not by the order
		/// the properties are declared in.
		/// </summary>
		public string ToJson () {
			var builder = new System.Text.StringBuilder();
			var writer = new UnityJson.JsonWriter(builder);
			writer.WriteObjectStart();
			writer.WritePropertyName("userId");
			writer.Write(userId);
			writer.WritePropertyName("key");
			writer.Write(key);
			writer.WritePropertyName("value");
			writer.Write(value);
			writer.WritePropertyName("level");
			writer.Write(level);
			writer.WritePropertyName("stabilityCode");
			writer.Write(stabilityCode);
			writer.WritePropertyName("message");
			writer.Write(message);
			writer.WritePropertyName("errorCode");
			writer.Write(errorCode);
			writer.WritePropertyName("location");
			writer.Write(location);
			writer.WriteObjectEnd();
			return builder.ToString();

		}
	}
}
