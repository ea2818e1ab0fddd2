/*
 * Runs the pub popup, where buying Drink or Eat charges gold for each owned unit, gives the party
 * random experience and plays an animation. The animation's callback may roll a quest offer. After
 * that, the OK button steps through a small state held in questOn and activeToQuestOn: an accepted
 * quest is shown first, then the experience result, and then the view switches back to
 * contents[1]. The enter-key binding to btns[0] is added on open and after each animation, and
 * removed when the result is dismissed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PubPopup : baseui {

	public GameObject[] contents;
	public ObjSetAni aniImage;
	
	public GameObject exp;

	public GetQuest getQuest;
	/// <summary>
	/// Set from villageTalk[1] at Start and on open, or by the first OK that runs the quest pick.
	/// While it is false, OK tries to hand out a quest.
	/// </summary>
	private bool questOn;

	/// <summary>
	/// Counts drinks taken on this instance. Each earlier drink lowers the next drink's experience
	/// by 20.
	/// </summary>
	private int drinkCount;
	/// <summary>
	/// Is 0 before any result, 1 when a callback accepted a quest that OK must show first, and 2
	/// when the experience result is shown and waiting to be dismissed.
	/// </summary>
	private int activeToQuestOn;

	public PartyLvUp partyLvUp;

	//언어를 셋팅해준다
	protected override void SetLanguage()
	{
		//글자들
		texts[3].text = Singleton<GlobalData>.instence.uiWord[9];
		texts[8].text = Singleton<GlobalData>.instence.uiWord[9];
		texts[4].text = Singleton<GlobalData>.instence.uiWord[35];
		texts[5].text = Singleton<GlobalData>.instence.uiWord[36];
	}

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();

		aniImage.SetAni(aniImage.transform.GetChild(1));
		// Until villageTalk[1] is saved, the WorldManager guide (2, 3) stays on. OK turns it off
		// when it hands out the quest.
		if(SingletonObj<UserData>.instence.villageTalk[1])
		{
			questOn= true;
		}
		else
		{
			Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(2, 3, true);
		}

		// villageTalk[5] is saved by Eat, so once it is set the Eat button starts disabled.
		if(SingletonObj<UserData>.instence.villageTalk[5])
		{
			btns[2].interactable = false;
		}

		// Prices grow with party size: 5 gold per owned unit for Drink and 20 for Eat. For
		// example, 4 units show 20 and 80.
		texts[6].text = (SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count*5).ToString();
		texts[7].text = (SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count*20).ToString();
	}

	protected override void ToggleFuntion(string togglename, string tagname, bool ison)
	{
		switch(togglename)
		{
		case "Pub":
			if(!ison)
			{
				SetClosePopUp();
			}
			break;
		}
	}

	//버튼을 오버라이딩해서 사용
	protected override void ButtonFuntion (string btnname, string tagname)
	{
		switch(btnname)
		{
		case "OK":
			SingletonObj<SoundSystem>.instence.PlayUISound("button1");
			//다른 질문에서 빠져나오기
			if(talkCount==contestsSize-2)
			{
				if(getQuest.on)
				{
					getQuest.OnQuest(true);
				}
			}
			
			if(TalkCheck(0, 0))
			{
				// On the first OK with questOn false, this refreshes quests. If a quest number is
				// available and WorldSystem accepts it, it shows that quest's accept event
				// (eventInfos is indexed by acceptEvent-1) and sets the quest type. Quest type 0
				// also starts guideQuest if it was 0.
				if(!questOn)
				{
					Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(2, 3, false);
					SingletonObj<UserData>.instence.QuestCheck();
					int num=Singleton<DataManager>.instence.questData.GetAbleQuestNumber();
					if(num>-1)
					{
						if(SingletonObj<WorldSystem>.instence.OnQuest(num))
						{
							SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Singleton<DataManager>.instence.questData.questinfos[num].acceptEvent-1], 0, 0, 2);
							int questType=SingletonObj<UserData>.instence.QuestTypeCheck(num);
							if(questType==0&&SingletonObj<UserData>.instence.guideQuest==0)
							{
								SingletonObj<UserData>.instence.guideQuest=1;
							}
							getQuest.SetQuest(questType);
						}
					}
					questOn=true;
				}

				// Finishes the hand-out. It saves villageTalk[1] so later visits skip the
				// hand-out, and it returns so the later branches don't run on the same click.
				if(questOn&&activeToQuestOn==0)
				{
					activeToQuestOn=2;
					SingletonObj<UserData>.instence.SaveVillageTalk(1, true);
					return;
				}
				// After a drink or meal that accepted a quest, this OK hides the quest panel and
				// shows the experience result (event 19).
				if(questOn&&activeToQuestOn==1)
				{
					getQuest.OnQuest(false);
					activeToQuestOn=2;
					exp.SetActive(true);
					SetContents(Singleton<DataManager>.instence.eventData.eventInfos[19], 0, 0, 2);
					return;
				}
				// Dismisses the result: it hides level-up and contents[0], shows contents[1],
				// turns world toggles back on and removes the enter binding that the callback
				// added.
				if(activeToQuestOn==2)
				{
					partyLvUp.gameObject.SetActive(false);
					contents[0].SetActive(false);
					contents[1].SetActive(true);
					exp.SetActive(false);
					getQuest.OnQuest(false);
					Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(true);
					SingletonObj<ConvenientFunction>.instence.DelLastEnterButtonFunc();
				}
			}
			break;
		case "Drink":
			// The cost deducted is 5 times the owned-unit count.
			if(SingletonObj<UserData>.instence.GetPriceMenu(5))
			{
				// OK stays disabled until the animation callback turns it back on, so the
				// animation can't be skipped.
				btns[0].interactable = false;
				SetOnButton(true);

				SingletonObj<SoundSystem>.instence.PlayUISound("button1");
				aniImage.SetMyActive(true);
				aniImage.SetPlayAni("Drink");
				contents[0].SetActive(true);
				contents[1].SetActive(false);
				aniImage.SetCallBack(new CallBack.CallBackVoid(CallbackAniBeforeFunctionDrink));
				SingletonObj<UserData>.instence.myGoods.gold-=5*SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count;
				
				// Integer Random.Range excludes its upper bound, so the bonus is 1..30. The first
				// drink gives 51..80, while the fourth (drinkCount 3) gives -9..20.
				float drinkExp=50+(float)UnityEngine.Random.Range(1, 31)-drinkCount*20;
				string expTxt;
				// Zero or negative experience is wrapped in red rich-text color tags.
				if(drinkExp>0)
				{
					expTxt=drinkExp.ToString();
				}
				else
				{
					expTxt="<color=#FF0000>"+drinkExp.ToString()+"</color>";
				}

				texts[9].text=Singleton<GlobalData>.instence.uiWord[74]+" "+expTxt;

				// Index 0 is compared with -1 to choose level-up type 0. Indexes from 1 on are
				// unit numbers, each registered as unitIndex*6+tier, so unit 2 at tier 3 gives 15.
				List<int> unitNumbers=SingletonObj<UserData>.instence.GetMyOwnCharExp(drinkExp);
				
				partyLvUp.SetLvUpType(1);
				for(int i=1;i<unitNumbers.Count;i++)
				{
					UnitInfo unitInfo=SingletonObj<UserData>.instence.GetUnitToIndexInfo(unitNumbers[i]);
					partyLvUp.SetUnitLvUp(unitInfo.unitIndex*6+unitInfo.tier);
				}
				if(unitNumbers[0]!=-1)
				{
					partyLvUp.SetLvUpType(0);
					partyLvUp.gameObject.SetActive(true);
				}
				// The level-up panel opens if index 0 is not -1 or if any unit entries follow it.
				if(unitNumbers.Count>1)
				{
					partyLvUp.gameObject.SetActive(true);
				}
				
				// Picks tip 0..39.
				texts[10].text=Singleton<GlobalData>.instence.tipsWord[UnityEngine.Random.Range(0, 40)];

				// Incremented after the roll, so the first drink uses drinkCount 0.
				drinkCount+=1;

				SingletonObj<SoundSystem>.instence.PlayUISound("drink");
				SingletonObj<UserData>.instence.SaveData(SaveType.Goods);
				Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
			}
			else
			{
				SingletonObj<SoundSystem>.instence.PlayUISound("button2");
			}
			break;
		case "Eat":
			if(SingletonObj<UserData>.instence.GetPriceMenu(20))
			{
				btns[0].interactable = false;
				SetOnButton(true);

				SingletonObj<SoundSystem>.instence.PlayUISound("button1");
				SingletonObj<UserData>.instence.myGoods.gold-=20*SingletonObj<UserData>.instence.userInfo.myOwnUnit.Count;
				aniImage.SetMyActive(true);
				aniImage.SetPlayAni("Eat");
				contents[0].SetActive(true);
				contents[1].SetActive(false);
				aniImage.SetCallBack(new CallBack.CallBackVoid(CallbackAniBeforeFunctionEat));

				texts[10].text=Singleton<GlobalData>.instence.tipsWord[UnityEngine.Random.Range(0, 40)];

				// Gives 201..400 experience, which, unlike Drink, does not shrink with repeats.
				float eatExp=200+(float)Random.Range(1, 201);
				texts[9].text=Singleton<GlobalData>.instence.uiWord[74]+" "+eatExp.ToString();

				List<int> eatUnitNumbers=SingletonObj<UserData>.instence.GetMyOwnCharExp(eatExp);

				partyLvUp.SetLvUpType(1);
				for(int i=1;i<eatUnitNumbers.Count;i++)
				{
					UnitInfo unitInfo=SingletonObj<UserData>.instence.GetUnitToIndexInfo(eatUnitNumbers[i]);
					partyLvUp.SetUnitLvUp(unitInfo.unitIndex*6+unitInfo.tier);
				}
				if(eatUnitNumbers[0]!=-1)
				{
					partyLvUp.SetLvUpType(0);
					partyLvUp.gameObject.SetActive(true);
				}
				if(eatUnitNumbers.Count>1)
				{
					partyLvUp.gameObject.SetActive(true);
				}
				SingletonObj<SoundSystem>.instence.PlayUISound("eat");
				// Saving the flag and disabling btns[2] allows a single meal.
				SingletonObj<UserData>.instence.SaveVillageTalk(5, true);
				btns[2].interactable = false;
				btns[2].image.sprite = pics[0];
				SingletonObj<UserData>.instence.SaveData(SaveType.Goods);
				Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();

			}
			else
			{
				SingletonObj<SoundSystem>.instence.PlayUISound("button2");
			}
			break;
		}
	}

	public void CallbackAniBeforeFunctionDrink()
	{
		// Range(0, 101) yields 0..100, so a quest is tried on 61..100, which is 40 of 101 values.
		if(UnityEngine.Random.Range(0, 101)>60)
		{
			SingletonObj<UserData>.instence.QuestCheck();
			int num=Singleton<DataManager>.instence.questData.GetAbleQuestNumber();
			// When no quest is available, the drink's result is shown as without the roll.
			if(num>-1)
			{
				if(SingletonObj<WorldSystem>.instence.OnQuest(num))
				{
					SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Singleton<DataManager>.instence.questData.questinfos[num].acceptEvent-1], 0, 0, 2);
					int questType=SingletonObj<UserData>.instence.QuestTypeCheck(num);
					if(questType==0&&SingletonObj<UserData>.instence.guideQuest==0)
					{
						SingletonObj<UserData>.instence.guideQuest=1;
					}
					getQuest.SetQuest(questType);
					// State 1 makes the next OK show the quest before the result.
					activeToQuestOn=1;
				}
				else
				{
					SetContents(Singleton<DataManager>.instence.eventData.eventInfos[19], 0, 0, 2);
					activeToQuestOn=2;
					exp.SetActive(true);
				}
			}
			else
			{
				SetContents(Singleton<DataManager>.instence.eventData.eventInfos[19], 0, 0, 2);
				activeToQuestOn=2;
				exp.SetActive(true);
			}
		}
		else
		{
			SetContents(Singleton<DataManager>.instence.eventData.eventInfos[19], 0, 0, 2);
			activeToQuestOn=2;
			exp.SetActive(true);
		}

		// OK is re-enabled and bound to enter only once the animation reaches this callback.
		btns[0].interactable = true;
		SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
	}

	public void CallbackAniBeforeFunctionEat()
	{
		// This is the same flow as the drink callback, but the quest roll succeeds on 51..100,
		// which is 50 of 101 values.
		if(UnityEngine.Random.Range(0, 101)>50)
		{
			SingletonObj<UserData>.instence.QuestCheck();
			int num=Singleton<DataManager>.instence.questData.GetAbleQuestNumber();
			if(num>-1)
			{
				if(SingletonObj<WorldSystem>.instence.OnQuest(num))
				{
					SetContents(Singleton<DataManager>.instence.eventData.eventInfos[Singleton<DataManager>.instence.questData.questinfos[num].acceptEvent-1], 0, 0, 2);
					int questType=SingletonObj<UserData>.instence.QuestTypeCheck(num);
					if(questType==0&&SingletonObj<UserData>.instence.guideQuest==0)
					{
						SingletonObj<UserData>.instence.guideQuest=1;
					}
					getQuest.SetQuest(questType);
					activeToQuestOn=1;
				}
				else
				{
					SetContents(Singleton<DataManager>.instence.eventData.eventInfos[19], 0, 0, 2);
					activeToQuestOn=2;
					exp.SetActive(true);
				}
			}
			else
			{
				SetContents(Singleton<DataManager>.instence.eventData.eventInfos[19], 0, 0, 2);
				activeToQuestOn=2;
				exp.SetActive(true);
			}
		}
		else
		{
			SetContents(Singleton<DataManager>.instence.eventData.eventInfos[19], 0, 0, 2);
			activeToQuestOn=2;
			exp.SetActive(true);
		}

		btns[0].interactable = true;
		SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
	}

	//팝업을 연다
	public void OpenPopup()
	{
		SetOpenPopUp();
		btns[0].interactable = true;

		// Plays npc011 or npc012 with equal chance.
		SingletonObj<SoundSystem>.instence.VoiceSound(UnityEngine.Random.Range(0, 2)==0?"npc011":"npc012");

		// A returning visitor skips the quest hand-out, while a first visit instead counts the
		// village-visit quest condition.
		if(SingletonObj<UserData>.instence.villageTalk[1])
		{
			//대화내용을 랜덤으로 돌린다
			SetContents(Singleton<DataManager>.instence.eventData.eventInfos[UnityEngine.Random.Range(17, 19)], 0, 0, 2);
			questOn=true;
		}
		else
		{
			Singleton<DataManager>.instence.questData.AddConditionValue(ConditionType.visitVilleage);
		}

		contents[0].SetActive(true);
		contents[1].SetActive(false);

		Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetToggleState(false);

		//가격이 부족하면 막아놔
		if(!SingletonObj<UserData>.instence.GetPriceMenu(5))
		{
			btns[1].interactable= false;
			// pics[0] marks an unusable button and pics[1] a usable one, and btns[2] uses the same
			// pair.
			btns[1].image.sprite = pics[0];
		}
		else
		{
			btns[1].interactable = true;
			btns[1].image.sprite = pics[1];
		}

		// Eat is blocked when it is unaffordable or has already been eaten.
		if(!SingletonObj<UserData>.instence.GetPriceMenu(20)||SingletonObj<UserData>.instence.villageTalk[5])
		{
			btns[2].interactable = false;
			btns[2].image.sprite = pics[0];
		}
		else if(!SingletonObj<UserData>.instence.villageTalk[5])
		{
			btns[2].interactable = true;
			btns[2].image.sprite = pics[1];
		}

		// Sets event 17 or 18 as the opening talk on every open.
		SetContents(Singleton<DataManager>.instence.eventData.eventInfos[UnityEngine.Random.Range(17, 19)], 0, 0, 2);

		//텍스트가 나오는 버튼을 1 으로 만들어 줌
		SingletonObj<ConvenientFunction>.instence.AddEnterButtonFunc(btns[0]);
	}

	public override void SetClosePopUp(int state=0)
	{
		// Stops the NPC voice that started when the popup opened.
		base.SetClosePopUp(state);

		SingletonObj<SoundSystem>.instence.StopVoice();
	}
}
