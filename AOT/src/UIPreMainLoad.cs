/*
 * Decides the first screen after start-up by asking GDPRManager whether consent must be shown. If
 * it must, the GDPR screen is shown with a callback that opens the main menu once the player
 * accepts; otherwise the main menu opens at once.
 */
using System.Collections.Generic;

public class UIPreMainLoad : UIBase {
    protected override void Start() {
        base.Start();

        GDPRManager.CheckShowConsent(this, (showConsent) => {
            if (showConsent) {
                // The callback goes in under the "custom-accept-callback" key, so the main menu
                // opens only when the GDPR screen calls it.
                UIManager.Instance.ReplaceUI(UIType.GDPR, new Dictionary<string, object>() { { "custom-accept-callback", new System.Action(() => {
                    UIManager.Instance.ReplaceUI(UIType.MainMenu, null);
                })}
                });
            }
            else {
                UIManager.Instance.ReplaceUI(UIType.MainMenu, null);
            }
        });
    }
}
