/*
 * Buys a ticket through the in-app purchase service and resolves asynchronously through
 * IAPListener events. The constructor subscribes to those events, and Excecute only sends the
 * purchase request. A success with this ticket's SKU gives the quantity and raises Success. Any
 * failure or unsupported-billing notice raises Fail. Every outcome handler then unsubscribes, so a
 * transaction settles once.
 */
using System;
using OnePF;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	public class TransactionIAP : ITransaction
	{
		protected float m_quantity;
		protected Ticket m_ticket;
		private bool m_buyOnce;
		
		public TransactionIAP(Ticket ticket, float quantity, bool buyOnce)
		{
			m_ticket = ticket;
			m_buyOnce = buyOnce;
			m_quantity = quantity;
			IAPListener.Instance.PurchaseSucceded += PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed += PurchaseFailed;
			IAPListener.Instance.BillingNotSupported += BillingNotSupported;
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
			set{m_quantity = value;}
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

		/// <summary>
		/// Returns true as soon as the request is sent. A ticket with an empty IAP id returns
		/// false, and no event is raised.
		/// </summary>
		public virtual bool Excecute ()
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
			if(Ticket.IsIAP())
			{
				OpenIAB.purchaseProduct(Ticket.IdIAP, string.Empty);
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Purchases of other SKUs are ignored and leave the subscription in place. When Give
		/// refuses, for example because the quantity is 0, no Success is raised, yet the
		/// subscription is still removed.
		/// </summary>
		protected virtual void PurchaseSucceded(Purchase obj)
		{
			if(obj == null || Ticket == null || obj.Sku != Ticket.IdIAP)
				return;

			if(Store.Instance.Give(Ticket, Quantity))
			{
				if(Success != null)
					Success(this);
			}

			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}
		
		/// <summary>
		/// Unlike success, failure carries no SKU check, so a failure notification fails and
		/// unsubscribes every pending transaction.
		/// </summary>
		protected virtual void PurchaseFailed(int codError, string obj)
		{
			if(Fail != null)
				Fail(this);

			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}
		
		protected virtual void BillingNotSupported(String obj)
		{
			if(Fail != null)
				Fail(this);

			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
			
		}
		
		#endregion
	}
}
