/*
 * Runs a revive countdown after a loss. The player can revive by watching a rewarded video or by
 * paying m_revivePrice from the stock of item 15000. OnFocus shows only the options that are
 * possible now and resets the countdown. If neither option is possible, it ends the game at once.
 * Update ticks the timer until it reaches zero, unless m_pauseTimer is set, and then calls
 * GameOverEvent.
 */
using Multilanguage.Components.UI;
using Store;
using TMPro;
using UnityEngine;

public class UIRevive : UIBase {
    [SerializeField]
    private float m_timeToRevive = 10;
    [SerializeField]
    private float m_revivePrice = 150;
    [SerializeField]
    GameObject m_reviveAdButton;
    [SerializeField]
    GameObject m_reviveCoinsButton;
    [SerializeField]
    TMPStringSetting m_priceReviveCoinsText;
    [SerializeField]
    TextMeshProUGUI m_timerToReviveText;

    /// <summary>
    /// The next whole second to display; it counts down from m_timeToRevive.
    /// </summary>
    int m_lastSecoundTime;
    float m_timer;

    bool m_pauseTimer;
    Coroutine m_timerCoroutine;

    public override void OnFocus() {
        base.OnFocus();
        var isVideoAvailable = AdsManager.Instance.IsRewardVideoAvailable();

        m_reviveAdButton.SetActive(isVideoAvailable);

        var coinsEnought = Singleton<PlayerDataManager>.Instance.itemsData.GetData(15000).stock >= m_revivePrice;
        if(coinsEnought) {
            m_reviveCoinsButton.SetActive(true);
            m_priceReviveCoinsText.SetAttribute((int)m_revivePrice);
        } 
        else {
            m_reviveCoinsButton.SetActive(false);
        }

        // With no way to revive, the loss is final at once; m_pauseTimer is then set, so Update
        // cannot fire GameOverEvent a second time.
        if(!isVideoAvailable && !coinsEnought) {
            GameOverEvent();
        }

        m_lastSecoundTime = (int)m_timeToRevive;
        m_timer = m_timeToRevive;
    }

    void Update() {
        if(m_pauseTimer) return;

        m_timer -= Time.deltaTime;

        // The label changes each time the timer drops below a whole second. With 10 seconds, the
        // first frame shows "10" and the label then moves through 9 to 1. Once the timer reaches
        // 0, GameOverEvent runs.
        if(m_timer < m_lastSecoundTime) {
            m_timerToReviveText.text = m_lastSecoundTime.ToString();
            m_lastSecoundTime--;
        }

        if(m_timer <= 0) {
            GameOverEvent();
        }
    }

    void Revive() {
        Messenger.Broadcast("re");
        UIManager.Instance.ReplaceUI(UIType.Ingame, null);
    }

    void GameOverEvent() {
        // Pausing first keeps Update from calling LoseGame again on later frames.
        m_pauseTimer = true;
        AGameRules.Instance.LoseGame();
        UIManager.Instance.ReplaceUI(UIType.Lose, null);
    }

    void ContinueTimer() {
        m_pauseTimer = false;
    }

    void PauseTimer() {
        m_pauseTimer = true;
    }

    void RestartTimer() {
        m_timer = m_timeToRevive;
        m_lastSecoundTime = (int)m_timeToRevive;
    }

    public void ReviveAdOnClick() {
        // The countdown waits while the video plays; with none to play, it goes on.
        if(AdsManager.Instance.IsRewardVideoAvailable()) PauseTimer();
        AdsManager.Instance.ShowRewardedVideo((success) => {
            if(success) {
                Revive();
                PauseTimer();
            }
            else {
                // A failed or skipped video gives the player a full countdown again, not what was
                // left of it.
                RestartTimer();
                ContinueTimer();
            }
        });
    }

    public void ReviveCoinsOnClick() {
        // The screen changes only on success; on failure the countdown simply carries on.
        StoreManager.Buy(m_revivePrice, 15000, (success) => {
            if(success) {
                Revive();
            }
        });
    }

    /// <summary>
    /// Left empty so a back or cancel input cannot leave the revive screen.
    /// </summary>
    public override void OnCancel() {
    }
}
