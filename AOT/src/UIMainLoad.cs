using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMainLoad : UIBase
{
    [SerializeField]
    private Slider m_loadingSlider;

    private AsyncOperation m_changeSceneOpe;

    protected override void Awake()
    {
        base.Awake();

        // Renders at 70% of the native size, so 1920x1080 becomes 1344x756.
        Screen.SetResolution((int)(Screen.width * 0.7), (int)(Screen.height * 0.7), true);
    }

    protected override void Start()
    {
        base.Start();

        m_loadingSlider.value = 0;

        SceneManager.sceneLoaded += SceneLoaded;
        // Ads start with personalization tied to whether GDPR consent was accepted.
        AdsManager.Instance.Initialize(GDPRManager.GetGdprConsent() == GDPRManager.GdprState.Accept);

        //Esperamos que se inicialice el googlePlayGames pq estuviera conectado,
        //y estaba en medio del StartLoadGame antes que devolviera la contraseña
        StartCoroutine(WaitInitGPGS(() =>
        {
            StartLoadGame();
        }));
    }

    private IEnumerator WaitInitGPGS(Action callback)
    {
        //esperemos que se inicialice el GPGS
        while (!GPGSManager.Instance.initialized)
        {
            yield return null;
        }

        //realizamos la primera autenticacion silenciosa
        GPGSManager.Instance.FirstAuthenticate((success) =>
        {
            // Loading continues whether or not sign-in succeeded.
            callback.Invoke();
        });
    }

    private void StartLoadGame()
    {
        //Cargamos la escena de manera asincrona
        m_changeSceneOpe = SceneManager.LoadSceneAsync("2_Home");

        //Evitamos que cambie a la escena instantaneamente
        m_changeSceneOpe.allowSceneActivation = false;
        // The home scene activates only once ads report loaded, even if the scene is ready
        // earlier.
        AdsManager.Instance.OnLoaded(() =>
        {
            m_changeSceneOpe.allowSceneActivation = true;
        });

        m_loadingSlider.value = 0;
        StartCoroutine(LoadingBar());
    }

    public void SceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
    {
        // A one-shot handler that unsubscribes on the first scene load.
        SceneManager.sceneLoaded -= SceneLoaded;
    }

    public override void OnCancel()
    {
        //NOT DO NOTHING
    }

    private IEnumerator LoadingBar()
    {
        float timer = 0;

        while (timer < 3.5f)
        {
            timer += Time.deltaTime;
            // Divided by less than the duration, so the bar is full at about 2.95 s while the loop
            // runs to 3.5 s.
            m_loadingSlider.value = timer / 2.95f;
            yield return null;
        }
    }
}
