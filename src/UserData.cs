using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;


/// <summary>
/// Persisted whole through PlayerPrefsSerializer under the key "UserData"; arrays are sized from
/// the enum lengths, so adding enum values changes their length.
/// </summary>
[Serializable]
public class UserData
{
    // GLOBAL DATA;
    [NonSerialized]
    public StaticData           staticData;         // Can't serialized! static data are not affected by player state

    // UNIQUE DATA IN PLAYERPREF
    [SerializeField]
    private int             playerID = -1;          // [Obsolete] Don't use it any more. Use facebookID instead
    [SerializeField]
    private string          facebookID;
    [SerializeField]
    private string          lastActionTime;         // Still in used in the server, useless for the game itself
    
    // DATA UNIQUE FOR PLAYER 
    [SerializeField]
    private int             levelNumber;
    [SerializeField]
    private Stage           latestStage;
    /// <summary>
    /// Not marked SerializeField; the value 0 ticks (new DateTime(0)) is used throughout as "no
    /// heart countdown running".
    /// </summary>
    private DateTime        nextHeartTime;
    [SerializeField]
    int[]                   highScore = new int[Enum.GetValues(typeof(Stage)).Length];

    // DATATABLE UNIQUE FOR PLAYER
    [SerializeField]
    private Bouncer         usingBouncer;
    [SerializeField]
    private Bouncer?        teamMember;              // Only used in game, bouncer use for continue when life reach 0
    /// <summary>
    /// Indexed by (int)Bouncer. Level 0 means locked, and levelUpBouncer stops raising it at 5.
    /// </summary>
    int[]                   bouncerLevel    = new int[Enum.GetValues(typeof(Bouncer)).Length];   // Level of each bouncer. If 0 not unlocked yet. Max is 5
    [SerializeField]
    int[]                   ownToken        = new int[Enum.GetValues(typeof(Token)).Length];     // resource in packet, get it from one of the transaction
    [SerializeField]
    int[]                   ownPowerup      = new int[Enum.GetValues(typeof(ShopPowerUpType)).Length];

    // FACEBOOK
    private byte[]          encodedFbProfile;
    public string ProfilePath;    // Unity web player doesn't support pic cache into the device yet;

    private UserData() {
        
    }
    
    public StaticData StaticData {
        get{
            return this.staticData;
        }
        set {
            this.staticData = value;
        }
    }
    
    public string LastActionTime {
        get{
            return this.lastActionTime;
        }
    }
    
    private void updateLastActionTime () {
        this.lastActionTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");
    }
    
    // Save the player data into the player pref
    public void SaveWithoutUpdateActionTime ()
    {
        // Leaves lastActionTime as it is, so data received from Parse keeps its incoming
        // timestamp.
        PlayerPrefsSerializer.Save ("UserData", this);
    }
    
    public void Save ()
    {
        updateLastActionTime ();
        PlayerPrefsSerializer.Save ("UserData", this);
    }
    
    // Load player data or create a new one using default values
    public static UserData Load (StaticData sd)
    {
        // A null result means nothing is stored yet, and the defaults from init are used instead.
        UserData userData = PlayerPrefsSerializer.Load<UserData> ("UserData");
    

        // This is when the player first time play the game. Init all the data and store it
        if (userData == null) {
            userData = init ();
        }
 
        // static data is not belong to player
        userData.staticData = sd;

        return userData;

    }
    
    // Reset the user data values to the default one
    private static UserData init ()
    {
        // Starting state: the first bouncer is at level 5, the player has 5 hearts, no countdown
        // is running, and every high score is -1.
        UserData userData = new UserData ();
        
        // levels
        
        userData.bouncerLevel [0] = 5;
        
        // users bouncer
        userData.usingBouncer = Bouncer.Haha;
        
        // user heart
        userData.ownToken [(int)Token.Heart] = 5;
        userData.nextHeartTime = new DateTime (0);
        
        // high score
        for (int i = 0; i < Enum.GetValues(typeof(Stage)).Length; i++) {
            // -1 marks a stage as never scored, so any score of 0 or more counts as a new record.
            userData.highScore [i] = -1;
        }
        
        userData.updateLastActionTime ();
        return userData;
    }
    

