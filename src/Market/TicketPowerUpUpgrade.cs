/*
 * A power-up ticket whose quantity serves as its upgrade level and as an index into a serialized
 * price table.
 */
using System;
using SimpleJSON;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	[Serializable]
	public class TicketPowerUpUpgrade: Ticket
	{
		[SerializeField] int[] m_price;
		
		public TicketPowerUpUpgrade(String pId): base(string.Empty, string.Empty, string.Empty, string.Empty, 1f)
		{
			m_id = pId;
			m_idIAP = m_id;
		}

		#region Properties
		/// <summary>
		/// With 3 prices, quantity 1 costs m_price[1], and quantity 3, the last level, costs 0.
		/// </summary>
		public int Price
		{
			get
			{
				if(m_quantity == m_price.Length)
					return 0;
				else
					return m_price[(int)m_quantity];
				
			}
		}
		
		#endregion
	}
}
