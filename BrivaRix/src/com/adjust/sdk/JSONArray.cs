/*
 * A JSON array node backed by a list of child nodes: it reads by index, adds and removes items,
 * enumerates them, formats them as text, and writes them out in binary form.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;

namespace com.adjust.sdk
{
	// ReSharper disable once ClassNeverInstantiated.Global
	// ReSharper disable once InconsistentNaming
	public class JSONArray : JSONNode, IEnumerable {
		private List<JSONNode> m_List = new List<JSONNode>();
		public JSONArray() {}
		/// <summary>
		/// Reading outside 0..Count−1 returns a JSONLazyCreator tied to this array instead of
		/// throwing. Writing outside that range appends, so both index −1 and index Count add a new
		/// item at the end.
		/// </summary>
		public override JSONNode this[int aIndex] {
			get {
				if (aIndex<0 || aIndex >= m_List.Count)
					return new JSONLazyCreator(this);
				return m_List[aIndex];
			}
			set {
				if (aIndex<0 || aIndex >= m_List.Count)
					m_List.Add(value);
				else
					m_List[aIndex] = value;
			}
		}
		/// <summary>
		/// Arrays ignore keys: reading by key always gives a lazy creator, and writing by key
		/// appends.
		/// </summary>
		public override JSONNode this[string aKey] {
			get { return new JSONLazyCreator(this); }
			set { m_List.Add(value); }
		}
		public override int Count {
			get { return m_List.Count; }
		}

		public override void Add(string aKey, JSONNode aItem) {
			m_List.Add(aItem);
		}
		public override JSONNode Remove(int aIndex) {
			if (aIndex < 0 || aIndex >= m_List.Count)
				return null;
			JSONNode tmp = m_List[aIndex];
			m_List.RemoveAt(aIndex);
			return tmp;
		}
		/// <summary>
		/// The argument is returned even if it was not in the list.
		/// </summary>
		public override JSONNode Remove(JSONNode aNode) {
			m_List.Remove(aNode);
			return aNode;
		}

		public override IEnumerable<JSONNode> Childs {
			get {
				foreach(JSONNode N in m_List)
					yield return N;
			}
		}

		public IEnumerator GetEnumerator() {
			foreach(JSONNode N in m_List)
				yield return N;
		}
		public override string ToString() {
			string tmp = "[ ";
			foreach (JSONNode N in m_List)
				{
					// "[ " is two characters long, so a length above 2 means an item has already
					// been written and needs a comma before the next one.
					if (tmp.Length > 2)
						tmp += ", ";
					tmp += N.ToString();
				}
			tmp += " ]";
			return tmp;
		}
		public override string ToString(string aPrefix) {
			string tmp = "[ ";
			foreach (JSONNode N in m_List)
				{
					if (tmp.Length > 3)
						tmp += ", ";
					tmp += "\n" + aPrefix + "   ";
					tmp += N.ToString(aPrefix+"   ");
				}
			tmp += "\n" + aPrefix + "]";
			return tmp;
		}
		public override void Serialize (System.IO.BinaryWriter aWriter)
		{
			// The layout is a type tag byte, then the item count, then each child serialized in
			// order.
			aWriter.Write((byte)JSONNodeType.Array);
			aWriter.Write(m_List.Count);
			for(int i = 0; i < m_List.Count; i++)
			{
				m_List[i].Serialize(aWriter);
			}

		}
	} // End of JSONArray

}
