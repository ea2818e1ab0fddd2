using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// UI base of the game's screens, popups and list rows. Start wires the screen's buttons, toggles
/// and sliders to ButtonFuntion, ToggleFuntion and SliderClicked, then lets the screen set its
/// words in SetLanguage.
/// </summary>
public class baseui : BaseBtnUI
{
    public Text[] texts = new Text[0];
    public Image[] images = new Image[0];
    public Button[] btns = new Button[0];
    public Sprite[] pics = new Sprite[0];
    public Toggle[] toggles = new Toggle[0];
    public Slider[] sliders = new Slider[0];
    public InputField[] inputs = new InputField[0];

    /// <summary>
    /// Shown and hidden by SetOpenPopUp and SetClosePopUp; the object itself stays active, so
    /// GameObject.Find still finds a closed popup.
    /// </summary>
    public GameObject popuppanel;

    /// <summary>
    /// Parent of the list rows; its children are the rows in scrollslots order.
    /// </summary>
    public RectTransform scrollcontent;

    /// <summary>
    /// Template every list row is copied from.
    /// </summary>
    public GameObject scrollslot;

    protected List<GameObject> scrollslots = new List<GameObject>();

    public int myIndex;

    protected bool Istouch;

    protected int talkCount;
    protected int contestsSize;
    string[] talkContents;

    bool buttonOn;

    protected virtual void Start()
    {
        foreach (Button btn in GetMyElements(btns))
        {
            btn.onClick.AddListener(() => ButtonFuntion(btn.gameObject.name, btn.gameObject.tag));
        }
        foreach (Toggle toggle in GetMyElements(toggles))
        {
            toggle.onValueChanged.AddListener((ison) => ToggleFuntion(toggle.gameObject.name, toggle.gameObject.tag, ison));
        }
        foreach (Slider slider in GetMyElements(sliders))
        {
            slider.onValueChanged.AddListener((value) => SliderClicked(slider.gameObject));
        }
        SetLanguage();
    }

    /// <summary>
    /// The serialized elements, then every other one under this object whose nearest baseui is on
    /// this object (a row or an inner popup wires its own).
    /// </summary>
    List<T> GetMyElements<T>(T[] elements) where T : Component
    {
        List<T> result = new List<T>(elements);
        foreach (T element in GetComponentsInChildren<T>(true))
        {
            Transform owner = element.transform;
            while (owner.GetComponent<baseui>() == null)
            {
                owner = owner.parent;
            }
            if (owner == transform && !result.Contains(element))
            {
                result.Add(element);
            }
        }
        return result;
    }

    protected virtual void Update()
    {
        Istouch = Input.GetMouseButton(0);
    }

    protected virtual void SetLanguage()
    {
    }

    protected virtual void ButtonFuntion(string btnname, string tagname)
    {
    }

    protected virtual void ToggleFuntion(string togglename, string tagname, bool ison)
    {
    }

    protected virtual void SliderClicked(GameObject slider)
    {
    }

    public virtual void SetOpenPopUp()
    {
        popuppanel.SetActive(true);
        CustomFunction();
    }

    public virtual void SetClosePopUp(int state = 0)
    {
        popuppanel.SetActive(false);
    }

    /// <summary>
    /// Runs each time the popup opens.
    /// </summary>
    public virtual void CustomFunction()
    {
    }

    protected void LoadScene(string sceneName)
    {
        Singleton<GameData>.instence.sceneName = sceneName;
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Makes count rows at once. The layout arguments (columns, spacing, row size) are left to the
    /// content's layout in the scene.
    /// </summary>
    protected void CreateScrollView(SCROLLTYPE scrollType, GameObject obj, int count, int column = 1, float spaceX = 10f, float spaceY = 10f, float size = 10f)
    {
        for (int i = 0; i < count; i++)
        {
            AddScrollSlot(size);
        }
    }

    /// <summary>
    /// A row is named after its index, which is the name SetToggleFuntion compares with; it wires
    /// its own elements in its own Start.
    /// </summary>
    protected void AddScrollSlot(float size = 10f)
    {
        GameObject slot = Instantiate(scrollslot, scrollcontent);
        slot.name = scrollslots.Count.ToString();
        slot.SetActive(true);
        scrollslots.Add(slot);
    }

    /// <summary>
    /// Rows leave scrollcontent at once, so its children keep matching scrollslots.
    /// </summary>
    protected void ClearScollSlot()
    {
        for (int i = 0; i < scrollslots.Count; i++)
        {
            scrollslots[i].transform.SetParent(null);
            Destroy(scrollslots[i]);
        }
        scrollslots.Clear();
    }

    protected void DelScrollSlot(GameObject slot)
    {
        scrollslots.Remove(slot);
        slot.transform.SetParent(null);
        Destroy(slot);
    }

    /// <summary>
    /// Swaps the places of rows a and b in the list on screen.
    /// </summary>
    protected void TempPosition(int a, int b)
    {
        int index = scrollslots[a].transform.GetSiblingIndex();
        scrollslots[a].transform.SetSiblingIndex(scrollslots[b].transform.GetSiblingIndex());
        scrollslots[b].transform.SetSiblingIndex(index);
    }

    /// <summary>
    /// Starts a paged talk with the event's first page in texts[textNum]; npcNum 0 and up also puts
    /// that NPC's portrait in images[imageNum].
    /// </summary>
    protected void SetContents(EventInfo eventInfo, int textNum, int imageNum, int npcNum)
    {
        talkContents = eventInfo.contents;
        talkCount = 0;
        contestsSize = talkContents.Length;
        texts[textNum].text = talkContents[0];
        if (npcNum >= 0)
        {
            images[imageNum].sprite = Singleton<UIImageZip>.instence.npc_IllustZip[npcNum];
        }
    }

    /// <summary>
    /// Shows the next page; true once the last page has been shown.
    /// </summary>
    protected bool TalkCheck(int textNum, int imageNum)
    {
        talkCount++;
        if (talkCount < contestsSize)
        {
            texts[textNum].text = talkContents[talkCount];
            return false;
        }
        return true;
    }

    /// <summary>
    /// Marks that the screen's action button was pressed; GetOnButton reads the mark.
    /// </summary>
    public void SetOnButton(bool on)
    {
        buttonOn = on;
    }

    public void SetOnButton(int num)
    {
        btns[num].interactable = true;
    }

    public bool GetOnButton(int num)
    {
        return buttonOn;
    }

    /// <summary>
    /// Only btns[num] stays usable.
    /// </summary>
    public void SetOffButton(int num)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].interactable = i == num;
        }
    }

    public void SetButtonState(bool on)
    {
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].interactable = on;
        }
    }

    public void SetToggleState(bool value)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].interactable = value;
        }
    }

    /// <summary>
    /// Only toggles[num] stays usable.
    /// </summary>
    public void SetOffToggle(int num)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].interactable = i == num;
        }
    }

    public bool GetOnToggle(int num)
    {
        return toggles[num].isOn;
    }

    /// <summary>
    /// Turns off every row toggle but the one named togglename ("-1" turns them all off).
    /// </summary>
    public void SetToggleFuntion(string togglename)
    {
        for (int i = 0; i < scrollslots.Count; i++)
        {
            if (scrollslots[i].name != togglename)
            {
                scrollslots[i].GetComponent<Toggle>().isOn = false;
            }
        }
    }
}
