/// <summary>
/// Six hero states whose S0 to S5 prefixes match their values.
/// </summary>
public enum HB_HeroStatus { S0_Idle, S1_Running, S2_Jumping, S3_DoubleJumping, S4_PitFalling, S5_Dead }
