/*
 * Request and response fields for channel messaging, turned into a single JSON object by ToJson
 * using the UnityJson JsonWriter. Each message list is an ArrayList of ZaldaTraSendMsgModel items;
 * subModelToJsonString turns a list into a JSON array of one-property objects built from each
 * item's name and valueStr. ToJson writes that array text as a string value rather than as a
 * nested array. For example, a message list holding one item with name "text" and valueStr "hi"
 * becomes the array text [{"text":"hi"}], stored under "message" as a string.
 */
using System;
using System.Collections;
using System.Text;

using UnityJson;

namespace ZaldaTra
{
	public class ZaldaTraChannelModel
	{
		public ZaldaTraChannelModel()
		{
			
		}
		
		#region "Request params" 
		
		public string userIDs { get; set; }
		public int index { get; set; }
		public int count { get; set; }
		
		#endregion
		
		#region "Response params" 
		
		#region "MessageItem"
		public string templateID { get; set; }
		
		public ArrayList message { get; set; }
		public ArrayList subMsg { get; set; }
		public ArrayList altMsg { get; set; }
		public ArrayList linkMsg { get; set; }
		
		public string messageEventType { get; set; }
		#endregion
		
		#region "ChatItem"	
		public string toChannelID { get; set; }
		#endregion
		
		#endregion
		
		public string ToJson()
		{
			StringBuilder strBuilder = new StringBuilder();
			
			JsonWriter writer = new JsonWriter(strBuilder);
			
			writer.WriteObjectStart();
			{
				writer.WritePropertyName("userIDs");
				writer.Write(this.userIDs);
				
				writer.WritePropertyName("index");
				writer.Write(this.index);
				
				writer.WritePropertyName("count");
				writer.Write(this.count);
				
				writer.WritePropertyName("templateID");
				writer.Write(this.templateID);
				
				writer.WritePropertyName("message");
				writer.Write(subModelToJsonString(this.message));
				
				writer.WritePropertyName("subMsg");
				writer.Write(subModelToJsonString(this.subMsg));
				
				writer.WritePropertyName("count");
				writer.Write(this.count);
				
				writer.WritePropertyName("altMsg");
				writer.Write(subModelToJsonString(this.altMsg));
				
				writer.WritePropertyName("linkMsg");
				writer.Write(subModelToJsonString(this.linkMsg));
				
				writer.WritePropertyName("messageEventType");
				writer.Write(this.messageEventType);
				
				writer.WritePropertyName("toChannelID");
				writer.Write(this.toChannelID);
			} writer.WriteObjectEnd();
			
			return strBuilder.ToString();
		}
		
		string subModelToJsonString(ArrayList subModelArray)
		{
			// A null list is written as an empty string instead of an empty array.
			if(subModelArray == null)
			{
				return String.Empty;
			}
			
			StringBuilder strBuilder = new StringBuilder();
			
			JsonWriter writer = new JsonWriter(strBuilder);
			
			writer.WriteArrayStart();
			
			for(int i=0;i<subModelArray.Count;i++)
			{
				writer.WriteObjectStart();
				
				// Every element must be a ZaldaTraSendMsgModel, or the cast throws
				// InvalidCastException.
				ZaldaTraSendMsgModel model = (ZaldaTraSendMsgModel)subModelArray[i];
				writer.WritePropertyName(model.name);
				writer.Write(model.valueStr);
				
				writer.WriteObjectEnd();
			}
			
			writer.WriteArrayEnd();
			
			return strBuilder.ToString();
		}
	}
}
