/*
 * Describes one purchasable item by its id, its store IAP id, its quantity and an equipped flag.
 * Node and Parse carry the quantity and the flag to and from the store's save file. Parse applies
 * the loaded values through Store.Instance, so the store's own rules for giving and equipping are
 * kept. Two tickets are equal when their ids match.
 */
using System;
using SimpleJSON;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	[Serializable]
	public class Ticket : IItemStorageable
	{	
		[SerializeField] protected String m_id;
		[SerializeField] protected String m_idIAP;
		[SerializeField] protected String m_description;
		[SerializeField] protected String m_name;
		/// <summary>
		/// Not serialized by Unity, so the flag is restored only from the save file.
		/// </summary>
		protected bool m_equipped;
		[SerializeField] protected float m_quantity;
		
		public Ticket(String id, String inapId, String name, String description, float quantity)
		{
			m_id = id;
			m_idIAP = inapId;
			m_quantity = quantity;
			m_description = description;
			m_name = name;
			m_equipped = false;
		}
		
		#region Properties
		public String Id
		{
			get{return m_id;}
			set{m_id = value;}
		}
		
		public String IdIAP
		{
			get{return m_idIAP;}
			set{m_idIAP = value;}
		}

		public String Description
		{
			get{return m_description;}
			set{m_description = value;}
		}
		
		public String Name
		{
			get{return m_name;}
			set{m_name = value;}
		}

		public bool Equipped
		{
			get{return m_equipped;}
			set{m_equipped = value;}
		}

		public float Quantity
		{
			get{return m_quantity;}
			set{m_quantity = value;}
		}
		
		#endregion
		#region Functions


		public virtual bool IsBought()
		{
			return Quantity > 0;
		}

		public virtual SimpleJSON.JSONNode Node()
		{
			return new SimpleJSON.JSONClass()
			{
				Value = Id,
				["Equipped"] = Equipped.ToString()
				,
				["Quantity"] = Quantity.ToString()
			};
		}
		
		/// <summary>
		/// Adds the saved quantity to the current one instead of replacing it, so an inspector
		/// value of 1 plus a saved 1 gives 2. Equip succeeds only when the resulting quantity is
		/// above zero.
		/// </summary>
		public virtual void Parse(SimpleJSON.JSONNode node)
		{
			if( node == null)
				return;
			bool equippedNode = node["Equipped"].AsBool;
			float quantityNode = node["Quantity"].AsFloat;
			if(quantityNode != 0)
				Store.Instance.Give(this, quantityNode);	
			if(equippedNode)
				Store.Instance.Equip(this);
		}
		
		/// <summary>
		/// An empty IAP id marks an item that is not bought through the store.
		/// </summary>
		public bool IsIAP()
		{
			return m_idIAP.Length > 0;
		}


		/// <summary>
		/// Equals and GetHashCode both use Id, so they stay consistent in hashed collections.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj is Ticket)
			{
				Ticket ticket = (Ticket)obj;
				return Id.Equals(ticket.Id);
			}
			return base.Equals(obj);
		}
		
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
		#endregion


	}
}
