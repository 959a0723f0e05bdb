using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// A screen of UIManager's stack: focused while it is the top, opened with optional extras.
/// </summary>
public abstract class UIBase : UIBehaviour
{
    private IDictionary<string, object> m_extras;
    private bool m_isStacked;

    public bool inputActive { get; set; }

    protected override void Start()
    {
        base.Start();

        // A screen placed in a scene (not made by UIManager, not inside another screen) joins the
        // stack when it starts.
        if (!m_isStacked && (transform.parent == null || transform.parent.GetComponentInParent<UIBase>() == null))
        {
            UIManager.Instance.Register(this);
        }
    }

    internal void SetExtras(IDictionary<string, object> extras)
    {
        m_extras = extras;
        m_isStacked = true;
    }

    #region Focus

    public virtual void OnFocus()
    {
        inputActive = true;
    }

    public virtual void OnLoseFocus()
    {
        inputActive = false;
    }

    public virtual void OnCancel()
    {
    }

    #endregion

    #region Extras

    public string GetStringExtra(string key)
    {
        return GetObjectExtra<string>(key);
    }

    public int GetIntExtra(string key, int defaultValue)
    {
        return m_extras != null && m_extras.ContainsKey(key) ? GetObjectExtra<int>(key) : defaultValue;
    }

    public T GetObjectExtra<T>(string key)
    {
        object value;
        return m_extras != null && m_extras.TryGetValue(key, out value) ? (T)value : default(T);
    }

    #endregion
}
