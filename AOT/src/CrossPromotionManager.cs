/*
 * Reads a JSON list of cross-promotions from the remote config key "promotion_urls" and downloads
 * each promotion's icon as a sprite. It then repeatedly hands a random promotion that has an icon
 * to a caller's callback. Start waits for the RemoteConfigManager instance. If the fetch is
 * already active it reads the list at once; otherwise it subscribes a one-shot handler to the
 * fetch completion. Callers use GetIconPromotion, which runs the waiting loop on their own
 * MonoBehaviour.
 */
using System.Collections;
using Newtonsoft.Json;
using System.Linq;
using UnityEngine;

public class CrossPromotionManager : Singleton<CrossPromotionManager>
{
    /// <summary>
    /// Seconds between successive promotions handed to a callback.
    /// </summary>
    [SerializeField] private float m_timeDisplay = 5;

    // Private 
    private Promotions m_promotions;

    IEnumerator Start()
    {
        System.Action callback = null;
        // The handler unsubscribes itself after running, so the list is read and downloaded only
        // once.
        callback = () =>
        {
            string promotionsUrl = Singleton<RemoteConfigManager>.Instance.GetString("promotion_urls");
            m_promotions = JsonConvert.DeserializeObject<Promotions>(promotionsUrl);
            StartCoroutine(DownloadPromotions());
            Singleton<RemoteConfigManager>.Instance.OnFecthCompleted -= callback;
        };

        while (Singleton<RemoteConfigManager>.Instance == null)
        {
            yield return null;
        }

        if (Singleton<RemoteConfigManager>.Instance.IsFetchActived)
        {
            Initialize();
        }
        else
        {
            Singleton<RemoteConfigManager>.Instance.OnFecthCompleted += callback;
        }
        yield break;
    }

    protected void Initialize()
    {
        string promotionsUrl = Singleton<RemoteConfigManager>.Instance.GetString("promotion_urls");
        m_promotions = JsonConvert.DeserializeObject<Promotions>(promotionsUrl);
        StartCoroutine(DownloadPromotions());
    }

    IEnumerator DownloadPromotions()
    {
        // Icons download one after another. When a request yields no texture, the icon stays null
        // and WaitDownloadIcon never offers that promotion.
        for (int i = 0; i < m_promotions.promotions.Length; i++)
        {
            WWW imgFile = new WWW(m_promotions.promotions[i].iconUrl);
            yield return imgFile;
            m_promotions.promotions[i].icon = imgFile.texture != null ?
               Sprite.Create(imgFile.texture, new Rect(new Vector2(0, 0), new Vector2(imgFile.texture.width, imgFile.texture.height)), Vector2.zero)
               : null;
        }
        yield break;
    }

    /// <summary>
    /// Appel un coroutine qui permet d'attendre qu'une image est disponible
    /// </summary>
    /// <param name="mono">Mono qui va lancer la coroutrine</param>
    public Coroutine GetIconPromotion(MonoBehaviour mono, System.Action<Promotion> callback = null)
    {
        // The coroutine belongs to the caller's MonoBehaviour, so it stops when that object is
        // destroyed or deactivated.
        return mono.StartCoroutine(WaitDownloadIcon(callback));
    }

    IEnumerator WaitDownloadIcon(System.Action<Promotion> callback)
    {
        // The callback is never changed inside this loop, so a non-null callback keeps receiving
        // promotions indefinitely, while a null callback ends the coroutine at once.
        while (callback != null)
        {
            Promotion promotionAvailable = null;
            while (true)
            {
                // Until the remote list has been read (the fetch may end after the menu opens), none is ready.
                Promotion[] promotions = m_promotions == null ? new Promotion[0] : m_promotions.promotions.Where(x => x.icon != null).ToArray();
                if (promotions.Length > 0)
                {
                    promotionAvailable = promotions[UnityEngine.Random.Range(0, promotions.Length)];
                }


                if (callback == null || promotionAvailable != null)
                {
                    break;
                }

                // Polls once per second until at least one icon has downloaded.
                yield return new WaitForSeconds(1);
            }

            if (callback != null)
            {
                callback(promotionAvailable);
            }

            // Picks again after m_timeDisplay seconds; the random pick can repeat the same
            // promotion.
            yield return new WaitForSeconds(m_timeDisplay);
            promotionAvailable = null;
        }
        yield break;
    }

    [System.Serializable]
    public class Promotions
    {
        public Promotion[] promotions;
    }

    [System.Serializable]
    public class Promotion
    {
        public string iconUrl;
        private Sprite m_icon;
        public string url;

        public Sprite icon
        {
            get
            {
                return m_icon;
            }
            set
            {
                m_icon = value;
            }
        }
    }
}
