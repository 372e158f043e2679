/*
 * Checks one Currency purse by name: balances start at 0, additions sum, and checks and spending
 * compare with the balance.
 */
using Xunit;

public class CurrencyTests
{
	[Fact]
	public void BalancesAddCheckAndSpend()
	{
		Currency purse = new Currency();
		Assert.Equal(0, purse.GetMoney("Banana"));
		Assert.False(purse.CheckInventory("Banana", 1));

		purse.addMoney("Banana", 5);
		purse.addMoney("Banana", 3);
		Assert.Equal(8, purse.GetMoney("Banana"));
		Assert.True(purse.CheckInventory("Banana", 8));
		Assert.False(purse.CheckInventory("Banana", 8.5f));

		// From 8, spending 4.9 must leave a whole 4, not 3.1.
		purse.UseMoney("Banana", 4.9f);
		Assert.Equal(4, purse.GetMoney("Banana"));
		Assert.Equal(4, purse.getCurrency()["Banana"].i);
	}
}
