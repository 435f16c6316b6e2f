/*
 * Wraps a rewarded-video ad service (TGSDK) behind an in-game button that grants coins. Awake
 * initializes the service, registers its callbacks and preloads an ad; each time the component is
 * enabled the button is shown only if an ad is ready. Tapping starts the ad, disables the button
 * and raises a blocking panel. Any ad callback then re-enables the button, hides it and removes
 * the panel, and only a reward success adds 10 coins to the shop and shows "+10". TestLog appends
 * timestamped status lines to an optional debug text.
 */
using UnityEngine;
using Together;
using UnityEngine.UI;

public class StageAd : MonoBehaviour {
	
	[SerializeField]Button ADBtn;
	[SerializeField]Transform BlockingPannel;
	[SerializeField]Text CoinAddNumber;
	
	//广告的初始化要在这个MonoBehaviour里面手动调用，因为启动的时候找不到预制好的MonoBehaviour
	
	[SerializeField] bool DebugMod;
	[SerializeField] Text Test;
	
	const string APP_ID = "YOUR_TGSDK_APP_ID";//华为AW的应用ID
	const string SCENE_ID = "YOUR_TGSDK_SCENE_ID";//华为AW的场景ID
	
	
	void Awake(){
        
		TGSDK.SetDebugModel(DebugMod);
        TGSDK.Initialize(APP_ID);
		
		// Preload results are only logged; readiness is checked later through CouldShowAd.
		TGSDK.PreloadAdSuccessCallback = ret => {
            TestLog("广告预加载成功 " + ret);
        };
        TGSDK.PreloadAdFailedCallback = error => {
            TestLog("广告预加载失败 " + error);
        };
        TGSDK.AdShowSuccessCallback = OnAdShowSuccess;
        TGSDK.AdShowFailedCallback = OnAdShowFailed;
        TGSDK.AdCompleteCallback = OnAdComplete;
        TGSDK.AdCloseCallback = OnAdClose;
        TGSDK.AdClickCallback = OnAdClick;
        TGSDK.AdRewardSuccessCallback = OnAdRewardSuccess;
        TGSDK.AdRewardFailedCallback = OnAdRewardFailed;
		
		TGSDK.PreloadAd();
		TestLog("尝试预加载广告");
		
    }

    void OnEnable() {
		// Checked on every enable, so the button reflects ad readiness each time this screen
		// opens.
		if(TGSDK.CouldShowAd(SCENE_ID)){
			EnableBtn();
			ShowBtn();
			TestLog("广告准备好了");
		}else{
			HideBtn();
			TestLog("广告没有准备好 CouldShowAd(SCENE_ID) == false");
		}
		UnBlock();
		
		HideAddCoinNumber();
    }

    /// <summary>
    /// Resets the button, panel and coin label so a later enable starts from a clean view.
    /// </summary>
    void OnDisable() {
		HideBtn();
		UnBlock();
		HideAddCoinNumber();
    }

    public void TryWatchAD() {
        // If no ad is ready, the tap does nothing.
        if (TGSDK.CouldShowAd(SCENE_ID)) {
            TGSDK.ShowAd(SCENE_ID);
			DisableBtn();
			Block();
        }
    }

    public void OnAdShowSuccess(string ret) {
        HandleShowResult(false);
    }

    public void OnAdShowFailed(string error) {
        HandleShowResult(false);
    }

    public void OnAdComplete(string ret) {
        HandleShowResult(false);
    }

    public void OnAdClose(string ret) {
        HandleShowResult(false);
    }

    public void OnAdClick(string ret) {
        HandleShowResult(false);
    }

    public void OnAdRewardSuccess(string ret) {
        HandleShowResult(true);
    }

    public void OnAdRewardFailed(string error) {
        HandleShowResult(false);
    }

    /// <summary>
    /// Every callback ends the ad flow, so cleanup may run several times per ad; coins come only
    /// from the reward-success call.
    /// </summary>
    private void HandleShowResult(bool success) {
        if (success) {
            ShowAddCoinNumber();
			Stage.Main.TheShop.AddCoin(10);
        }
        EnableBtn();
		// The button stays hidden until the next OnEnable finds an ad ready.
		HideBtn();
		UnBlock();
    }

    private void TestLog(string msg) {
        if (Test) {
            Test.text += "\n(" + Time.time.ToString("0.0") + "s) " + msg;
            // Keeps only the last 5000 characters so the log text cannot grow without bound.
            if (Test.text.Length > 5000) {
                Test.text = Test.text.Substring(Test.text.Length - 5000);
            }
        }
    }
	
	void ShowBtn (){
		ADBtn.gameObject.SetActive(true);
	}
	void HideBtn(){
		ADBtn.gameObject.SetActive(false);
	}
	void EnableBtn(){
		ADBtn.interactable = true;
	}
	void DisableBtn(){
		ADBtn.interactable = false;
	}
	void Block(){
		BlockingPannel.gameObject.SetActive(true);
	}
	void UnBlock(){
		BlockingPannel.gameObject.SetActive(false);
	}
	void ShowAddCoinNumber(){
		// Matches the 10 coins granted in HandleShowResult.
		CoinAddNumber.text = "+10";
		CoinAddNumber.gameObject.SetActive(true);
	}
	void HideAddCoinNumber(){
		CoinAddNumber.text = string.Empty;
		CoinAddNumber.gameObject.SetActive(false);
	}
	
}
