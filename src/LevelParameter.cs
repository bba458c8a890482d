/*
 * Holds per-level gameplay tuning and the modifiers that adjust it. A persistent singleton center
 * derives the applied values from a base set. AppliedValueFromCurrentSession builds one modifier
 * from the shop power-ups used this session and another from the selected character, then merges
 * them with CombineWith. It stores the result as CurrentFactor and passes it to AppliedModifier,
 * which rebuilds AppliedParamter from a clone of the base values. Loading scene index 5 resets
 * both the factor and the applied values.
 */
using UnityEngine;

/// <summary>
/// A fresh instance changes nothing: extras and percents start at 0 (neutral for addition) and
/// multipliers at 1 (neutral for multiplication).
/// </summary>
[System.Serializable]
public class HB_StaticLevelModifier
{
	public int Shield_Extra;
	
	public float Rocket_Time_Extra;
	public float SuperMagnet_Time_Extra;
	public float MagicHerb_Time_Extra;
	public float MagicWand_Time_Extra;
	public float BulletFlower_Time_Extra;
	public float CrazyTime_Extra;
	
	public float Rocket_Time_Multiplier = 1f;
	public float SuperMagnet_Time_Multiplier = 1f;
	public float MagicHerb_Time_Multiplier = 1f;
	public float MagicWand_Time_Multiplier = 1f;
	public float BulletFlower_Time_Multiplier = 1f;
	public float CrazyTime_Multiplier = 1f;
	
	/// <summary>
	/// Percents are fractions: AppliedModifier multiplies by one plus the value, so 0.2 raises a
	/// rate by 20%.
	/// </summary>
	public float RunSpeed_Percent;
	public float Nut_Percent;
	public float SilverCoin_Percent;
	public float Egg_Percent;
	public float Exp_Percent;
	
	
	/// <summary>
	/// Sums the extras and percents and multiplies the multipliers, returning a new object and
	/// leaving both inputs unchanged; multipliers of 1.5 and 2 combine to 3.
	/// </summary>
	public static HB_StaticLevelModifier CombineWith(HB_StaticLevelModifier A, HB_StaticLevelModifier B)
	{
		HB_StaticLevelModifier C = new HB_StaticLevelModifier();
		
		C.Shield_Extra = A.Shield_Extra + B.Shield_Extra;
		
		C.Rocket_Time_Extra = A.Rocket_Time_Extra + B.Rocket_Time_Extra;
		C.SuperMagnet_Time_Extra = A.SuperMagnet_Time_Extra + B.SuperMagnet_Time_Extra;
		C.MagicHerb_Time_Extra = A.MagicHerb_Time_Extra + B.MagicHerb_Time_Extra;
		C.MagicWand_Time_Extra = A.MagicWand_Time_Extra + B.MagicWand_Time_Extra;
		C.BulletFlower_Time_Extra = A.BulletFlower_Time_Extra + B.BulletFlower_Time_Extra;
		C.CrazyTime_Extra = A.CrazyTime_Extra + B.CrazyTime_Extra;
		
		C.RunSpeed_Percent = A.RunSpeed_Percent + B.RunSpeed_Percent;
		C.Nut_Percent = A.Nut_Percent + B.Nut_Percent;
		C.SilverCoin_Percent = A.SilverCoin_Percent + B.SilverCoin_Percent;
		C.Egg_Percent = A.Egg_Percent + B.Egg_Percent;
		C.Exp_Percent =A.Exp_Percent + B.Exp_Percent;
		
		C.Rocket_Time_Multiplier = A.Rocket_Time_Multiplier * B.Rocket_Time_Multiplier;
		C.SuperMagnet_Time_Multiplier = A.SuperMagnet_Time_Multiplier * B.SuperMagnet_Time_Multiplier;
		C.MagicHerb_Time_Multiplier = A.MagicHerb_Time_Multiplier * B.MagicHerb_Time_Multiplier;
		C.MagicWand_Time_Multiplier = A.MagicWand_Time_Multiplier * B.MagicWand_Time_Multiplier;
		C.BulletFlower_Time_Multiplier = A.BulletFlower_Time_Multiplier * B.BulletFlower_Time_Multiplier;
		C.CrazyTime_Multiplier = A.CrazyTime_Multiplier * B.CrazyTime_Multiplier;
		return C;
	}
	
}


