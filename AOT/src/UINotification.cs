/*
 * Short-lived notification. A static map keyed by the owning screen allows one live notification
 * per owner; a second request for the same owner destroys the new object at once. The animator's
 * idle speed is set from the lifetime, and the entry is cleared when the object destroys itself.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Multilanguage.Components.UI;

public class UINotification : UIBase
{
    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private StringSetting m_text;

    /// <summary>
    /// Static, so it is shared by every notification and outlives any single one.
    /// </summary>
    private static Dictionary<UIBase, UINotification> notificationInstances = new Dictionary<UIBase, UINotification>();

    public void Notify(string text, float timeToDestroy, UIBase uIBase)
    {
        if (!notificationInstances.ContainsKey(uIBase))//esto sirve para evitar repeticion
        {
            m_text.SetText(text);
            // Idle speed fits the lifetime minus one second: 3 s gives 1 / 2 = 0.5.
            m_animator.SetFloat("speedIdle", 1f / (timeToDestroy - 1f));
            notificationInstances.Add(uIBase, this);
            // The object is destroyed 0.1 s after the given lifetime, leaving the animation time
            // to finish.
            Invoke(nameof(DestroySelf), timeToDestroy + 0.1f);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public override void OnCancel()
    {
    }

    private void DestroySelf()
    {
        Destroy(gameObject);

        // Finds the owner by reverse lookup on this instance, so that owner can be notified again.
        notificationInstances.Remove(notificationInstances.Where(x => x.Value == this).Select(x => x.Key).FirstOrDefault());
    }
}
