// Stands in for the UnityJson library of the LINE Game SDK plug-in: JsonWriter and JsonMapper write JSON,
// JSONNode / JSONArray hold parsed JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityJson
{
	public class JsonWriter
	{
		StringBuilder mBuilder;
		Stack<bool> mFirstInContainer = new Stack<bool>();
		bool mAfterPropertyName;

		public JsonWriter(StringBuilder builder)
		{
			mBuilder = builder;
		}

		public void WriteObjectStart()
		{
			BeginValue();
			mBuilder.Append('{');
			mFirstInContainer.Push(true);
		}

		public void WriteObjectEnd()
		{
			mFirstInContainer.Pop();
			mBuilder.Append('}');
		}

		public void WriteArrayStart()
		{
			BeginValue();
			mBuilder.Append('[');
			mFirstInContainer.Push(true);
		}

		public void WriteArrayEnd()
		{
			mFirstInContainer.Pop();
			mBuilder.Append(']');
		}

		public void WritePropertyName(string name)
		{
			BeginValue();
			WriteQuoted(mBuilder, name);
			mBuilder.Append(':');
			mAfterPropertyName = true;
		}

		public void Write(bool value)
		{
			BeginValue();
			mBuilder.Append(value ? "true" : "false");
		}

		public void Write(int value)
		{
			BeginValue();
			mBuilder.Append(value.ToString(CultureInfo.InvariantCulture));
		}

		public void Write(string value)
		{
			BeginValue();
			if (value == null)
				mBuilder.Append("null");
			else
				WriteQuoted(mBuilder, value);
		}

		// any value: numbers, strings, lists, dictionaries, or an object by its public properties and fields
		public void Write(object value)
		{
			if (value == null || value is string) { Write((string)value); return; }
			if (value is bool) { Write((bool)value); return; }
			if (value is float || value is double || value is decimal) {
				BeginValue();
				mBuilder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
				return;
			}
			if (value is IConvertible && !(value is char) && !(value is Enum) && !(value is DateTime)) {
				BeginValue();
				mBuilder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			if (value is JSONNode) {
				BeginValue();
				mBuilder.Append(value.ToString());
				return;
			}
			if (value is IDictionary) {
				WriteObjectStart();
				foreach (DictionaryEntry entry in (IDictionary)value) {
					WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					Write(entry.Value);
				}
				WriteObjectEnd();
				return;
			}
			if (value is IEnumerable) {
				WriteArrayStart();
				foreach (object item in (IEnumerable)value)
					Write(item);
				WriteArrayEnd();
				return;
			}
			if (value is char || value is Enum || value is DateTime) {
				Write(Convert.ToString(value, CultureInfo.InvariantCulture));
				return;
			}
			WriteObjectStart();
			Type type = value.GetType();
			foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
				if (!property.CanRead || property.GetIndexParameters().Length > 0)
					continue;
				WritePropertyName(property.Name);
				Write(property.GetValue(value, null));
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				WritePropertyName(field.Name);
				Write(field.GetValue(value));
			}
			WriteObjectEnd();
		}

		// a comma between the values of an object or array
		void BeginValue()
		{
			if (mAfterPropertyName) {
				mAfterPropertyName = false;
				return;
			}
			if (mFirstInContainer.Count > 0) {
				if (!mFirstInContainer.Pop())
					mBuilder.Append(',');
				mFirstInContainer.Push(false);
			}
		}

		internal static void WriteQuoted(StringBuilder builder, string text)
		{
			builder.Append('"');
			foreach (char c in text) {
				switch (c) {
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				default:
					if (c < ' ')
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					else
						builder.Append(c);
					break;
				}
			}
			builder.Append('"');
		}
	}

	public class JsonMapper
	{
		public static string ToJson(object obj)
		{
			StringBuilder builder = new StringBuilder();
			new JsonWriter(builder).Write(obj);
			return builder.ToString();
		}
	}

	// one parsed JSON value; a missing key gives null
	public class JSONNode
	{
		public virtual JSONNode this[string aKey] { get { return null; } }

		// the text of a string, number or boolean; the JSON text of an object or array
		public virtual string Value { get { return ToString(); } }

		public static explicit operator string(JSONNode aNode)
		{
			return aNode == null ? null : aNode.Value;
		}

		// parsing hands on to System.Text.Json
		public static JSONNode Parse(string aJSON)
		{
			return From(JsonNode.Parse(aJSON));
		}

		static JSONNode From(JsonNode aNode)
		{
			if (aNode is JsonObject) {
				JSONClass obj = new JSONClass();
				foreach (KeyValuePair<string, JsonNode> item in (JsonObject)aNode)
					obj.Add(item.Key, From(item.Value));
				return obj;
			}
			if (aNode is JsonArray) {
				JSONArray array = new JSONArray();
				foreach (JsonNode item in (JsonArray)aNode)
					array.Add(From(item));
				return array;
			}
			if (aNode == null)
				return null;
			JsonElement e = aNode.GetValue<JsonElement>();
			return e.ValueKind == JsonValueKind.String ? new JSONData(e.GetString(), true) : new JSONData(e.GetRawText(), false);
		}
	}

	internal class JSONClass : JSONNode
	{
		List<KeyValuePair<string, JSONNode>> mItems = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey]
		{
			get
			{
				foreach (KeyValuePair<string, JSONNode> item in mItems)
					if (item.Key == aKey)
						return item.Value;
				return null;
			}
		}

		public void Add(string aKey, JSONNode aItem)
		{
			mItems.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("{");
			for (int i = 0; i < mItems.Count; i++) {
				if (i > 0)
					builder.Append(',');
				JsonWriter.WriteQuoted(builder, mItems[i].Key);
				builder.Append(':').Append(mItems[i].Value == null ? "null" : mItems[i].Value.ToString());
			}
			return builder.Append('}').ToString();
		}
	}

	public class JSONArray : JSONNode
	{
		List<JSONNode> mList = new List<JSONNode>();

		public void Add(string aItem)
		{
			mList.Add(new JSONData(aItem, true));
		}

		internal void Add(JSONNode aItem)
		{
			mList.Add(aItem);
		}

		public override string ToString()
		{
			StringBuilder builder = new StringBuilder("[");
			for (int i = 0; i < mList.Count; i++) {
				if (i > 0)
					builder.Append(',');
				builder.Append(mList[i] == null ? "null" : mList[i].ToString());
			}
			return builder.Append(']').ToString();
		}
	}

	internal class JSONData : JSONNode
	{
		string mValue;
		bool mIsString;

		public JSONData(string aValue, bool aIsString)
		{
			mValue = aValue;
			mIsString = aIsString;
		}

		public override string Value { get { return mValue; } }

		public override string ToString()
		{
			if (!mIsString)
				return mValue;
			StringBuilder builder = new StringBuilder();
			JsonWriter.WriteQuoted(builder, mValue);
			return builder.ToString();
		}
	}

	// the JSON library's tokenizer, held by its parser state (FsmContext); parsing here is JSONNode.Parse's
	public class Lexer
	{
	}
}
