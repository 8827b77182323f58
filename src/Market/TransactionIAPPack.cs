/*
 * Buys a pack ticket through the in-app purchase service and then runs a fixed list of inner
 * transactions. The constructor copies the inner transactions into an array and subscribes to
 * IAPListener. Excecute sends the purchase request for the pack's IAP id. A success with the
 * matching SKU adds 1 to the pack ticket, executes each inner transaction in order, and finally
 * raises Success. Failure and unsupported billing raise Fail. Every outcome unsubscribes, as in
 * TransactionIAP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using OnePF;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	public class TransactionIAPPack : ITransaction
	{
		protected Ticket m_ticket;
		protected ITransaction[] m_items;
		private bool m_buyOnce;

		/// <summary>
		/// Counts the sequence in a first pass and copies it in a second, so the array has exactly
		/// one slot per inner transaction.
		/// </summary>
		public TransactionIAPPack(Ticket ticket, IEnumerable<ITransaction> items, bool buyOnce)
		{
			m_ticket = ticket;
			m_buyOnce = buyOnce;
			int count = 0;
			IEnumerator<ITransaction> iterItems = items.GetEnumerator();
			while(iterItems.MoveNext())
			{
				count++;
			}
			m_items = new ITransaction[count];
			count = 0;
			foreach(ITransaction item in items)
			{
				m_items[count++] = item;
			}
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

		/// <summary>
		/// Always 1, and the setter ignores its value, so the pack ticket grows by one per
		/// purchase.
		/// </summary>
		public float Quantity
		{
			get
			{
				return 1;
			}
			set{}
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

		public ITransaction[] Items
		{
			get
			{
				return m_items;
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
		/// Inner transactions are executed directly, not through Store.Buy, so each gets only the
		/// handlers it already had. The store's save on success applies to the pack as a whole.
		/// </summary>
		protected virtual void PurchaseSucceded(Purchase obj)
		{
			if(obj == null || Ticket == null || obj.Sku != Ticket.IdIAP)
				return;

			if(Store.Instance.Give(Ticket, Quantity))
			{
				foreach(ITransaction item in m_items)
				{
					item.Excecute();
				}
				if(Success != null)
					Success(this);
			}

			IAPListener.Instance.PurchaseSucceded -= PurchaseSucceded;
			IAPListener.Instance.PurchaseFailed -= PurchaseFailed;
			IAPListener.Instance.BillingNotSupported -= BillingNotSupported;
		}
		
		/// <summary>
		/// Raises Fail for any failure notice, whatever the SKU, and then unsubscribes.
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