[System.Serializable]
public class HB_LevelParameter
{
	public int Boss_DefectPoints;
	
	public int Brown_Nut_Points = 120;
	public int Silver_Coin_Points = 150;
	public int Flashy_Egg_Points = 1200;
	
	
	
	public int BrownNut_Nuts = 1;
	public int OrangeNut_Nuts = 2;
	public int PurpleNut_Nuts = 3;
	
	public int Silver_Coin_Value = 1;
	public int Golden_Coin_Value = 5;
	
	public int Rocket_Points = 500;
	public int SuperMagnet_Points = 1000;
	public int MagicHerb_Points = 1500;
	public int MagicWand_Points = 100;
	public int BulletFlower_Points = 500;
	public int CrazyTrampoline_Points = 1000;
	
	public int Small_Obstacle_Points = 50;
	
	public int Large_Obstacle_Points = 100;
	public int Projectile_Points = 100;
	public float Projectile_Speed = 3f;
	public float Rocket_Time = 3;
	public float SuperMagnet_Time = 3;
	public float MagicHerb_Time = 3;
	public float MagicWand_Time = 3;
	public float BulletFlower_Time = 3;
	public float Crazy_Time = 10;
	public float Rocket_SpeedUpFactor = 3f;
	public float SuperMagnet_AttractionSpeed = 10f;
	public float MagicHerb_EnlargeRatio = 2.0f;
	public float MagicHerb_EnlargeSpeed = 30.0f;
	
	public int CrazyTimeRequirement = 5;
	
	

	public int MiniCat_DefectPoints = 200;
	public int Shark_DefectPoints = 100;
	
	public float RunningBaseSpeed = 8;
	public float BossChasingAdditionalSpeed = 2.2f;
	
	public float Immune_Duration = 1;
	
	public int Shield = 2;
	
	public float ProjectileSpeed = 3.0f;
	
	public float Coin_Rate = 1f;
	public float Nut_Rate = 1f;
	public float Egg_Rate = 1f;
	
	public float Point_Rate = 1f;
	public float Exp_Rate = 1f;
	/// <summary>
	/// Every field is an int or a float, so the shallow copy is fully independent of the source.
	/// </summary>
	public HB_LevelParameter Clone()
	{
		return MemberwiseClone() as HB_LevelParameter;
	}
}

public class HB_LevelParameterCenter : MonoBehaviour {

	#region Member Variable
	[SerializeField]
	private bool _KeepOnLoad = false;
	[SerializeField]
	private bool _ReplacePrevious = false;
	[SerializeField]
	private bool _Started = false;
	
	/// <summary>
	/// Base values that are never modified here; every derivation starts from a clone of them.
	/// </summary>
	[SerializeField]
	private HB_LevelParameter LevelParamter = new HB_LevelParameter();
	/// <summary>
	/// Last combined modifier; AppliedModifier reads its time multipliers and time extras from
	/// here.
	/// </summary>
	private HB_StaticLevelModifier CurrentFactor = new HB_StaticLevelModifier();
	
	
	
	/// <summary>
	/// Derived values for the current run, rebuilt from the base on each apply so modifiers never
	/// stack across calls.
	/// </summary>
	public HB_LevelParameter AppliedParamter = new HB_LevelParameter();
	
	
	private static HB_LevelParameterCenter _Instance;
	#endregion

