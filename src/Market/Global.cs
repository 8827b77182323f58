using System;
using UnityEngine;
using Market;
using SimpleJSON;

namespace Market
{
	//delegate for transactions events Excecuted, Success, Fail
	public delegate void TransactionHandler (ITransaction transaction);

	//This interface define any possible transaction on a market that can be payed and result in concrete items

	//We have two possible implementation that for purpose of the example really are the same. 
	//This interface could be changed in the future to have more differences between both sides
	//This interface must be implemented

	public interface ITransaction {
		//event to subscribe for Succes, execute first then check fail/succes

		event TransactionHandler Success;

		//event to subscribe for Fail, execute first then check fail/succes
		event TransactionHandler Fail;

		//property that represent the price of the transaction
		float Price { get; set;	}

		//property that represent the quantity
		float Quantity { get; set; }
		        
		//Property for Inventory on InAppPurchase
		Ticket Ticket { get; set; }

		//Property for Market economy
		Currency Exchange { get; set; }
		            
        //Property for define if can buy one time or more
        bool BuyOnce { get; set; }

		//Caution! the state of object could change after call Excecute
		bool Excecute ();
	}

	/// <summary>
	/// Items that save and load themselves as JSON; Parse should accept what Node produces.
	/// </summary>
	public interface IItemStorageable
	{
		JSONNode Node ();

		void Parse (JSONNode node);
	}
}

namespace SimpleJSON
{
	/// <summary>
	/// Type tags for binary JSON; the numbers are stored values, so they must not change.
	/// </summary>
	public enum JSONBinaryTag
	{
		Array         = 1,
		Class         = 2,
		Value         = 3,
		IntValue      = 4,
		DoubleValue   = 5,
		BoolValue     = 6,
		FloatValue    = 7
	}
}