    // OPENFEINT
    public int PlayerID {
        get {
            return this.playerID;
        }
        set {
            this.playerID = value;
        }
    }
    
    public string FacebookID {
        get {
            return this.facebookID;
        }
        set {
            this.facebookID = value;
        }
    }
    
    
    public bool isLoggined {
        get{ 
            // Returns true when facebookID is neither null nor empty.
            return facebookID != null && facebookID != string.Empty;
        }
    }
    
    
    // Facebook Profile.
    // Keep this for improving performance. Iphone don't have access to decode the jpg, so we save the image in local storage. Then decode it when needed
    public void cachedFbProfile (Texture2D texture)
    {
        this.encodedFbProfile = texture.EncodeToPNG ();
    }
    
    public Texture2D retriveFbProfile()
    {
        // LoadImage replaces the 50x50 placeholder size with the size of the decoded image.
        Texture2D t = new Texture2D (50, 50);
        t.LoadImage (this.encodedFbProfile);
        return t;
    }
    
    
    // LEVEL
    public int LevelNumber {
        get{
            return this.levelNumber;
        }
        private set {
            // Any value above 100 is dropped without notice, so the level stays at 100 even while
            // experience keeps being subtracted in addExp.
            if (value <= HB_GameConfig.C_PlayMaxLevel) {
                this.levelNumber = value;
            }
        }
    }
    
    // See website for the formula. Used to calculated { 100 * 1.15^level-1 }
    private int requiredExperience (int level)
    {
        if (level == 0) {
            return 0;    
        }
        // Example: level 1 needs 100, level 2 needs (int)115.0 = 115, and level 3 needs
        // (int)132.25 = 132.
        return (int) (100 * Math.Pow (1.15f, level - 1));
    }
    
    public void addExp (int amount)
    {
        this.ownToken [(int)Token.Experience] += amount;
        int nextLevelExperience = requiredExperience (this.levelNumber + 1);
        
        // The comparison is strict, so experience exactly equal to the requirement does not level
        // up. Extra experience carries over into the following levels.
        while (ownToken [(int)Token.Experience] > nextLevelExperience) {
            // Level up and subtract the level experience;
            ownToken [(int)Token.Experience] -= nextLevelExperience;
            
            // level up
            LevelNumber++;

            // Get the next level experience
            nextLevelExperience = requiredExperience (this.levelNumber + 1);
        }
    }
    
    public int levelProgress ()
    {
        int nextLevelExperience = requiredExperience (this.levelNumber + 1);
        // This is a percentage of the next level's requirement. Example: 57 experience toward a
        // 115 requirement gives (int)49.56 = 49.
        int progress = (int)(100.0f * this.ownToken [(int)Token.Experience] / nextLevelExperience);
        
        return progress;
    }

    public float bounusOnLevel() {

        // Adds 1% per level, for example level 20 gives 0.2f.
        return this.levelNumber * 0.01f;

    }
    // STAGE
    
    public Stage LatestStage {
        get {
            return this.latestStage;
        }
    }
    
    public int LatestMain {
        get {
            return getMainStageIndex (latestStage);
        }
    }
    
    public int LatestSub {
        get {
            return getSubStageIndex (latestStage);
        }
    }
    
    public void winStage (Stage stage)
    {
        int max_stage = Enum.GetValues(typeof(Stage)).Length - 1;
        int next_stage = (int)stage + 1;
        int latest_stage = (int)latestStage;
        // Unlocks the stage after the one won, never moves progress backward, and clamps at the
        // last enum value.
        this.latestStage = (Stage) Mathf.Min(max_stage, Mathf.Max(latest_stage, next_stage));
        this.Save ();
    }
    
    
    // main stage is a collection of sub stages
    public static int getMainStageIndex (Stage stage)
    {
        if (stage == Stage.s003) {
            return 0;
        }
        // Groups stages in threes starting at value 1. Example: values 1 to 3 give 1, and 4 to 6
        // give 2.
        return ((int)stage + 2) / HB_GameConfig.C_SubStageCount;
    }
    
