// Stand-in of the billing service (not a real store): it answers unpaid. Nothing is bought and
// nothing is restored, whatever is asked.
using UnityEngine;

namespace FenneRa.Services
{
	public class PurchaseService
	{
		public void BuyProduct(int productIndex)
		{
			Debug.Log("Billing: product " + productIndex + " not bought (unpaid)");
		}

		public void RestorePurchases()
		{
			Debug.Log("Billing: no purchases to restore");
		}
	}
}
