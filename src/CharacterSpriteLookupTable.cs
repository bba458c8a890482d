/*
 * Holds two parallel arrays of sprite names, one for character images and one for title images,
 * indexed by the integer value of a Bouncer. The static constructor fills both arrays once, before
 * the class is first used.
 */
using UnityEngine;

public class CharacterSpriteLookupTable 
{
	public const string C_SubfixForSmallImage = "_S";

	static CharacterSpriteLookupTable()
	{
		HardCodeCall();
	}

	public static string[] HeroImageSprite_Map;

	public static string[] HeroNameSprite_Map;

	private static void HardCodeCall() 
	{
		// Index i of both arrays refers to the same character. Each array has 13 entries, so an
		// index of 13 or more throws.
		HeroImageSprite_Map = new string[13] {  // 要跟 Bouncer Enum配合
			"img_chicken",
			"img_mouse",
			"img_cow",
			"img_tiger",
			"img_rabbit",
			"img_dragon",
			"img_snake",
			"img_horse",
			"img_goat",
			"img_monkey", 
			"img_dog",
			"img_pig",
			"img_chicken2"
		};

		HeroNameSprite_Map = new string[13] {  // 要跟 Bouncer Enum配合
			"title_chicken",
			"title_mouse",
			"title_cow",
			"title_tiger",
			"title_rabbit",
			"title_dragon",
			"title_snake",
			"title_horse",
			"title_goat",
			"title_monkey", 
			"title_dog",
			"title_pig",
			"title_chicken2"
		};
	}
}
