/*
 * Drives one training row. SetTraingInfo fills the icon, name, price and a "current > next" value
 * for one training index, and enables the button only when the player has enough gold. Pressing
 * Training spends the gold, raises the training through DataManager and raises the stored price.
 * It then asks TrainingPopup to play the animation and show the result, and saves user and goods
 * data. Playing the animation also makes TrainingPopup rebuild the combat or survival list, so its
 * rows are refilled from the new levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingKind : baseui
{
    TrainingInfo trainingInfo;
    /// <summary>
    /// Price of the next level, kept as a float so repeated multiplication keeps its fraction; it
    /// is cut to int only for display.
    /// </summary>
    float gold;
    protected override void SetLanguage()
    {
        
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void ButtonFuntion(string btnname, string tagname)
    {
        switch (btnname)
        {
            case "Training":
                //골드가 충분하다면
                if (SingletonObj<UserData>.instence.myGoods.gold >= gold)
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button1");
                    SingletonObj<UserData>.instence.myGoods.gold -= gold;
                    Singleton<DataManager>.instence.trainingData.SetTrainingAbility(trainingInfo.TrainingIndex);
                    // The next price is the paid price times TrainingAddMulti, which matches the
                    // SetTraingInfo loop run for one more level.
                    gold *= trainingInfo.TrainingAddMulti;
                    texts[1].text = ((int)gold).ToString();
                    Singleton<GlobalData>.instence.FindObjectScript<TrainingPopup>("TrainingPopup").SetPlayAni(trainingInfo.TrainingIndex);
                    string percentstr="";
                    // Indices 1, 2, 6, 7 and 8 show their value with a percent sign; SetTraingInfo
                    // uses the same list.
                    if(trainingInfo.TrainingIndex == 1 || trainingInfo.TrainingIndex == 2 || trainingInfo.TrainingIndex == 6 || trainingInfo.TrainingIndex == 7  || trainingInfo.TrainingIndex == 8 )
                    {
                        percentstr = "%";
                    }
                    // The value is read after SetTrainingAbility, so it shows the new total: level
                    // 3 with add value 2 gives 6.
                    Singleton<GlobalData>.instence.FindObjectScript<TrainingPopup>("TrainingPopup").SetTrainingResult(Singleton<GlobalData>.instence.uiWord[21+trainingInfo.TrainingIndex]
                    ,Singleton<GlobalData>.instence.uiWord[62+trainingInfo.TrainingIndex] + "\n"+
                    "<color=#d80000>"+(Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv(trainingInfo.TrainingIndex) * trainingInfo.TrainingAddValue) + "</color>"+percentstr);
                    // Both user and goods data are saved after the training level and gold change.
                    SingletonObj<UserData>.instence.SaveData(SaveType.User, -1, -1);
                    SingletonObj<UserData>.instence.SaveData(SaveType.Goods, -1, -1);
                    Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
                    // The achievement check gets the level read after the purchase.
                    Singleton<SteamAchievement>.instence.CheckTrainingAchiveMent(trainingInfo.TrainingIndex, Singleton<DataManager>.instence.trainingData.GetTrainingLv(trainingInfo.TrainingIndex));
                }
                //골드 부족
                else
                {
                    SingletonObj<SoundSystem>.instence.PlayUISound("button2");
                }
                break;
        }
    }

    public void SetTraingInfo(Sprite _sprite,int trainNumber)
    {
        images[0].sprite = _sprite;
        trainingInfo = Singleton<DataManager>.instence.trainingData.trainingInfos[trainNumber];
        texts[2].text = Singleton<GlobalData>.instence.uiWord[21+trainNumber];
        int trainLv = Singleton<DataManager>.instence.trainingData.GetTrainingLv(trainNumber);
        // Price is TrainingInitPrice multiplied by TrainingAddMulti once per owned level: 100 at
        // multiplier 1.5 and level 2 goes 100, 150, 225.
        gold = trainingInfo.TrainingInitPrice;
        for ( int i = 0; i < trainLv; i++)
        {
            gold*=trainingInfo.TrainingAddMulti;
        }
        string percentstr="";
        if(trainingInfo.TrainingIndex == 1 || trainingInfo.TrainingIndex == 2 || trainingInfo.TrainingIndex == 6 || trainingInfo.TrainingIndex == 7  || trainingInfo.TrainingIndex == 8 )
        {
            percentstr = "%";
        }
        texts[1].text = ((int)gold).ToString();
        texts[3].text = Singleton<GlobalData>.instence.uiWord[62+trainNumber];
        // Shows the current value and the value after one more level: current level 3, add value 2
        // at index 1 gives "6% > 8%".
        texts[0].text = (Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv(trainingInfo.TrainingIndex) * trainingInfo.TrainingAddValue) 
        + percentstr + " > " +(Singleton<DataManager>.instence.trainingData.GetCurrentTrainingLv(trainingInfo.TrainingIndex) * trainingInfo.TrainingAddValue + trainingInfo.TrainingAddValue) + percentstr;

        // SurviverPopup makes this call with false before filling a non-empty list, so true is set
        // again whenever any row can be afforded.
        if(SingletonObj<UserData>.instence.myGoods.gold >= gold)
        {
            Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(1, 1, true);
        }
        //차액이 부족함
        if(SingletonObj<UserData>.instence.myGoods.gold < gold)
        {
            // When gold is short the button is disabled and shows pics[0]; otherwise it is enabled
            // with pics[1].
            btns[0].interactable = false;
            btns[0].image.sprite = pics[0];
            
        }
        else
        {
            btns[0].interactable = true;
            btns[0].image.sprite = pics[1];
           
        }
    }
}
