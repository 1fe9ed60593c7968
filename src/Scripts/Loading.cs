/*
 * Drives the Loading scene. Start asks GameGlobal for a destination; when not switching scenes,
 * Update scales the logo down and hides it about 2.5 s in, setting IsReady. Once IsSwitchSence or
 * IsReady holds and the logo is hidden, LoadingSence starts the loadScene coroutine a single time.
 * That coroutine lights progress bars with short random pauses and then loads
 * GameGlobal.GetLoadName().
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{

	private float fps = 10f;
    //目前游戏进度
	int progress = 0;
	float time = 0;
    //主角路进度显示
	public string LabelProcess = "Loading... ";

    public GameObject LogoLoading;

    public GameObject BackLoading;

    //显示进度条

    public GameObject Loading20;
    public GameObject Loading30;
    public GameObject Loading40;

    public GameObject Loading50;
    public GameObject Loading60;
    public GameObject Loading70;

    public GameObject Loading90;

    public bool IsReady;
    public bool IsRun;

    void Awake()
    {
        //设置帧率
        Application.targetFrameRate = 30;
    }

    // Use this for initialization
    void Start()
    {
        GameGlobal.currentSceneName = "Loading";
        GameGlobal.FirstGo(LogoLoading);
        
    }

    IEnumerator loadScene()
    {
        ShowProgress(25);
        yield return new WaitForSeconds(Random.Range(0.4f, 0.6f));

        ShowProgress(35);
        yield return new WaitForSeconds(Random.Range(0.5f, 0.7f));

        ShowProgress(45);
        yield return new WaitForSeconds(Random.Range(0.3f, 0.5f));

        ShowProgress(55);
        yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));

        ShowProgress(65);
        
        // Progress peaks at 65, so bars through Loading60 are lit before the level loads.
        Application.LoadLevel(GameGlobal.GetLoadName());
        yield return null;
    }        
    // Update is called once per frame
    void Update()
    {

        //每次加载都要显示LOG
        if (!GameGlobal.IsSwitchSence)
        {
            ShowLogo();
            HideLogo();
        }

        // IsRun keeps the coroutine from being started more than once.
        if (!IsRun)
        {
            if (GameGlobal.IsSwitchSence || IsReady)
            {
                LoadingSence();
            }
        }
    }

    private float logoscale = 2f;
    bool state = false;
    void ShowLogo()
    {
        // The scale stays 2 until 0.2 s, then follows 2 minus level time: at 0.5 s it is 1.5, and
        // from 1 s on it is clamped to 1, which stops further updates.
        if (logoscale != 1f && LogoLoading.activeSelf)
        {
            if (Time.timeSinceLevelLoad >= 0.2f)
            {
                state = true;
            }

            if (state)
            { 
                state = false;

                logoscale = 2f - Time.timeSinceLevelLoad;
            }

            if (logoscale <= 1f)
            {
                logoscale = 1f;
            }

            LogoLoading.transform.localScale = new Vector3(logoscale, logoscale, logoscale);

        }
    }

    void LoadingSence()
    {
        //第一次加载图片
        if (!LogoLoading.activeSelf && BackLoading.activeSelf)
        {
            GameGlobal.IsSwitchSence = true;
            IsRun = true;

            StartCoroutine(loadScene());
        }
    }

    void HideLogo()
    {
        // The hide only happens if a frame lands between 2.5 s and 3 s of level time; IsReady then
        // lets Update start loading.
        if (Time.timeSinceLevelLoad > 2.5f 
            && Time.timeSinceLevelLoad < 3f
            && LogoLoading.activeSelf)
        {
            LogoLoading.SetActive(false);
            IsReady = true;
        }
    }

    /// <summary>
    /// 显示游戏进度
    /// </summary>
    /// <param name="progress"></param>
    void ShowProgress(int progress)
    {
        // The thresholds are strict: 25 lights Loading20, 35 adds Loading30, and so on.
        if (progress > 20 && !Loading20.activeSelf)
        {
            Loading20.SetActive(true);
        }

        if (progress > 30 && !Loading30.activeSelf)
        {
            Loading30.SetActive(true);
        }

        if (progress > 40 && !Loading40.activeSelf)
        {
            Loading40.SetActive(true);
        }

        if (progress > 50 && !Loading50.activeSelf)
        {
            Loading50.SetActive(true);
        }

        if (progress > 60 && !Loading60.activeSelf)
        {
            Loading60.SetActive(true);
        }

        if (progress > 70 && !Loading70.activeSelf)
        {
            Loading70.SetActive(true);
        }

        if (progress > 90 && !Loading90.activeSelf)
        { 
            Loading90.SetActive(true);
        }
    }
}
