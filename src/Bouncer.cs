/// <summary>
/// Thirteen named values; none is given a number, so they run 0 to 12.
/// </summary>
public enum Bouncer
{
	Haha,
	Sneaky,
	Daisy,
	Lear,
	BabyDoll,
	Rocket,
	Cobra,
	Roller,
	Cloudy,
	Kong,
	Jago,
	Juju,
	Mama,
}
