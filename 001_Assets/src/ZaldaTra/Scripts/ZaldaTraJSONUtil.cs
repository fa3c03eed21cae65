using System;
using UnityJson;

//JSON 문자열에서 최상위 키의 값을 꺼냄.
public class ZaldaTraJSONUtil
{
	public String jsonString { get; set; }

	JSONNode mRoot;

	public ZaldaTraJSONUtil()
	{
	}

	/// <summary>
	/// Call this after jsonString is set and before GetVal; mRoot is null until then.
	/// </summary>
	public void makeReader()
	{
		mRoot = JSONNode.Parse( jsonString );
	}

	//문자열, 숫자, bool 은 그 값, object 나 array 는 JSON 문자열. 키가 없으면 String.Empty
	public String GetVal( String aKey )
	{
		JSONNode node = GetValJsonNode( aKey );
		if( node == null )
		{
			return String.Empty;
		}
		return (String)node;
	}

	public JSONNode GetValJsonNode( String aKey )
	{
		return mRoot[ aKey ];
	}
}
