/*
 * Turns the gamepad into a UI cursor on the parent canvas. Each frame Update moves the cursor with
 * the left stick, clicks what lies under it on A or a mouse release, sends hover enter and exit
 * events to Buttons and EventTriggers through raycasts, and scrolls content registered by
 * SetScroll with the right stick. It shares GameData.controlMode with OptionPopup: the cursor
 * hides itself when that mode is 0 or when every reported joystick name is empty, and it then
 * tells OptionPopup to switch to mode 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class JoyStick : SingletonObj<JoyStick> {
    public KeyCode X, Y, B, A, RB;
    public string RT, LT, LStick_V, LStick_H, RStick_V, RStick_H, DirctionalPad_H, DirctionalPad_V;


    RectTransform rectTransform;
    Canvas canvasUI;
    public Vector3 currentPt;
    Vector2 limitDis;
    RectTransform canvasRect;
    GraphicRaycaster[] graphicRaycasters;
    int padCheck;

    float h, v;
    Vector2 dir;
    Vector2 mouseDir;  

    float moveSpeed;
    Button currentButton;
    Button checkButton;

    EventTrigger currentEventTrigger;
    EventTrigger checkEventTrigger;

    public Scrollbar scrollbar;
    RectTransform scrollcontent;
    bool setOn;

    GraphicRaycaster raycaster;
    Vector2 previousMousePosition;
    bool menuOn;
    private void Awake() {
        // Button codes are set in Awake so they are ready before the first Update.
        SetXBoxKeymap();
        rectTransform = GetComponent<RectTransform>();
    }

    void Start() {
        raycaster = transform.parent.GetComponent<GraphicRaycaster>();
        canvasUI = transform.parent.GetComponent<Canvas>();
        currentPt = Vector3.zero;
        canvasRect = canvasUI.GetComponent<RectTransform>();

        // currentPt moves to a screen edge only when the cursor's anchored position lies outside
        // the screen; otherwise it stays zero.
        if (rectTransform.anchoredPosition.x > Screen.width) {
            currentPt.x = Screen.width;
        }
        else if (rectTransform.anchoredPosition.x < 0) {
            currentPt.x = 0;
        }

        if (rectTransform.anchoredPosition.y > Screen.height) {
            currentPt.y =  Screen.height;
        }
        else if (rectTransform.anchoredPosition.y < 0) {
            currentPt.y = 0;
        }

        // Deactivating here does not stop Start, so limitDis, moveSpeed and graphicRaycasters
        // below are still set; OnEnable relies on limitDis to recenter the cursor the next time it
        // appears.
        if (Singleton<GameData>.instence.controlMode == 0 || 
            (Singleton<GameData>.instence.controlMode == (int)ControlMode.JOYSTICK && ( 
            Singleton<GameData>.instence.sceneName == "InGameScene" || Singleton<GameData>.instence.sceneName == "EndlessScene"))) {
            gameObject.SetActive(false);
        }

        limitDis = canvasRect.sizeDelta;

        // Step size is tied to canvas height; on a 1080-high canvas, full tilt moves 21.6 units
        // per frame, and there is no deltaTime scaling.
        moveSpeed = limitDis.y/ 50;

        // Gathers every GraphicRaycaster present at Start; FindButton hovers across all of them,
        // but clicks use only the parent raycaster.
        graphicRaycasters = FindObjectsOfType<GraphicRaycaster>();
    }

    void Update() {
        MoveJoyStickCurser();

        JoyStickButtonClick();
        FindButton();
        if (setOn) {
            MoveJoyScorll();
        }
        // Unity keeps empty strings in this list for pads that were unplugged, so only non-empty
        // names count; an empty list skips the check.
        if (Input.GetJoystickNames().Length != 0) {
            padCheck = 0;
            for (int i = 0; i < Input.GetJoystickNames().Length; i++) {
                if (Input.GetJoystickNames()[i] != "") {
                    padCheck++;
                }
            }

            if (padCheck == 0) {
                Singleton<GameData>.instence.controlMode = 0;
                OptionPopup optionPopup = Singleton<GlobalData>.instence.FindObjectScriptCheck<OptionPopup>("OptionPopup");
                if(optionPopup != null) {
                    optionPopup.SetControl(0);
                }
                gameObject.SetActive(false);
            }
        }
    }
    public void SetScroll(RectTransform content) {
        scrollcontent = content;
        setOn = true;
    }
    public void SetCurrentScroll(Scrollbar _scrollbar) {
        scrollbar = _scrollbar;
    }


    private void FindButton() {
        PointerEventData muose = new PointerEventData(EventSystem.current);
        List<RaycastResult> results = new List<RaycastResult>();
        // Converts the cursor's world position to screen space through Camera.main so the raycast
        // hits what the cursor covers.
        b = Camera.main.WorldToScreenPoint(rectTransform.position);
        muose.position = b;

        raycaster.Raycast(muose, results);

        foreach (var raycaster in graphicRaycasters) {
            raycaster.Raycast(muose, results);
        }

        if (results.Count > 0) {
            int count = 0;
            // At most four results are checked. An EventTrigger is preferred: a new one gets a
            // pointer enter, and the current one ends the scan. An interactable Button becomes
            // current and gets a pointer enter on every frame that it is hit.
            foreach (var ui in results) {
                checkEventTrigger = ui.gameObject.GetComponent<EventTrigger>();
                if (checkEventTrigger != null) {
                    
                    if (currentEventTrigger == null) {
                        currentEventTrigger = checkEventTrigger;
                        currentEventTrigger.OnPointerEnter(muose);
                        break;
                    }
                    else if(checkEventTrigger == currentEventTrigger && currentEventTrigger != null) {
                        break;
                    }
                }


                checkButton = ui.gameObject.GetComponent<Button>();      

                if(checkButton != null) {
                    if (checkButton.interactable) {
                        currentButton = checkButton;
                        currentButton.OnPointerEnter(muose);
                        break;
                    }
                    else if (checkButton == currentButton && currentButton != null) {
                        break;
                    }
                }
                count++;
                if(count > 3) {
                    break;
                }
            }
        }
        else {
            checkButton = null;
            checkEventTrigger = null;
        }

        // checkButton and checkEventTrigger hold the component of the last result examined, so a
        // hover ends with a pointer exit as soon as that result no longer carries the current
        // component.
        if(currentButton != null && currentButton  != checkButton) {
            currentButton.OnPointerExit(muose);
            currentButton = null;
        }
        if (currentEventTrigger != null && currentEventTrigger != checkEventTrigger) {
            currentEventTrigger.OnPointerExit(muose);
            currentEventTrigger = null;
        }
    }

    void MoveJoyStickCurser() {
        limitDis = canvasRect.sizeDelta;

        h = Input.GetAxis("Joy LStick_H");
        v = Input.GetAxis("Joy LStick_V");

        // An axis is zeroed only when the cursor is already past an edge and pushing further out,
        // so the cursor can go one step beyond the canvas before it stops.
        if (rectTransform.anchoredPosition.x > limitDis.x && h > 0 ||
            rectTransform.anchoredPosition.x < 0 && h < 0) {
            h = 0;
        }

        if (rectTransform.anchoredPosition.y > limitDis.y && v > 0 ||
            rectTransform.anchoredPosition.y < 0 && v < 0) {
            v = 0;
        }
        dir.Set(h, v);
        if (h != 0 || v != 0) {            
            rectTransform.anchoredPosition += dir * moveSpeed;
        }      
    }

    void MoveJoyScorll() {
        float V = Input.GetAxis("Joy RStick_V");
        dir.Set(0, V);

        // SetScroll is the only place here that sets setOn, so this runs only after some content
        // has been registered.
        if (V != 0) {
            scrollcontent.anchoredPosition += dir * moveSpeed;
        }
    }

    private void OnEnable() {
        if(limitDis != Vector2.zero) {
            // Recenters the cursor on the canvas; on the first enable, limitDis is still zero
            // because OnEnable runs before Start.
            rectTransform.anchoredPosition = limitDis * 0.5f;
        }

    }

    void JoyStickButtonClick() {
        if (Input.GetKeyDown(A) || Input.GetMouseButtonUp(0)) {
            PointerEventData muose = new PointerEventData(EventSystem.current);
            List<RaycastResult> results = new List<RaycastResult>();
            b = Camera.main.WorldToScreenPoint(rectTransform.position);

            muose.position = b;


            raycaster.Raycast(muose, results);

            int count = 0;
            if (results.Count > 0) {
                foreach (var ui in results) {
                    // A hit on the object named "ResultAni" blocks the whole click.
                    if(ui.gameObject.name == "ResultAni") {
                        return;
                    }
                    Button button = ui.gameObject.GetComponent<Button>();

                    // A Button or Toggle on the hit object's parent also counts, so hits on child
                    // graphics such as labels still activate the control.
                    if (button == null && ui.gameObject.transform.parent != null) {
                        button = ui.gameObject.transform.parent.GetComponent<Button>();
                    }
                    if (button != null && button.interactable) {
                        button.onClick.Invoke();
                        break;
                    }

                    Toggle toggle = ui.gameObject.GetComponent<Toggle>();

                    if (toggle == null && ui.gameObject.transform.parent != null) {                      
                        toggle = ui.gameObject.transform.parent.GetComponent<Toggle>();
                    }
                    if (toggle != null && toggle.interactable && toggle.enabled) {                          
                        toggle.isOn = toggle.isOn ? false : true;
                        break;
                    }
                    // Only the first three raycast results are tried, and the first matching
                    // Button or Toggle ends the loop.
                    count++;
                    if(count == 3) {
                        break;
                    }
                }
            }
        }
        if (Input.GetKeyDown(B)) {
            SoundSystem.instence.PlayUISound("button1");
            Singleton<GlobalData>.instence.FindObjectScript<OptionPopup>("OptionPopup").PadShowOption();
        }
    }


    /// <summary>
    /// Joystick1 buttons 0, 1, 2, 3 and 5 are A, B, X, Y and RB in the common Xbox layout. The axis
    /// strings must exist in the Input Manager; otherwise Input.GetAxis throws.
    /// </summary>
    void SetXBoxKeymap() {
        X = KeyCode.Joystick1Button2;
        Y = KeyCode.Joystick1Button3;
        B = KeyCode.Joystick1Button1;
        A = KeyCode.Joystick1Button0;
        RB = KeyCode.Joystick1Button5;

        RT = "Joy RT";
        LT = "Joy LT";

        LStick_V = "";
        LStick_H = "";

        RStick_V = "Joy RStick_V";
        RStick_H = "Joy RStick_H";
        DirctionalPad_H = "Joy Horizontal";
        DirctionalPad_V = "Joy Vertical";
    }

    public Vector2 a;
    public Vector3 b;

    public void SetOptionCursor( bool on ) {
        if (on) {
            // Converts the mouse position into the canvas's local space so the cursor appears
            // where the mouse is.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRect, Input.mousePosition, canvasUI.worldCamera, out a);
            rectTransform.anchoredPosition = a;
        }
        transform.GetChild(0).gameObject.SetActive(on);
        transform.GetChild(1).gameObject.SetActive(on);
    }
}
