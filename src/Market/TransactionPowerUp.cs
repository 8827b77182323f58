/*
 * A repeatable virtual-currency purchase of one power-up upgrade at the ticket's price.
 */
using UnityEngine;

namespace Market
{
	public class TransactionPowerUp
	: TransactionVirtual {
        public TransactionPowerUp(TicketPowerUpUpgrade ticket, Currency currency)
            : base(ticket.Price, 1, ticket, currency, false)
		{}
	} 
}
