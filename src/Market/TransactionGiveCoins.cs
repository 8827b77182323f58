/*
 * An IAP transaction that credits a fixed amount of currency once its own SKU is purchased. After
 * crediting, the base handler adds 1 to the ticket and raises Success.
 */
using System;
using OnePF;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	public class TransactionGiveCoins : TransactionIAP
	{
		private float _quantity;
		Currency m_currency;
		
		public TransactionGiveCoins(Ticket ticket, Currency c, float quantity) : 
		base(ticket, 1, false)
		{
			m_currency = c;
			_quantity = quantity;
		}
		
		protected override void PurchaseSucceded (Purchase obj)
		{
			if(obj == null || Ticket == null || obj.Sku != Ticket.IdIAP)
				return;

			Store.Instance.Give(m_currency, _quantity);
			base.PurchaseSucceded (obj);
		}
	}
}
