/*
 * A ticket that also carries a list of pack items, each naming an item and a quantity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	[Serializable]
	public class TicketPack : Ticket
	{
		[SerializeField] protected PackItem[] m_items;

		public TicketPack(String id, String inapId, String name, String description, float quantity, IEnumerable<PackItem> items) : base(id, inapId, name, description, quantity)
		{
			SetItems(items);
		}

		public PackItem[] Items
		{
			get{return m_items;}
			set{SetItems(value);}
		}

		/// <summary>
		/// Walks the sequence once to count it and again to copy it into an array of exactly that
		/// size. An empty sequence gives an empty array.
		/// </summary>
		public void SetItems(IEnumerable<PackItem> items)
		{
			int count = 0;
			IEnumerator<PackItem> iterItems = items.GetEnumerator();
			while(iterItems.MoveNext())
			{
				count++;
			}
			m_items = new PackItem[count];
			count = 0;
			foreach(PackItem item in items)
			{
				m_items[count++] = item;
			}
		}
	}
}
