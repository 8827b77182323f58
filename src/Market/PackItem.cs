/*
 * A serializable pair naming one item of a pack and its quantity.
 */
using System;

namespace Market
{
	[Serializable]
	public class PackItem
	{
		public string item;
		public float quantity;
		
		public PackItem()
		{
		}
	}
}
