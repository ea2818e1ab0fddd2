/*
 * Shows one quest marker on the world map and opens MyUnitPopup for its world piece and unit when
 * clicked. When clicked, it also sets the player's sprite to that unit and plays the unit's voice.
 * Its text, sprite, unit number and position come from SetQuest, and its WorldPiece link comes
 * from SetCurrentWorldInfo. Update turns textUI on again after randomized delays.
 */
using UnityEngine;

public class QuestButton : baseui {
	public enum WorldTargetButtonType { Move, Inn, Dungeon, Main, Sub, Event } // WorldPiece child index
	
	public WorldPiece worldPiece;
	private RectTransform rectTransform;
	public bool use;
	private float delay;
	private float randTime;
	public GameObject textUI;
	internal int unitCount;
	private int unitNumber;

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();

		// The first text shows after 0..6 seconds.
		randTime=UnityEngine.Random.Range(0f, 6f);
	}
	
	protected override void ButtonFuntion (string btnname, string tagname)
	{
		SingletonObj<SoundSystem>.instence.PlayUISound("button1");
		Singleton<GlobalData>.instence.FindObjectScript<MyUnitPopup>("MyUnitPopup").SetOpenPopUp();
		Singleton<GlobalData>.instence.FindObjectScript<MyUnitPopup>("MyUnitPopup").CallToMe(worldPiece, images[1].sprite, texts[0].text, unitNumber);
		Singleton<GlobalData>.instence.FindObjectScript<UserMove>("UserUnit").SetUserImage(Singleton<UIImageZip>.instence.unitZip[SingletonObj<UserData>.instence.GetUnitImageNum(unitNumber)]);
		// The clip name is the unit's fifth sound name with "0" appended.
		SingletonObj<SoundSystem>.instence.PlayVoiceSound(Singleton<DataManager>.instence.playerSoundInfo.soundNameInfos[unitNumber].soundName[4]+"0");
	}

	protected override void Update ()
	{
		delay+=Time.deltaTime;
		if(delay>randTime)
		{
			textUI.SetActive(true);
			// Later delays scale with unitCount: 3 units give 3..6 seconds, and 0 units gives 0,
			// so the text is shown again every frame.
			randTime=UnityEngine.Random.Range(1f*unitCount, 2f*unitCount);
			delay=0;
		}
	}

	//퀘스트를 가진 월드피스를 가지고 온다
	public void SetCurrentWorldInfo(WorldPiece _worldPiece)
	{
		worldPiece=_worldPiece;
		worldPiece.SetMyQuestBtn=this;
		worldPiece.images[1].gameObject.SetActive(true);
	}

	public void SetQuest(Sprite _unitImage, int _unitNumber, string _questText, Vector3 pt)
	{
		if(rectTransform==null)
		{
			// Cached on the first SetQuest, so GetMyRectTrans returns null before that call.
			rectTransform = GetComponent<RectTransform>();
		}
		texts[0].text=_questText;
		images[1].sprite=_unitImage;
		unitNumber=_unitNumber;
		rectTransform.anchoredPosition=pt;
		gameObject.SetActive(true);
	}

	public RectTransform GetMyRectTrans()
	{
		return rectTransform;
	}

}
