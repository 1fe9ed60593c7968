/*
 * Bridges the store library and the game. The first instance survives scene loads, subscribes
 * static handlers to store events and initializes the store once with ZCStoreAssets. A purchase
 * shows a loading tip, credits the pack through ShopData, grants the no_ads item, refreshes the
 * coin or gem UI in whichever scene GameGlobal names, and reports to analytics; a refund reverses
 * the credit. The instance methods wrap StoreInventory for coin and gem balances, the starter
 * grant and checks against a value supplied by the caller.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;
using Soomla;

/*
 * 处理SOOMLA 预先定义好了的一些事件，提供手动调用获取数量方法。
 * 处理解除广告的物品赠送
 * 在支付完成时自动刷新金币数量控件values
 */
public class ZCStoreEventHandler : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Start; any later copy destroys itself.
    /// </summary>
    private static ZCStoreEventHandler _instance =  null;
    public static ZCStoreEventHandler Instance
    {
        get
        {
            return _instance;
        }
    }

    //处理只初始化一次
    private static bool isInitialized = false;

    //save obtain user points of current use 用户当前游戏一次消耗的物品数量
    public static int userPoints = 0;

    //disable or enable points system  
    public static bool isPointsClosed = false; 
    //define exchangeType for points system
    public static string exchangeType = string.Empty;

    private static Dictionary<string, int> eh;

    private static Dictionary<string, int> ei;

    //处理事件
    void Start()
    {
        // A duplicate returns before subscribing, so each handler is attached only once.
        if (_instance == null)//if doesn't exist, we are the ONE :)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);//store我们的这些事件
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        //处理事件
        //1.Store发起请求获取可用的市场物品
        StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
        //2.购买一个物品之前通知JAVA
        StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
        //3.购买成功事件处理
        StoreEvents.OnMarketPurchase += onMarketPurchase;
        //4.购买失败事件处理
        StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
        //5.退货事件处理
        StoreEvents.OnMarketRefund += onMarketRefund;

        //6.Store发起请求，JAVA不支持Store
        StoreEvents.OnBillingSupported += onBillingSupported;
        //7.JAVA不支持Store status
        StoreEvents.OnBillingNotSupported += onBillingSupported;
        //8.Sotre汇报未知错误
        StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;


        //9.如果IabService是可用的，发送事件到actor
        StoreEvents.OnIabServiceStarted += onIabServiceStarted;
        //10 如果IabService是不可用的，或者连接已经断开，发送事件到actor
        StoreEvents.OnIabServiceStopped += onIabServiceStopped;

        // The static flag means SoomlaStore.Initialize runs at most once per process.
        if (!isInitialized)
        {
            SoomlaStore.Initialize(new ZCStoreAssets());
            isInitialized = true;
        }
    }

    /// <summary>
    /// 没有广告标识
    /// </summary>
    private static void AdsHandler() 
    {
        // Gives one no_ads only when the balance is 0, so any market purchase turns ads off and
        // this path never raises the balance above 1.
        int itemBalance = StoreInventory.GetItemBalance("no_ads");
        if (itemBalance > 0)
        {
            return;
        }
        else 
        {
            StoreInventory.GiveItem("no_ads", 1);
        }
    }
    /// <summary>
    /// 获取物品对应的数量
    /// </summary>
    private static int GetItemNumData(string itemId,bool isRefund) 
    {
        // The amounts mirror the pack sizes in ZCStoreAssets. Ids containing "coin" use the coin
        // table and all others the gem table; an unmatched id such as discount_goods1 yields 0.
        // With isRefund the sign flips, so packgem_two gives -200.
        int num = 0; 
        //购买物品赠送相对应的数量
        if (itemId.IndexOf("coin") != -1)
        {
            switch (itemId)
            {
                case ZCStoreAssets.ZC2_PACK_COIN_ZERO_ID: num = 1000; break;
                case ZCStoreAssets.ZC2_PACK_COIN_ONE_ID: num = 3000; break;
                case ZCStoreAssets.ZC2_PACK_COIN_TWO_ID: num = 20000; break;
                case ZCStoreAssets.ZC2_PACK_COIN_THREE_ID: num = 48000; break;
                case ZCStoreAssets.ZC2_PACK_COIN_FOUR_ID: num = 120000; break;
                case ZCStoreAssets.ZC2_PACK_COIN_FIVE_ID: num = 400000; break;
                case ZCStoreAssets.ZC2_PACK_COIN_SIX_ID: num = 8000; break;
            }
        }
        else 
        {
            switch (itemId)
            {
                case ZCStoreAssets.ZC2_PACK_GEM_ZERO_ID: num = 10; break;
                case ZCStoreAssets.ZC2_PACK_GEM_ONE_ID: num = 30; break;
                case ZCStoreAssets.ZC2_PACK_GEM_TWO_ID: num = 200; break;
                case ZCStoreAssets.ZC2_PACK_GEM_THREE_ID: num = 480; break;
                case ZCStoreAssets.ZC2_PACK_GEM_FOUR_ID: num = 1200; break;
                case ZCStoreAssets.ZC2_PACK_GEM_FIVE_ID: num = 4000; break;
                case ZCStoreAssets.ZC2_PACK_GEM_SIX_ID: num = 80; break;
            }
        }

        if (isRefund) 
        {
            return num * -1;
        }

        return num;
    }


    /// <summary>
    /// 显示购买数量飞入动画
    /// </summary>
    private static void ShowNumFly(string itemId, bool isRefund) 
    {
        //购买完成商店动画显示
        if (GameGlobal.GetLoadName() == GameGlobal.SHOP)
        {
            if (itemId.Contains("coin"))
            {
                ShopInit.Instance.Money. ShowCoinNumFly(GetItemNumData(itemId, isRefund));
            }
            else 
            {
                //显示石头购买完成飞入
                ShopInit.Instance.Money. ShowStoneNumFly(GetItemNumData(itemId, isRefund));
            }
        }
    }

    /// <summary>
    /// 添加物品后刷新现在的Values
    /// </summary>
    private static void RefreshCoinAndGemNum(string type)
    {
        //刷新数量
        if (GameGlobal.GetLoadName() == GameGlobal.SHOP)
        {
            if (type.Contains("coin"))
            {
                ShopInit.Instance.Money.RefreshCoinNum();
            }
            else
            {
                ShopInit.Instance.Money.RefreshStoneNum();
            }
            ShopInit.Instance.SoundBuy.Play();
        }
        if (GameGlobal.GetLoadName() == GameGlobal.FIGHT)
        {
            //刷新次数和数量
            if (type.Contains("coin"))
            {
                SceneManager.Instance().RefreshMoneyValue();
            }
            else
            {
                SceneManager.Instance().RefreshDiamandValue();
            }
            SceneManager.Instance().MoneySuccessAudio.Play();
        }
    }

    //当Store发出请求获取可用物品的时候获取其响应的数据
    public static void onSoomlaStoreInitialized()
    {
        // Starts the billing service in the background as soon as the store reports that it is
        // initialized.
        SoomlaStore.StartIabServiceInBg();
    }

    //当检测购买按钮开始执行购买处理 pvi 虚拟物品信息
    public static void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        // The tip shown here is hidden again by the purchase or cancel handler.
        ApplicationManager.Instance.ShowLoadingTip();
        //日志统计,如果购买失败，流失点为此
        AnalyticsEventHandler.Instance.PurchaseStart(pvi.ItemId);
    }
    //购买物品成功事件
    public static void onMarketPurchase(PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
    {
        // The order is: hide the tip, grant no_ads, credit through ShopData.Purchase, refresh the
        // UI, play the fly-in, then log completion.
        string itemId = pvi.ItemId;
        //加载界面消除
        ApplicationManager.Instance.HideLoadingTip();
        AdsHandler();
        //通过API往账户赠送物品（除了广告之外要十分注意，广告可以多次购买）
        ShopData.Instance.Purchase(itemId);
        //更新金币或者石头UI
        RefreshCoinAndGemNum(itemId);
        //显示飞入动画
        ShowNumFly(itemId, false);
        //日志统计
        AnalyticsEventHandler.Instance.PurchaseComplete(itemId);
    }
    //购买物品失败事件
    public static void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
    {
        //加载界面消除
        ApplicationManager.Instance.HideLoadingTip();
    }
    //退款处理
    public static void onMarketRefund(PurchasableVirtualItem pvi)
    {
        string itemId = pvi.ItemId;
        int restCoin = 0;
        int restStone = 0;

        //Remove item
        StoreInventory.TakeItem(itemId, 1);
        // One no_ads is taken as well, so IsShowAds turns true again when the balance was 1.
        StoreInventory.TakeItem("no_ads", 1);

        AnalyticsEventHandler.Instance.Refund(itemId);

        // Abs undoes the refund sign: packcoin_one gives -3000, so 3000 coins are consumed. The
        // literal "coin" and "gem" strings steer RefreshCoinAndGemNum to the right branch.
        int num = Mathf.Abs(GetItemNumData(itemId,true));
        if (itemId.IndexOf("coin") != -1)
        {
            ShopData.Instance.ConsumeCoin(num, out restCoin, false);
            RefreshCoinAndGemNum("coin");
        }
        else
        {
            ShopData.Instance.ConsumeStone(num, out restStone, false);
            RefreshCoinAndGemNum("gem");
        }
        // The fly-in gets the negative amount, because refunds pass isRefund as true.
        ShowNumFly(itemId, true);
    }
    //market支持事件
    public static void onBillingSupported()
    {
    }

    //market不支持事件
    public static void onBillingNotSupported()
    {
    }

    //Sotre错误事件处理
    public static void onUnexpectedErrorInStore(string message)
    {
    }

    //当Store的请求服务正常的时候执行的事件（接受到Java发送的请求状态码 REQUEST_SUCCESS_STATUS_CODE 0）
    public static void onIabServiceStarted()
    {
        Debug.Log("Iab Service Started.....");
    }

    //Store发出的请求错误未知事件响应 状态码（ -1000 ）
    public static void onIabServiceStopped()
    {
        Debug.Log("Iab Sevice Stop.......");
    }

    /// <summary>
    /// ConsumeCoin, ConsumeGem, ObtainCoin, ObtainGem and the Get methods below are thin wrappers
    /// over StoreInventory, keyed by the currency ids in ZCStoreAssets.
    /// </summary>
    public void ConsumeCoin(int coin_num)
    {
        StoreInventory.TakeItem(ZCStoreAssets.ZC2_CURRENCY_COIN_ID, coin_num);
    }

    public void ConsumeGem(int gem_num)
    {
        StoreInventory.TakeItem(ZCStoreAssets.ZC2_CURRENCY_GEM_ID, gem_num);
    }

    public void ObtainCoin(int coin_num)
    {
        StoreInventory.GiveItem(ZCStoreAssets.ZC2_CURRENCY_COIN_ID, coin_num);
    }

	public void ObtainGem(int gem_num)
	{
		StoreInventory.GiveItem(ZCStoreAssets.ZC2_CURRENCY_GEM_ID, gem_num);
	}

    public int GetCoinNum()
    {
        return StoreInventory.GetItemBalance(ZCStoreAssets.ZC2_CURRENCY_COIN_ID);
    }

	public int GetGemNum()
	{
		return StoreInventory.GetItemBalance(ZCStoreAssets.ZC2_CURRENCY_GEM_ID);
    }



    /// <summary>
    /// Starter grant of 2000 coins and 20 gems, called by GameGlobal.FirstGo on a first open.
    /// </summary>
    public void NewPlayerGive() 
    {
        StoreInventory.GiveItem(ZCStoreAssets.ZC2_CURRENCY_COIN_ID, 2000);
        StoreInventory.GiveItem(ZCStoreAssets.ZC2_CURRENCY_GEM_ID, 20);

    }

    /// <summary>
    /// 是否去除广告
    /// </summary>
    public bool IsShowAds() 
    {
        // Ads show only while no no_ads item is held.
        int itemBalance = StoreInventory.GetItemBalance(ZCStoreAssets.NO_ADS_ID);
        if (itemBalance > 0)
        {
            return false;
        }
        return true;
    }

    #region 校验store系统的数据是否被修改
    /// <summary>
    /// 校验金币的数量
    /// </summary>
    /// <param name="txt_coindata">PlayerPrefab文件加密的金币数量</param>
    public int VerifyCoinData(int txt_coindata)
    {
        // The store balance wins: a mismatch with the caller's value is reported as DataDirty(0),
        // but the store balance is returned either way.
        int item_coindata = GetCoinNum();
        if (txt_coindata != item_coindata)
        {
            AnalyticsEventHandler.Instance.DataDirty(0);
        }
        return item_coindata;
    }

    /// <summary>
    /// 校验石头数
    /// </summary>
    /// <param name="txt_gemdata">PlayerPrefab文件加密的石头数量</param>
    public int VerifyGemData(int txt_gemdata)
    {
        // Same check for gems, reported as DataDirty(1).
        int item_gemdata = GetGemNum();
        if (txt_gemdata != item_gemdata)
        {
            AnalyticsEventHandler.Instance.DataDirty(1);
        }
        return item_gemdata;
    }
    #endregion
}
