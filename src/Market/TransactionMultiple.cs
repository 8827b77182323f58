/*
 * Groups several transactions into one. Excecute runs each member in order. The group raises its
 * own Success only once member successes reach the member count, and any member's Fail is passed
 * straight on as the group's Fail. The returned bool is true only if every member's Excecute
 * returned true, and a failing member does not stop later ones from running. Price, Quantity,
 * Ticket, Exchange and BuyOnce always read as 0, null or false, and their setters do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Market;

namespace Market
{
	public class TransactionMultiple : ITransaction {
		private ITransaction[] m_transactions;
		private int m_successN;
		public TransactionMultiple(IEnumerable<ITransaction> transactions){
			m_successN = 0;
			SetTransactions(transactions);
		}
		protected void SetTransactions(IEnumerable<ITransaction> transactions)
		{
			// Counts the sequence first so the array can be sized exactly, then walks it a second
			// time to fill it.
			int N = 0;
			IEnumerator<ITransaction> e = transactions.GetEnumerator();
			while(e.MoveNext())
			{
				N++;
			}
			m_transactions = new ITransaction[N];
			N = 0;
			foreach(ITransaction transaction in transactions)
			{
				m_transactions[N++] = transaction;
			}
		}
		public bool Excecute(){
			bool result = true;
			foreach(ITransaction transaction in m_transactions){
				transaction.Success += TransactionSuccess;
				transaction.Fail += TransactionFail;
				if(!transaction.Excecute())
					result = false;
			}
			return result;
		}
		private void TransactionFail(ITransaction transaction){
			if (Fail != null) Fail(this);
		}
		private void TransactionSuccess(ITransaction transaction){
			m_successN += 1;
			// Example: with 3 members, the third success call brings the count to 3 and fires the
			// group's Success.
			if(m_successN >= m_transactions.Length)
				if (Success != null) Success(this);
		}

		public event TransactionHandler Success;
		public event TransactionHandler Fail;
		public float Price {
			get {
				return 0;
			}
			set {
			}
		}
		public float Quantity
		{
			get 
			{
				return 0;
			}
			set 
			{
			}
		}
		public Ticket Ticket
		{
			get 
			{
				return null;
			}
			set 
			{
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
				return false;
			}
			set
			{

			}
		}
		public ITransaction[] Transactions
        {
            get { return m_transactions; }
			set {
				SetTransactions(value);
			}
        }
    }
}
