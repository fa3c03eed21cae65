// Stands in for the UnityJson library of the LINE Game SDK plug-in: JsonWriter and JsonMapper write JSON,
// JSONNode / JSONArray hold parsed JSON, Lexer cuts JSON text into tokens.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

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

		public static JSONNode Parse(string aJSON)
		{
			Lexer lexer = new Lexer(aJSON);
			lexer.NextToken();
			JSONNode node = ParseValue(lexer);
			if (lexer.Token != Lexer.End)
				throw new FormatException("JSON: text after the value at " + lexer.Position);
			return node;
		}

		static JSONNode ParseValue(Lexer aLexer)
		{
			if (aLexer.Token == '{') {
				JSONClass obj = new JSONClass();
				aLexer.NextToken();
				while (aLexer.Token != '}') {
					if (aLexer.Token != Lexer.String)
						throw new FormatException("JSON: key expected at " + aLexer.Position);
					string key = aLexer.StringValue;
					aLexer.NextToken();
					if (aLexer.Token != ':')
						throw new FormatException("JSON: ':' expected at " + aLexer.Position);
					aLexer.NextToken();
					obj.Add(key, ParseValue(aLexer));
					if (aLexer.Token == ',')
						aLexer.NextToken();
					else if (aLexer.Token != '}')
						throw new FormatException("JSON: ',' or '}' expected at " + aLexer.Position);
				}
				aLexer.NextToken();
				return obj;
			}
			if (aLexer.Token == '[') {
				JSONArray array = new JSONArray();
				aLexer.NextToken();
				while (aLexer.Token != ']') {
					array.Add(ParseValue(aLexer));
					if (aLexer.Token == ',')
						aLexer.NextToken();
					else if (aLexer.Token != ']')
						throw new FormatException("JSON: ',' or ']' expected at " + aLexer.Position);
				}
				aLexer.NextToken();
				return array;
			}
			JSONData data;
			switch (aLexer.Token) {
			case Lexer.String: data = new JSONData(aLexer.StringValue, true); break;
			case Lexer.Number:
			case Lexer.True:
			case Lexer.False: data = new JSONData(aLexer.StringValue, false); break;
			case Lexer.Null: data = null; break;
			default: throw new FormatException("JSON: value expected at " + aLexer.Position);
			}
			aLexer.NextToken();
			return data;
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

	// cuts JSON text into tokens: the punctuation characters, String, Number, True, False, Null, End
	public class Lexer
	{
		public const char String = 's';
		public const char Number = 'n';
		public const char True = 't';
		public const char False = 'f';
		public const char Null = 'z';
		public const char End = '\0';

		string mText;

		public char Token { get; private set; }
		public string StringValue { get; private set; }
		public int Position { get; private set; }

		public Lexer(string text)
		{
			mText = text ?? string.Empty;
		}

		public bool NextToken()
		{
			while (Position < mText.Length && char.IsWhiteSpace(mText[Position]))
				Position++;
			StringValue = null;
			if (Position >= mText.Length) {
				Token = End;
				return false;
			}
			char c = mText[Position];
			if ("{}[]:,".IndexOf(c) >= 0) {
				Token = c;
				Position++;
			} else if (c == '"') {
				Token = String;
				StringValue = ReadString();
			} else if (c == '-' || char.IsDigit(c)) {
				int start = Position;
				while (Position < mText.Length && "+-.eE0123456789".IndexOf(mText[Position]) >= 0)
					Position++;
				Token = Number;
				StringValue = mText.Substring(start, Position - start);
			} else if (ReadWord("true")) {
				Token = True;
				StringValue = "true";
			} else if (ReadWord("false")) {
				Token = False;
				StringValue = "false";
			} else if (ReadWord("null")) {
				Token = Null;
			} else {
				throw new FormatException("JSON: unexpected '" + c + "' at " + Position);
			}
			return true;
		}

		bool ReadWord(string word)
		{
			if (string.CompareOrdinal(mText, Position, word, 0, word.Length) != 0)
				return false;
			Position += word.Length;
			return true;
		}

		string ReadString()
		{
			StringBuilder builder = new StringBuilder();
			Position++;
			while (true) {
				if (Position >= mText.Length)
					throw new FormatException("JSON: unterminated string");
				char c = mText[Position++];
				if (c == '"')
					return builder.ToString();
				if (c != '\\') {
					builder.Append(c);
					continue;
				}
				char e = mText[Position++];
				switch (e) {
				case 'n': builder.Append('\n'); break;
				case 'r': builder.Append('\r'); break;
				case 't': builder.Append('\t'); break;
				case 'b': builder.Append('\b'); break;
				case 'f': builder.Append('\f'); break;
				case 'u':
					builder.Append((char)int.Parse(mText.Substring(Position, 4), NumberStyles.HexNumber));
					Position += 4;
					break;
				default: builder.Append(e); break;
				}
			}
		}
	}
}
