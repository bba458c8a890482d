/// <summary>
/// Forty stage identifiers numbered from 0: s003 is 0, s011 is 1, and so on up to s133 at 39.
/// </summary>
public enum Stage {  s003 = 0, s011, s012, s013, 
					 s021, s022, s023, 
					 s031, s032, s033, 
					 s041, s042, s043, 
					 s051, s052, s053, 
					 s061, s062, s063, 
					 s071, s072, s073, 
					 s081, s082, s083, 
					 s091, s092, s093, 
					 s101, s102, s103,
					 s111, s112, s113,
					 s121, s122, s123,
					 s131, s132, s133
}
