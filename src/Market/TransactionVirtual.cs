/*
 * Buys a quantity of one ticket with an in-game currency through the Store singleton. The outcome
 * is reported both as the returned bool and as exactly one Success or Fail event per call.
 */
using UnityEngine;

namespace Market
{
    public class TransactionVirtual
    :ITransaction
    {
        public TransactionVirtual(float price, float quantity, Ticket ticket, Currency currency, bool buyOnce)
        {
            m_price = price;
            m_currency = currency;
            m_quantity = quantity;
            m_ticket = ticket;
            m_buyOnce = buyOnce;
        }
        public virtual bool Excecute(){
			// A buy-once ticket that is already owned fails immediately, before any balance check.
			if(BuyOnce && this.Ticket.IsBought()){
				if (Fail != null) Fail(this);
				return false;
			}
			bool result = false;
			// The total cost is Price * Quantity, e.g. 50 * 2 = 100. The && chain short-circuits:
			// Give is only called after Enough passes, and Take only after Give returns true.
			if (Store.Instance.Enough(Exchange, Price * Quantity) 
			    && Store.Instance.Give(this.Ticket, Quantity)
			    && Store.Instance.Take(Exchange, Price * Quantity)
			    ) {
				if (Success != null) Success (this);
				result = true;
			}
			if (!result) {
				if (Fail != null) Fail (this);
				return false;
			}
			return true;
		}
        
        public event TransactionHandler Success;
        public event TransactionHandler Fail;
        
        private float m_price;
        public float Price
        {
            get { return m_price; }
            set { m_price = value; }
        }
        
		private float m_quantity;
		public float Quantity {
			get { return m_quantity; }
			set { m_quantity = value; }
		}
		
		private Ticket m_ticket;
        public Ticket Ticket
        {
            get { return m_ticket; }
            set { m_ticket = value; }
        }
        
        private Currency m_currency;
        public Currency Exchange
        {
            get { return m_currency; }
            set { m_currency = value; }
        }
        
		private bool m_buyOnce;
		public bool BuyOnce
		{
			get { return m_buyOnce; }
			set { m_buyOnce = value; }
		}
    }
}
