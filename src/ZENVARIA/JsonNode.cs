/*
 * Wraps one value produced by MiniJSON deserialization so that nested objects and arrays can be
 * walked with indexers, Count and foreach. Each step returns a new wrapper around the child value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;

namespace ZENVARIA
{
	public class JsonNode : IEnumerable,IDisposable, IEnumerable<JsonNode>
	{
		private object obj;
		
		public JsonNode (object obj)
		{
			this.obj = obj;
		}
		
		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
		
		public void Dispose()
		{
			this.obj = null;
		}
		
		public static JsonNode Parse (string json)
		{
			return new JsonNode (Json.Deserialize (json));
		}
		
		public JsonNode this [int i] {
			get {
				if (obj is IList) {
					return new JsonNode (((IList)obj) [i]);
				} else {
					// When obj is null it reaches obj.GetType() and throws NullReferenceException
					// rather than this message.
					throw new System.Exception ("Object is not IList : " + obj.GetType ().ToString ());
				}
			}
		}
		
		public JsonNode this [string key] {
			get{
				if (obj is IDictionary) {
					return new JsonNode (((IDictionary)obj) [key]);
				} else {
					throw new System.Exception ("Object is not IDictionary : " + obj.GetType ().ToString ());
				}
			}
		}
		
		public int Count {
			get{
				if (obj is IList) {
					return ((IList)obj).Count;
				}
				
				if (obj is IDictionary) {
					return ((IDictionary)obj).Count;
				}
				
				return 0;
			}
		}
		
		public T Get<T> ()
		{
			// This is a plain cast: a boxed number unboxes only to its exact stored type, so a
			// stored long cannot be read as int.
			return (T)obj;
		}

		public IEnumerator<JsonNode> GetEnumerator()
		{
			if (obj is IList) {
				foreach(object o in (IList)obj){
					yield return new JsonNode(o);
				}
			} else if (obj is IDictionary) {
				// Enumerating a dictionary yields its entries, key and value together, not the
				// bare values.
				foreach(object o in (IDictionary)obj){
					yield return new JsonNode(o);
				}
			} else {
				yield break;
			}
		}
	}
	
}
