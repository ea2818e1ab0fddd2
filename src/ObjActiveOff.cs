/*
 * Hides its object after offTime seconds. A callback, if one is set, runs once before hiding and
 * is then cleared. SetOff shows the object again and restarts the timer.
 */
using UnityEngine;

public class ObjActiveOff : MonoBehaviour {
    public float offTime;
    float delay;

    CallBack.CallBackVoid callBack;
    private void OnEnable() {
        delay = 0;
    }

    /// <summary>
    /// delay is also reset in OnEnable, so the timer restarts however the object is shown again.
    /// </summary>
    void Update() {
        delay += Time.deltaTime;
        if(delay > offTime) {
            if(callBack != null) {
                callBack();
            }
            delay = 0;
            gameObject.SetActive(false);
            callBack = null;
        }
    }

    public void SetOff() {
        delay = 0;
        gameObject.SetActive(true);
    }

    public void SetOff(float _offTime) {
        offTime = _offTime;
        delay = 0;
        gameObject.SetActive(true);
    }

    public void SetCallBack(CallBack.CallBackVoid callbackvoid) {
        callBack = callbackvoid;
    }
}
