/*
 * Buys a pack ticket a number of times with an in-game currency. Each purchase grants the pack
 * ticket itself plus every item the pack lists, looked up first as a ticket and otherwise as a
 * currency. Each unit is charged separately, and a failed unit marks the whole call as failed
 * without stopping the remaining units.
 */
using UnityEngine;

namespace Market
{
    public class TransactionVirtualPack
    :ITransaction
    {
        public TransactionVirtualPack(float price, int quantity, TicketPack ticket, Currency currency, bool buyOnce)
        {
            m_price = price;
            m_currency = currency;
            m_quantity = quantity;
            m_ticket = ticket;
            m_buyOnce = buyOnce;
        }
		public bool Excecute(){
			if(BuyOnce && this.Ticket.IsBought()){
				if (Fail != null) Fail(this);
				return false;
			}
			bool result = true;
            // Example: quantity 3 at price 40 checks, grants and charges 40 three times. If the
            // balance runs short on the third pass, the first two remain granted and the call
            // returns false.
            for (int i = 0; i < m_quantity; i++)
            {
                if (Store.Instance.Enough(Exchange, Price))
                {
                    if (Store.Instance.Give(this.Ticket, 1))
                    {
                        foreach (PackItem item in m_ticket.Items)
                        {
                            Ticket it = Store.Instance.FindTicket(item.item);
                            if (it != null){
                                Store.Instance.Give(it, item.quantity);
                            }else {
								// Pack items that match neither a ticket nor a currency are
								// skipped.
								Currency c = Store.Instance.FindCurrency(item.item);
								if(c != null) {
									Store.Instance.Give(c, item.quantity);
								}
							}
                        }
                        if (!Store.Instance.Take(Exchange, Price))
						{
							result = false;
						}
					}else{
						result = false;
					}
				}else{
					result = false;
				}
			}
			if (result) {
				if (Success != null) Success (this);
				return true;
			}
			if (Fail != null) Fail (this);
			return false;
		}
        
        public event TransactionHandler Success;
        public event TransactionHandler Fail;
        
        private float m_price;
        public float Price
        {
            get { return m_price; }
            set { m_price = value; }
        }
        
		private int m_quantity;
		public float Quantity {
			get { return m_quantity; }
			// The setter truncates toward zero, so 2.7 stores 2.
			set { m_quantity = (int)value; }
		}
		
		private TicketPack m_ticket;
        public Ticket Ticket
        {
            get { return m_ticket; }
            set { m_ticket = (TicketPack)value; }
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
