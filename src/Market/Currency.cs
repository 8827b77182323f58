/*
 * Holds an amount of one currency, edited in the inspector and saved through JSON by the store.
 * Only the stock travels through Node and Parse. The id and name come from the serialized asset,
 * and the store uses the id as the currency's key in the save file.
 */
using System;
using OnePF;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	[Serializable]
	public class Currency : IItemStorageable
	{	
		[SerializeField] protected String m_id;
		[SerializeField] protected float m_stock;
		[SerializeField] protected String m_name;
		
		public Currency(String id, float stock, String name)
		{
			m_id = id;
			m_stock = stock;
			m_name = name;
		}
		#region Properties
		public String Id
		{
			get{return m_id;}
			set{m_id = value;}
		}
		
		public float Stock
		{
			get{return m_stock;}
			set{m_stock = value;}
		}
		
		public String Name
		{
			get{return m_name;}
			set{m_name = value;}
		}
		#endregion
		#region Functions
		public virtual SimpleJSON.JSONNode Node()
		{
			return new SimpleJSON.JSONClass()
			{
				{"Stock", Stock.ToString()}
			};
		}
		
		/// <summary>
		/// A null node leaves the stock untouched. Otherwise the saved value replaces the current
		/// one instead of being added to it.
		/// </summary>
		public virtual void Parse(SimpleJSON.JSONNode node)
		{
			if(node == null)
				return;
			Stock = node["Stock"].AsFloat;
		}
		
		#endregion
	}
}
