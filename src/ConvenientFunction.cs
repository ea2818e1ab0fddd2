/*
 * Lets the Enter key click the most recently registered button. enterButtons works as a stack: a
 * popup adds its button on open and removes it on close, and Update invokes only the last one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ConvenientFunction : SingletonObj<ConvenientFunction>
{


    public List<Button> enterButtons;
    private void Awake()
    {
        enterButtons = new List<Button>();
    }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Return) && enterButtons.Count > 0)
        {
            enterButtons[enterButtons.Count - 1].onClick.Invoke();
        }
    }
    public void AddEnterButtonFunc(Button btn)
    {
        // Duplicates are ignored, so a button added again keeps its earlier place instead of
        // moving to the top.
        if (!enterButtons.Contains(btn))
        {
            enterButtons.Add(btn);
        }
    }
    public void DelLastEnterButtonFunc()
    {
        if(enterButtons.Count > 0)
        {
            enterButtons.RemoveAt(enterButtons.Count - 1);
        }
    }
    /// <summary>
    /// Removes the given button wherever it sits in the list, not only at the end.
    /// </summary>
    public void DelLastEnterButtonFunc(Button btn)
    {
        if (enterButtons.Contains(btn))
        {
            enterButtons.Remove(btn);
        }
    }
}
