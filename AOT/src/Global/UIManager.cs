using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the stack of live screens, made from the prefab of each UIType under this object, and
/// kept across scene loads. Only the top screen gets focus changes; the back key cancels it.
/// </summary>
public class UIManager : Singleton<UIManager>
{
    [Serializable]
    public class ScreenPrefab
    {
        public UIType type;
        public UIBase prefab;
    }

    [SerializeField]
    private List<ScreenPrefab> m_screens = new List<ScreenPrefab>();

    private List<UIBase> m_stack = new List<UIBase>();

    #region Unity Methods

    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && Top() != null)
        {
            Top().OnCancel();
        }
    }

    #endregion

    #region Stack

    /// <summary>
    /// The screen below keeps its focus state; it is deactivated only when hideBelow is true.
    /// </summary>
    public void StackUI(UIType type, bool hideBelow = false, IDictionary<string, object> args = null)
    {
        if (hideBelow && Top() != null)
        {
            Top().gameObject.SetActive(false);
        }

        UIBase screen = Instantiate(m_screens.First(x => x.type == type).prefab, transform);
        screen.SetExtras(args);
        Register(screen);
    }

    /// <summary>
    /// Closes the top screen and focuses the one below, unless closing it already opened another.
    /// </summary>
    public void BackUI(Action callback = null)
    {
        UIBase screen = Top();
        UIBase below = m_stack.Count > 1 ? m_stack[m_stack.Count - 2] : null;
        Close(screen);

        if (below != null && below == Top())
        {
            below.gameObject.SetActive(true);
            below.OnFocus();
        }

        if (callback != null)
        {
            callback();
        }
    }

    public void ReplaceUI(UIType type, IDictionary<string, object> args = null)
    {
        while (Top() != null)
        {
            Close(Top());
        }

        StackUI(type, false, args);
    }

    public UIBase GetUiBase(UIType type)
    {
        Type screenType = m_screens.First(x => x.type == type).prefab.GetType();
        return m_stack.LastOrDefault(x => x != null && x.GetType() == screenType);
    }

    /// <summary>
    /// Puts the screen on top and focuses it; a screen placed in a scene calls it when it starts.
    /// </summary>
    internal void Register(UIBase screen)
    {
        m_stack.Add(screen);
        screen.OnFocus();
    }

    private void Close(UIBase screen)
    {
        m_stack.Remove(screen);
        screen.OnLoseFocus();
        Destroy(screen.gameObject);
    }

    private UIBase Top()
    {
        // Screens placed in a scene go with it.
        m_stack.RemoveAll(x => x == null);
        return m_stack.Count > 0 ? m_stack[m_stack.Count - 1] : null;
    }

    #endregion
}
