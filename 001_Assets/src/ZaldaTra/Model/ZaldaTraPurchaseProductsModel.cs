/*
 * Serializes a list of product IDs under a single "products" key. ToJsonString first renders the
 * list as its own JSON array text, and ToJson then passes that text to the outer writer as the
 * property's value.
 */
using System.Collections;
using System.Text;
using UnityJson;

namespace ZaldaTra
{
	public class ZaldaTraPurchaseProductsModel
	{
		public ZaldaTraPurchaseProductsModel ()
		{
		}
		// NRQ Field
		public ArrayList productIds { set; get; }

		public string ToJson ()
		{
			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			writer.WriteObjectStart ();
			writer.WritePropertyName ("products");
			// The array text from ToJsonString is handed to Write as a string value.
			writer.Write (ToJsonString (productIds));
			writer.WriteObjectEnd ();

			return builder.ToString ();
		}
		
		private string ToJsonString (ArrayList list)
		{

			// A null list yields the literal "[]" without building a writer.
			if (list == null) {
				return "[]";
			}

			StringBuilder builder = new StringBuilder ();
			var writer = new JsonWriter (builder);
			
			writer.WriteArrayStart ();
			
			for (int i=0; i<list.Count; i++) {
				// Each element contributes its ToString() text, so non-string items such as ints
				// appear as their text form.
				writer.Write (list [i].ToString ());
			}
			
			writer.WriteArrayEnd ();
			
			return builder.ToString ();
		}
	}
}