	public HB_StaticLevelModifier GetFactorFromShopPowerUpUsed()
	{
		HB_StaticLevelModifier T = new HB_StaticLevelModifier();

		// Indices 0 to 7 of the session's used-item flags are cast to ShopPowerUpType, so the flag
		// array needs at least 8 entries.
		for(int i = 0; i < 8; i++)
		{
			if(!HB_CurrentSession.Instance.ShopItemUsed[i])
				continue;
			
			ShopPowerUpType shopType = (ShopPowerUpType)i;
			switch(shopType)
			{
			// Each power-up writes different fields, so none overwrites another; ShapeSwift and
			// CrazyStart add nothing here.
			case ShopPowerUpType.Shield:
				T.Shield_Extra = HB_ShopPowerUpItemSetting.Instance.ExtraShield;
				break;
			case ShopPowerUpType.SuperPowerUp:
				float extraTime = HB_ShopPowerUpItemSetting.Instance.SuperPowerUp_Time_Extra;
				T.Rocket_Time_Extra = extraTime;
				T.SuperMagnet_Time_Extra = extraTime;
				T.MagicHerb_Time_Extra = extraTime;
				T.MagicWand_Time_Extra = extraTime;
				T.BulletFlower_Time_Extra = extraTime;
				break;
			case ShopPowerUpType.ShapeSwift:
				break;
			case ShopPowerUpType.Nuts:
				T.Nut_Percent = HB_ShopPowerUpItemSetting.Instance.Nut_Percent_Bonus;
				break;
			case ShopPowerUpType.CoinsDouble:
				T.SilverCoin_Percent = HB_ShopPowerUpItemSetting.Instance.Coin_Percent_Bonus;
				break;
			case ShopPowerUpType.StarDouble:
				T.Exp_Percent = HB_ShopPowerUpItemSetting.Instance.Star_Percent_Bonus;
				break;
			case ShopPowerUpType.CrazyStart:
				break;
			case ShopPowerUpType.CrazyProlong:
				T.CrazyTime_Extra = HB_ShopPowerUpItemSetting.Instance.Crazy_ProlongPeriod;
				break;			
			}
		}
		return T;		
	}
	
	/// <summary>
	/// Maps the selected character's ability value at its current level onto the one field that
	/// character affects.
	/// </summary>
	public HB_StaticLevelModifier GetFactorFromSelectedCharacter()
	{
		HB_StaticLevelModifier T = new HB_StaticLevelModifier();
		
		Bouncer bouncerUsed = HB_UserAccount.Instance.data.UsingBouncer;
		
		int animal_int = (int)bouncerUsed;
		
		Debug.Log("animal_int: " + animal_int);
		
		// Clamping to at least 1 keeps the index level-1 non-negative: level 0 or 1 reads
		// AbilityValues[0], and level 3 reads AbilityValues[2].
		int level = Mathf.Max(1, HB_UserAccount.Instance.data.levelOfBouncer(bouncerUsed) );
		
		Debug.Log(level);
		Debug.Log(HB_CharacterDataBase.Instance.CharacterDB[animal_int]);
		
		float value = HB_CharacterDataBase.Instance.CharacterDB[animal_int].AbilityValues[level-1];

		string description = string.Empty;
		description = HB_CharacterDataBase.Instance.CharacterDB[animal_int].AbilityDescription;

		// Haha and Mama contribute nothing here, and any character not listed leaves T neutral.
		switch(bouncerUsed)
		{
		case Bouncer.Haha:
			break;
		case Bouncer.Sneaky:
			T.RunSpeed_Percent = value;
			break;
		case Bouncer.Daisy:
			T.SilverCoin_Percent = value;
			break;
		case Bouncer.Lear:
			T.Egg_Percent = value;
			break;		
		case Bouncer.BabyDoll:
			T.Nut_Percent = value;
			break;	
		case Bouncer.Rocket:
			T.BulletFlower_Time_Extra = value;
			break;		
		case Bouncer.Cobra:
			T.Exp_Percent = value;
			break;
		case Bouncer.Roller:
			T.CrazyTime_Extra = value;
			break;	
		
		case Bouncer.Cloudy:
			T.Rocket_Time_Extra = value;
			break;
		case Bouncer.Kong:
			T.MagicHerb_Time_Extra = value;
			break;
		case Bouncer.Jago:
			T.MagicWand_Time_Extra = value;
			break;
		case Bouncer.Juju:
			T.SuperMagnet_Time_Extra = value;
			break;
		case Bouncer.Mama:
			break;			
		}
		return T;
	}
	
