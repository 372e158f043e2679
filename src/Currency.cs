/*
 * Keeps an integer balance for each currency type in a dictionary. setMoney and addMoney create a
 * type that is missing, while CheckInventory and GetMoney treat a missing type as empty. UseMoney
 * subtracts without any check, so CheckInventory has to come first to avoid negative balances or a
 * missing-key exception.
 */
using UnityEngine;
using System.Collections.Generic;

public class Currency {
	private Dictionary<string, DicEntry> pCurrencyList;

	public Currency () {
		pCurrencyList = new Dictionary<string, DicEntry>();
	}
	
	public void addMoney(string aType, int aAmount){
		if(pCurrencyList == null)
			pCurrencyList = new Dictionary<string, DicEntry>();
		if(pCurrencyList == null){
			Debug.Log("NO CURRENCY"); return;
		}
		if(!pCurrencyList.ContainsKey(aType)){
			pCurrencyList[aType] = new DicEntry(0);
		}
		// Example: a balance of 40 plus 15 stores a new entry holding 55.
		int tempAmount = pCurrencyList[aType].i += aAmount;
		pCurrencyList[aType] = new DicEntry(tempAmount);
	}

	public bool CheckInventory(string aType, float aAmount){
		if(pCurrencyList == null)
			pCurrencyList = new Dictionary<string, DicEntry>();
		if(pCurrencyList == null){
			Debug.Log("NO CURRENCY"); return false;
		}
		if(!pCurrencyList.ContainsKey(aType)){
			return false;
		}
		int tempAmount = pCurrencyList[aType].i;
		// The comparison is against a float, so an amount of 10.5 needs a balance of at least 11.
		if(tempAmount < aAmount){
			return false;
		}
		return true;
	}

	public void setMoney(string aType, int aAmount){
		if(pCurrencyList == null)
			pCurrencyList = new Dictionary<string, DicEntry>();
		if(pCurrencyList == null){
			Debug.Log("NO CURRENCY"); return;
		}
		if(!pCurrencyList.ContainsKey(aType)){
			pCurrencyList[aType] = new DicEntry(aAmount);
		}
		int tempAmount = pCurrencyList[aType].i = aAmount;
		pCurrencyList[aType] = new DicEntry(tempAmount);
	}
	
	public bool UseMoney(string aType, float aAmount){
		int tempAmount = pCurrencyList[aType].i;
		// The cast truncates, so an amount of 10.9 removes only 10.
		tempAmount -= (int)aAmount;
		pCurrencyList[aType] = new DicEntry(tempAmount);
		return true;
	}
	
	public int GetMoney(string aType){
		if(!pCurrencyList.ContainsKey(aType)){
			return 0;
		}
		int tempAmount = pCurrencyList[aType].i;
		return tempAmount;
	}
	
	/// <summary>
	/// Returns the live dictionary, so any change the caller makes alters the balances.
	/// </summary>
	public Dictionary<string, DicEntry> getCurrency(){
		return pCurrencyList;
	}
}
