/// <summary>
/// In-app purchases through Unibill. Each request reports its outcome through exactly one of the
/// two callbacks it is given.
/// </summary>
public class PurchaseUtil
{
	public enum TYPE_PURCHASE
	{
		REMOVE_AD
	}

	public delegate void PurchaseCallback();
	public delegate void PurchaseCallbackError();
	public delegate void RestoreCallback();
	public delegate void RestoreCallbackError();

	private static PurchaseUtil _instance;
	protected PurchaseUtil()
	{
	}
	public static PurchaseUtil Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PurchaseUtil();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Product ids as they are set up in the stores.
	/// </summary>
	private static string ProductId(TYPE_PURCHASE type)
	{
		switch (type)
		{
			case TYPE_PURCHASE.REMOVE_AD:
				return "remove_ad";
		}
		return string.Empty;
	}

	public void InitUnibill()
	{
		Unibiller.Initialise();
	}

	/// <summary>
	/// Restores every earlier purchase; success means the restore ran, and GetPurchaseCount then
	/// tells whether type was bought.
	/// </summary>
	public void restoreTransaction(TYPE_PURCHASE type, RestoreCallback success, RestoreCallbackError error)
	{
		Unibiller.restoreTransactions((bool restored) =>
		{
			if (restored)
			{
				if (success != null)
					success();
			}
			else
			{
				if (error != null)
					error();
			}
		});
	}

	public int GetPurchaseCount(TYPE_PURCHASE type)
	{
		return Unibiller.GetPurchaseCount(ProductId(type));
	}

	public void Purchase(TYPE_PURCHASE type, PurchaseCallback success, PurchaseCallbackError error)
	{
		Unibiller.initiatePurchase(ProductId(type), (bool bought) =>
		{
			if (bought)
			{
				if (success != null)
					success();
			}
			else
			{
				if (error != null)
					error();
			}
		});
	}
}