	/// <summary>
	/// Rates and run speed scale by one plus the argument's percents, and shield adds the
	/// argument's extra. Times use CurrentFactor instead, so CurrentFactor must be set before this
	/// is called.
	/// </summary>
	public void AppliedModifier(HB_StaticLevelModifier modifier)
	{
		AppliedParamter = LevelParamter.Clone();
		
		// With Coin_Rate 1 and SilverCoin_Percent 0.5, the applied rate becomes 1.5.
		AppliedParamter.Coin_Rate *= (1+modifier.SilverCoin_Percent);
		AppliedParamter.Nut_Rate *= (1+modifier.Nut_Percent);
		AppliedParamter.Egg_Rate *= (1+modifier.Egg_Percent);
		
		AppliedParamter.Rocket_Points = AppliedParamter.Rocket_Points;
		AppliedParamter.SuperMagnet_Points = AppliedParamter.SuperMagnet_Points;
		AppliedParamter.MagicHerb_Points = AppliedParamter.MagicHerb_Points;
		AppliedParamter.MagicWand_Points = AppliedParamter.MagicWand_Points;
		AppliedParamter.BulletFlower_Points = AppliedParamter.BulletFlower_Points;
		AppliedParamter.CrazyTrampoline_Points = AppliedParamter.CrazyTrampoline_Points;
		AppliedParamter.Small_Obstacle_Points = AppliedParamter.Small_Obstacle_Points;
		AppliedParamter.Large_Obstacle_Points = AppliedParamter.Large_Obstacle_Points;
		AppliedParamter.Projectile_Points = AppliedParamter.Projectile_Points;
		AppliedParamter.Projectile_Speed = AppliedParamter.Projectile_Speed;
		
		// Multipliers apply before extras: Rocket_Time 3 with multiplier 2 and extra 1 becomes 3 ×
		// 2 + 1 = 7, not 8.
		AppliedParamter.Rocket_Time *= CurrentFactor.Rocket_Time_Multiplier;
		AppliedParamter.SuperMagnet_Time *= CurrentFactor.SuperMagnet_Time_Multiplier;
		AppliedParamter.MagicHerb_Time *= CurrentFactor.MagicHerb_Time_Multiplier;
		AppliedParamter.MagicWand_Time *= CurrentFactor.MagicWand_Time_Multiplier;
		AppliedParamter.BulletFlower_Time *= CurrentFactor.BulletFlower_Time_Multiplier;
		AppliedParamter.Crazy_Time *= CurrentFactor.CrazyTime_Multiplier;
		
		AppliedParamter.Rocket_Time += CurrentFactor.Rocket_Time_Extra;
		AppliedParamter.SuperMagnet_Time += CurrentFactor.SuperMagnet_Time_Extra;
		AppliedParamter.MagicHerb_Time += CurrentFactor.MagicHerb_Time_Extra;
		AppliedParamter.MagicWand_Time += CurrentFactor.MagicWand_Time_Extra;
		AppliedParamter.BulletFlower_Time += CurrentFactor.BulletFlower_Time_Extra;
		AppliedParamter.Crazy_Time += CurrentFactor.CrazyTime_Extra;
		
		AppliedParamter.Rocket_SpeedUpFactor = AppliedParamter.Rocket_SpeedUpFactor;
		AppliedParamter.SuperMagnet_AttractionSpeed = AppliedParamter.SuperMagnet_AttractionSpeed;
		AppliedParamter.MagicHerb_EnlargeRatio = AppliedParamter.MagicHerb_EnlargeRatio;
		AppliedParamter.MagicHerb_EnlargeSpeed = AppliedParamter.MagicHerb_EnlargeSpeed;
		
		AppliedParamter.CrazyTimeRequirement = AppliedParamter.CrazyTimeRequirement;
		
		AppliedParamter.MiniCat_DefectPoints = AppliedParamter.MiniCat_DefectPoints;
		AppliedParamter.Shark_DefectPoints = AppliedParamter.Shark_DefectPoints;
		AppliedParamter.Boss_DefectPoints = AppliedParamter.Boss_DefectPoints;
		
		// A base speed of 8 with RunSpeed_Percent 0.1 becomes 8.8.
		AppliedParamter.RunningBaseSpeed *= (1 + modifier.RunSpeed_Percent);
		
		AppliedParamter.Immune_Duration = AppliedParamter.Immune_Duration;
		
		AppliedParamter.Shield += modifier.Shield_Extra;
		
		AppliedParamter.ProjectileSpeed = AppliedParamter.ProjectileSpeed;
		
		AppliedParamter.Exp_Rate *= (1+modifier.Exp_Percent);
	}
	public void AppliedValueFromCurrentSession()
	{
		AppliedParamter = LevelParamter.Clone();
		
		HB_StaticLevelModifier shopModifier = GetFactorFromShopPowerUpUsed();
		HB_StaticLevelModifier characterModifier = GetFactorFromSelectedCharacter();
		HB_StaticLevelModifier modifier = HB_StaticLevelModifier.CombineWith(shopModifier, characterModifier);
		
		// CurrentFactor is assigned before AppliedModifier because that method takes the time
		// terms from CurrentFactor rather than from its argument.
		CurrentFactor = modifier;
		AppliedModifier(CurrentFactor);
	}
	/// <summary>
	/// Only scene index 5 drops the modifiers, returning the applied values to a plain copy of the
	/// base.
	/// </summary>
	private void OnLevelWasLoaded(int level)
	{
		
		if(level == 5)
		{
			CurrentFactor = new HB_StaticLevelModifier();
			AppliedParamter = LevelParamter.Clone();
		}
	}
	#region MonoBehaviour Interface
	void Awake()
	{
		InitializeSingleton();
		_Awake();
	}
	/// <summary>
	/// Because _Awake always sets _KeepOnLoad, the first Start always marks the object to survive
	/// scene loads.
	/// </summary>
	void Start()
	{
		if(!_Started)
		{
			if(_KeepOnLoad)
				DontDestroyOnLoad(gameObject);
			_Start();
			_Started = true;
		}
	}
	
