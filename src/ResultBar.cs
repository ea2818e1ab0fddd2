/*
 * Animates the player experience bar after a result. SetExpBar reads the old level and experience,
 * applies the gain through UserData and starts the animation. Update then fills the bar over one
 * second, levels up each time it overflows, and saves the user data when done.
 */
using UnityEngine;

public class ResultBar : baseui
{
	public GameObject resultEffect;

	public float t;
	public bool on;
	public float addExp;
	public float maxExp;
	private int userLv;
	private float userExp;

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();	
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
		if(on)
		{
			t+=Time.deltaTime;
			// Mathf.Lerp clamps t, so the gain plays over one second, and the fill reaches 1 when
			// the lerped value hits maxExp.
			images[0].fillAmount=Mathf.Lerp(userExp, userExp+addExp, t)/maxExp;

			if(images[0].fillAmount>=1)
			{
				SingletonObj<SoundSystem>.instence.PlayUISound("lvup");
				resultEffect.SetActive(true);
				// The overflow carries over: 200 plus a 100 gain with a max of 240 leaves a new 60
				// gain, and at level 2 the max becomes 280.
				addExp=userExp+addExp-maxExp;
				userExp=0;
				userLv+=1;
				texts[0].text=userLv.ToString();
				maxExp=200*(1+userLv*0.2f);
				images[0].fillAmount=0;
				t=0;
				Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetLvGoldString();
			}

			if(t>=1)
			{
				userExp+=addExp;
				on=false;
				SingletonObj<UserData>.instence.SaveData(SaveType.User);
			}
		}
	}

	public void SetExpBar()
	{
		// Read before SetLvUp applies the gain, so the bar starts from the old values.
		userLv=SingletonObj<UserData>.instence.userInfo.lv;
		userExp=SingletonObj<UserData>.instence.userInfo.exp;
		SingletonObj<UserData>.instence.SetLvUp(Singleton<GameData>.instence.exp);
		texts[0].text=userLv.ToString();
		
		texts[1].text=((int)Singleton<GameData>.instence.exp).ToString();
		addExp=Singleton<GameData>.instence.exp;
		maxExp=200*(1+userLv*0.2f);
		images[0].fillAmount=userExp/maxExp;
		
		on=true;
	}
}