    // equal to 0, 1 or 2
    public static int getSubStageIndex (Stage stage)
    {
        if (stage == Stage.s003) {
            return 0;
        }
        // Example: values 1, 2 and 3 give 0, 1 and 2, and value 4 gives 0 again.
        return ((int)stage - 1) % HB_GameConfig.C_SubStageCount;
    }
    
    
    // Return a list of unlock stages. These stages can be initiated for user
    public List<Stage> getUnlockedStages ()
    {
        List<Stage> retval = new List<Stage>();
        
        foreach (Stage stage in Enum.GetValues(typeof(Stage))) {
            // Relies on the Stage enum values being in play order.
            if (stage <= this.latestStage) {
                retval.Add (stage);
            }
        }
        
        return retval;
    }
    
    public int highScoreOfStage (Stage stage)
    {
        return this.highScore [(int)stage];
    }
    
    public bool highScoreRecordBroken (Stage stage, int newScore)
    {
        if (newScore > this.highScore [(int)stage]) {
            this.highScore [(int)stage] = newScore;
            this.Save ();
            return true;
        }
        
        // The data is saved even when no record is broken, which refreshes lastActionTime.
        this.Save ();
        return false;
        
    }
    
    
    // EGGS
    // Use for skip game
    public int numberOfEggs ()
    {
        return this.ownToken [(int)Token.Egg];
    }
    

    // COINS
    public int numberOfCoins ()
    {
        return this.ownToken [(int)Token.Coin];
    }
    
    public void addCoins (int amount)
    {
        this.ownToken [(int)Token.Coin] += amount;
        this.Save ();
    }
    
    // This will be a reward. Called when user level up.
    public int getEggsOnLevelUp (int levelDiff)
    {
        int eggsGetted = 5 * levelDiff;
        this.ownToken [(int)Token.Egg] += eggsGetted;
        this.Save ();

         
        return eggsGetted;
    }
    
    // HEARTS


    // Hearts
    public DateTime? NextHeartTime {
        get { return this.nextHeartTime; }
        set {
            // The incoming value is ignored. Any assignment starts a countdown 5 seconds from now.
            this.nextHeartTime = DateTime.UtcNow.Add(new TimeSpan (0,0,5));
        }
    }
    
