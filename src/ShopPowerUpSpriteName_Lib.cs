using UnityEngine;

/// <summary>
/// Holds a power-up type per wheel index: the eight regions of the wheel hold the power-ups but the
/// gift, in the order of ShopPowerUpType.
/// </summary>
public class LuckyWheelIndexToShopPowerUpTypeTable
{
    public static int[] ShopPowerUpMap = new int[8];

    static LuckyWheelIndexToShopPowerUpTypeTable()
    {
        ShopPowerUpMap = new int[] { 0, 1, 2, 3, 4, 5, 6, 7 };
    }
}

/// <summary>
/// Sprite names for shop power-up buttons, looked up by position, so order matters.
/// </summary>
public class ShopPowerUpSpriteName_Lib
{
	public static string[] ShopPowerUpSprite_Map = new string[]
	{
        "btn_lifesaver",
        "btn_megapower",
        "btn_transformer",
        "btn_powerbooster",
        "btn_silvercoins",
        "btn_twinstar",
        "btn_crazyfrenzy",
        "btn_crazytimer",
        "btn_mysterybox"
	};

	/// <summary>
	/// Rebuilds the same nine names as the field initializer; order must stay in step with it.
	/// </summary>
	private static void HardCodeCall()
	{
        ShopPowerUpSprite_Map = new string[]
        {
            "btn_lifesaver",
            "btn_megapower",
            "btn_transformer",
            "btn_powerbooster",
            "btn_silvercoins",
            "btn_twinstar",
            "btn_crazyfrenzy",
            "btn_crazytimer",
            "btn_mysterybox"
        };
	}
}
