/*
 * One recipe row in the production list. SetMaterialSlot shows one icon per unit of each required
 * material and sets the starting count, and SetResultItem shows the item produced. Right raises
 * productCount only when stock covers one more item; Left lowers it to no less than 0. Product
 * sends the recipe, item index and count to BlacksmithPopup.ProductItem. EventTrigger entries show
 * a tooltip on hover and pass drag and scroll events on to the list's ScrollRect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MaterialSlot : baseui
{
	/// <summary>
	/// Units of each of five materials needed per item; SetMaterialSlot replaces this array.
	/// </summary>
	int[] makeCount = new int[5];
	int productCount;
	UnityEngine.UI.ScrollRect scrollRect;
	int materialImageCount;
	int itemIndex;
	protected override void SetLanguage()
	{
		texts[3].text = Singleton<GlobalData>.instence.uiWord[31];
	}
	protected override void Start()
    {
        base.Start();
		EventTrigger trigger = GetComponent<EventTrigger>();
		EventTrigger.Entry entryEnter = new EventTrigger.Entry();
		entryEnter.eventID = EventTriggerType.PointerEnter;
		entryEnter.callback.AddListener((data) => { ShowItemInfo(); });
		trigger.triggers.Add(entryEnter);
		EventTrigger.Entry entryExit = new EventTrigger.Entry();
		entryExit.eventID = EventTriggerType.PointerExit;
		entryExit.callback.AddListener((data) => { CloseItemInfo(); });
		trigger.triggers.Add(entryExit);

		// This Scroll entry has no listener; the second Scroll entry below forwards the event.
		EventTrigger.Entry emptyScrollEntry = new EventTrigger.Entry();
		emptyScrollEntry.eventID = EventTriggerType.Scroll;
		trigger.triggers.Add(emptyScrollEntry);
		EventTrigger.Entry beginDragEntry = new EventTrigger.Entry();
		beginDragEntry.eventID = EventTriggerType.BeginDrag;
		// An EventTrigger handles drag and scroll events itself, so the row would otherwise stop
		// the parent ScrollRect from scrolling when a drag starts on it.
		beginDragEntry.callback.AddListener((data) => { scrollRect.OnBeginDrag((PointerEventData)data); });
		trigger.triggers.Add(beginDragEntry);
		EventTrigger.Entry dragEntry = new EventTrigger.Entry();
		dragEntry.eventID = EventTriggerType.Drag;
		dragEntry.callback.AddListener((data) => { scrollRect.OnDrag((PointerEventData)data); });
		trigger.triggers.Add(dragEntry);
		EventTrigger.Entry endDragEntry = new EventTrigger.Entry();
		endDragEntry.eventID = EventTriggerType.EndDrag;
		endDragEntry.callback.AddListener((data) => { scrollRect.OnEndDrag((PointerEventData)data); });
		trigger.triggers.Add(endDragEntry);
		EventTrigger.Entry initializePotentialDragEntry = new EventTrigger.Entry();
		initializePotentialDragEntry.eventID = EventTriggerType.InitializePotentialDrag;
		initializePotentialDragEntry.callback.AddListener((data) => { scrollRect.OnInitializePotentialDrag((PointerEventData)data); });
		trigger.triggers.Add(initializePotentialDragEntry);
		EventTrigger.Entry scrollEntry = new EventTrigger.Entry();
		scrollEntry.eventID = EventTriggerType.Scroll;
		scrollEntry.callback.AddListener((data) => { scrollRect.OnScroll((PointerEventData)data); });
		trigger.triggers.Add(scrollEntry);
	}
	void ShowItemInfo()
	{
		images[4].transform.gameObject.SetActive(true);
	}
	void CloseItemInfo()
	{
		images[4].transform.gameObject.SetActive(false);
	}
	protected override void ButtonFuntion(string btnname, string tagname)
	{
		switch (btnname)
		{
			case "Right":
				if(CheckAbleProductItem())
                {
					productCount++;
					texts[4].text = productCount.ToString();
				}
				break;
			case "Left":
				if (productCount > 0)
				{
					productCount--;
					texts[4].text = productCount.ToString();
				}
				break;
			case "Product":
				if (productCount > 0)
				{
					Singleton<GlobalData>.instence.FindObjectScript<BlacksmithPopup>("BlacksmithPopup").ProductItem(makeCount, itemIndex, productCount);
				}
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// True only when every material's stock is at least makeCount[i] × (productCount + 1), which
	/// is enough for one more item. With makeCount 2 and productCount 3, 8 units are needed.
	/// </summary>
	private bool CheckAbleProductItem()
    {
		bool result = false;
		int num = 0;
		for (int i = 0; i < 5; i++)
		{
			if (SingletonObj<UserData>.instence.myGoods.materials[i] >= makeCount[i] * (productCount + 1))
			{
				num++;
			}
		}
		if (num >= 5)
		{
			result = true;
		}
		return result;
	}
	/// <summary>
	/// materialImageCount is a field and is not reset here, so material icons keep going from where
	/// earlier calls left off.
	/// </summary>
	public void SetMaterialSlot(UnityEngine.UI.ScrollRect scroll, Sprite[] mate, int[] _makecount)
	{
		scrollRect = scroll;
		productCount = 0;
		// Keeps a reference to the caller's array.
		makeCount = _makecount;
		for (int i = 0; i < makeCount.Length; i++)
		{
			if (makeCount[i] > 0)
			{
				for (int j = 0; j < makeCount[i]; j++)
				{
					// Icons are placed from materialImageCount onward. Starting at 0 with
					// makeCount {2, 0, 1, 0, 0}, images 0 and 1 get mate[0] and image 2 gets
					// mate[2].
					images[materialImageCount].sprite = mate[i];
					materialImageCount++;
				}
			}
		}
		CheckAbleProduction();
		// The count starts at 1 when at least one item can be made, otherwise at 0.
		if(CheckAbleProductItem())
        {
			productCount = 1;
		}
		texts[4].text = productCount.ToString();
	}
	/// <summary>
	/// Enables the Product button when stock covers a single item and also sets a guide flag on
	/// WorldManager. ProductPopup calls this again after material counts change.
	/// </summary>
	public void CheckAbleProduction()
	{
		int num = 0;
		for (int i = 0; i < 5; i++)
		{
			if (SingletonObj<UserData>.instence.myGoods.materials[i] >= makeCount[i])
			{
				num++;
			}
		}
		if (num >= 5)
		{
			Singleton<GlobalData>.instence.FindObjectScript<WorldManager>("WorldManager").SetAbleGuade(0, 2, true); 
			btns[0].interactable = true;
			btns[0].image.sprite = pics[1];
		}
		else
		{
			btns[0].interactable = false;
			btns[0].image.sprite = pics[0];
		}
	}
	/// <summary>
	/// Indices below 1000 read weapon names and a 10% bonus; other indices read armor names at
	/// itemIndex % 1000 and a 3% bonus. The label always shows +1.
	/// </summary>
	public void SetResultItem(Sprite resultImage, int _itemIndex)
	{
		itemIndex = _itemIndex;
		images[3].sprite = resultImage;
		if (itemIndex < 1000)
		{
			texts[5].text = Singleton<GlobalData>.instence.itemWeaponWord[itemIndex] + "+" + 1.ToString();
			texts[6].text = Singleton<GlobalData>.instence.uiWord[45] + "\n" + 10.ToString() + "%";
		}
		else
		{
			texts[5].text = Singleton<GlobalData>.instence.itemArmorWord[itemIndex%1000] + "+" + 1.ToString();
			texts[6].text = Singleton<GlobalData>.instence.uiWord[46] + "\n" + 3.ToString() + "%";
		}
	}
}
