/*
 * Wizard shown when a battle ends. On each Show it works out coins, score, best score, experience
 * and egg rewards from HB_BattleResult and the applied level parameters. It writes these into the
 * user account and the session, and fills the labels. A win records the stage and moves the
 * session to the next stage, capped at the latest stage. A loss flags a heart to be consumed next
 * game. The three buttons close the wizard, unblock sound effects, stop the end-game sound and
 * load the Result scene, storing in SceneToGoAfterComplete where to go afterwards.
 */
using UnityEngine;

public class HB_GameEnd_Wizard : JS_UIControl
{
    public bool WinLose;
    //-----------Wire fields to game object--------------//
    //disp param    
    public GameObject Score_text;
    public GameObject BestScore_text;
    public GameObject Star_text;
    public GameObject Coin_text;


    //btn
    public GameObject Main_btn;
    public GameObject Retry_btn;
    public GameObject Go_btn;


    private void Awake()
    {
        Main_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Main_btn_Click");
        Retry_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Retry_btn_Click");
        Go_btn.RegButtonEvent(gameObject, UIButtonMessage.Trigger.OnClick, "Go_btn_Click");

    }

    public override void Show(WizardResultCallback callback, JS_UIControl parent, JS_WizardArg arg)
    {
        base.Show(callback, parent, arg);
        // The calculation runs on every Show, so each showing credits coins and experience again.
        Calculate_And_Update_And_Display___BattleResult();
    }

    private void Calculate_And_Update_And_Display___BattleResult()
    {
        //Preparation:udpate and stuff
        HB_LevelParameter paramAppiled = HB_LevelParameterCenter.Instance.AppliedParamter;

        //---Coin---//
        //numberOfCoins add---
        int modifiedCoin = HB_BattleResult.Instance.TotalCoinCollected;          //Get Modified coin
        // The rate is applied and then truncated: 37 coins at rate 1.5 gives 55.5, which becomes
        // 55.
        int coinAfterRate = (int)(modifiedCoin * paramAppiled.Coin_Rate);
        DisplayCoin(coinAfterRate);                                       //Display coin 
        int oldCoin = HB_UserAccount.Instance.data.numberOfCoins();
        HB_UserAccount.Instance.data.addCoins(coinAfterRate);    //Add Coin
        //---------//        

        //---Score and record---//        
        int oldLevel = HB_UserAccount.Instance.data.LevelNumber;
        // The level is captured before addExp so the level-up difference can be computed at the
        // end.
        HB_BattleResult.Instance.OldPlayerLevel = oldLevel;

        int modifiedPoint = HB_BattleResult.Instance.TotalModifiedPointsGet();     //Get Score       
        float bouns = HB_UserAccount.Instance.data.bounusOnLevel();
        // The bonus is added on top of 1: 12000 points with a bonus of 0.25 gives 15000.
        HB_BattleResult.Instance.CurrentScore = (int)(modifiedPoint * (1.0f + bouns));
        DisplayScore(HB_BattleResult.Instance.CurrentScore);

        int mainStage = HB_CurrentSession.Instance.MainStageSelected;
        int subStage = HB_CurrentSession.Instance.SubStageSelected;
        HB_CurrentSession.Instance.StageToShare = StaticData.stageToShare(mainStage, subStage);

        //current Stage by userData
        //WARNING: StageSelected and SubStage selected may different depends on win or lose.       
        Stage stageSelected = HB_CurrentSession.Instance.StageSelected;

        // The previous best is read before the record check, and the label shows whichever score
        // is the best.
        HB_BattleResult.Instance.PreviousBestScore = HB_UserAccount.Instance.data.highScoreOfStage(stageSelected);
        bool recordBroken = HB_UserAccount.Instance.data.highScoreRecordBroken(stageSelected, HB_BattleResult.Instance.CurrentScore);
        if (recordBroken)
        {
            //new highest score!
            DisplayBestscore(HB_BattleResult.Instance.CurrentScore);
        }
        else
        {
            //keep old highest score!
            DisplayBestscore(HB_BattleResult.Instance.PreviousBestScore);
        }

        //If win, add win count and try open next stage
        bool winGame = !HB_BattleResult.Instance.Losed;
        // From here stageSelected still holds the stage just played, even after the session's
        // StageSelected moves on.
        if (winGame)
        {
            //win this level, update userdata win count
            HB_UserAccount.Instance.data.winStage(stageSelected);

            //change currentlevel and subLevel if win this level
            int stageSelected_Num = (int)HB_CurrentSession.Instance.StageSelected + 1;      //note
            int latestStage_Num = (int)HB_UserAccount.Instance.data.LatestStage;
            // Moves to the next stage but never past the latest one: playing stage 4 with latest 5
            // gives 5; with latest 4 it stays 4.
            HB_CurrentSession.Instance.StageSelected = (Stage)Mathf.Min(stageSelected_Num, latestStage_Num);

            //Block 
            HB_BattleResult.Instance.BouncerToUnlock = HB_UserAccount.Instance.data.bouncerUnlockedUponCompletingStage(stageSelected);
        }
        else
        {
            //Try to consume heart if lose!
            HB_CurrentSession.Instance.NeedToComsumeHeartOnNextGame = true;
        }
        //---------//

        //---Experience and level---//        
        int treasure = (int)(HB_BattleResult.Instance.CurrentScore * 0.001f);
        // Experience comes from the score in thousands, truncated: 15000 gives 15, and at rate 2
        // that is 30. Scores under 1000 give 0.
        float exp_rate = HB_LevelParameterCenter.Instance.AppliedParamter.Exp_Rate;
        //New exp gain this round.
        int pExp = (int)(exp_rate * treasure);

        HB_UserAccount.Instance.data.addExp(pExp);
        DisplayStar(pExp);

        int newLevel = HB_UserAccount.Instance.data.LevelNumber;
        HB_BattleResult.Instance.NewPlayerLevel = newLevel;

        // Eggs are based on the number of levels gained: from level 3 to 5 this is 2, and with no
        // level-up it is 0.
        int freeEgg = newLevel - oldLevel;                              //calucate free egg
        HB_BattleResult.Instance.EggEarn = HB_UserAccount.Instance.data.getEggsOnLevelUp(freeEgg);
    }

