/*
 * Gives a ticket for free, without any currency or purchase flow. When BuyOnce is set and the
 * ticket is already bought, it fails at once. Otherwise it reports Success or Fail depending on
 * Store.Give, which refuses a zero quantity.
 */
using System;
using OnePF;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	public class TransactionGift : ITransaction
	{
		float m_quantity;
		Ticket m_ticket;
		bool m_buyOnce;
		
		public TransactionGift(float quantity, Ticket ticket, bool buyOnce)
		{
			m_quantity = quantity;
			m_ticket = ticket;
			m_buyOnce = buyOnce;
		}
		
		#region ITransaction implementation
		
		public event TransactionHandler Success;
		public event TransactionHandler Fail;
		
		public float Price
		{
			get
			{
				return 0;
			}
			set
			{
			}
		}

		public float Quantity
		{
			get
			{
				return m_quantity;
			}
			set
			{
				m_quantity = value;
			}
		}

		public Ticket Ticket
		{
			get
			{
				return m_ticket;
			}
			set
			{
				m_ticket = value;
			}
		}

		public Currency Exchange
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		public bool BuyOnce
		{
			get
			{
				return m_buyOnce;
			}
			set
			{
				m_buyOnce = value;
			}
		}

		public bool Excecute ()
		{
			if(BuyOnce)
			{
				if(Ticket.IsBought())
				{
					if(Fail != null)
						Fail(this);
					return false;
				}
			}

			if(Store.Instance.Give(Ticket, Quantity))
			{
				if(Success != null)
					Success(this);
				return true;
			}
			else
			{
				if(Fail != null)
					Fail(this);
			}

			return false;
		}
		

		#endregion
	}
}
