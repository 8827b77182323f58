using UnityEngine;
using OnePF;
using Market;

namespace Market
{
	/**
	 * This class is a transaction of the unlock all content for an IAP (In-App Purchase) ticket
	 */
	public class TransactionUnlockAll
	: TransactionIAP {
		/**
		 * The constructor of the transaction.
		 * 
		 * @param ticket - The ticket of the transaction.
		 * @param buyOnce - If only want to be bought once.
		 */
		public TransactionUnlockAll(Ticket ticket, bool buyOnce)
        	: base(ticket, 1.0f, buyOnce) {}

		/**
		 * If this function is called it means that the charge of the IAP has been successfuly.
		 * 
		 * @param obj - The data of the purchase it`s done.
		 */
        protected override void PurchaseSucceded(Purchase obj)
        {
            base.PurchaseSucceded(obj);
        }
	}
}
