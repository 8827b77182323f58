/*
 * Acts as the single persistent store that owns the game's tickets and currencies, runs purchase
 * transactions, and saves everything to a JSON file. Awake keeps the first instance and calls
 * Initialize. Initialize merges the generic, skater and power-up tickets into one list and then
 * loads the save file over them. Helpers such as Give, Take and Equip change tickets in memory.
 * The buy methods wrap a ticket in a transaction, run it through Buy, and save the result. Ticket
 * parsing calls back into Store.Instance, so the singleton must be assigned before Read runs.
 */
using System;
using System.IO;
using System.Collections.Generic;
using OnePF;
using SimpleJSON;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Market
{
	public class Store : MonoBehaviour 
	{
		/// <summary>
		/// These objects are also added to m_tickets, so a change made through either list shows up
		/// in both.
		/// </summary>
		[SerializeField] TicketSkater[] m_skaters;
		[SerializeField] TicketPowerUpUpgrade[] m_powerUps;
		private static Store s_instance;
		[SerializeField] protected string m_androidKey;
		[SerializeField] protected string m_iosKey;
		[SerializeField] protected string m_filePath;
		/// <summary>
		/// Written into every save and compared on load. A file whose key differs is ignored as a
		/// whole.
		/// </summary>
		[SerializeField] protected string m_key;
		[SerializeField] Currency[] m_currencies;
		/// <summary>
		/// Built in Initialize from m_items, then m_skaters, then m_powerUps. Lookups by id return
		/// the first match in that order.
		/// </summary>
		protected List<Ticket> m_tickets;
		[SerializeField] Ticket[] m_items;
		/// <summary>
		/// Starts at the current time and is replaced by the saved value when a matching file is
		/// read.
		/// </summary>
		DateTime m_rewardDate;

		public event Action restoreTransactionSucceded;

		public TicketSkater FindSkaterTicket(eSkaterType pType)
		{
			foreach(TicketSkater ticket in m_skaters)
			{
				if(ticket.skaterType == pType)
				{
					return ticket;
				}
			}
			
			return null;
		}
		
		public TicketPowerUpUpgrade FindPowerUpUpgradeTicket(string  pId)
		{
			foreach(TicketPowerUpUpgrade ticket in m_powerUps)
			{
				if(ticket.Id == pId)
				{
					return ticket;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Matches the id "coin". The Coins property uses the first currency instead, so the two
		/// refer to the same currency only when "coin" is listed first.
		/// </summary>
		public Currency FindCoin()
		{
			foreach(Currency currency in m_currencies)
			{
				if(currency.Id == "coin")
				{
					return currency;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Subtracts by passing a negative amount through Coins, and Enough is never consulted. For
		/// example, 50 coins minus 80 leaves -30.
		/// </summary>
		public void TakeCoins(float pCoins)
		{
			GainCoins(-pCoins);
			Save();
		}
		
		public void GiveCoins(float pCoins)
		{
			GainCoins(pCoins);
			Save();
		}
		
		/// <summary>
		/// Goes through Instance rather than this. After the purchase it checks whether every
		/// skater is now owned, so that "unlockall" can be granted.
		/// </summary>
		public void buySkater(TicketSkater pTicket)
		{
			Currency currency = Instance.FindCoin();														
			TransactionSkater transaction = new TransactionSkater(pTicket, currency);
			Instance.Buy(transaction);
			Instance.Save();
			Instance.checkAllTicketsPurchased();
		}
		
		public void buyPowerUp(TicketPowerUpUpgrade pTicket)
		{
			Currency currency = Instance.FindCoin();														
			TransactionPowerUp transaction = new TransactionPowerUp(pTicket, currency);
			Instance.Buy(transaction);
			Instance.Save();
			Instance.checkAllTicketsPurchased();
		}
		
		/// <summary>
		/// The caller's handler is attached before Buy, which also attaches its own save handler.
		/// As a result both run when the transaction succeeds.
		/// </summary>
		public void buyRemoveAds(TransactionHandler buySuccess)
		{
			Ticket ticket = FindTicket("removeads");
			TransactionRemoveAds transaction = new TransactionRemoveAds(ticket, true);
			transaction.Success += buySuccess;
			Buy(transaction);
			Save();
		}
		
		/// <summary>
		/// Each coin purchase also marks "removeads" as owned through removeAds once the purchase
		/// succeeds.
		/// </summary>
		public void buyCoins(string pTicketName, float pCoins, TransactionHandler buySuccess)
		{
			TransactionGiveCoins transaction = new TransactionGiveCoins(FindTicket(pTicketName), FindCoin(), pCoins);
			transaction.Success += buySuccess;
			transaction.Success += removeAds;
			Buy (transaction);
			Save();
		}
		
		public void buyUnlockAll(TransactionHandler buySuccess)
		{
			Ticket ticket = FindTicket("unlockall");
			TransactionUnlockAll transaction = new TransactionUnlockAll(ticket, true);
			transaction.Success += unlockAll;
			transaction.Success += buySuccess;
			Buy(transaction);
			Save();
		}
		
		/// <summary>
		/// Sets quantities outright rather than adding to them: every skater gets 1, every power-up
		/// gets 5, and "removeads" gets 1. Restoring "unlockall" calls this with a null
		/// transaction.
		/// </summary>
		void unlockAll(ITransaction transaction)
		{
			foreach(TicketSkater ticket in m_skaters)
			{
				ticket.Quantity = 1f;
			}
			
			foreach(TicketPowerUpUpgrade ticket in m_powerUps)
			{
				ticket.Quantity = 5f;
			}

			Ticket finalTicket = FindTicket("removeads");
			finalTicket.Quantity = 1f;
			Save();
		}

		void removeAds(ITransaction transaction)
		{
			Ticket ticket = FindTicket("removeads");
			ticket.Quantity = 1f;
			Save();
		}
		
		/// <summary>
		/// A single skater with quantity 0 blocks the grant. When m_skaters is empty the flag stays
		/// true, and "unlockall" is set to 1.
		/// </summary>
		public void checkAllTicketsPurchased()
		{
			bool setIt = true;
			foreach(TicketSkater ticket in m_skaters)
			{
				if(ticket.Quantity == 0)
				{
					setIt = false;
				}
			}
			
			if(setIt)
			{
				Ticket finalTicket = FindTicket("unlockall");
				finalTicket.Quantity = 1f;
				Save();
			}
		}

		/// <summary>
		/// Skaters and power-ups also sit in m_tickets, so they are zeroed twice, with the same
		/// result. Only the "coin" currency is reset.
		/// </summary>
		public void resetStore()
		{
			foreach(TicketSkater ticket in m_skaters)
			{
				ticket.Quantity = 0;
			}
			
			foreach(TicketPowerUpUpgrade ticket in m_powerUps)
			{
				ticket.Quantity = 0;
			}

			foreach(Ticket ticket in m_tickets)
			{
				ticket.Quantity = 0;
			}
			
			FindCoin().Stock = 0;
			Save();
		}

		public static Store Instance
		{
			get{return s_instance;}
		}

		public string FilePath
		{
			get{return m_filePath;}
		}


		public string Key
		{
			get{return m_key;}
		}

		/// <summary>
		/// The getter returns 0 when there are no currencies. The setter applies the difference
		/// through Give, so setting 130 while holding 100 adds 30.
		/// </summary>
		public float Coins
		{
			get
			{
				return m_currencies.Length > 0 ? m_currencies[0].Stock : 0;
			}

			set
			{
				float delta = value - Coins;
				Give(m_currencies[0], delta);
			}
		}

		public DateTime RewardDate
		{
			get{return m_rewardDate;}
		}

		bool m_initialized;
		public bool Initialized
		{
			get{return m_initialized;}
		}

		void Awake()
		{
			if(s_instance == null)
			{
				s_instance = this;
				DontDestroyOnLoad(gameObject);
				Initialize();
			}
			else
			{
				Destroy(gameObject);
			}
		}

		/// <summary>
		/// m_initialized must be set before Read, because Read and Save return early otherwise.
		/// </summary>
		protected virtual void Initialize()
		{
			m_tickets = new List<Ticket>();
			m_tickets.AddRange(m_items);
			m_tickets.AddRange(m_skaters);
			m_tickets.AddRange(m_powerUps);
			m_rewardDate = DateTime.Now;
			m_initialized = true;
			Read();
		}

		/// <summary>
		/// Makes sure the listener exists before any IAP transaction subscribes to it.
		/// </summary>
		void OnEnable()
		{
			IAPListener.Create();
		}
		
		void OnDisable()
		{
			IAPListener.Instance.Terminate ();
		}

		void Start () 
		{
			}

		void OnDestroy()
		{
			Save();
		}

		void Update () 
		{
		}

		void GainCoins(float coins)
		{
			Coins += coins;
		}

		public Ticket FindTicket(String id)
		{
			foreach(Ticket ticket in m_tickets)
			{
				if(ticket.Id == id)
				{
					return ticket;
				}
			}

			return null;
		}

		/// <summary>
		/// Returns null both when no ticket has the id and when the ticket found is not a T.
		/// </summary>
		public T FindTicket<T>(String id)where T : Ticket
		{
			Ticket ticket = FindTicket(id);

			if(ticket is T)
			{
				return (T)ticket;
			}

			return null;
		}

		/// <summary>
		/// Attaches a save-on-success handler and then executes the transaction. The return value
		/// only reports that a transaction was given; IAP outcomes arrive later through events.
		/// </summary>
		public bool Buy(ITransaction transaction)
		{
			if(transaction == null)
				return false;

			transaction.Success += TransactionCompleted;
			transaction.Fail += TransactionRejected;
			transaction.Excecute();
			return true;
		}

		public bool Give(Currency c, float quantity)
		{
			if(c == null)
				return false;

			c.Stock += quantity;
			return true;
		}

		/// <summary>
		/// A ticket with the id takes precedence over a currency with the same id.
		/// </summary>
		public bool Give(string id, float quantity)
		{
			Ticket ticket = FindTicket(id);
			if(ticket != null)
			{
				return Give(ticket, quantity);
			}

			Currency currency = FindCurrency(id);

			return currency != null && Give(currency, quantity);

		}

		/// <summary>
		/// A zero quantity is refused. A negative quantity is applied as given.
		/// </summary>
		public bool Give(Ticket ticket, float quantity)
		{
			if(ticket == null)
				return false;
			if(quantity == 0)
				return false;

			ticket.Quantity += quantity;
			return true;
		}

		/// <summary>
		/// Refuses to take more than is held. A ticket that ends at zero or below is unequipped.
		/// </summary>
		public bool Take(Ticket ticket, float quantity)
		{
			if(ticket == null)
				return false;
			if(quantity == 0)
				return false;

			if(ticket.Quantity < quantity)
				return false;

			ticket.Quantity -= quantity;

			if(ticket.Quantity <= 0 && ticket.Equipped)
				Unequip(ticket);

			return true;
		}

		public bool Take(Currency exchange, float quantity)
		{
			if(exchange == null)
				return false;

			if(Enough(exchange, quantity))
			{
				exchange.Stock -= quantity;
				return true;
			}
			return false;
		}

		public bool Enough(Currency exchange, float quantity)
		{
			return exchange == null ? false : exchange.Stock >= quantity;
		}

		public bool IsEquipped(Ticket t)
		{
			return t == null ? false : (t.Quantity > 0 && t.Equipped);
		}

		public bool Equip(Ticket t)
		{
			if(t == null)
				return false;

			if(t.Quantity <= 0)
				return false;

			t.Equipped = true;
			return true;
		}

		public bool Unequip(Ticket t)
		{
			if(t == null)
				return false;

			if(!t.Equipped)
				return false;

			t.Equipped = false;
			return true;
		}

		public Currency FindCurrency(string id)
		{
			foreach(Currency currency in m_currencies)
			{
				if(currency.Id == id)
				{
					return currency;
				}
			}

			return null;
		}

		private void TransactionCompleted(ITransaction transaction)
		{
			Save();
		}

		private void TransactionRejected(ITransaction transaction)
		{
		}

		/// <summary>
		/// Loads state from the file inside persistentDataPath and does nothing when the file is
		/// missing or its key differs. Currencies replace their stock, but tickets add the saved
		/// quantity to the inspector value through Ticket.Parse.
		/// </summary>
		void Read()
		{
			if(!m_initialized) return;

			String path = Path.Combine(Application.persistentDataPath, FilePath);

			if (!File.Exists (path)) 
				return;


			StreamReader sr = new StreamReader (path);
			String json = sr.ReadToEnd ();
			JSONNode node = JSON.Parse (json);

			if(node != null)
			{
				if(node["Key"].Value.Equals(Key))
				{
					this.m_rewardDate = DateTime.Parse(node["Reward Date"].Value);

					JSONNode currenciesNode = node["Currencies"];

					if(currenciesNode != null)
					{
						foreach(Currency currency in m_currencies)
						{
							currency.Parse(currenciesNode[currency.Id]);
						}
					}

					JSONNode ticketsNode = node["Tickets"];
					
					if(ticketsNode != null)
					{
						foreach(Ticket ticket in m_tickets)
						{
							ticket.Parse(ticketsNode[ticket.Id]);
						}
					}
				}
			}

			sr.Close ();
		}

		/// <summary>
		/// Rebuilds and overwrites the whole file each time. The layout is Key, Reward Date, and
		/// then Currencies and Tickets, each keyed by id.
		/// </summary>
		public void Save()
		{
			if(!m_initialized) return;

			JSONClass jsonNode = new JSONClass();
			jsonNode["Key"] = Key; 
			jsonNode["Reward Date"] = m_rewardDate.ToString();

			JSONClass jsonCurrencies = new JSONClass();

			foreach(Currency currency in m_currencies)
			{
				jsonCurrencies.Add(currency.Id, currency.Node());
			}

			JSONClass jsonTickets = new JSONClass();

			foreach(Ticket ticket in m_tickets)
			{
				jsonTickets.Add(ticket.Id, ticket.Node());
			}

			jsonNode.Add("Currencies", jsonCurrencies);
			jsonNode.Add("Tickets", jsonTickets);

			string path = Path.Combine(Application.persistentDataPath, m_filePath);
			StreamWriter sw = new StreamWriter(path);
			sw.Write(jsonNode.ToString());
			sw.Close();
		}

		/// <summary>
		/// Skips tickets whose IAP id is empty.
		/// </summary>
		public Ticket FindTicketIAP(string iapId)
		{
			foreach(Ticket ticket in m_tickets)
			{
				if(ticket.IsIAP() && ticket.IdIAP == iapId)
					return ticket;
			}
			return null;
		}
		
		public void restoreTransactions() 
		{
		}
		
		/// <summary>
		/// An unknown SKU changes nothing, but restoreTransactionSucceded is still raised. A
		/// restored "unlockall" also runs unlockAll before its own quantity is set to 1.
		/// </summary>
		private void OnTransactionRestored(string sku)
		{
			Ticket ticket = FindTicketIAP(sku);
			if(ticket != null)
			{
				if(ticket.Id == "unlockall")
					unlockAll(null);
				ticket.Quantity = 1;
			}
			
			if(restoreTransactionSucceded != null)
				restoreTransactionSucceded();
		}
		
		private void OnRestoreSucceeded()
		{
		}
		
		private void OnRestoreFailed (string error)
		{
		}
	}
}