    // Return null if there is no heart count down. Or a string will be return
    public string heartCountDownString ()
    {
        if (this.nextHeartTime == new DateTime(0)) {
            return null;
        }
        
        // Once the time has passed, TimeSpan parts go negative, for example "-1" seconds, which
        // makes the string longer than 5 characters and returns null.
        TimeSpan time = this.nextHeartTime - DateTime.UtcNow;
        string retval = string.Format ("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
        
        if (retval.Length > 5) {
            retval = null;    
        }
        
        return retval;
    }
    
    public int numberOfHearts ()
    {
        return this.ownToken [(int)Token.Heart];   
    }
    
    public bool useHeart ()
    {
        if (this.numberOfHearts() <= 0) {
            return false;
        }
        
        this.ownToken [(int)Token.Heart]--;
        
        
        // If the heart is deducted.
        if (this.ownToken [(int)Token.Heart] < 5) {
            resetHeartCountDown ();
        }
        
        this.Save ();
        return true;
    }
    
    // Update Heart when the game got init. Because the heart can be updated when player is offline
    public void updateHeartAtStartUp ()
    {
        // Catches up on hearts earned while offline, one for each elapsed 15 minute step, up to 5.
        // Each addHeart call saves.
        while (DateTime.UtcNow > this.nextHeartTime && this.numberOfHearts() < 5) {
            this.addHeart(1);
            // Steps forward from the previous deadline rather than from now, so time left over
            // from a partial interval is kept.
            this.nextHeartTime = this.nextHeartTime.Add( new TimeSpan(0, 15, 0));
            if (this.ownToken[(int)Token.Heart] >= 5) {
                this.nextHeartTime = new DateTime(0);
                break;
            }
        }
    }
    
    // Reset the heart count down to 15 minutes
    private void resetHeartCountDown ()
    {
        this.nextHeartTime = DateTime.UtcNow.Add( new TimeSpan(0, 15, 0));
        this.Save ();
    }
    
    // Gives 1 heart to the player
    public void addHeart(int amount) {
        this.ownToken [(int)Token.Heart] += amount;
        this.Save ();
    }
    
    public bool receiveHeartFromSystem ()
    {
        // Grants at most one heart per call, then restarts the countdown from now.
        if (DateTime.UtcNow > this.nextHeartTime && this.numberOfHearts() < 5) {
            this.addHeart(1);

            resetHeartCountDown ();
            
            
            // Clears the countdown after resetHeartCountDown has already saved, so this change is
            // not saved here.
            if (this.ownToken[(int)Token.Heart] >= 5) {
                this.nextHeartTime = new DateTime(0);
            }
            
            return true;
        }
        return false;
    }

    
    // BOUNCER
    
    public Bouncer UsingBouncer {
        get {

            return this.usingBouncer;

        }
    }
    
    public Bouncer? TeamMember {
        get {


            return this.teamMember;

        }
    }
    
    // Set using bouncer. Do it to use a bouncer in game or character selection
    public bool useBouncer (Bouncer bouncer)
    {
        if (this.bouncerLevel [(int)bouncer] > 0) {
            // This is an option. Or backend website wont work
            this.usingBouncer = bouncer;

            // check if the team member is itself
            if (bouncer == teamMember) {
                this.teamMember = null;

                foreach (Bouncer eachBouncer in Enum.GetValues(typeof(Bouncer))) {
                    // The level check uses bouncer, not eachBouncer. The first other unlocked
                    // bouncer in enum order becomes the team member.
                    if (this.getUnlockedBouncers().Contains (eachBouncer) && eachBouncer != bouncer && this.bouncerLevel [(int)bouncer] > 0) {
                        this.teamMember = eachBouncer;
                        break;
                    }
                }
                
            }
            this.Save ();
            return true;
        }
        return false;
    }
    
    public bool useTeamMember (Bouncer bouncer)
    {
        if (this.bouncerLevel [(int)bouncer] > 0) {
            this.teamMember = bouncer;
            this.Save ();
            return true;
        }
        return false;
    }
    
    // level can be 0. If 0 then still locked.
    public int levelOfBouncer (Bouncer bouncer)
    {
        return this.bouncerLevel [(int)bouncer];
    }
    
    public List<Bouncer> getUnlockedBouncers ()
    {
        List<Bouncer> retval = new List<Bouncer>();
        
        foreach (Bouncer bouncer in Enum.GetValues(typeof(Bouncer))) {
            if (this.bouncerLevel [(int)bouncer] > 0) {
                retval.Add (bouncer);
            }
        }
        
        return retval;
    }
    
    // Level up bouncer if possible
    public bool levelUpBouncer (Bouncer bouncer)
    {
        // Test if the bouncer is unlocked and its level is not reach max level
        if (this.bouncerLevel [(int)bouncer] <= 0 || this.bouncerLevel [(int)bouncer] >= 5) {
            return false;
        }
        // Level-up prices are laid out 5 per bouncer. Example: bouncer 2 at level 3 reads entry
        // 2*5+3 = 13.
        int price = this.staticData.BouncerLevelUnlockCoins[(int)bouncer * 5 + (int)this.bouncerLevel [(int)bouncer]];
        if (this.ownToken [3] >= price) {
            
            this.ownToken [3] -= price;
            this.bouncerLevel [(int)bouncer]++;
            
            this.Save ();
            return true;
        }
        return false;
    }
    
    // UI function
    public bool unlockBouncerWithEggs (Bouncer bouncer)
    {
        // If the bouncer is already unlock
        if (bouncerLevel[(int)bouncer] > 0) {
            // Returns true without spending eggs, so callers cannot tell a purchase apart from an
            // already unlocked bouncer.
            return true;
        }
        
        int price = this.staticData.BouncerUnlockEggs [(int)bouncer];


        
        if (this.ownToken [2] >= price) {
            this.ownToken [2] -= price;
            this.bouncerLevel [(int)bouncer] = 1;
            
            // Set the first bouncer upon unlock to be the second team member
            if (teamMember == null) {
                teamMember = bouncer;
            }
            
            this.Save ();
            return true;
        }
        return false;
    }
    
    // Call this if the level is win!
    public Bouncer? bouncerUnlockedUponCompletingStage (Stage stage)
    {
        foreach (Bouncer bouncer in Enum.GetValues(typeof(Bouncer))) {
            // Unlocks at most one bouncer per call, the first in enum order tied to this stage.
            if (this.staticData.BouncerUnlockStage [(int)bouncer] == (int)stage && bouncerLevel [(int)bouncer] < 1) {
                this.bouncerLevel [(int)bouncer] = 1;
                
                // Set the first bouncer upon unlock to be the second team member
                if (teamMember == null) {
                    teamMember = bouncer;
                }
                this.Save ();
                return bouncer;
            }
        }
        // nothing unlock
        return null;
    }
    
    // Shop POWER UP ITEMS
    
    public int numberOfPowerupItems (ShopPowerUpType powerupItem)
    {
        return this.ownPowerup [(int)powerupItem];
    }
    
    public bool usePowerupItem (ShopPowerUpType powerupItem)
    {
        if (this.ownPowerup [(int)powerupItem] >= 1) {
            this.ownPowerup [(int)powerupItem]--;
            this.Save ();
            return true;
        }
        return false;
    }

    // UI function, return true if the transaction success

    public bool buyPowerupItem (ShopPowerUpType powerupItem)
    {
        int price = this.staticData.PowerupPrice [(int)powerupItem];
        if (this.ownToken [3] >= price) {
            this.ownToken [3] -= price;
            
            // Special treatment for gift (dealt with it after finish the game)
            if (powerupItem != ShopPowerUpType.Gift) {
                this.ownPowerup [(int)powerupItem]++;
            }
            this.Save ();
            return true;
        }
        return false;
    }
    
	// Some transaction might get a powerup item which is a random mystery item 
    public void getPowerupItemDrawn (ShopPowerUpType powerupItem)
    {
        this.ownPowerup [(int)powerupItem]++;
        this.Save ();
    }
    
    public bool processTransaction (Transaction transaction)
    {
        // When the cost is Money, the method returns false and no tokens change.
        if (transaction.CostToken == TransactionToken.Money) {
            // Money is managed by IAP/cyraVan
        } else if (this.ownToken [(int)transaction.CostToken] >= transaction.CostAmount) {
            // This indexes ownToken by the TransactionToken value, so the two enums must keep
            // matching order.
            this.ownToken [(int)transaction.CostToken] -= (int)transaction.CostAmount;
            this.ownToken [(int)transaction.GetToken] += transaction.GetAmount;
            this.Save ();
            return true;
        }
        return false;
    }
    
    public bool processTransactionOfType (TransactionToken? getToken, int transactionNumber)
    {
        // This is for handling IAP. Since IAP process need 0.99 seconds. This function has to get return first and do the transaction after the process is finish.
        
        // You can't put eggs into your user data directly. Call this directly in IAPHandler to get get free eggs is strictly prohibit!
        // But money to exp transaction need property from userData. So it safe.
        if (getToken == TransactionToken.Egg) {
            // Egg grants are refused on this path.
            return false;
        }
        
        if (getToken == null) {
            return false;
        }
        Transaction transaction = Transaction.transactionOfTokenType (getToken, transactionNumber);
        if (transaction == null) {
            return false;
        }
        return this.processTransaction (transaction);
    }

    // This is here so that user data can be pass between web view without serializing.
    public void Parse (Dictionary<string, object> jC)
    {

        // Try to see if the playerID is null. If it is null then throw error
        Debug.Log (jC ["playerID"]);

        // Throws if a key is missing or a value is not numeric. Fields assigned before the throw
        // stay changed, and nothing is saved.
        this.playerID = int.Parse (jC ["playerID"].ToString ());

        // facebook id can be null, so set it to null if it is null
        string facebookID = (string) jC ["facebookID"];
        if (facebookID == null || facebookID == "null" || facebookID == "error") {
            this.FacebookID = null;
        } else { 
            this.FacebookID = facebookID;
        }

        // next heart time could be null also
        string nextHeartTime = (string) jC ["nextHeartTime"];
        // When the value is missing or "null", the current nextHeartTime is kept.
        if (nextHeartTime == null || nextHeartTime == "null" || nextHeartTime == "error") {

        } else {
            this.nextHeartTime = DateTime.Parse (nextHeartTime);
        }

        this.lastActionTime = jC ["lastActionTime"].ToString ();

        string latestStage = (string) jC ["latestStage"];

        if (latestStage != null && latestStage != "null") {
            this.latestStage = (Stage)  Enum.Parse (typeof(Stage), latestStage);
        }
        
        this.levelNumber = int.Parse (jC ["level"].ToString ());
        this.usingBouncer = (Bouncer)int.Parse (jC ["usingBouncerID"].ToString ());
        
        string teamMemberBouncer = jC ["teamMemberBouncerID"].ToString ();

        // json.net's null will be consider as 
        if (teamMemberBouncer == "null" || teamMemberBouncer == "error") {
            this.teamMember = null;
        } else { 
            this.teamMember = (Bouncer)int.Parse (teamMemberBouncer);
        }
        
        // Parse all nested var
        // Bouncer each level
        List<System.Object> bouncerLevels = jC ["bouncerLevel"] as List<System.Object>;
        
        // Copies entries by position. A longer incoming list overruns the array, and a shorter one
        // leaves the later entries unchanged.
        for (int i = 0; i<bouncerLevels.Count; i++) {
            int eachBouncerLevel = int.Parse (bouncerLevels [i].ToString ());
            this.bouncerLevel [i] = eachBouncerLevel;
        }
        
        // tokens
        List<System.Object> ownTokens = jC ["ownToken"] as List<System.Object>;
        
        for (int i = 0; i<ownTokens.Count; i++) {
            int eachToken = int.Parse (ownTokens [i].ToString ());
            this.ownToken [i] = eachToken;
        }
        
        // ownPowerups
        List<System.Object> ownPowerups = jC ["ownPowerup"] as List<System.Object>;
        
        for (int i = 0; i<ownPowerups.Count; i++) {
            int eachPowerup = int.Parse (ownPowerups [i].ToString ());
            this.ownPowerup [i] = eachPowerup;
        }

        //  high score
        List<System.Object> highScores = jC ["highScore"] as List<System.Object>;

        for (int i= 0; i<highScores.Count; i++) {
            int eachScore = int.Parse (highScores [i].ToString ());
            this.highScore [i] = eachScore;
        }

        this.SaveWithoutUpdateActionTime ();
    }
    
    // This is here so that user data can be pass between web view without serializing.
    public Dictionary<string, object> ToDictionary ()
    {
        Dictionary<string, object> retval = new Dictionary<string, object> ();

        retval.Add ("playerID", this.playerID);
        retval.Add ("lastActionTime", this.lastActionTime);
        // Written in the same format used for lastActionTime. A value of 0 ticks is written as
        // year 0001.
        retval.Add ("nextHeartTime", this.nextHeartTime.ToString("yyyy-MM-dd HH:mm:ss"));
        // Added as the enum, so the string form depends on the serializer; Parse accepts an enum
        // name or a number.
        retval.Add ("latestStage", this.latestStage);
        retval.Add ("facebookID", this.facebookID);
        retval.Add ("usingBouncerID", (int)this.usingBouncer);

        if (this.teamMember != null) {
            retval.Add ("teamMemberBouncerID", (int)this.teamMember);
        } else {
            retval.Add ("teamMemberBouncerID", null);
        }


        retval.Add ("level", this.levelNumber);

        // arrays
        retval.Add ("ownPowerup", new List<int>(this.ownPowerup));
        retval.Add ("bouncerLevel", new List<int>(this.bouncerLevel));
        retval.Add ("ownToken", new List<int>(this.ownToken));
        retval.Add ("highScore", new List<int>(this.highScore));

        return retval;
    }
    
    // Parse from dictionary from CSharp's jsonmapper
    [ObsoleteAttribute ("This function will be discard", false)]
    public static UserData ParseDictionary (Dictionary<string, object> jC)
    {
        UserData userData = new UserData ();

        // Try to see if the player ID is null. If it is null then throw error
        Debug.Log (jC ["playerID"]);

        userData.playerID = int.Parse (jC ["playerID"].ToString ());
        
        // facebook id can be null, so set it to null if it is null
        string facebookID = (string) jC ["facebookID"];
        if (facebookID == null || facebookID == "null" || facebookID == "error") {
            userData.FacebookID = null;
        } else { 
            userData.FacebookID = facebookID;
        }
        
        // next heart time could be null also
        string nextHeartTime = (string) jC ["nextHeartTime"];
        if (nextHeartTime == null || nextHeartTime == "null" || nextHeartTime == "error") {

        } else {
            userData.nextHeartTime = DateTime.Parse (nextHeartTime);
        }

        userData.lastActionTime = jC ["lastActionTime"].ToString ();
        userData.latestStage = (Stage) Enum.Parse (typeof(Stage), jC ["latestStage"].ToString ());
        
        userData.usingBouncer = (Bouncer)int.Parse (jC ["usingBouncerID"].ToString ());
        
        string teamMemberBouncer = jC ["teamMemberBouncerID"].ToString ();

        // json.net's null will be consider as 
        if (teamMemberBouncer == "null" || teamMemberBouncer == "error") {
            userData.teamMember = null;
        } else {
            userData.teamMember = (Bouncer)int.Parse (teamMemberBouncer);
        }
        
        // Parse all nested var
        // Bouncer each level
        List<System.Object> bouncerLevels = jC ["bouncerLevel"] as List<System.Object>;
        
        for (int i = 0; i<bouncerLevels.Count; i++) {
            int eachBouncerLevel = int.Parse (bouncerLevels [i].ToString ());
            userData.bouncerLevel [i] = eachBouncerLevel;
        }
        
        // tokens
        List<System.Object> ownTokens = jC ["ownToken"] as List<System.Object>;
        
        for (int i = 0; i<ownTokens.Count; i++) {
            int eachToken = int.Parse (ownTokens [i].ToString ());
            userData.ownToken [i] = eachToken;
        }
        
        // ownPowerups
        List<System.Object> ownPowerups = jC ["ownPowerup"] as List<System.Object>;
        
        for (int i = 0; i<ownPowerups.Count; i++) {
            int eachPowerup = int.Parse (ownPowerups [i].ToString ());
            userData.ownPowerup [i] = eachPowerup;
        }

        // high score
        List<System.Object> highScores = jC ["highScore"] as List<System.Object>;

        for (int i= 0; i<highScores.Count; i++) {
            int eachScore = int.Parse (highScores [i].ToString ());
            userData.highScore [i] = eachScore;
        }
        
        return userData;
    }
}
