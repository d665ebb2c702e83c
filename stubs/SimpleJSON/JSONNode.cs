// Stands in for SimpleJSON's JSONNode and JSONArray: parse, index, string conversion, arrays. Built on System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJSON
{
	public class JSONNode
	{
		// The value; null for a missing key or index.
		protected JsonElement? Element;

		public JSONNode (JsonElement? element)
		{
			Element = element;
		}

		public static JSONNode Parse (string text)
		{
			using (JsonDocument doc = JsonDocument.Parse (text)) {
				return new JSONNode (doc.RootElement.Clone ());
			}
		}

		public JSONNode this [string key] {
			get {
				JsonElement value;
				if (Element.HasValue && Element.Value.ValueKind == JsonValueKind.Object && Element.Value.TryGetProperty (key, out value))
					return new JSONNode (value);
				return new JSONNode (null);
			}
		}

		public JSONNode this [int index] {
			get {
				if (Element.HasValue && Element.Value.ValueKind == JsonValueKind.Array && index >= 0 && index < Element.Value.GetArrayLength ())
					return new JSONNode (Element.Value [index]);
				return new JSONNode (null);
			}
		}

		// An array's length (0 for anything else).
		public int Count {
			get {
				if (Element.HasValue && Element.Value.ValueKind == JsonValueKind.Array)
					return Element.Value.GetArrayLength ();
				return 0;
			}
		}

		// An array's view of this node (not an array: no elements).
		public JSONArray AsArray {
			get { return new JSONArray (Element); }
		}

		// A string gives its text, a number or bool its JSON text, null or missing gives null.
		public static implicit operator string (JSONNode node)
		{
			if (node == null || !node.Element.HasValue)
				return null;
			switch (node.Element.Value.ValueKind) {
			case JsonValueKind.String:
				return node.Element.Value.GetString ();
			case JsonValueKind.Null:
			case JsonValueKind.Undefined:
				return null;
			default:
				return node.Element.Value.GetRawText ();
			}
		}
	}

	public class JSONArray : JSONNode, IEnumerable
	{
		public JSONArray (JsonElement? element) : base (element)
		{
		}

		public IEnumerator GetEnumerator ()
		{
			if (Element.HasValue && Element.Value.ValueKind == JsonValueKind.Array)
				foreach (JsonElement e in Element.Value.EnumerateArray ())
					yield return new JSONNode (e);
		}
	}
}
