/*
 * Wraps the ShareSDK plugin for sharing the game to social networks. The first instance to start
 * becomes the shared Instance and survives scene loads. It opens the SDK, registers Facebook and
 * Twitter settings and saves the share image to disk, while any later copy destroys itself. Share
 * opens the SDK menu with localized text, the store link and that image file. ShareResultHandler
 * logs the outcome and, on success, passes shareItemID to the ClickOnMe component.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// SocialEvent处理类
/// </summary>
public class SocialEventHandler : MonoBehaviour {

    private static SocialEventHandler _instance;
    public Texture2D imageToShare;

    /// <summary>
    /// 分享的商品的id
    /// </summary>
    public static string shareItemID;

    /// <summary>
    /// Stays null until the first handler's Start has run.
    /// </summary>
    public static SocialEventHandler Instance {
        get { return _instance; }
    }

    private static string imageLocalPath = string.Empty;

    void Start() {
        // Only the first instance initializes the SDK, so the plugin is opened once and duplicates
        // from reloaded scenes are destroyed.
        if (_instance == null) {
            _instance = this;
            DontDestroyOnLoad(gameObject);
            //使用Unity 打开ShareSDK
            cn.sharesdk.unity3d.ShareSDK.setCallbackObjectName("SocialEvents");
            cn.sharesdk.unity3d.ShareSDK.open("YOUR_SHARESDK_APP_KEY");
            InitPlatforms();
            WriteImgToLocal();
        } else Destroy(gameObject);
    }

    /// <summary>
    /// 初始化各个平台
    /// </summary>
    private void InitPlatforms() {
        //初始化Facebook平台
        System.Collections.Hashtable dev = new System.Collections.Hashtable();
        dev.Add("api_key", "YOUR_FACEBOOK_API_KEY");
        dev.Add("app_secret", "YOUR_FACEBOOK_APP_SECRET");
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.Facebook, dev);
        //初始化Twitter平台
        System.Collections.Hashtable twi = new System.Collections.Hashtable();
        twi.Add("consumer_key", "YOUR_TWITTER_CONSUMER_KEY");
        twi.Add("consumer_secret", "YOUR_TWITTER_CONSUMER_SECRET");
        twi.Add("redirect_uri", "http://www.studio.example");
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.Twitter, twi);

    }

    /// <summary>
    /// 显示ShareSDK自带的分享菜单
    /// </summary>
    public void Share() {
        // The store link serves as url and siteUrl and is appended to the shared text.
        string downloadUrl = "https://play.google.com/store/apps/details?id=com.example.angelsrevenge";

        System.Collections.Hashtable content = new System.Collections.Hashtable();
        content["title"] = Language.Get("SHARE_CONTENT");
        // Holds the path written by WriteImgToLocal, so Share depends on Start having run first.
        content["image"] = imageLocalPath;
        content["content"] = Language.Get("SHARE_CONTENT") + downloadUrl;
        content["description"] = Language.Get("SHARE_CONTENT");
        content["url"] = downloadUrl;
        // The SDK takes the content type as a numeric string.
        content["type"] = ((int)cn.sharesdk.unity3d.ContentType.News).ToString();
        content["siteUrl"] = downloadUrl;
        content["site"] = "iTunes";

        cn.sharesdk.unity3d.ShareResultEvent result = new cn.sharesdk.unity3d.ShareResultEvent(ShareResultHandler);
        // The menu is anchored at (300, 800) with its arrow pointing up, and results go to
        // ShareResultHandler.
        cn.sharesdk.unity3d.ShareSDK.showShareMenu(null, content, 300, 800, cn.sharesdk.unity3d.MenuArrowDirection.Up, result);
    }

    void ShareResultHandler(cn.sharesdk.unity3d.ResponseState state, cn.sharesdk.unity3d.PlatformType type, System.Collections.Hashtable shareInfo, System.Collections.Hashtable error, bool end) {
        if (state == cn.sharesdk.unity3d.ResponseState.Success) {
            print("share result :");
            print(MiniJSON.jsonEncode(shareInfo));
            // shareItemID must be set before Share is called, and an object named ClickEvent
            // carrying ClickOnMe must be in the scene.
            GameObject.Find("ClickEvent").GetComponent<ClickOnMe>().ShareCompleteHandler(shareItemID);
        } else if (state == cn.sharesdk.unity3d.ResponseState.Fail) {
            // Logs the error_code and error_msg entries from the error table.
            print("fail! error code = " + error["error_code"] + "; error msg = " + error["error_msg"]);
        } else if (state == cn.sharesdk.unity3d.ResponseState.Cancel) {
            print("share cancel....");
        }
    }

    private void WriteImgToLocal() {
        // ShareSDK的分享方法的content["image"]参数不是byte[]而是本机图片路径,
        // 因而将分享的图片预先存储在persistentDataPath里
        imageLocalPath = Application.persistentDataPath + "/shareimg.png";
        // The image is written only when no file exists yet, so a changed imageToShare does not
        // replace a file saved earlier.
        if (!System.IO.File.Exists(imageLocalPath)) {
            System.IO.File.WriteAllBytes(imageLocalPath, imageToShare.EncodeToPNG());
        }
    }

}
