/*
 * Drives the main menu scene: on start it seeds default PlayerPrefs, updates the daily visit
 * streak, localizes the logo and labels, signs in to the Play Games platform and reports pending
 * achievements, and creates ad, purchase, sound and music objects that persist across scenes. It
 * then decides whether to show the rate prompt or one of two promotion panels, using timestamps
 * stored in PlayerPrefs. A background thread checks internet access and stores the result in
 * static fields on Game. Button handlers load other scenes, open store pages, or start an Android
 * share intent whose coin reward is paid when the app resumes.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

        public class Menu : MonoBehaviour
        {
            public GameObject AdmobPrefab, IAPPrefab, SoundPrefab, MusicPrefab, MainPanel, LoadingPanel, ShareBtn, CoinsBonus, FogPanel, RatePanel, AdPanel, RbAdPanel;
            /// <summary>
            /// Static so that returning to the menu scene reuses the persistent sound and music
            /// objects instead of creating duplicates.
            /// </summary>
            public static GameObject soundGO, musicGO;
            public static int exitCounter;
            public GoogleAnalyticsV4 googleAnalytics;
            /// <summary>
            /// Set once by Update while the splash screen is showing; nothing in this class reads
            /// it.
            /// </summary>
            public static bool started;
            /// <summary>
            /// Set by OnShare and checked in OnApplicationPause, so the share reward is only paid
            /// on a resume that follows a share.
            /// </summary>
            private bool shared;
            public UILabel rateHeader, rateNotNow, rateDo, AdText, AdPlayText, AdRbPlayText;
            public UISprite PromoBtn;
            /// <summary>
            /// Must be true for the rate prompt in Start to appear; this class only reads it.
            /// </summary>
            public static bool played;

            /// <summary>
            /// Points at the most recent Menu whose Start has run.
            /// </summary>
            public static Menu instance = null;

            /// <summary>
            /// Static, so it survives scene reloads: once Start shows a promotion panel it clears
            /// this flag, and no further panel appears until the process restarts.
            /// </summary>
            public static bool showAd = true;

            void Start()
            {
                // Assigned first so code reached through the static field sees this menu as soon
                // as Start begins.
                instance = this;
                googleAnalytics.LogScreen("Menu");
                exitCounter = 0;
                // Runs CheckConnection off the main thread because GetHtmlFromUri blocks until the
                // request finishes or fails.
                Thread connection = new Thread(CheckConnection);
                connection.Start();
                // Each missing key is written with a default so later GetInt and GetString calls
                // in this and other scenes read a stored value; existing values are never
                // overwritten.
                if (!PlayerPrefs.HasKey("EasyDone"))
                    PlayerPrefs.SetInt("EasyDone", 0);
                if (!PlayerPrefs.HasKey("NormalDone"))
                    PlayerPrefs.SetInt("NormalDone", 0);
                if (!PlayerPrefs.HasKey("HardDone"))
                    PlayerPrefs.SetInt("HardDone", 0);
                if (!PlayerPrefs.HasKey("VeryHardDone"))
                    PlayerPrefs.SetInt("VeryHardDone", 0);
                if (!PlayerPrefs.HasKey("EasyHardDone"))
                    PlayerPrefs.SetInt("EasyHardDone", 0);
                if (!PlayerPrefs.HasKey("NormalHardDone"))
                    PlayerPrefs.SetInt("NormalHardDone", 0);
                if (!PlayerPrefs.HasKey("EasyInvisDone"))
                    PlayerPrefs.SetInt("EasyInvisDone", 0);
                if (!PlayerPrefs.HasKey("NormalInvisDone"))
                    PlayerPrefs.SetInt("NormalInvisDone", 0);
                if (!PlayerPrefs.HasKey("HardInvisDone"))
                    PlayerPrefs.SetInt("HardInvisDone", 0);
                if (!PlayerPrefs.HasKey("EasyGreedy"))
                    PlayerPrefs.SetInt("EasyGreedy", 0);
                if (!PlayerPrefs.HasKey("Score"))
                    PlayerPrefs.SetInt("Score", 0);
                if (!PlayerPrefs.HasKey("Money"))
                    PlayerPrefs.SetInt("Money", 0);
                if (!PlayerPrefs.HasKey("NoAd"))
                    PlayerPrefs.SetInt("NoAd", 0);
                if (!PlayerPrefs.HasKey("Turns"))
                    PlayerPrefs.SetInt("Turns", 0);
                if (!PlayerPrefs.HasKey("TipsUsed"))
                    PlayerPrefs.SetInt("TipsUsed", 0);
                // Seeded with today's short date, so a first launch counts as an ordinary same-day
                // visit and the streak block below is skipped.
                if (!PlayerPrefs.HasKey("LastVisit"))
                    PlayerPrefs.SetString("LastVisit", DateTime.Now.ToShortDateString());
                if (!PlayerPrefs.HasKey("LastVisitCount"))
                    PlayerPrefs.SetInt("LastVisitCount", 1);
                if (!PlayerPrefs.HasKey("Clockwise"))
                    PlayerPrefs.SetInt("Clockwise", 0);
                // A new player starts with house0 selected and marked as owned (value 1).
                if (!PlayerPrefs.HasKey("CurrentHouse"))
                    PlayerPrefs.SetString("CurrentHouse", "house0");
                if (!PlayerPrefs.HasKey("house0"))
                    PlayerPrefs.SetInt("house0", 1);
                if (!PlayerPrefs.HasKey("animEnabled"))
                    PlayerPrefs.SetInt("animEnabled", 1);

                // The coin bonus badge stays visible until the Shared key has been written by
                // OnShare.
                CoinsBonus.SetActive(!PlayerPrefs.HasKey("Shared"));

                // Streak update runs only on the first menu start of a calendar day, compared as
                // short date strings.
                if (Convert.ToDateTime(PlayerPrefs.GetString("LastVisit")).ToShortDateString() != DateTime.Now.ToShortDateString())
                {
                    // LastVisit holds a bare date (midnight), so LastVisit plus one day equals
                    // today only when the last visit was yesterday. Example: last visit Monday,
                    // today Tuesday gives Tuesday < Tuesday, false, so the count goes up; today
                    // Wednesday gives Tuesday < Wednesday, true, so it resets to 1.
                    if (Convert.ToDateTime(PlayerPrefs.GetString("LastVisit")).AddDays(1) < Convert.ToDateTime(DateTime.Now.ToShortDateString()))
                    {
                        PlayerPrefs.SetInt("LastVisitCount", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("LastVisitCount", PlayerPrefs.GetInt("LastVisitCount") + 1);
                    }

                    // Passes the updated LastVisitCount key and the threshold 5 to the shared
                    // achievement check.
                    Game.CheckAchievement("AchVisits", "LastVisitCount", 5, "ACHIEVEMENT_ID_VISITS");

                    // Stored after the count change so the same day is not counted twice.
                    PlayerPrefs.SetString("LastVisit", DateTime.Now.ToShortDateString());
                }

                // NoAd equal to 1 disables ads; Tutorialed depends only on whether the Tut key
                // exists, not on its value.
                Game.NoAd = PlayerPrefs.GetInt("NoAd") == 1;
                Game.Tutorialed = PlayerPrefs.HasKey("Tut");

                // Picks the logo sprite by system language; the VK button stays visible only for
                // Ukrainian and Russian. Portuguese and Brazilian reuse the Spanish sprite.
                if (Application.systemLanguage.ToString() == "Ukrainian")
                {
                    GameObject.Find("logo").GetComponent<UISprite>().spriteName = "connect_ua";
                }
                else if (Application.systemLanguage.ToString() == "Russian")
                {
                    GameObject.Find("logo").GetComponent<UISprite>().spriteName = "connect_ru";
                }
                else if (Application.systemLanguage.ToString() == "Polish")
                {
                    GameObject.Find("VKBtn").SetActive(false);
                    GameObject.Find("logo").GetComponent<UISprite>().spriteName = "connect_pl";
                }
                else if (Application.systemLanguage.ToString() == "Spanish")
                {
                    GameObject.Find("VKBtn").SetActive(false);
                    GameObject.Find("logo").GetComponent<UISprite>().spriteName = "connect_es";
                }
                else if (Application.systemLanguage.ToString() == "Portuguese" || Application.systemLanguage.ToString() == "Brazilian")
                {
                    GameObject.Find("VKBtn").SetActive(false);
                    GameObject.Find("logo").GetComponent<UISprite>().spriteName = "connect_es";
                }
                else
                {
                    GameObject.Find("VKBtn").SetActive(false);
                    GameObject.Find("logo").GetComponent<UISprite>().spriteName = "connect_en";
                }
                rateHeader.text = Localizations.Strings["rateHeader"];
                rateNotNow.text = Localizations.Strings["rateNotNow"];
                rateDo.text = Localizations.Strings["rateDo"];
                // Resizes the logo to its newly chosen sprite; this must follow the sprite swap
                // above.
                GameObject.Find("logo").GetComponent<UISprite>().MakePixelPerfect();

                // Relies on Awake having activated the Play Games platform, which happens before
                // Start. On a successful sign-in, each locally earned achievement that was not yet
                // reported is sent through LateAch.
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        LateAch("AchVisits", "ACHIEVEMENT_ID_VISITS");

                        LateAch("AchScore50000", "ACHIEVEMENT_ID_SCORE_50000");
                        LateAch("AchScore20000", "ACHIEVEMENT_ID_SCORE_20000");
                        LateAch("AchScore", "ACHIEVEMENT_ID_SCORE");
                        LateAch("AchScore5000", "ACHIEVEMENT_ID_SCORE_5000");
                        LateAch("AchScore1000", "ACHIEVEMENT_ID_SCORE_1000");

                        LateAch("Ach5x5", "ACHIEVEMENT_ID_5X5");
                        LateAch("Ach7x7", "ACHIEVEMENT_ID_7X7");
                        LateAch("Ach9x9", "ACHIEVEMENT_ID_9X9");
                        LateAch("Ach5x5h", "ACHIEVEMENT_ID_5X5_HARD");
                        LateAch("Ach7x7h", "ACHIEVEMENT_ID_7X7_HARD");
                        LateAch("Ach9x9h", "ACHIEVEMENT_ID_9X9_HARD");
                        LateAch("Ach5x5Invis", "ACHIEVEMENT_ID_5X5_INVIS");
                        LateAch("Ach7x7Invis", "ACHIEVEMENT_ID_7X7_INVIS");
                        LateAch("Ach9x9Invis", "ACHIEVEMENT_ID_9X9_INVIS");
                        LateAch("AchMoney", "ACHIEVEMENT_ID_MONEY");
                        LateAch("AchTips", "ACHIEVEMENT_ID_TIPS");
                        LateAch("AchTurns", "ACHIEVEMENT_ID_TURNS");
                        LateAch("AchTurns15000", "ACHIEVEMENT_ID_TURNS_15000");
                        LateAch("AchHouses", "ACHIEVEMENT_ID_HOUSES");
                    }
                });

                // Game.admob and Game.iap are static, so the prefabs are instantiated only the
                // first time the menu runs, and DontDestroyOnLoad keeps them alive through later
                // scene loads.
                if (Game.admob == null)
                {
                    GameObject admGO = (GameObject)Instantiate(AdmobPrefab);
                    Game.admob = admGO.GetComponent<Admob>();
                }
                if (Game.iap == null)
                {
                    GameObject iapGO = (GameObject)Instantiate(IAPPrefab);
                    Game.iap = iapGO.GetComponent<IAP>();
                }
                DontDestroyOnLoad(Game.admob.gameObject);
                DontDestroyOnLoad(Game.iap.gameObject);
                // Ads load only when not disabled and after the FirstAd key exists. The banner is
                // requested only if none exists yet, while an interstitial is requested on every
                // menu start.
                if (!Game.NoAd && PlayerPrefs.HasKey("FirstAd"))
                {
                    if (Admob.bannerView == null)
                    {
                        Game.admob.RequestBanner();
                    }
                    Game.admob.RequestInterstitial();
                }
                // The names Sound and Music matter because the button handlers locate the sound
                // object by GameObject.Find("Sound").
                if (soundGO == null)
                {
                    soundGO = (GameObject)Instantiate(SoundPrefab);
                    soundGO.name = "Sound";
                    DontDestroyOnLoad(soundGO);
                }
                if (musicGO == null)
                {
                    musicGO = (GameObject)Instantiate(MusicPrefab);
                    musicGO.name = "Music";
                    DontDestroyOnLoad(musicGO);
                }
                // Seeded three days in the past so that on a first launch the date plus three days
                // is already earlier than now, making the panel eligible as soon as the Turns
                // condition is met.
                if(!PlayerPrefs.HasKey("AdDate"))
                {
                    PlayerPrefs.SetString("AdDate", DateTime.Now.AddDays(-3).ToString());
                }
                if (!PlayerPrefs.HasKey("AdRbDate"))
                {
                    PlayerPrefs.SetString("AdRbDate", DateTime.Now.AddDays(-3).ToString());
                }
                // The rate prompt appears only if the player has not rated, played is set and
                // Turns exceeds 500, and then at most once every two days: a prompt shown Monday
                // at 10:00 cannot reappear before Wednesday at 10:00, because RateSug is stamped
                // each time it appears.
                if (!PlayerPrefs.HasKey("Rated") && played && PlayerPrefs.GetInt("Turns") > 500)
                {
                    if(!PlayerPrefs.HasKey("RateSug") || Convert.ToDateTime(PlayerPrefs.GetString("RateSug")).AddDays(2) < DateTime.Now)
                    {
                        FogPanel.SetActive(true);
                        RatePanel.GetComponent<TweenScale>().enabled = true;
                        PlayerPrefs.SetString("RateSug", DateTime.Now.ToString());
                    }
                }

                AdText.text = Localizations.Strings["adtext"];
                AdPlayText.text = Localizations.Strings["adplaytext"];
                AdRbPlayText.text = Localizations.Strings["adplaytext"];
                // Shows at most one promotion panel, and only after more than 250 turns. The first
                // panel is preferred when its date is over three days old; otherwise the second is
                // tried; the panel not shown is deactivated.
                if (showAd && PlayerPrefs.GetInt("Turns") > 250)
                {
                    // Each date is refreshed when its panel is shown, so the same panel returns no
                    // sooner than three days later; OnAd and OnRbAd push the date a year ahead
                    // instead.
                    if(Convert.ToDateTime(PlayerPrefs.GetString("AdDate")).AddDays(3) < DateTime.Now)
                    {
                        showAd = false;
                        PlayerPrefs.SetString("AdDate", DateTime.Now.ToString());
                        AdPanel.GetComponent<TweenScale>().PlayForward();
                        RbAdPanel.SetActive(false);
                    }
                    else if (Convert.ToDateTime(PlayerPrefs.GetString("AdRbDate")).AddDays(3) < DateTime.Now)
                    {
                        showAd = false;
                        PlayerPrefs.SetString("AdRbDate", DateTime.Now.ToString());
                        RbAdPanel.GetComponent<TweenScale>().PlayForward();
                        AdPanel.SetActive(false);
                    }
                    else
                    {
                        RbAdPanel.SetActive(false);
                        AdPanel.SetActive(false);
                    }
                }
                else
                {
                    RbAdPanel.SetActive(false);
                    AdPanel.SetActive(false);
                }
            }

            /// <summary>
            /// Coroutine that waits for the WWW request to complete and only logs the response text
            /// or the error.
            /// </summary>
            IEnumerator WaitForRequest(WWW www)
            {
                yield return www;
                if (www.error == null)
                {
                    Debug.Log("WWW Ok!: " + www.data);
                }
                else
                {
                    Debug.Log("WWW Error: " + www.error);
                }
            }

            /// <summary>
            /// Loads up to 10 all-time top public scores from the Play Games leaderboard. For the
            /// first entry above 200000, it posts a form with that player's id to a web endpoint
            /// built from the user id and stops; at most one request is sent per call.
            /// </summary>
            public void RestoreProgress()
            {
                Debug.Log("Restore");
                PlayGamesPlatform.Instance.LoadScores(
                    "LEADERBOARD_SCORE_ID",
                    LeaderboardStart.TopScores,
                    10,
                    LeaderboardCollection.Public,
                    LeaderboardTimeSpan.AllTime,
                    (LeaderboardScoreData data) =>
                    {
                        foreach (IScore score in data.Scores)
                        {
                            Debug.Log(score.value + " " + score.userID);
                            if (score.value > 200000)
                            {
                                string url = "https://www.googleapis.com/games/v1management/applications/YOUR_APPLICATION_ID/players/hidden/" + score.userID;
                                WWWForm form = new WWWForm();
                                form.AddField("applicationId", "YOUR_APPLICATION_ID");
                                form.AddField("playerId", score.userID);
                                WWW www = new WWW(url, form);
                                StartCoroutine(WaitForRequest(www));
                                break;
                            }
                        }
                    }
                );
            }

            /// <summary>
            /// Configures and activates Play Games in Awake so the platform is in place before
            /// Start calls Social.localUser.Authenticate.
            /// </summary>
            void Awake()
            {
                PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
                PlayGamesPlatform.InitializeInstance(config);
                PlayGamesPlatform.DebugLogEnabled = true;
                // Activate the Google Play Games platform
                PlayGamesPlatform.Activate();
            }

            /// <summary>
            /// Sets the static started flag the first time a frame runs while the splash screen is
            /// still showing.
            /// </summary>
            void Update()
            {
                if (!started && Application.isShowingSplashScreen)
                {
                    started = true;
                }
            }

            /// <summary>
            /// Value 1 under the achievement key means earned locally but not yet reported. A
            /// successful report stores 2, so later sign-ins skip it; a failure leaves 1 so the
            /// next sign-in retries.
            /// </summary>
            public void LateAch(string achName, string achId)
            {
                if (PlayerPrefs.HasKey(achName) && PlayerPrefs.GetInt(achName) == 1)
                {
                    Social.ReportProgress(achId, 100, (bool success) =>
                    {
                        if (success)
                        {
                            PlayerPrefs.SetInt(achName, 2);
                            Debug.Log("Ach unlocked!");
                        }
                        else
                        {
                            Debug.Log("Ach Fail!");
                        }
                    });
                }
            }

            /// <summary>
            /// Swaps to the loading panel before the synchronous scene load. Goes to the map scene
            /// once the tutorial key exists, otherwise to the game scene.
            /// </summary>
            public void OnPlay()
            {
                MainPanel.SetActive(false);
                LoadingPanel.SetActive(true);
                GameObject.Find("LoadingLabel").GetComponent<UILabel>().text = Localizations.Strings["loading"];
                GameObject.Find("Sound").GetComponent<Sound>().PlayButton();
                Application.LoadLevel(Game.Tutorialed ? "map" : "game");
            }
            /// <summary>
            /// Same loading-panel switch as OnPlay, then loads the settings scene.
            /// </summary>
            public void OnSettings()
            {
                GameObject.Find("Sound").GetComponent<Sound>().PlayButton();
                MainPanel.SetActive(false);
                LoadingPanel.SetActive(true);
                GameObject.Find("LoadingLabel").GetComponent<UILabel>().text = Localizations.Strings["loading"];
                Application.LoadLevel("settings");
            }

            /// <summary>
            /// Opens a store page in the browser or store app.
            /// </summary>
            public void OnReachBlack()
            {
                GameObject.Find("Sound").GetComponent<Sound>().PlayButton();
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.norrelin.reachblack");
            }

            /// <summary>
            /// Returns the first 80 characters of the response body when the status code is from
            /// 200 up to, but not including, 299, and an empty string otherwise. The whole buffer
            /// is appended, so on success the result is always 80 characters long, with NUL
            /// characters filling any part the body did not reach.
            /// </summary>
            public string GetHtmlFromUri(string resource)
            {
                string html = string.Empty;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(resource);
                try
                {
                    using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
                    {
                        bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
                        if (isSuccess)
                        {
                            using (StreamReader reader = new StreamReader(resp.GetResponseStream()))
                            {
                                char[] cs = new char[80];
                                reader.ReadBlock(cs, 0, cs.Length);
                                foreach (char ch in cs)
                                {
                                    html += ch;
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // Any exception from the request, response or read yields an empty string,
                    // which CheckConnection treats as no connection.
                    return string.Empty;
                }
                return html;
            }

            /// <summary>
            /// Opens the community page; the button exists only for the languages that keep VKBtn
            /// visible.
            /// </summary>
            public void OnVK()
            {
                Application.OpenURL("https://social.example/game-community");
            }

            /// <summary>
            /// Logs the share event and starts the Android share. The Shared key is written right
            /// away, but the coin reward waits for OnApplicationPause when the app resumes.
            /// </summary>
            public void OnShare()
            {
                GameObject.Find("GAv4").GetComponent<GoogleAnalyticsV4>().LogEvent("Share", "Shared", "shared", 1);//Analytics
                ShareScreenShot();
                shared = true;
                PlayerPrefs.SetInt("Shared", 1);
            }

            /// <summary>
            /// On resume after a share, pays 20 coins once per install: SharedUnpaudesed blocks any
            /// later payment, and the bonus badge is hidden because Shared now exists.
            /// </summary>
            void OnApplicationPause(bool pause)
            {
                if (pause)
                {

                }
                else if (!PlayerPrefs.HasKey("SharedUnpaudesed") && shared)
                {
                    shared = false;
                    CoinsBonus.SetActive(!PlayerPrefs.HasKey("Shared"));
                    NativeFeatues.nativeJavaClass.CallStatic("ShowToast", "+20", false);
                    PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 20);
                    PlayerPrefs.SetInt("SharedUnpaudesed", 1);
                }
            }

            /// <summary>
            /// Builds an Android ACTION_SEND intent with localized subject, title and text and a
            /// PNG attachment, then starts it from Unity's current activity.
            /// </summary>
            public void ShareScreenShot()
            {
                Texture2D tex = new Texture2D(1024, 500, TextureFormat.RGB24, true);
                tex.Apply();

                // The image bytes come from the banner_en TextAsset in Resources and are written
                // to a timestamped file so the share target can read them from disk.
                byte[] btex = Resources.Load<TextAsset>("banner_en").bytes;

                string tempPath = Path.Combine(Application.persistentDataPath, (DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png"));
                File.WriteAllBytes(tempPath, btex);

                AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
                AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
                intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
                intentObject.Call<AndroidJavaObject>("setType", "image/*");
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), Localizations.Strings["name"]);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), Localizations.Strings["name"]);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), Localizations.Strings["shareText"]);

                AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
                AndroidJavaClass fileClass = new AndroidJavaClass("java.io.File");
                AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", tempPath);
                // The attachment is passed as a file Uri built from the written path under
                // EXTRA_STREAM.
                AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
                intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);


                AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
                currentActivity.Call("startActivity", intentObject);
                Destroy(tex);
            }

            /// <summary>
            /// Setting Rated stops the prompt for good. The panel is hidden by scaling it to zero
            /// because Start opens it through its TweenScale.
            /// </summary>
            public void OnRateApp()
            {
                GameObject.Find("Sound").GetComponent<Sound>().PlayButton();
                PlayerPrefs.SetInt("Rated", 1);
                Application.OpenURL("market://details?id=com.norrelin.connecthomes");
                RatePanel.transform.localScale = new Vector3(0, 0);
                FogPanel.SetActive(false);
            }

            /// <summary>
            /// Closes the prompt without setting Rated, so it can return once the two-day RateSug
            /// interval in Start has passed.
            /// </summary>
            public void OnNotNow()
            {
                GameObject.Find("Sound").GetComponent<Sound>().PlayButton();
                FogPanel.SetActive(false);
                RatePanel.transform.localScale = new Vector3(0, 0);
            }

            /// <summary>
            /// Pushing AdDate a year ahead keeps this panel away for more than a year, since Start
            /// needs the date plus three days to be in the past.
            /// </summary>
            public void OnAd()
            {
                PlayerPrefs.SetString("AdDate", DateTime.Now.AddDays(365d).ToString());
                OnCloseAd();
                Application.OpenURL("market://details?id=com.norrelin.connectnumbers");
            }

            /// <summary>
            /// Shows the existing banner again, if there is one, before the panel is hidden.
            /// </summary>
            public void OnCloseAd()
            {
                if(Admob.bannerView != null)
                {
                    Admob.bannerView.Show();
                }
                AdPanel.SetActive(false);
            }

            /// <summary>
            /// Same as OnAd for the second panel, using AdRbDate.
            /// </summary>
            public void OnRbAd()
            {
                PlayerPrefs.SetString("AdRbDate", DateTime.Now.AddDays(365d).ToString());
                OnCloseRbAd();
                Application.OpenURL("market://details?id=com.norrelin.reachblack");
            }

            /// <summary>
            /// Same as OnCloseAd for the second panel.
            /// </summary>
            public void OnCloseRbAd()
            {
                if (Admob.bannerView != null)
                {
                    Admob.bannerView.Show();
                }
                RbAdPanel.SetActive(false);
            }

            /// <summary>
            /// Stores "main" in Shop.reffMenu before loading the shop scene.
            /// </summary>
            public void OnShop()
            {
                GameObject.Find("Sound").GetComponent<Sound>().PlayButton();
                MainPanel.SetActive(false);
                LoadingPanel.SetActive(true);
                GameObject.Find("LoadingLabel").GetComponent<UILabel>().text = Localizations.Strings["loading"];
                Shop.reffMenu = "main";
                Application.LoadLevel("shop");
            }

            /// <summary>
            /// Runs at most once per process because Game.InternetChecked is static and is set
            /// after the first check.
            /// </summary>
            public void CheckConnection()
            {
                if(!Game.InternetChecked)
                {
                    // An empty result sets Game.Internet to false. A non-empty page counts as
                    // online only if it contains the schema.org/WebPage marker; otherwise
                    // Game.Internet is left as it was.
                    string html = GetHtmlFromUri("http://google.com");
                    Game.InternetChecked = true;
                    if (html == string.Empty)
                    {
                        Game.Internet = false;
                        // no connection
                    }
                    else
                    {
                        if (!html.Contains("schema.org/WebPage"))
                        {
                            // redirecting
                        }
                        else
                        {
                            Game.Internet = true;
                            // have connection
                        }
                    }
                }
            }
        }
