/*
 * A one-time virtual-currency purchase of a single skater at the ticket's price.
 */
using UnityEngine;

namespace Market
{
	public class TransactionSkater
	: TransactionVirtual {
        public TransactionSkater(TicketSkater ticket, Currency currency)
            : base(ticket.getPrice, 1, ticket, currency, true)
		{}
	} 
}