    private int calculateStar(int score)
    {
        return (int)(score / 1000.0f);
    }


    //----------------------------------------
    public void DisplayScore(int n)
    {
        // "N0" uses group separators and no decimals, so 15000 shows as "15,000" under an English
        // culture.
        Score_text.SetLabel(n.ToString("N0"));
    }
    private void DisplayBestscore(int n)
    {
        BestScore_text.SetLabel(n.ToString("N0"));
    }
    private void DisplayStar(int n) {
        Star_text.SetLabel(n.ToString());
    }
    private void DisplayCoin(int n)
    {
        Coin_text.SetLabel(n.ToString());
    }
    //-------------------------//

    //---OnClcik---//
    public void Main_btn_Click()
    {
        Debug.Log("Main_btn_Click");
        Close(false);

        // Undoes the effect blocking that the battle HUD set when the game ended.
        AudioManager.Instance.SetBlockEffect(false);
        if (HB_Battle_UI.Instance._TempSourceOnEndGame != null)             //Immediate Stop
            HB_Battle_UI.Instance._TempSourceOnEndGame.Stop();

        // The Result scene is loaded first and is told to continue to stage selection afterwards.
        HB_BattleResult.Instance.SceneToGoAfterComplete = (int)SceneMap.StageSelection;
        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Result, (int)SceneMap.Loading);
    }

    public void Retry_btn_Click()
    {
        Debug.Log("Retry_btn_Click");
        Close(false);

        AudioManager.Instance.SetBlockEffect(false);
        // Retry and Go both continue to Battle after the Result scene; only Go also stops the
        // music.
        HB_BattleResult.Instance.SceneToGoAfterComplete = (int)SceneMap.Battle;
        if (HB_Battle_UI.Instance._TempSourceOnEndGame != null)             //Immediate Stop
            HB_Battle_UI.Instance._TempSourceOnEndGame.Stop();

        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Result, (int)SceneMap.Loading);

    }

    public void Go_btn_Click()
    {
        Debug.Log("Go_btn_Click");
        Close(false);

        // Music is stopped before loading, unlike Main and Retry.
        AudioManager.Instance.StopMusic();
        AudioManager.Instance.SetBlockEffect(false);
        if (HB_Battle_UI.Instance._TempSourceOnEndGame != null)             //Immediate Stop
            HB_Battle_UI.Instance._TempSourceOnEndGame.Stop();

        HB_BattleResult.Instance.SceneToGoAfterComplete = (int)SceneMap.Battle;
        LoadingControl.Instance.LoadLevelWithLoadingBackground((int)SceneMap.Result, (int)SceneMap.Loading);

    }
}
