/*
 * A ticket bound to one skater type, with a serialized price. The constructor derives both ids as
 * "S" followed by the numeric type. The save entry adds the type under "Skater", and Parse
 * restores it after the base fields.
 */
using System;
using SimpleJSON;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	[Serializable]
	public class TicketSkater: Ticket
	{
		[SerializeField] eSkaterType m_skaterType;
		[SerializeField] int m_price;
		
		public TicketSkater(eSkaterType pType): base(string.Empty, string.Empty, string.Empty, string.Empty, 1f)
		{
			m_id = "S" + ((int)pType);
			m_idIAP = m_id;
			m_skaterType = pType;
		}
		
		#region Properties
		public eSkaterType skaterType{ get{ return m_skaterType; } }

		public int getPrice{ get{ return m_price; }}

		#endregion
		
		public override SimpleJSON.JSONNode Node()
		{
			JSONNode node = base.Node();
			node["Skater"] = ((int)skaterType).ToString();
			return node;
		}

		public override void Parse(SimpleJSON.JSONNode node)
		{
			base.Parse(node);
			if(node != null)
				m_skaterType = (eSkaterType)node["Skater"].AsInt;
		}
	}
}
