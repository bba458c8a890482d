using UnityEngine;

/// <summary>
/// Holds a power-up type per wheel index; the static constructor replaces the eight-slot array with
/// an empty one, so any index read throws.
/// </summary>
public class LuckyWheelIndexToShopPowerUpTypeTable
{
    public static int[] ShopPowerUpMap = new int[8];

    static LuckyWheelIndexToShopPowerUpTypeTable()
    {
        ShopPowerUpMap = new int[] {};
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
