/*
 * Turns the static billing events of OpenIABEventManager into instance events of one shared
 * listener. The constructor hooks every static event, and each private handler re-raises the
 * matching public event. Create or Instance builds the listener lazily. The store calls Create
 * when enabled and Terminate when disabled. Purchase transactions subscribe to the public events
 * when they are constructed and unsubscribe once they settle.
 */
using System;
using UnityEngine;
using OnePF;

namespace Market
{
	class IAPListener
	{
		static IAPListener s_instance;
		/// <summary>
		/// Private, so Create and Instance are the only ways to get an instance, and each hooking
		/// of the static events happens through this constructor.
		/// </summary>
		IAPListener()
		{
			OpenIABEventManager.billingSupportedEvent += Billing_Supported;
			OpenIABEventManager.billingNotSupportedEvent += Billing_NotSupported;
			OpenIABEventManager.queryInventorySucceededEvent += Billing_QueryInventorySucceeded;
			OpenIABEventManager.queryInventoryFailedEvent += Billing_QueryInventoryFailed;
			OpenIABEventManager.purchaseSucceededEvent += Billing_PurchaseSucceeded;
			OpenIABEventManager.purchaseFailedEvent += Billing_PurchaseFailed;
			OpenIABEventManager.consumePurchaseSucceededEvent += Billing_ConsumePurchaseSucceeded;
			OpenIABEventManager.consumePurchaseFailedEvent += Billing_ConsumePurchaseFailed;
		}

		/// <summary>
		/// Does nothing when an instance already exists.
		/// </summary>
		public static void Create()
		{
			if(s_instance == null)
				s_instance = new IAPListener();
		}

		public static IAPListener Instance
		{
			get
			{
				if(s_instance == null)
					s_instance = new IAPListener();
				return s_instance;
			}
		}
		
		/// <summary>
		/// Unhooks the static events but leaves s_instance set, so a later Create or Instance
		/// returns this same object without hooking the events again.
		/// </summary>
		public void Terminate()
		{
			OpenIABEventManager.billingSupportedEvent -= Billing_Supported;
			OpenIABEventManager.billingNotSupportedEvent -= Billing_NotSupported;
			OpenIABEventManager.queryInventorySucceededEvent -= Billing_QueryInventorySucceeded;
			OpenIABEventManager.queryInventoryFailedEvent -= Billing_QueryInventoryFailed;
			OpenIABEventManager.purchaseSucceededEvent -= Billing_PurchaseSucceeded;
			OpenIABEventManager.purchaseFailedEvent -= Billing_PurchaseFailed;
			OpenIABEventManager.consumePurchaseSucceededEvent -= Billing_ConsumePurchaseSucceeded;
			OpenIABEventManager.consumePurchaseFailedEvent -= Billing_ConsumePurchaseFailed;
		}
		
		/// <summary>
		/// The public events are raised only from the handlers below. Each handler checks for null
		/// first, because invoking a delegate that has no subscribers would throw.
		/// </summary>
		public event Action BillingSupported;
		public event Action<string> BillingNotSupported;
		public event Action<Inventory> QueryInventorySucceded;
		public event Action<string> QueryInventoryFailed;
		public event Action<Purchase> PurchaseSucceded;
		public event Action<int,string> PurchaseFailed;
		public event Action<Purchase> ConsumePurchaseSucceded;
		public event Action<string> ConsumePurchaseFailed;

		void Billing_Supported()
		{
			if(BillingSupported != null)
				BillingSupported();
		}
		
		void Billing_NotSupported(string error)
		{
			if(BillingNotSupported != null)
				BillingNotSupported(error);
		}
		
		void Billing_QueryInventorySucceeded(Inventory inventory)
		{
			if(QueryInventorySucceded != null)
				QueryInventorySucceded(inventory);
		}
		
		void Billing_QueryInventoryFailed(string error)
		{
			if(QueryInventoryFailed != null)
				QueryInventoryFailed(error);
		}

		/// <summary>
		/// Forwards every successful purchase to all subscribers. The receiving transactions
		/// compare the SKU themselves to pick out their own purchase.
		/// </summary>
		void Billing_PurchaseSucceeded (Purchase purchase)
		{
			if(PurchaseSucceded != null)
				PurchaseSucceded(purchase);
		}

		void Billing_PurchaseFailed (int codError, string error)
		{
			if(PurchaseFailed != null)
				PurchaseFailed(codError, error);
		}
		
		void Billing_ConsumePurchaseSucceeded (Purchase purchase)
		{
			if(ConsumePurchaseSucceded != null)
				ConsumePurchaseSucceded(purchase);
		}
		
		void Billing_ConsumePurchaseFailed (string error)
		{
			if(ConsumePurchaseFailed != null)
				ConsumePurchaseFailed(error);
		}
	}
}
