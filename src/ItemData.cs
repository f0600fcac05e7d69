/*
 * Declares the store's virtual goods for Soomla: five goods, each using one string as both item id
 * and market product id, with a price value passed to MarketItem. GetGoods returns the shared
 * static array itself.
 */
using Soomla.Store;

public class ItemData : IStoreAssets {
	public static VirtualGood DOUBLE_EXP = new VirtualGood("Double Exp", "", "zenrotro_gkgirl_double_exp", new MarketItem("zenrotro_gkgirl_double_exp", 240));

	/// <summary>
	/// Static fields initialize in text order, so DOUBLE_EXP already exists when this array is
	/// built; declared below it, the slot would hold null.
	/// </summary>
	private static VirtualGood[] goods = {
		DOUBLE_EXP,
		new VirtualGood("Item x4", "", "zenrotro_gkgirl_maxenemy1", new MarketItem("zenrotro_gkgirl_maxenemy1", 120)),
		new VirtualGood("Item x10", "", "zenrotro_gkgirl_maxenemy2", new MarketItem("zenrotro_gkgirl_maxenemy2", 240)),
		new VirtualGood("Item x30", "", "zenrotro_gkgirl_maxenemy3", new MarketItem("zenrotro_gkgirl_maxenemy3", 600)),
		new VirtualGood("Item x80", "", "zenrotro_gkgirl_maxenemy4", new MarketItem("zenrotro_gkgirl_maxenemy4", 1200))
	};

	public VirtualGood[] GetGoods() {
		return goods;
	}
}