	private void _Awake()
	{
		_KeepOnLoad = true;
		
	}
	private void _Start()
	{
		//do normal initializtion here
		//DO NOT put necessary thing before Initialize() of Singleton Instance
	}	
	#endregion
	#region singleton implementation
	/// <summary>
	/// Falls back to a scene search and then to a new object, which starts with default parameters.
	/// </summary>
	public static HB_LevelParameterCenter Instance
	{
		
		get
		{
			if(_Instance == null) 
			{
				_Instance = FindObjectOfType(typeof(HB_LevelParameterCenter)) as  HB_LevelParameterCenter;
			}
			if(_Instance == null)
			{
				_Instance = new GameObject(typeof(HB_LevelParameterCenter).Name).AddComponent<HB_LevelParameterCenter>();
			}
			return _Instance;
		}
	}	
	/// <summary>
	/// A later duplicate either replaces the current instance, destroying the old object when
	/// _ReplacePrevious is set, or destroys itself.
	/// </summary>
	private void InitializeSingleton()
	{
		
		if(_Instance == null)
		{
		
			_Instance = this;
			
		}
		else if(_Instance != this)
		{
			if(_ReplacePrevious)
			{
				Destroy(_Instance.gameObject);
				_Instance = this;
			}			
			else
			{
			
				Destroy(gameObject);
			}
		}
	}
	
	
	
	
	#endregion
}
