/*
 * Runs a touch-driven song selection menu. Once musListX reports its table loaded, initList and
 * menuCtrl build one row object per unlocked song, and Update turns single-finger input into
 * scrolling with inertia, row taps, press-and-hold deletion, popup and panel buttons, and coin
 * unlocks. A chosen song either downloads its files through a chain of WWW requests, is prepared
 * from a local folder, or opens the ranking panel, which loadRank fills from a server or a cached
 * file. selectedSong decides which input branch Update runs, and rankRequestId lets a newer
 * loadRank stop an older one. Unity Ads or AdColony gate free plays and grant coins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Facebook;
using UnityEngine.Advertisements;

public class menuMus : MonoBehaviour
{
  protected ScreenFade clFade;
  public Texture listaES, listaEN;
  public GameObject musList, musListD, musListBot;
  /// <summary>
  /// Song table read as GetCell(row, column). Column 5 holds the numeric song id, column 7 the song
  /// kind ("0", "1" or the 9917 lookup value), column 8 the bonus marker, column 3 the unlock
  /// price, column 4 an avatar id, and columns 0 and 1 the two row labels.
  /// </summary>
  musListX songList;
  /// <summary>
  /// lSize is the number of rows currently built. rowOffset is the running slot correction used
  /// when placing rows, so row i sits at y = (i - rowOffset) * -2.5 - 1.5. A negative value pushes
  /// later rows down to make room for a double-height row; a positive value pulls them up over a
  /// row parked off to the side.
  /// </summary>
  int lSize, rowOffset;
  /// <summary>
  /// One flag per built row. While a flag is false, Update resets that row's highlight child to
  /// alpha 0.66 every frame. The array is reallocated whenever lSize changes.
  /// </summary>
  bool[] mPrint;
  /// <summary>
  /// touchHeld is true on every frame after the first of a touch that has not become a drag.
  /// tapReleased is true only on the frame such a touch ends, and handlers clear it once they
  /// consume the release.
  /// </summary>
  bool touchHeld, tapReleased;
  /// <summary>
  /// 0 lets Update run the list input branch. -1 is set when a panel or the ranking opens, which
  /// routes input to the panel branch. Otherwise it holds the row index of the song being opened.
  /// </summary>
  int selectedSong;
  Vector3 posFrame, touchStartPos;
  bool touchStarted, touchEnded;
  /// <summary>
  /// Set while the finger is on the popup's yes, delete or no button, and acted on only when
  /// tapReleased is set in the same frame. keepRowHidden stops the close step from re-enabling
  /// hiddenRowButton.
  /// </summary>
  bool yesPressed, deletePressed, noPressed, keepRowHidden;
  GameObject hiddenRowButton;
  /// <summary>
  /// inputBlockedUntil is a realtimeSinceStartup value before which the list branch ignores input;
  /// it swallows touches during popup, unlock and mode-switch animations. dy is the per-frame drag
  /// delta in world units, and velocity is the fling distance derived from it.
  /// </summary>
  float inputBlockedUntil, velocity, dy;
  Vector3 worldTouch;
  /// <summary>
  /// Target height of the list for the inertia lerp, and the distance still left to it; inertia
  /// ends once that distance drops under 0.05.
  /// </summary>
  float targetY, remainingDistance;
  Vector3 lastWorldTouch;
  float lerpTime;
  bool inertia;
  /// <summary>
  /// scrollLength is the scrollable height used to place the scrollbar. barY keeps the bar's last
  /// height, so hiding the bar only changes its x.
  /// </summary>
  float scrollLength, barY;
  bool barVisible, holdFlag;
  float lerpY;
  public GameObject audioSrc;
  /// <summary>
  /// cancelDownload is raised by dismis and polled by every wait loop in downloadSong. panelBusy
  /// blocks the panel buttons while a dismissal animation runs.
  /// </summary>
  bool cancelDownload, panelBusy;
  string dataRoot, bonusFolder;
  /// <summary>
  /// unlockedCount mirrors the persisted unlock count. lockedMarkerRow is the slot index of the
  /// marker placed after the last unlocked row; 0 means it was never placed, and scrolling then
  /// leaves the marker alone.
  /// </summary>
  int unlockedCount, lockedMarkerRow;
  bool listLoaded, listReady;
  /// <summary>
  /// viewMode is 0, 1 or 2 and is persisted. In mode 2, rows of the 9917 kind are parked aside and
  /// unlocked together with the row after them. freePlay is 1 while a free play is available and 0
  /// once more than 23 whole hours have passed since its timestamp.
  /// </summary>
  int viewMode, freePlay;
  string freePlayDate;
  TimeSpan freePlayAge;
  DateTime freePlayStart;
  public GameObject adMob, ReignServices, rankPainelGO;
  GameObject rankList;
  Button closeRankBtn, playFreeBtn, playBtn, buyFreeBtn, watchAdBtn;
  GameObject watchAdObj;
  Button loginBtn, reloadRankBtn, rankBtnFriends, rankBtnGlobal;
  /// <summary>
  /// Static so other components can see the ranking panel is up. Update returns before handling any
  /// input while it is true.
  /// </summary>
  public static bool isRankShown;
  bool rankOpen, startingSong;
  public GameObject rankObj;
  /// <summary>
  /// rankRequestId identifies the newest loadRank call, and rankLoadedType with rankSong records
  /// what the list currently shows. rankRows is how many ranking rows were filled last time.
  /// rankRowsLoaded is the line count of the response being read, and becomes the filled row count
  /// once a load finishes.
  /// </summary>
  int rankRequestId, rankLoadedType, rankRows, rankRowsLoaded;
  bool rankFullList;
  public Texture rankFoto;
  /// <summary>
  /// rankHeight is the panel height derived once from the view's corners, or 0 when that came out
  /// under 300, in which case the list is sized to its content only. rankType is 0 for the per-song
  /// global list, 1 for the friends list and 2 for the list shown without a selected song.
  /// </summary>
  int rankHeight, rankType;
  FacebookLoginController clCtrlFB;
  bool wasLandscapeLeft;
  int playerId;
  bool bonusPending;
  /// <summary>
  /// bonusPosition stays 0 until menuCtrl finds the first row carrying the marker in column 8. It
  /// then becomes 1, 2 or 3, depending on how far past unlockedCount that row lies. bonusRow is
  /// that row's index, and bonusPending stays true until the separate bonus item for position 3 has
  /// been inserted.
  /// </summary>
  int bonusPosition, bonusRow;
  bool isBonusRow, bonusAfterUnlock, rowOpen;
  /// <summary>
  /// adNetwork selects the ad provider: 0 for Unity Ads, 1 for AdColony. isReadyToShow may switch
  /// it to whichever provider has an ad ready.
  /// </summary>
  int adNetwork, today;
  float launchTime;
  GameObject adButton, libraryButton, rankInfoPanel;
  long totalScore;
  /// <summary>
  /// holdDelete marks a popup armed by a five-second hold, which shows delete instead of yes.
  /// holdTriggered lets that popup's closing release keep tapReleased. holdingRow records whether
  /// the ray hit a row this frame, so holdTime can be reset when it did not.
  /// </summary>
  bool rankHeaderSet, holdDelete, holdingRow, holdTriggered;
  float holdTime;
  GameObject fPerf, fPerfClR, fPerfPic;

  /// <summary>
  /// Space left below the last row, added to the end marker's height in scrollLimit.
  /// updateUnlockButton lowers it to 3 in one case, and switchMode raises it back to 6.
  /// </summary>
  float camYP = 6f;
  bool tapOnly = true;
  /// <summary>
  /// 999 is the sentinel for a touch that did not begin on the list; only a touch with a real start
  /// height can turn into a drag.
  /// </summary>
  float touchStartY = 999f;
  /// <summary>
  /// tappedSong is the row hit this frame (-1 for none). pendingRow is a row whose popup should
  /// open on this release, or -99 to close the open popup. openRow is the row whose popup is open,
  /// or -1 when none is.
  /// </summary>
  int tappedSong = -1, pendingRow = -1, openRow = -1;
  float barScale = 0.5f;
  NumberFormatInfo numberFormat = CultureInfo.InvariantCulture.NumberFormat;
  string networkState = string.Empty;
  string modeKey = ResourceBootstrap.LookupString(15300);
  string savedListVersion = string.Empty, storedListVersion = string.Empty;
  string deviceLang = ResourceBootstrap.LookupString(15306);
  string rankSong = "0", rankAvatarSong = "0";
  string FBconvida = ResourceBootstrap.LookupString(9358);
  string FBconvidaTit = ResourceBootstrap.LookupString(9430);
  DateTime attFB = DateTime.UtcNow;
  DateTime listRefreshTime = DateTime.UtcNow;
  string loginType = ResourceBootstrap.LookupString(12706);
  string webSite = ResourceBootstrap.LookupString(15305);
  string playerName = string.Empty;
  int myRankRow = -1;
  /// <summary>
  /// Set to 0 only after Awake has configured AdColony; that tells Update to check ad availability
  /// once two seconds have passed. Otherwise it stays 1.
  /// </summary>
  int adCheckDone = 1;
  string helpLang = string.Empty;
  bool soundAvailable = true;

  /// <summary>
  /// Configures AdColony at most once per stored day number. It skips configuration when Unity Ads
  /// is already the chosen network with an ad ready, or when the device is offline. Any exception
  /// is logged and the menu carries on.
  /// </summary>
  void Awake()
  {
    try
    {
      adNetwork = PlayerPrefs.GetInt(ResourceBootstrap.LookupString(15154));
      today = DateTime.Now.Day;
      launchTime = Time.realtimeSinceStartup;

      if (adNetwork == 0 && Advertisement.IsReady(null))
        return;
      if (Application.internetReachability == NetworkReachability.NotReachable || today == PlayerPrefs.GetInt(ResourceBootstrap.LookupString(15163)))
        return;

      // Today is recorded before Configure runs, so another load of this scene on the same day
      // skips configuration. adCheckDone = 0 arms the two-second availability check in Update.
      adCheckDone = 0;
      PlayerPrefs.SetInt(ResourceBootstrap.LookupString(15163), today);
      PlayerPrefs.Save();
      AdColony.Configure(ResourceBootstrap.LookupString(15143), ResourceBootstrap.LookupString(15133), new string[] { ResourceBootstrap.LookupString(15223) });
    }
    catch (Exception e)
    {
      Debug.LogException(e);
    }
  }

  /// <summary>
  /// Prefers the network stored in adNetwork, then falls back to whichever provider has an ad ready
  /// and makes it the new preference. Example: adNetwork is 1 and AdColony has nothing ready but
  /// Unity Ads does, so adNetwork becomes 0 and the method returns true; a following
  /// ShowAd(adNetwork) then uses Unity Ads.
  /// </summary>
  bool isReadyToShow()
  {
    if (adNetwork == 0 && Advertisement.IsReady(null))
      return true;
    if (adNetwork == 1 && AdColony.IsV4VCAvailable(ResourceBootstrap.LookupString(15223)))
      return true;
    if (Advertisement.IsReady(null))
    {
      adNetwork = 0;
      return true;
    }
    if (AdColony.IsV4VCAvailable(ResourceBootstrap.LookupString(15223)))
    {
      adNetwork = 1;
      return true;
    }
    return false;
  }

  /// <summary>
  /// Index 0 shows a Unity Ads ad and only logs its result; 1 uses AdColony's V4VC call; any other
  /// index shows nothing. Rewards are granted by the callers around this call, not from the ad
  /// result.
  /// </summary>
  void ShowAd(int index)
  {
    switch (index)
    {
      case 0:
        {
          ShowOptions options = new ShowOptions();
          options.resultCallback = result => Debug.Log(result.ToString());
          Advertisement.Show(null, options);
          break;
        }
      case 1:
        AdColony.ShowV4VC(false, ResourceBootstrap.LookupString(15223));
        break;
    }
  }

  /// <summary>
  /// Runs once. It localizes texts, finds UI objects by looked-up names and wires their listeners,
  /// restores stored settings and the Facebook timestamp, and creates the data folders. It then
  /// starts initList, which must finish before Update accepts input.
  /// </summary>
  void Start()
  {
    isRankShown = false;
    deviceLang = PlayerPrefs.GetString(ResourceBootstrap.LookupString(15180));
    applyLanguage(deviceLang);

    Screen.autorotateToLandscapeLeft = true;
    Screen.autorotateToLandscapeRight = true;
    // The screen dims after 60 seconds. downloadSong switches this to NeverSleep, and dismis
    // restores it.
    Screen.sleepTimeout = 60;

    // Android API level taken from the OS description
    int androidVersion = 0;
    string getSystemOperation = SystemInfo.operatingSystem;
    int getSystemOperationPos = SystemInfo.operatingSystem.IndexOf(ResourceBootstrap.LookupString(15195));
    // Reads the two characters four positions after the marker; without the marker, or without a
    // number there, the version stays 0.
    if (getSystemOperationPos >= 0 && getSystemOperationPos + 6 <= getSystemOperation.Length)
      int.TryParse(getSystemOperation.Substring(getSystemOperationPos + 4, 2), out androidVersion);

    // A version of 0 also lands here. In that case the four option texts and one texture are
    // greyed, a version message is shown, and soundAvailable becomes false, which stops Update
    // from handling the two sound buttons.
    if (androidVersion < 14)
    {
      GameObject.Find(ResourceBootstrap.LookupString(9409)).guiText.color = new Color(0.5f, 0.5f, 0.5f);
      GameObject.Find(ResourceBootstrap.LookupString(9422)).guiText.color = new Color(0.5f, 0.5f, 0.5f);
      GameObject.Find(ResourceBootstrap.LookupString(9268)).guiText.color = new Color(0.5f, 0.5f, 0.5f);
      GameObject.Find(ResourceBootstrap.LookupString(9279)).guiText.color = new Color(0.5f, 0.5f, 0.5f);
      GameObject.Find(ResourceBootstrap.LookupString(9254)).guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.25f);
      // The default text is replaced only for the two language values compared below; every other
      // deviceLang keeps it. The same pattern chooses localized text throughout this class.
      string androidVersionText = ResourceBootstrap.LookupString(9262) + androidVersion + ResourceBootstrap.LookupString(9333);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
      {
        androidVersionText = ResourceBootstrap.LookupString(9336) + androidVersion + ResourceBootstrap.LookupString(9333);
      }
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
      {
        androidVersionText = ResourceBootstrap.LookupString(9280) + androidVersion + ResourceBootstrap.LookupString(9333);
      }
      GameObject.Find(ResourceBootstrap.LookupString(10145)).guiText.text = androidVersionText;
      soundAvailable = false;
    }

    // The popup's delete, no and yes objects are cached here, because the popup switches between
    // them and GameObject.Find cannot reach an object once it is inactive. The no object starts
    // inactive.
    fPerf = GameObject.Find(ResourceBootstrap.LookupString(10159));
    fPerfClR = GameObject.Find(ResourceBootstrap.LookupString(10136));
    fPerfPic = GameObject.Find(ResourceBootstrap.LookupString(10118));
    fPerfClR.SetActive(false);

    helpLang = ResourceBootstrap.LookupString(10225);

    // The banner is skipped only when running in the Windows editor.
    if (Application.platform != RuntimePlatform.WindowsEditor)
    {
      BannerAd.Show(true);
    }

    // A stored mode key replaces the default. It is appended to every score, version and cache key
    // below, so each mode keeps separate progress.
    if (FileNameResolver.GetString(ResourceBootstrap.LookupString(14900)) != string.Empty)
      modeKey = FileNameResolver.GetString(ResourceBootstrap.LookupString(14900));
    // The list version is kept both in FileNameResolver and in ScoreStore. menuCtrl copies levels
    // into ScoreStore while the two differ or the first is empty, then writes the version so later
    // launches skip the copy.
    savedListVersion = FileNameResolver.GetString(ResourceBootstrap.LookupString(12689) + modeKey);
    storedListVersion = ScoreStore.GetString(ResourceBootstrap.LookupString(12689) + modeKey);
    loginType = FileNameResolver.GetString(ResourceBootstrap.LookupString(12697));
    playerId = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13116));
    playerName = FileNameResolver.GetString(ResourceBootstrap.LookupString(13089));

    clFade = GetComponent<ScreenFade>();
    songList = GetComponent<musListX>();
    clCtrlFB = GetComponent<FacebookLoginController>();

    dataRoot = Application.persistentDataPath;
    // dataRoot is persistentDataPath with the 11750 lookup text removed; the song folders built
    // later hang off this root.
    dataRoot = dataRoot.Replace(ResourceBootstrap.LookupString(11750), string.Empty);

    // The second folder is checked only when the first one had to be created.
    if (!FolderChecker.Exists(dataRoot + ResourceBootstrap.LookupString(10422)))
    {
      FolderChecker.Create(dataRoot + ResourceBootstrap.LookupString(10422));
      if (!FolderChecker.Exists(dataRoot + ResourceBootstrap.LookupString(10400)))
      {
        FolderChecker.Create(dataRoot + ResourceBootstrap.LookupString(10400));
      }
    }

    // Zero scale hides the ranking panel until showRank scales it to 1.
    rankPainelGO.transform.localScale = new Vector3(0, 0, 0);
    rankPainelGO.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10233));
    GameObject.Find(ResourceBootstrap.LookupString(10215)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));

    closeRankBtn = GameObject.Find(ResourceBootstrap.LookupString(10198)).GetComponent<Button>();
    closeRankBtn.onClick.AddListener(closeRankPress);

    playFreeBtn = GameObject.Find(ResourceBootstrap.LookupString(10205)).GetComponent<Button>();
    playFreeBtn.onClick.AddListener(playFreePress);

    reloadRankBtn = GameObject.Find(ResourceBootstrap.LookupString(10187)).GetComponent<Button>();
    reloadRankBtn.onClick.AddListener(reloadRankPress);

    playBtn = GameObject.Find(ResourceBootstrap.LookupString(10037)).GetComponent<Button>();
    playBtn.onClick.AddListener(playPress);

    buyFreeBtn = GameObject.Find(ResourceBootstrap.LookupString(10019)).GetComponent<Button>();
    buyFreeBtn.onClick.AddListener(buyFreePlayPress);

    watchAdBtn = GameObject.Find(ResourceBootstrap.LookupString(10025)).GetComponent<Button>();
    watchAdBtn.onClick.AddListener(watchAdPress);
    watchAdObj = GameObject.Find(ResourceBootstrap.LookupString(10025));

    GameObject.Find(ResourceBootstrap.LookupString(10004)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
    GameObject.Find(ResourceBootstrap.LookupString(9995)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
    GameObject.Find(ResourceBootstrap.LookupString(10103)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));

    rankList = GameObject.Find(ResourceBootstrap.LookupString(10083));
    if (rankList.activeSelf)
      rankList.SetActive(false);

    rankBtnFriends = GameObject.Find(ResourceBootstrap.LookupString(10088)).GetComponent<Button>();
    rankBtnFriends.onClick.AddListener(rankFriendsPress);

    rankBtnGlobal = GameObject.Find(ResourceBootstrap.LookupString(10071)).GetComponent<Button>();
    rankBtnGlobal.onClick.AddListener(rankGlobalPress);

    rankInfoPanel = GameObject.Find(ResourceBootstrap.LookupString(10079));

    // The listener is attached before the object is deactivated, because GameObject.Find does not
    // return inactive objects afterwards.
    GameObject.Find(ResourceBootstrap.LookupString(10053)).GetComponent<Button>().onClick.AddListener(inviteFriendsPress);
    GameObject.Find(ResourceBootstrap.LookupString(10053)).SetActive(false);

    // attFB starts as the current time. When logged in, it is replaced by the stored binary
    // timestamp, or the current time is stored when nothing parses. Update refreshes Facebook data
    // once more than five hours have passed since attFB.
    if (FB.IsLoggedIn)
    {
      long lastConnection;
      if (long.TryParse(PlayerPrefs.GetString("attFB"), out lastConnection))
      {
        attFB = DateTime.FromBinary(lastConnection);
      }
      else
      {
        PlayerPrefs.SetString("attFB", attFB.ToBinary().ToString());
      }
    }

    // When loginType equals the 12708 lookup value the login button is removed; otherwise it gets
    // its listener. The ranking tabs and the pending-score logic test the same value.
    if (loginType == ResourceBootstrap.LookupString(12708))
    {
      GameObject.Find(ResourceBootstrap.LookupString(9905)).SetActive(false);
    }
    else
    {
      loginBtn = GameObject.Find(ResourceBootstrap.LookupString(9905)).GetComponent<Button>();
      loginBtn.onClick.AddListener(loginPress);
    }

    // Row building waits inside initList until the song table reports it is loaded.
    StartCoroutine(initList());
  }

  /// <summary>
  /// Largest allowed list height: the negated local y of the end-marker child plus camYP. Example:
  /// with the marker at -26.5 and camYP 6, the result is (-26.5 + 6) * -1 = 20.5.
  /// </summary>
  float scrollLimit()
  {
    return (transform.Find(ResourceBootstrap.LookupString(13709)).localPosition.y + camYP) * -1f;
  }

  /// <summary>
  /// Current list height held between 0 and scrollLimit(). It is used whenever the list or its
  /// indicators are repositioned outside a drag.
  /// </summary>
  float clampedY()
  {
    return Mathf.Clamp(transform.position.y, 0f, scrollLimit());
  }

  /// <summary>
  /// Polls musListX once per frame until its list is loaded. It then settles the free-play state,
  /// promotes the view mode, sizes and builds the rows through menuCtrl, and restores the saved
  /// scroll height and coin count. Finally it sets listReady so Update starts handling input.
  /// </summary>
  IEnumerator initList()
  {
    while (!listLoaded)
    {
      listLoaded = songList.IsListLoaded();
      yield return null;
    }

    unlockedCount = FileNameResolver.GetInt(ResourceBootstrap.LookupString(13102));
    viewMode = FileNameResolver.GetInt(ResourceBootstrap.LookupString(9842));
    // With fewer than 10 unlocked songs, free play is always granted and its timestamp is
    // rewritten on every launch.
    if (unlockedCount < 10)
    {
      freePlay = 1;
      FileNameResolver.SetString(ResourceBootstrap.LookupString(7514), DateTime.UtcNow.ToString());
    }
    else
    {
      freePlayDate = FileNameResolver.GetString(ResourceBootstrap.LookupString(7514));
      if (freePlayDate != string.Empty)
      {
        // A timestamp that fails to parse leaves freePlayStart at DateTime.MinValue, so the age is
        // huge and free play is withdrawn. Whole hours are compared: 23.9 hours truncates to 23
        // and keeps free play, while 24 hours ends it.
        DateTime.TryParse(freePlayDate, out freePlayStart);
        freePlayAge = DateTime.UtcNow - freePlayStart;
        if ((int)freePlayAge.TotalHours > 23)
          freePlay = 0;
        else
          freePlay = 1;
      }
      else
      {
        freePlay = 1;
        FileNameResolver.SetString(ResourceBootstrap.LookupString(7514), DateTime.UtcNow.ToString());
      }
    }
    // The computed flag is persisted under its own key on every launch, whichever branch set it.
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13809), freePlay);

    // Past 7 unlocked songs, a view mode of 0 is promoted to 1 and persisted; updateUnlockButton
    // does the same past 6.
    if (unlockedCount > 7 && viewMode == 0)
    {
      viewMode = 1;
      FileNameResolver.SetInt(ResourceBootstrap.LookupString(9842), viewMode);
    }

    GameObject.Find(ResourceBootstrap.LookupString(10433)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
    // Places the view-mode indicators for modes 2 and 0; mode 1 keeps the scene positions.
    if (viewMode == 2)
    {
      GameObject.Find(ResourceBootstrap.LookupString(9020)).transform.localPosition = new Vector3(0.82f, 0.67f, 1.21f);
    }
    else if (viewMode == 0)
    {
      GameObject.Find(ResourceBootstrap.LookupString(6730)).transform.localPosition = new Vector3(1f, 0f, 0.12f);
    }

    // The sound marker is moved unless the stored sound setting is exactly 1; the sound buttons in
    // Update store 1 or 2.
    if (FileNameResolver.GetInt(ResourceBootstrap.LookupString(15208)) != 1)
    {
      GameObject.Find(ResourceBootstrap.LookupString(9254)).transform.localPosition = new Vector3(0.82f, 0.67f, 1.21f);
    }

    // lSize is unlockedCount capped at the table size, or 4 when nothing has been unlocked yet.
    // Example: 12 unlocked with a 10-row table gives 10.
    if (unlockedCount != 0)
    {
      if (unlockedCount <= songList.GetRowCount())
        lSize = unlockedCount;
      else
        lSize = songList.GetRowCount();
    }
    else
    {
      lSize = 4;
    }
    mPrint = new bool[lSize];
    // false builds every row from index 0 and recomputes rowOffset from scratch.
    menuCtrl(false);

    libraryButton = GameObject.Find(ResourceBootstrap.LookupString(12146));
    libraryButton.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    adButton = GameObject.Find(ResourceBootstrap.LookupString(5553));
    adButton.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    GameObject.Find(ResourceBootstrap.LookupString(12040)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));

    // launchGame saves the list height before leaving, and only a positive value is restored here.
    // The top indicator follows at one tenth of that height.
    if (PlayerPrefs.GetFloat(ResourceBootstrap.LookupString(9367)) > 0f)
    {
      transform.position = new Vector3(0f, PlayerPrefs.GetFloat(ResourceBootstrap.LookupString(9367)), 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9800)).transform.position = new Vector3(0.5f, PlayerPrefs.GetFloat(ResourceBootstrap.LookupString(9367)) * 0.1f + 0.74f, 0f);
    }
    // The bottom indicator sits at -(occupied slots) * 0.25 + 0.62, plus a tenth of the list
    // height. Example: lSize 8 and rowOffset -2 (10 slots) at height 0 give -1.88.
    GameObject.Find(ResourceBootstrap.LookupString(9935)).transform.position = new Vector3(0.5f, clampedY() * 0.1f + (-(lSize - rowOffset) * 0.25f + 0.62f), 0f);

    // The coin counter is written only when the stored count is positive.
    if (FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242)) > 0)
    {
      GameObject.Find(ResourceBootstrap.LookupString(8596)).guiText.text = string.Empty + FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
    }

    // Reachability is kept as its enum name. dismis, downloadSong and showDownloadError compare it
    // to the 8799 lookup value to show or hide an extra notice.
    networkState = Application.internetReachability.ToString();
    listReady = listLoaded;
  }

  /// <summary>
  /// Creates row objects for songs that don't have one yet and lays them out. With reset false
  /// (first build or list refresh), it covers rows 0 to lSize - 1 and rebuilds rowOffset. With
  /// reset true (after an unlock), it creates rows from the old lSize up to unlockedCount, keeps
  /// the accumulated rowOffset and places the locked marker. It also migrates stored levels into
  /// ScoreStore, adds new rows' levels to totalScore, and ends by refreshing the unlock button.
  /// </summary>
  void menuCtrl(bool reset)
  {
    if (!reset)
      rowOffset = 0;

    int rowCount;
    if (!reset)
    {
      rowCount = lSize;
    }
    else
    {
      rowCount = unlockedCount;
      mPrint = new bool[rowCount];
    }

    // Scans the whole table, not only unlocked rows, for the marker in column 8. The first hit
    // fixes bonusPosition from its distance past unlockedCount. With 5 unlocked, a marker at row 5
    // or earlier gives 1, row 6 gives 2, and row 7 or later gives 3. bonusPosition is not cleared,
    // so on later calls even the first hit takes the else branch.
    for (int r = 0; r < songList.GetRowCount(); r++)
    {
      if (songList.GetCell(r, 8) == ResourceBootstrap.LookupString(9917))
      {
        if (bonusPosition == 0)
        {
          if (r - unlockedCount < 1) bonusPosition = 1;
          else if (r - unlockedCount == 1) bonusPosition = 2;
          else bonusPosition = 3;
          bonusPending = true;
          bonusRow = r;
        }
        else if (!reset && bonusPosition == 3)
        {
          // Each further marked row on a non-reset build with position 3 adds two slots of space.
          rowOffset -= 2;
        }
      }
    }

    for (int i = 0; i < rowCount; i++)
    {
      // Reset builds skip indices below the old lSize. On non-reset builds, rows that already
      // exist are found by name and only replay their offset changes in the else branch, so newly
      // created rows still line up.
      if (!reset || i >= lSize)
      {
        if (GameObject.Find(ResourceBootstrap.LookupString(9891) + i) == null)
        {
          mPrint[i] = false;
          Vector3 rowPos = new Vector3(0f, 0f, 0f);

          // Position 3 inserts a separate double-height item for the bonus row at slot 2. i is
          // stepped back so the loop revisits index 2 on the next pass, and rowOffset drops twice.
          // With rowOffset 0, the item lands at (1 + 1) * -2.5 - 1.5 = -6.5 (slot 2), and row 2
          // then lands at (2 + 2) * -2.5 - 1.5 = -11.5 (slot 4).
          if (bonusPending && i == 2 && bonusPosition == 3)
          {
            i--;
            rowOffset--;
            bonusPending = false;
            rowPos = new Vector3(0f, (i - rowOffset) * -2.5f - 1.5f, 0f);

            GameObject bonusItem = Instantiate(musListD, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
            rowOffset--;
            bonusItem.transform.parent = transform;
            bonusItem.name = ResourceBootstrap.LookupString(9892);
            bonusItem.transform.localPosition = rowPos;
            bonusItem.transform.Find(ResourceBootstrap.LookupString(13500)).GetComponent<TextMesh>().text = songList.GetCell(bonusRow, 0) + ResourceBootstrap.LookupString(14407) + songList.GetCell(bonusRow, 1);
            StartCoroutine(netSprite(ResourceBootstrap.LookupString(9892), songList.GetCell(bonusRow, 4)));
          }
          else
          {
            // In view mode 2, rows of the 9917 kind are parked at x = 20, and rowOffset++ lets the
            // next row take the same slot. Example: row 3 parked with rowOffset 0 sits at y -9,
            // and row 4 then also gets (4 - 1) * -2.5 - 1.5 = -9.
            if (songList.GetCell(i, 7) != ResourceBootstrap.LookupString(9917) || viewMode != 2)
            {
              rowPos = new Vector3(0f, (i - rowOffset) * -2.5f - 1.5f, 0f);
            }
            else
            {
              rowPos = new Vector3(20f, (i - rowOffset) * -2.5f - 1.5f, 0f);
              rowOffset++;
            }

            isBonusRow = false;
            // && binds tighter than ||. A row is therefore a bonus row when column 8 is "1", or
            // when it carries the marker and bonusPosition is 1. A bonus row created during an
            // unlock sets bonusAfterUnlock, so the locked marker is placed one slot earlier.
            if (songList.GetCell(i, 8) == "1" || songList.GetCell(i, 8) == ResourceBootstrap.LookupString(9917) && bonusPosition == 1)
            {
              isBonusRow = true;
              if (reset) bonusAfterUnlock = true;
            }

            GameObject musListIde;
            if (!isBonusRow)
            {
              musListIde = Instantiate(musList, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
              musListIde.transform.Find(ResourceBootstrap.LookupString(13500)).GetComponent<TextMesh>().text = songList.GetCell(i, 0);
              musListIde.transform.Find(ResourceBootstrap.LookupString(9903)).GetComponent<TextMesh>().text = songList.GetCell(i, 1);
            }
            else
            {
              // Bonus rows use the musListD prefab with both labels joined, take two slots
              // (rowOffset--), and fetch their avatar from column 4 in a coroutine.
              musListIde = Instantiate(musListD, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
              musListIde.transform.Find(ResourceBootstrap.LookupString(13500)).GetComponent<TextMesh>().text = songList.GetCell(i, 0) + ResourceBootstrap.LookupString(14407) + songList.GetCell(i, 1);
              rowOffset--;
              StartCoroutine(netSprite(ResourceBootstrap.LookupString(9891) + i, songList.GetCell(i, 4)));
            }
            // The name is the row prefix plus the index. Update parses the tapped index back out
            // of it, and relayoutRows and Update's dimming loop find rows by it.
            musListIde.transform.parent = transform;
            musListIde.name = ResourceBootstrap.LookupString(9891) + i;
            musListIde.transform.localPosition = rowPos;

            if (!isBonusRow)
            {
              // While the two stored list versions differ, or the first is empty, each row's level
              // is copied from FileNameResolver into ScoreStore when non-zero. On the last row the
              // version is written: an empty version becomes "1" in both stores, so the next
              // launch finds them equal and reads levels straight from ScoreStore.
              if (savedListVersion == string.Empty || savedListVersion != storedListVersion)
              {
                int level = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(i, 5) + modeKey);
                if (level != 0)
                {
                  ScoreStore.SetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(i, 5) + modeKey, level);
                }
                if (i + 1 == rowCount)
                {
                  if (savedListVersion != string.Empty)
                  {
                    ScoreStore.SetString(ResourceBootstrap.LookupString(12689) + modeKey, savedListVersion);
                  }
                  else
                  {
                    FileNameResolver.SetString(ResourceBootstrap.LookupString(12689) + modeKey, "1");
                    ScoreStore.SetString(ResourceBootstrap.LookupString(12689) + modeKey, "1");
                  }
                  ScoreStore.Save();
                }
                musListIde.transform.Find(ResourceBootstrap.LookupString(12816)).GetComponent<TextMesh>().text = string.Empty + level;
              }
              else
              {
                musListIde.transform.Find(ResourceBootstrap.LookupString(12816)).GetComponent<TextMesh>().text = string.Empty + ScoreStore.GetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(i, 5) + modeKey);
              }

              bool needsDownload = false;
              string bonusFile = string.Empty;
              // Songs of the 9917 kind live in a folder named from both labels, with some
              // characters removed or replaced. needsDownload is set when that folder had to be
              // created, when the 9879 file inside it is missing, or when this song's hashed file
              // is missing under persistentDataPath.
              if (songList.GetCell(i, 7) == ResourceBootstrap.LookupString(9917))
              {
                bonusFolder = songList.GetCell(i, 0) + ResourceBootstrap.LookupString(14407) + songList.GetCell(i, 1);
                bonusFolder = bonusFolder.Replace(ResourceBootstrap.LookupString(9873), string.Empty);
                bonusFolder = bonusFolder.Replace(ResourceBootstrap.LookupString(15952), ResourceBootstrap.LookupString(13327));
                if (!FolderChecker.Exists(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder))
                {
                  FolderChecker.Create(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder);
                  needsDownload = true;
                }
                else if (!FileHelper.Exists(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder + ResourceBootstrap.LookupString(9879)))
                {
                  needsDownload = true;
                }
                else
                {
                  bonusFile = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songList.GetCell(i, 5) + ResourceBootstrap.LookupString(9885));
                  if (!FileHelper.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + bonusFile + ResourceBootstrap.LookupString(15291)))
                  {
                    needsDownload = true;
                  }
                }
              }

              // A ready song gets a second object from musListBot at the same position, named with
              // the 9862 prefix plus the index. Tapping it opens the row's popup, and relayoutRows
              // moves it along with the row.
              if (songList.GetCell(i, 7) == ResourceBootstrap.LookupString(9917) && !needsDownload)
              {
                GameObject musListBotIde = Instantiate(musListBot, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                musListBotIde.name = ResourceBootstrap.LookupString(9862) + i;
                musListBotIde.transform.parent = transform;
                musListBotIde.transform.localPosition = rowPos;
              }
              else if (songList.GetCell(i, 7) == ResourceBootstrap.LookupString(9917))
              {
                // Otherwise, if the folder holds no file matching the 9864 pattern, the level
                // label turns into a red localized message.
                string[] bonusFiles = FolderChecker.GetFiles(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder + ResourceBootstrap.LookupString(15952), ResourceBootstrap.LookupString(9864));
                if (bonusFiles.Length == 0)
                {
                  string msTxt;
                  if (deviceLang == ResourceBootstrap.LookupString(14184))
                    msTxt = ResourceBootstrap.LookupString(9970);
                  else if (deviceLang == ResourceBootstrap.LookupString(13514))
                    msTxt = ResourceBootstrap.LookupString(9955);
                  else
                    msTxt = ResourceBootstrap.LookupString(9965);
                  musListIde.transform.Find(ResourceBootstrap.LookupString(12816)).GetComponent<TextMesh>().text = msTxt;
                  musListIde.transform.Find(ResourceBootstrap.LookupString(12816)).GetComponent<TextMesh>().color = new Color(1f, 0f, 0f);
                }
              }
            }
            else if (savedListVersion == string.Empty || savedListVersion != storedListVersion)
            {
              // Bonus rows go through the same level migration but show no level label.
              int level = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(i, 5) + modeKey);
              if (level != 0)
              {
                ScoreStore.SetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(i, 5) + modeKey, level);
              }
              if (i + 1 == rowCount)
              {
                if (savedListVersion != string.Empty)
                {
                  ScoreStore.SetString(ResourceBootstrap.LookupString(12689) + modeKey, savedListVersion);
                }
                else
                {
                  FileNameResolver.SetString(ResourceBootstrap.LookupString(12689) + modeKey, "1");
                  ScoreStore.SetString(ResourceBootstrap.LookupString(12689) + modeKey, "1");
                }
                ScoreStore.Save();
              }
            }
            // Only rows created in this call reach this line, so a rebuild does not count existing
            // rows twice toward totalScore.
            totalScore += ScoreStore.GetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(i, 5) + modeKey);
          }
        }
        else
        {
          // Rows that already exist replay the offset changes they caused when they were built. A
          // parked mode-2 row adds one. rowOffset drops by one when no object named after the row
          // plus the 9922 suffix exists.
          if (songList.GetCell(i, 7) == ResourceBootstrap.LookupString(9917) && viewMode == 2)
            rowOffset++;
          if (GameObject.Find(ResourceBootstrap.LookupString(9891) + i + ResourceBootstrap.LookupString(9922)) == null)
            rowOffset--;
        }
      }
    }

    // After an unlock, lSize catches up with unlockedCount, and the locked marker goes to the
    // first slot past the rows, or one slot earlier when a bonus row was just added. Example:
    // lSize 9 and rowOffset -2 give slot 11, or 10 with bonusAfterUnlock.
    if (reset)
    {
      lSize = unlockedCount;
      lockedMarkerRow = lSize - rowOffset;
      if (!bonusAfterUnlock)
      {
        lockedMarkerRow = lSize - rowOffset;
      }
      else
      {
        lockedMarkerRow = lSize - rowOffset - 1;
        bonusAfterUnlock = false;
      }
    }

    // The end-marker child sits one slot past the last row, and scrollLimit reads it.
    GameObject.Find(ResourceBootstrap.LookupString(9925)).transform.Find(ResourceBootstrap.LookupString(13709)).localPosition = new Vector3(0f, (lSize - rowOffset) * -2.5f - 1.5f, 0f);
    GameObject.Find(ResourceBootstrap.LookupString(9935)).transform.localPosition = new Vector3(0.5f, clampedY() * 0.1f + (-(lSize - rowOffset) * 0.25f + 0.62f), 0f);

    // Example: 8 rows in 8 slots give 8 * 2.5 + 1.5 - 6 = 15.5.
    scrollLength = (lSize - rowOffset) * 2.5f + 1.5f - camYP;
    barScale = 1f;
    GameObject.Find(ResourceBootstrap.LookupString(9782)).transform.localScale = new Vector3(0.5f, barScale, 0.1f);

    if (reset)
    {
      GameObject.Find(ResourceBootstrap.LookupString(9785)).transform.position = new Vector3(0.816f, clampedY() * 0.1f + (-lockedMarkerRow * 0.25f + 0.9f), 0f);
    }

    updateUnlockButton();
  }

  /// <summary>
  /// Repositions the existing rows after the view mode changes, without creating or destroying any.
  /// It then recomputes rowOffset, the end marker, the list height, the scrollbar and the locked
  /// marker from the new layout.
  /// </summary>
  void relayoutRows()
  {
    int offset = 0;
    for (int i = 0; i < lSize; i++)
    {
      Vector3 rowPos = new Vector3(0f, 0f, 0f);
      if (songList.GetCell(i, 7) != ResourceBootstrap.LookupString(9917) || viewMode != 2)
      {
        rowPos = new Vector3(0f, (i - offset) * -2.5f - 1.5f, 0f);
        // By precedence, the condition means a marker in column 8, or row 1 with bonusPosition 3.
        // Row 1 with position 3 shifts later rows by two slots, leaving room for the separate
        // bonus item at slot 2; a marked row alone shifts them by one.
        if (songList.GetCell(i, 8) == ResourceBootstrap.LookupString(9917) || i == 1 && bonusPosition == 3)
        {
          if (i == 1 && bonusPosition == 3)
            offset--;
          offset--;
        }
      }
      else
      {
        // Parked mode-2 rows move aside, and the next row takes their slot.
        rowPos = new Vector3(20f, (i - offset) * -2.5f - 1.5f, 0f);
        offset++;
      }

      GameObject row = transform.Find(ResourceBootstrap.LookupString(9891) + i).gameObject;
      row.transform.localPosition = rowPos;
      // The overlay button, when present, follows its row.
      if (transform.Find(ResourceBootstrap.LookupString(9862) + i))
        transform.Find(ResourceBootstrap.LookupString(9862) + i).localPosition = rowPos;
    }
    rowOffset = offset;

    GameObject.Find(ResourceBootstrap.LookupString(9925)).transform.Find(ResourceBootstrap.LookupString(13709)).localPosition = new Vector3(0f, (lSize - rowOffset) * -2.5f - 1.5f, 0f);
    // The list is re-clamped, because the new layout may be shorter than the old scroll height.
    transform.position = new Vector3(0f, clampedY(), 0f);
    GameObject.Find(ResourceBootstrap.LookupString(9935)).transform.localPosition = new Vector3(0.5f, clampedY() * 0.1f + (-(lSize - rowOffset) * 0.25f + 0.62f), 0f);

    scrollLength = (lSize - rowOffset) * 2.5f + 1.5f - camYP;
    barScale = 1f;
    GameObject.Find(ResourceBootstrap.LookupString(9782)).transform.localScale = new Vector3(0.5f, barScale, 0.1f);

    // The locked marker moves only if it was placed before; here its slot is lSize - rowOffset,
    // with no bonus adjustment.
    if (lockedMarkerRow != 0)
    {
      lockedMarkerRow = lSize - rowOffset;
      GameObject.Find(ResourceBootstrap.LookupString(9785)).transform.position = new Vector3(0.816f, clampedY() * 0.1f + (-lockedMarkerRow * 0.25f + 0.9f), 0f);
    }

    updateUnlockButton();
  }

  /// <summary>
  /// Chooses among three objects by moving them to local x 0 or 1, and sets the price text for the
  /// next unlock. When every row is unlocked, the second object goes to 0 and the others to 1. In
  /// mode 0 with exactly 6 unlocked, only the third goes to 0 and camYP shrinks to 3. Otherwise the
  /// first goes to 0 and shows the price.
  /// </summary>
  void updateUnlockButton()
  {
    if (lSize >= songList.GetRowCount())
    {
      GameObject.Find(ResourceBootstrap.LookupString(9761)).transform.localPosition = new Vector3(1f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9774)).transform.localPosition = new Vector3(0f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9734)).transform.localPosition = new Vector3(1f, 0f, 0f);
      return;
    }

    if (viewMode == 0 && unlockedCount == 6)
    {
      camYP = 3f;
      GameObject.Find(ResourceBootstrap.LookupString(9761)).transform.localPosition = new Vector3(1f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9774)).transform.localPosition = new Vector3(1f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9734)).transform.localPosition = new Vector3(0f, 0f, 0f);
      return;
    }

    GameObject.Find(ResourceBootstrap.LookupString(9761)).transform.localPosition = new Vector3(0f, 0f, 0f);
    GameObject.Find(ResourceBootstrap.LookupString(9774)).transform.localPosition = new Vector3(1f, 0f, 0f);
    // In mode 2, when the next row is of the 9917 kind it unlocks together with the row after it,
    // so the shown price is the sum of both. Example: prices "30" and "50" show 80. When no row
    // follows, the all-unlocked arrangement is shown instead.
    if (viewMode != 2 || songList.GetCell(lSize, 7) != ResourceBootstrap.LookupString(9917))
    {
      GameObject.Find(ResourceBootstrap.LookupString(9751)).guiText.text = string.Empty + songList.GetCell(lSize, 3);
    }
    else if (lSize + 1 < songList.GetRowCount())
    {
      GameObject.Find(ResourceBootstrap.LookupString(9751)).guiText.text = string.Empty + (int.Parse(songList.GetCell(lSize, 3), numberFormat) + int.Parse(songList.GetCell(lSize + 1, 3), numberFormat));
    }
    else
    {
      GameObject.Find(ResourceBootstrap.LookupString(9761)).transform.localPosition = new Vector3(1f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9774)).transform.localPosition = new Vector3(0f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9734)).transform.localPosition = new Vector3(1f, 0f, 0f);
    }

    // Past 6 unlocked songs, mode 0 becomes 1 and is persisted.
    if (unlockedCount > 6 && viewMode == 0)
    {
      viewMode = 1;
      FileNameResolver.SetInt(ResourceBootstrap.LookupString(9842), viewMode);
    }
  }

  /// <summary>
  /// Returns true on the frame a touch that began on the named GUITexture ends while still on it.
  /// After the finger slides off once, the rest of that touch cannot press any list button.
  /// </summary>
  bool listButtonReleased(string buttonName)
  {
    GUITexture button = GameObject.Find(buttonName).guiTexture;
    if (!button.HitTest(touchStartPos))
      return false;
    if (!button.HitTest(posFrame))
    {
      // Parking touchStartPos far off-screen makes every later HitTest for this touch fail.
      touchStartPos = new Vector3(1000f, 1000f, 0f);
      touchEnded = true;
    }
    return touchEnded && button.HitTest(posFrame);
  }

  /// <summary>
  /// Uses the same start-position test as listButtonReleased, but takes the release from
  /// tapReleased, so a touch that turned into a drag never presses a panel button. Sliding off
  /// parks touchStartPos at 3000, 3000.
  /// </summary>
  bool panelButtonReleased(GUITexture button)
  {
    if (!button.HitTest(touchStartPos))
      return false;
    if (!button.HitTest(posFrame))
      touchStartPos = new Vector3(3000f, 3000f, 0f);
    return tapReleased;
  }

  /// <summary>
  /// Runs every frame: an ad availability check, timed Facebook or list refreshes, and a rebuild
  /// after the list changes. Then, once listReady is set and while no ranking is shown, it tracks
  /// the touch and runs either the list branch (selectedSong 0 and input not blocked) or the panel
  /// branch.
  /// </summary>
  void Update()
  {
    // If neither network has an ad two seconds after AdColony was configured, the stored day is
    // cleared so Awake tries again on the next launch.
    if (adCheckDone == 0 && Time.realtimeSinceStartup - launchTime > 2f)
    {
      adCheckDone = 1;
      if (!isReadyToShow())
        PlayerPrefs.SetInt(ResourceBootstrap.LookupString(15163), 0);
    }

    // After more than five hours, both timers restart and Facebook data is refreshed when logged
    // in. Otherwise the song list is refreshed once a whole hour has passed. Example: 6 hours
    // takes the first branch, so that frame does not call RefreshList.
    int hoursSinceFacebook = (int)(DateTime.UtcNow - attFB).TotalHours;
    int hoursSinceRefresh = (int)(DateTime.UtcNow - listRefreshTime).TotalHours;
    if (hoursSinceFacebook > 5)
    {
      attFB = DateTime.UtcNow;
      listRefreshTime = DateTime.UtcNow;
      if (FB.IsLoggedIn)
      {
        clCtrlFB.jogData();
      }
    }
    else if (hoursSinceRefresh > 0)
    {
      listRefreshTime = DateTime.UtcNow;
      songList.RefreshList();
    }

    // musListX raises atualizado after a refresh. lSize is recomputed the same way initList does
    // it, and menuCtrl(false) creates only the rows that are still missing.
    if (songList.atualizado)
    {
      songList.atualizado = false;
      if (unlockedCount != 0)
      {
        if (unlockedCount <= songList.GetRowCount())
          lSize = unlockedCount;
        else
          lSize = songList.GetRowCount();
      }
      else
      {
        lSize = 4;
      }
      mPrint = new bool[lSize];
      menuCtrl(false);
    }

    if (!listReady || isRankShown)
      return;

    // Release and hold flags describe only the current frame.
    tapReleased = false;
    touchHeld = false;
    // Unflagged rows are dimmed back to alpha 0.66, and the three popup button overlays to alpha
    // 0, on every frame. The highlights set further down therefore last only while the finger
    // stays on them.
    for (int j = 0; j < lSize; j++)
    {
      if (!mPrint[j] && transform.Find(ResourceBootstrap.LookupString(9891) + j).Find(ResourceBootstrap.LookupString(9903)) != null)
      {
        Color color = transform.Find(ResourceBootstrap.LookupString(9891) + j).Find(ResourceBootstrap.LookupString(9850)).renderer.material.color;
        color.a = 0.66f;
        transform.Find(ResourceBootstrap.LookupString(9891) + j).Find(ResourceBootstrap.LookupString(9850)).renderer.material.color = color;
      }

      if (GameObject.Find(ResourceBootstrap.LookupString(9852)) != null)
      {
        Color color = GameObject.Find(ResourceBootstrap.LookupString(9852)).renderer.material.color;
        color.a = 0f;
        GameObject.Find(ResourceBootstrap.LookupString(9852)).renderer.material.color = color;
      }

      if (GameObject.Find(ResourceBootstrap.LookupString(9832)) != null)
      {
        Color color = GameObject.Find(ResourceBootstrap.LookupString(9832)).renderer.material.color;
        color.a = 0f;
        GameObject.Find(ResourceBootstrap.LookupString(9832)).renderer.material.color = color;
      }

      if (GameObject.Find(ResourceBootstrap.LookupString(9817)) != null)
      {
        Color color = GameObject.Find(ResourceBootstrap.LookupString(9817)).renderer.material.color;
        color.a = 0f;
        GameObject.Find(ResourceBootstrap.LookupString(9817)).renderer.material.color = color;
      }
    }

    holdingRow = false;
    // Only single-finger input is tracked; on other frames posFrame keeps its last value.
    if (Input.touchCount == 1)
    {
      Touch f = Input.GetTouch(0);
      posFrame = f.position;
      touchStarted = false;
      touchEnded = false;

      if (f.phase == TouchPhase.Began)
      {
        // On the list with no popup open, a touch that lands while the list is still coasting only
        // stops it: touchStartPos is parked so the touch cannot tap anything. In popups and
        // panels, every touch starts normally.
        if (selectedSong == 0 && !rowOpen)
        {
          lastWorldTouch = Camera.main.ScreenToWorldPoint(f.position);
          touchStartY = transform.position.y;
          if (!inertia)
          {
            touchStartPos = posFrame;
            touchStarted = true;
          }
          else
          {
            touchStartPos = new Vector3(1000f, 1000f, 0f);
          }
          inertia = false;
        }
        else
        {
          touchStartPos = posFrame;
          touchStarted = true;
          inertia = false;
        }
        holdDelete = false;
      }

      float moveDistance = Vector3.Distance(posFrame, touchStartPos);

      // A finger held still stops the drag, so the list does not keep sliding.
      if (f.phase == TouchPhase.Stationary)
      {
        dy = 0f;
      }

      if (f.phase == TouchPhase.Moved)
      {
        // A drag starts only for a touch that began on the list (touchStartY is not 999), after 5
        // pixels of travel and with no popup open.
        if (touchStartY != 999f && moveDistance > 5f && openRow == -1)
        {
          tapOnly = false;
        }

        if (!tapOnly)
        {
          worldTouch = Camera.main.ScreenToWorldPoint(f.position);
          dy = worldTouch.y - lastWorldTouch.y;
          lastWorldTouch = worldTouch;

          // Fling velocity grows with the per-frame delta in three tiers. Example: dy 0.6 gives
          // velocity 9 (15 times the delta) and moves the list 0.72 this frame. dy 0.05 gives no
          // fling at all and ends any inertia.
          if (dy != 0f)
          {
            if (Mathf.Abs(dy) > 1f)
              velocity = dy * 20f;
            else if (Mathf.Abs(dy) > 0.5f)
              velocity = dy * 15f;
            else if (Mathf.Abs(dy) > 0.1f)
              velocity = dy * 10f;
            else
            {
              velocity = 0f;
              inertia = false;
            }
            dy = dy * 1.2f;
          }
        }
      }

      if (f.phase != TouchPhase.Began && tapOnly)
      {
        touchHeld = true;
      }

      // On release, a fling of more than 1 unit starts inertia. If the list is past either end,
      // velocity is cleared and inertia instead lerps it back to 0 or to scrollLimit.
      if (f.phase == TouchPhase.Ended)
      {
        holdFlag = false;
        touchEnded = true;
        if (Mathf.Abs(velocity) > 1f)
          inertia = true;
        dy = 0f;
        if (transform.position.y < 0f)
        {
          velocity = 0f;
          inertia = true;
          targetY = 0f;
        }
        if (transform.position.y > scrollLimit())
        {
          velocity = 0f;
          inertia = true;
          targetY = scrollLimit();
        }
        // A release counts as a tap only when the touch never became a drag.
        if (tapOnly)
          tapReleased = true;

        holdTime = 0f;
        tapOnly = true;
        touchStartY = 999f;
      }
    }

    // List branch: runs while no song, panel or ranking holds input and the block set by popups,
    // unlocks or mode switches has expired.
    if (selectedSong == 0 && inputBlockedUntil < Time.realtimeSinceStartup)
    {
      if (openRow == -1)
      {
        if (!tapOnly || inertia)
        {
          // Inertia turns velocity into a one-time target of current height plus velocity. It then
          // lerps toward that target with t = lerpTime / 2 growing each frame, so the move
          // completes within about two seconds, and stops once less than 0.05 remains. Example:
          // height 4 and velocity 9 set the target to 13.
          if (inertia)
          {
            // These bounds set the target only when velocity is 0, because a non-zero velocity
            // replaces the target just below.
            if (transform.position.y < 0f)
            {
              targetY = 0f;
            }
            if (transform.position.y > scrollLimit())
            {
              targetY = scrollLimit();
            }

            if (velocity != 0f)
            {
              targetY = transform.position.y + velocity;
              velocity = 0f;
            }

            remainingDistance = Mathf.Abs(transform.position.y - targetY);
            lerpY = Mathf.Lerp(transform.position.y, targetY, lerpTime / 2f);
            if (!float.IsNaN(lerpY))
              transform.position = new Vector3(0f, lerpY, 0f);

            lerpTime += Time.smoothDeltaTime;

            if (remainingDistance < 0.05f)
            {
              inertia = false;
              lerpTime = 0f;
            }
          }
          else
          {
            // Past either end, moving further outward applies only a sixth of the delta. Example:
            // at height -1, a delta of -0.6 moves the list by -0.1.
            if (transform.position.y < 0f && dy < 0f || transform.position.y > scrollLimit() && dy > 0f)
              targetY = transform.position.y + dy / 6f;
            else
              targetY = transform.position.y + dy;
            lerpTime = 0f;

            transform.position = new Vector3(0f, targetY, 0f);
          }

          // Maps the named object's local height, as a fraction p of scrollLength, onto the
          // scrollbar. The three steps reduce to 7.6 * (1 - p) - 4.3, so p = 0 puts the bar at 3.3
          // and p = 1 at -4.3.
          barY = 0.085f * (GameObject.Find(ResourceBootstrap.LookupString(9925)).transform.localPosition.y * 100f / scrollLength);
          barY = (8.5f - barY) * 100f / 8.5f;
          barY = 7.6f * barY / 100f - 4.3f;

          GameObject.Find(ResourceBootstrap.LookupString(9782)).transform.localPosition = new Vector3(8.31f, barY, 7.01f);
          barVisible = true;

          // The top and bottom indicators and the locked marker follow the list at one tenth of
          // its height.
          GameObject.Find(ResourceBootstrap.LookupString(9800)).transform.position = new Vector3(0.5f, transform.position.y * 0.1f + 0.74f, 0f);
          GameObject.Find(ResourceBootstrap.LookupString(9935)).transform.position = new Vector3(0.5f, transform.position.y * 0.1f + (-(lSize - rowOffset) * 0.25f + 0.62f), 0f);

          if (lockedMarkerRow != 0)
            GameObject.Find(ResourceBootstrap.LookupString(9785)).transform.position = new Vector3(0.816f, transform.position.y * 0.1f + (-lockedMarkerRow * 0.25f + 0.9f), 0f);
        }
        else if (barVisible && !holdFlag)
        {
          // When the list is idle, the bar is moved to x 50.31 and keeps its last height.
          barVisible = false;
          GameObject.Find(ResourceBootstrap.LookupString(9782)).transform.localPosition = new Vector3(50.31f, barY, 7.01f);
        }

        // Escape and the first list button both fade to another level; selectedSong -1 shuts off
        // list input during the fade.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
          clFade.FadeToLevel(ResourceBootstrap.LookupString(11389));
          selectedSong = -1;
        }

        if (listButtonReleased(ResourceBootstrap.LookupString(8630)))
        {
          tapReleased = false;
          audioSrc.audio.Play();
          clFade.FadeToLevel(ResourceBootstrap.LookupString(11389));
          selectedSong = -1;
        }

        // Opens the options panel; with selectedSong at -1, its buttons are handled by the panel
        // branch.
        if (listButtonReleased(ResourceBootstrap.LookupString(8636)))
        {
          tapReleased = false;
          selectedSong = -1;
          audioSrc.audio.Play();
          GameObject.Find(ResourceBootstrap.LookupString(10265)).transform.position = new Vector3(0f, 0f, 0f);
          GameObject.Find(ResourceBootstrap.LookupString(10240)).GetComponent<Animator>().Play("pauseEsc");
          GameObject.Find(ResourceBootstrap.LookupString(10433)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14285));
        }

        // With selectedSong at -1, showRank opens the overall list (rankType 2) instead of a
        // song's list.
        if (listButtonReleased(ResourceBootstrap.LookupString(8617)))
        {
          tapReleased = false;
          touchStartPos = new Vector3(1000f, 1000f, 0f);
          selectedSong = -1;
          audioSrc.audio.Play();
          showRank();
        }

        // Unlocking spends coins on the next row, or on two rows in mode 2 when the next one is of
        // the 9917 kind. Example: with 100 coins, lSize 6 and prices 30 and 50, unlockedCount
        // becomes 8 and 20 coins remain. Without enough coins, the coins message panel opens
        // instead.
        if (listButtonReleased(ResourceBootstrap.LookupString(9761)))
        {
          tapReleased = false;
          if (lSize < songList.GetRowCount())
          {
            int coins = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
            int price = int.Parse(songList.GetCell(lSize, 3), numberFormat);
            int nAdd = 1;
            if (songList.GetCell(lSize, 7) == ResourceBootstrap.LookupString(9917) && viewMode == 2 && lSize + 1 < songList.GetRowCount())
            {
              price = int.Parse(songList.GetCell(lSize, 3), numberFormat) + int.Parse(songList.GetCell(lSize + 1, 3), numberFormat);
              nAdd = 2;
            }
            if (coins >= price)
            {
              unlockedCount = lSize + nAdd;
              FileNameResolver.SetInt(ResourceBootstrap.LookupString(13102), unlockedCount);
              FileNameResolver.SetInt(ResourceBootstrap.LookupString(14242), coins - price);
              GameObject.Find(ResourceBootstrap.LookupString(8596)).guiText.text = string.Empty + FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
              StartCoroutine(unlockRoutine());
            }
            else
            {
              selectedSong = -1;
              showCoinsMessage();
            }
          }
        }

        // In view mode 0, two buttons let the player pick mode 1 or 2, and switchMode animates the
        // change.
        if (viewMode == 0)
        {
          if (listButtonReleased(ResourceBootstrap.LookupString(8202)))
          {
            tapReleased = false;
            touchStartPos = new Vector3(1000f, 1000f, 0f);
            touchEnded = true;
            viewMode = 1;
            StartCoroutine(switchMode(viewMode));
          }

          if (listButtonReleased(ResourceBootstrap.LookupString(8311)))
          {
            tapReleased = false;
            touchStartPos = new Vector3(1000f, 1000f, 0f);
            touchEnded = true;
            viewMode = 2;
            StartCoroutine(switchMode(viewMode));
          }
        }
      }

      // Row hit test. It runs when the touch did not start on the 8288 texture, is held as a tap,
      // and stays within 5 pixels of its start. The name of the hit collider's parent tells which
      // row, overlay or popup part was touched.
      tappedSong = -1;
      float tapDistance = Vector3.Distance(posFrame, touchStartPos);

      if (!GameObject.Find(ResourceBootstrap.LookupString(8288)).guiTexture.HitTest(touchStartPos))
      {
        if (touchHeld && tapDistance < 5f)
        {
          Ray ray = Camera.main.ScreenPointToRay(posFrame);
          RaycastHit hit;
          if (Physics.Raycast(ray, out hit) && hit.collider.transform.name != ResourceBootstrap.LookupString(8296))
          {
            string mChoice = hit.collider.transform.parent.name;
            if (mChoice.Contains(ResourceBootstrap.LookupString(9892)))
            {
              tappedSong = bonusRow;
            }
            if (mChoice.Contains(ResourceBootstrap.LookupString(9891)))
            {
              if (transform.Find(mChoice).Find(ResourceBootstrap.LookupString(9903)) != null)
              {
                Color color = transform.Find(mChoice).Find(ResourceBootstrap.LookupString(9850)).renderer.material.color;
                color.a = 1f;
                transform.Find(mChoice).Find(ResourceBootstrap.LookupString(9850)).renderer.material.color = color;
              }
              // The index is the parent name with the row prefix removed, parsed with the
              // invariant culture; the prefix followed by "12" gives 12.
              tappedSong = int.Parse(mChoice.Replace(ResourceBootstrap.LookupString(9891), string.Empty), numberFormat);
              holdingRow = true;

              // Rows after index 3 can be held to delete their file. holdTime grows while the ray
              // keeps hitting the row, and after 5 seconds the popup is armed in delete mode if
              // the song's level file exists. Songs numbered 1000 or more use the suffixed file
              // name, matching deleteSongFile.
              if (tappedSong > 3)
              {
                if (!holdDelete)
                  holdTime += Time.smoothDeltaTime;

                if (holdTime > 5f || holdDelete)
                {
                  int songNumber = int.Parse(songList.GetCell(tappedSong, 5), numberFormat);
                  string fileName;
                  if (songNumber < 1000)
                    fileName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber);
                  else
                    fileName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(14415));

                  if (FileHelper.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + fileName + ResourceBootstrap.LookupString(15291)))
                  {
                    holdDelete = true;
                    holdTriggered = true;
                    pendingRow = tappedSong;
                  }
                  holdTime = 0f;
                }
              }
            }

            // Tapping a row's overlay button arms its popup, unless that popup is already open.
            if (mChoice.Contains(ResourceBootstrap.LookupString(9862)) && openRow != int.Parse(mChoice.Replace(ResourceBootstrap.LookupString(9862), string.Empty), numberFormat))
            {
              pendingRow = int.Parse(mChoice.Replace(ResourceBootstrap.LookupString(9862), string.Empty), numberFormat);
            }
            // Popup buttons are highlighted at alpha 0.1 and flagged; a flag acts only if the
            // release happens in this same frame.
            if (mChoice == ResourceBootstrap.LookupString(10136))
            {
              Color color = GameObject.Find(ResourceBootstrap.LookupString(9852)).renderer.material.color;
              color.a = 0.1f;
              GameObject.Find(ResourceBootstrap.LookupString(9852)).renderer.material.color = color;
              noPressed = true;
            }
            if (mChoice == ResourceBootstrap.LookupString(10118))
            {
              Color color = GameObject.Find(ResourceBootstrap.LookupString(9832)).renderer.material.color;
              color.a = 0.1f;
              GameObject.Find(ResourceBootstrap.LookupString(9832)).renderer.material.color = color;
              yesPressed = true;
            }
            if (mChoice == ResourceBootstrap.LookupString(10159))
            {
              Color color = GameObject.Find(ResourceBootstrap.LookupString(9817)).renderer.material.color;
              color.a = 0.1f;
              GameObject.Find(ResourceBootstrap.LookupString(9817)).renderer.material.color = color;
              deletePressed = true;
            }
            // Touching the popup container marks it for closing.
            if (mChoice.Contains(ResourceBootstrap.LookupString(8283)))
            {
              pendingRow = -99;
            }
          }
        }
        else
        {
          // Any movement beyond the tap radius cancels a pending hold.
          holdTime = 0f;
          holdDelete = false;
        }
      }

      // Yes passes the open row to prepareSong with redownload set. For a song of the 9917 kind,
      // that skips the folder's info file and fades to the 12215 level.
      if (tapReleased && yesPressed)
      {
        audioSrc.audio.Play();
        selectedSong = openRow;
        prepareSong(false, true);
      }
      yesPressed = false;
      // Delete removes the open row's level file and closes the popup. tappedSong is set to the
      // open row, so when the close step leaves tapReleased set (a popup opened by a hold), the
      // same release then selects that row in the block below.
      if (tapReleased && deletePressed)
      {
        audioSrc.audio.Play();
        deleteSongFile(int.Parse(songList.GetCell(openRow, 5), numberFormat));
        tappedSong = openRow;
        pendingRow = -99;
      }
      deletePressed = false;
      // No closes the popup but keeps the row's overlay button hidden.
      if (tapReleased && noPressed)
      {
        audioSrc.audio.Play();
        pendingRow = -99;
        keepRowHidden = true;
      }
      noPressed = false;

      // Opening a popup places it at the row's height and shows the delete or the yes button
      // depending on how it was armed. It also hides the row's overlay button and blocks list
      // input for half a second.
      if (tapReleased && pendingRow != -1)
      {
        if (pendingRow != -99)
        {
          audioSrc.audio.Play();
          inputBlockedUntil = Time.realtimeSinceStartup + 0.5f;

          float rowY = 0f;
          if (!holdDelete)
          {
            // A tap-armed popup reads the overlay button's height and shows yes; a hold-armed
            // popup reads the row's height and shows delete.
            rowY = GameObject.Find(ResourceBootstrap.LookupString(9862) + pendingRow).transform.position.y;
            if (fPerf != null)
              fPerf.SetActive(false);
            if (fPerfPic != null)
              fPerfPic.SetActive(true);
          }
          else
          {
            if (fPerf != null)
              fPerf.SetActive(true);
            if (fPerfPic != null)
              fPerfPic.SetActive(false);
            rowY = GameObject.Find(ResourceBootstrap.LookupString(9891) + pendingRow).transform.position.y;
          }
          GameObject.Find(ResourceBootstrap.LookupString(8283)).transform.position = new Vector3(0f, rowY, 0f);
          GameObject.Find(ResourceBootstrap.LookupString(8263)).transform.position = new Vector3(0f, rowY, 0f);
          GameObject.Find(ResourceBootstrap.LookupString(8269)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(9126));
          GameObject.Find(ResourceBootstrap.LookupString(8296)).transform.position = new Vector3(0f, 0f, 6.95f);
          GameObject.Find(ResourceBootstrap.LookupString(8296)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(9107));

          hiddenRowButton = GameObject.Find(ResourceBootstrap.LookupString(9862) + pendingRow);
          if (hiddenRowButton != null)
            hiddenRowButton.SetActive(false);
          rowOpen = true;
          openRow = pendingRow;
          pendingRow = -1;
          tapReleased = false;
        }
        else
        {
          // Closing moves the popup to y 1000 and restores the overlay button unless No asked to
          // keep it hidden. After a hold-opened popup, the click sound is skipped and tapReleased
          // stays set. Otherwise the release is consumed, so it cannot also select the song
          // underneath.
          GameObject.Find(ResourceBootstrap.LookupString(8283)).transform.position = new Vector3(0f, 1000f, 0f);
          GameObject.Find(ResourceBootstrap.LookupString(8296)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(9089));
          GameObject.Find(ResourceBootstrap.LookupString(8269)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(9210));
          inputBlockedUntil = Time.realtimeSinceStartup + 0.5f;
          if (!keepRowHidden && hiddenRowButton != null)
            hiddenRowButton.SetActive(true);
          keepRowHidden = false;
          rowOpen = false;
          holdDelete = false;
          if (holdTriggered)
          {
            holdTriggered = false;
          }
          else
          {
            audioSrc.audio.Play();
            tapReleased = false;
          }
          openRow = -1;
          pendingRow = -1;
        }
      }

      // A pending row is honoured only on the frame it was set.
      pendingRow = -1;
      // A tap on a row opens that song. The two stored adjustment floats are cleared, and
      // ScoreStore is synced with a differing non-zero FileNameResolver level. Column 7 then
      // decides: "0" goes straight to the ranking, while "1" and the 9917 kind go through openSong
      // with mode 1 or 2.
      if (tapReleased && tappedSong != -1)
      {
        audioSrc.audio.Play();
        selectedSong = tappedSong;
        FileNameResolver.SetFloat(ResourceBootstrap.LookupString(13629), 0f);
        FileNameResolver.SetFloat(ResourceBootstrap.LookupString(11538), 0f);

        int mLevel = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(selectedSong, 5) + modeKey);
        if (mLevel != 0 && mLevel != ScoreStore.GetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(selectedSong, 5) + modeKey))
        {
          ScoreStore.SetInt(ResourceBootstrap.LookupString(14411) + songList.GetCell(selectedSong, 5) + modeKey, mLevel);
          ScoreStore.Save();
        }
        if (songList.GetCell(selectedSong, 7) == "0")
          showRank();
        else if (songList.GetCell(selectedSong, 7) == "1")
          openSong(int.Parse(songList.GetCell(selectedSong, 5), numberFormat), 1);
        else if (songList.GetCell(selectedSong, 7) == ResourceBootstrap.LookupString(9917))
          openSong(int.Parse(songList.GetCell(selectedSong, 5), numberFormat), 2);
      }
    }
    else
    {
      // Panel branch: handles the buttons of whichever panel opened with a non-zero selectedSong,
      // each reacting only to a clean tap release.
      if (!panelBusy)
      {
        // The close and help buttons both dismiss the panel. Help also opens a URL built from
        // webSite, helpLang, deviceLang and the selected song's id.
        if (panelButtonReleased(GameObject.Find(ResourceBootstrap.LookupString(12061)).guiTexture))
        {
          panelBusy = true;
          StartCoroutine(dismis(false));
        }

        if (panelButtonReleased(GameObject.Find(ResourceBootstrap.LookupString(12040)).guiTexture))
        {
          Application.OpenURL(webSite + ResourceBootstrap.LookupString(9194) + helpLang + ResourceBootstrap.LookupString(9157) + deviceLang + ResourceBootstrap.LookupString(9010) + songList.GetCell(selectedSong, 5));
          StartCoroutine(dismis(false));
        }

        // When an ad is ready, the ad button credits 5 coins and then shows the ad; either way it
        // dismisses the panel.
        if (panelButtonReleased(adButton.guiTexture))
        {
          if (isReadyToShow())
          {
            int coins = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
            FileNameResolver.SetInt(ResourceBootstrap.LookupString(14242), coins + 5);
            GameObject.Find(ResourceBootstrap.LookupString(8596)).guiText.text = string.Empty + FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
            ShowAd(adNetwork);
          }
          StartCoroutine(dismis(false));
        }

        if (panelButtonReleased(libraryButton.guiTexture))
        {
          NativeMusicBridge.ShowLibrary(false);
        }
      }

      // Closes the options panel and gives input back to the list.
      if (panelButtonReleased(GameObject.Find(ResourceBootstrap.LookupString(10252)).guiTexture))
      {
        selectedSong = 0;
        audioSrc.audio.Play();
        GameObject.Find(ResourceBootstrap.LookupString(10240)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13588));
        GameObject.Find(ResourceBootstrap.LookupString(10433)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
      }

      // The options view-mode buttons store 1 or 2 and reposition the existing rows through
      // relayoutRows.
      if (panelButtonReleased(GameObject.Find(ResourceBootstrap.LookupString(9012)).guiTexture))
      {
        tapReleased = false;
        audioSrc.audio.Play();
        GameObject.Find(ResourceBootstrap.LookupString(9020)).transform.localPosition = new Vector3(0.6f, 0.67f, 1.21f);
        viewMode = 1;
        relayoutRows();
        FileNameResolver.SetInt(ResourceBootstrap.LookupString(9842), viewMode);
      }

      if (panelButtonReleased(GameObject.Find(ResourceBootstrap.LookupString(8997)).guiTexture))
      {
        tapReleased = false;
        audioSrc.audio.Play();
        GameObject.Find(ResourceBootstrap.LookupString(9020)).transform.localPosition = new Vector3(0.82f, 0.67f, 1.21f);
        viewMode = 2;
        relayoutRows();
        FileNameResolver.SetInt(ResourceBootstrap.LookupString(9842), viewMode);
      }

      // The sound choice is stored as 1 or 2. These buttons are ignored when the Android version
      // check in Start turned soundAvailable off.
      if (soundAvailable)
      {
        if (panelButtonReleased(GameObject.Find(ResourceBootstrap.LookupString(9005)).guiTexture))
        {
          tapReleased = false;
          audioSrc.audio.Play();
          GameObject.Find(ResourceBootstrap.LookupString(9254)).transform.localPosition = new Vector3(0.6f, 0.67f, 1.21f);
          FileNameResolver.SetInt(ResourceBootstrap.LookupString(15208), 1);
        }

        if (panelButtonReleased(GameObject.Find(ResourceBootstrap.LookupString(8980)).guiTexture))
        {
          tapReleased = false;
          audioSrc.audio.Play();
          GameObject.Find(ResourceBootstrap.LookupString(9254)).transform.localPosition = new Vector3(0.82f, 0.67f, 1.21f);
          FileNameResolver.SetInt(ResourceBootstrap.LookupString(15208), 2);
        }
      }
    }

    // Hold time accumulates only over consecutive frames in which the ray hit a row.
    if (!holdingRow)
      holdTime = 0f;
  }

  /// <summary>
  /// Opens the message panel when the player cannot afford something. The text, and whether the ad
  /// button appears, depend on whether an ad is ready right now. Callers set selectedSong to -1
  /// first, so Update's panel branch handles the buttons.
  /// </summary>
  void showCoinsMessage()
  {
    if (isReadyToShow())
    {
      GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(8604);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(8661);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(8468);
      adButton.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
    }
    else
    {
      GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(8529);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(8346);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(8386);
    }
    // The progress bar is emptied before the panel is moved to the origin.
    GameObject.Find(ResourceBootstrap.LookupString(10745)).transform.localScale = new Vector3(0f, 1f, 1f);
    GameObject.Find(ResourceBootstrap.LookupString(8216)).transform.position = new Vector3(0f, 0f, 0f);
    GameObject.Find(ResourceBootstrap.LookupString(8194)).GetComponent<Animator>().Play("pauseEsc");
    GameObject.Find(ResourceBootstrap.LookupString(10552)).GetComponent<Animator>().Play("sairShow");
    GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
  }

  /// <summary>
  /// Mode 1 songs open the ranking when their level file exists and are downloaded otherwise. Mode
  /// 2 songs check a differently hashed file and go to prepareSong or to a download. Each check
  /// looks at the last file its download chain writes, so an interrupted download is fetched again
  /// from its first file.
  /// </summary>
  void openSong(int songNumber, int mode)
  {
    string fileName;
    if (mode == 1)
    {
      fileName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber);
      if (FileHelper.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + fileName + ResourceBootstrap.LookupString(15291)))
        showRank();
      else
        StartCoroutine(downloadSong(songNumber, mode));
    }
    else if (mode == 2)
    {
      fileName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(14415));
      if (!FileHelper.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + fileName + ResourceBootstrap.LookupString(15291)))
        StartCoroutine(downloadSong(songNumber, mode));
      else
        prepareSong(false, false);
    }
  }

  /// <summary>
  /// Blocks input for 2 seconds, plays the unlock animations, and after 0.6 seconds builds the
  /// newly unlocked rows with menuCtrl(true). unlockedCount must already hold the new count when
  /// this starts.
  /// </summary>
  IEnumerator unlockRoutine()
  {
    GameObject.Find(ResourceBootstrap.LookupString(9761)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    inputBlockedUntil = Time.realtimeSinceStartup + 2f;
    GameObject.Find(ResourceBootstrap.LookupString(5561)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13066));
    yield return new WaitForSeconds(0.6f);
    GameObject.Find(ResourceBootstrap.LookupString(9761)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
    menuCtrl(true);
  }

  /// <summary>
  /// Persists the new mode and blocks input for 1.8 seconds. It then raises camYP back to 6 in 0.1
  /// steps while keeping the list and its indicators within the changing limit. Finally it places
  /// the option marker and refreshes the unlock button.
  /// </summary>
  IEnumerator switchMode(int mode)
  {
    GameObject.Find(ResourceBootstrap.LookupString(8202)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    GameObject.Find(ResourceBootstrap.LookupString(8311)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    inputBlockedUntil = Time.realtimeSinceStartup + 1.8f;
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(9842), mode);
    GameObject.Find(ResourceBootstrap.LookupString(9761)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));

    // From 3 this takes about 30 steps of at least 0.01 seconds each. The loop can end slightly
    // above 6, so the value is then set exactly.
    while (camYP < 6f)
    {
      camYP += 0.1f;
      transform.position = new Vector3(0f, clampedY(), 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9800)).transform.position = new Vector3(0.5f, clampedY() * 0.1f + 0.74f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(9935)).transform.position = new Vector3(0.5f, clampedY() * 0.1f + (-(lSize - rowOffset) * 0.25f + 0.62f), 0f);
      if (lockedMarkerRow != 0)
      {
        GameObject.Find(ResourceBootstrap.LookupString(9785)).transform.position = new Vector3(0.816f, clampedY() * 0.1f + (-lockedMarkerRow * 0.25f + 0.9f), 0f);
      }
      yield return new WaitForSeconds(0.01f);
    }
    camYP = 6f;

    if (mode == 2)
    {
      GameObject.Find(ResourceBootstrap.LookupString(9020)).transform.localPosition = new Vector3(0.82f, 0.67f, 1.21f);
    }
    GameObject.Find(ResourceBootstrap.LookupString(6730)).transform.localPosition = new Vector3(0.25f, 0f, 0.12f);
    GameObject.Find(ResourceBootstrap.LookupString(5541)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
    yield return new WaitForSeconds(0.1f);
    updateUnlockButton();
    GameObject.Find(ResourceBootstrap.LookupString(9761)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
    yield return new WaitForSeconds(1f);
    GameObject.Find(ResourceBootstrap.LookupString(9734)).transform.localPosition = new Vector3(1f, 0f, 0f);
  }

  /// <summary>
  /// Closes the message panel and stops any running download, whose wait loops see cancelDownload.
  /// panelBusy is cleared after 0.4 seconds and cancelDownload after 0.8. With keepOpen false,
  /// selectedSong returns to 0 so the list takes input again; showRank passes true so the ranking
  /// keeps it.
  /// </summary>
  IEnumerator dismis(bool keepOpen)
  {
    Screen.sleepTimeout = 60;
    cancelDownload = true;
    GameObject.Find(ResourceBootstrap.LookupString(8194)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13588));
    GameObject.Find(ResourceBootstrap.LookupString(10552)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(11105));
    GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    adButton.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    libraryButton.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    GameObject.Find(ResourceBootstrap.LookupString(12040)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13577));
    GameObject.Find(ResourceBootstrap.LookupString(10745)).transform.localScale = new Vector3(0f, 1f, 1f);
    if (networkState == ResourceBootstrap.LookupString(8799))
    {
      GameObject.Find(ResourceBootstrap.LookupString(7614)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(11105));
    }
    yield return new WaitForSeconds(0.4f);
    panelBusy = false;
    GameObject.Find(ResourceBootstrap.LookupString(8216)).transform.position = new Vector3(1f, 0f, 0f);
    yield return new WaitForSeconds(0.4f);
    if (!keepOpen)
      selectedSong = 0;
    cancelDownload = false;
  }

  /// <summary>
  /// Fetches a song's files one WWW request at a time from webSite. Each request is polled once per
  /// frame, and the chain stops when dismis raises cancelDownload; an error shows the download
  /// message and ends it. Each payload is saved under persistentDataPath with an MD5-based name.
  /// Mode 1 finishes with the level file and opens the ranking; mode 2 fetches three more files and
  /// hands over to prepareSong.
  /// </summary>
  IEnumerator downloadSong(int songNumber, int downloadMode)
  {
    Screen.sleepTimeout = SleepTimeout.NeverSleep;

    string statusText = string.Empty;
    if (networkState == ResourceBootstrap.LookupString(8799))
    {
      statusText = ResourceBootstrap.LookupString(5522);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        statusText = ResourceBootstrap.LookupString(7169);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        statusText = ResourceBootstrap.LookupString(6166);
      GameObject.Find(ResourceBootstrap.LookupString(7198)).guiText.text = statusText;
      GameObject.Find(ResourceBootstrap.LookupString(5428)).guiTexture.enabled = true;
      GameObject.Find(ResourceBootstrap.LookupString(7614)).GetComponent<Animator>().Play("sairShow");
    }
    if (downloadMode == 1)
    {
      statusText = ResourceBootstrap.LookupString(5437);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        statusText = ResourceBootstrap.LookupString(7334);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        statusText = ResourceBootstrap.LookupString(6303);
    }
    else if (downloadMode == 2)
    {
      statusText = ResourceBootstrap.LookupString(5404);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        statusText = ResourceBootstrap.LookupString(5473);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        statusText = ResourceBootstrap.LookupString(5448);
    }
    GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = statusText;
    GameObject.Find(ResourceBootstrap.LookupString(8216)).transform.position = new Vector3(0f, 0f, 0f);
    GameObject.Find(ResourceBootstrap.LookupString(8194)).GetComponent<Animator>().Play("pauseEsc");
    GameObject.Find(ResourceBootstrap.LookupString(10552)).GetComponent<Animator>().Play("sairShow");
    GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));

    Transform loadBar = GameObject.Find(ResourceBootstrap.LookupString(10745)).transform;
    string savePrefix = Application.persistentDataPath + ResourceBootstrap.LookupString(15280);

    WWW audioWww = new WWW(webSite + ResourceBootstrap.LookupString(5295) + songNumber + ResourceBootstrap.LookupString(5366));
    while (!audioWww.isDone)
    {
      if (cancelDownload) yield break;
      yield return null;
    }
    if (!string.IsNullOrEmpty(audioWww.error))
    {
      showDownloadError(1);
      yield break;
    }
    string audioKey = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(15300));
    string audioPath = savePrefix + audioKey + ResourceBootstrap.LookupString(15291);
    FileHelper.WriteAllBytes(audioPath, audioWww.bytes);
    // Bar steps: mode 1 shows 0.05, 0.1 and 0.15, then the live progress of its last file; mode 2
    // moves from 0.2 to 1.0 over six files.
    loadBar.localScale = new Vector3(downloadMode == 1 ? 0.05f : 0.2f, 1f, 1f);

    WWW thumbWww = new WWW(webSite + ResourceBootstrap.LookupString(5295) + songNumber + ResourceBootstrap.LookupString(5368));
    while (!thumbWww.isDone)
    {
      if (cancelDownload) yield break;
      yield return null;
    }
    if (!string.IsNullOrEmpty(thumbWww.error))
    {
      showDownloadError(1);
      yield break;
    }
    string thumbKey = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(13709));
    string thumbPath = savePrefix + thumbKey + ResourceBootstrap.LookupString(15291);
    FileHelper.WriteAllBytes(thumbPath, thumbWww.bytes);
    loadBar.localScale = new Vector3(downloadMode == 1 ? 0.1f : 0.4f, 1f, 1f);

    WWW ratingWww = new WWW(webSite + ResourceBootstrap.LookupString(5295) + songNumber + ResourceBootstrap.LookupString(5346));
    while (!ratingWww.isDone)
    {
      if (cancelDownload) yield break;
      yield return null;
    }
    if (!string.IsNullOrEmpty(ratingWww.error))
    {
      showDownloadError(1);
      yield break;
    }
    string ratingKey = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(13811));
    string ratingPath = savePrefix + ratingKey + ResourceBootstrap.LookupString(15291);
    FileHelper.WriteAllBytes(ratingPath, ratingWww.bytes);
    loadBar.localScale = new Vector3(downloadMode == 1 ? 0.15f : 0.6f, 1f, 1f);

    if (downloadMode == 1)
    {
      WWW levelWww = new WWW(webSite + ResourceBootstrap.LookupString(5295) + songNumber + ResourceBootstrap.LookupString(5348));
      while (!levelWww.isDone)
      {
        // Live progress replaces the fixed step only once it passes 0.15, so the bar does not jump
        // back.
        if (levelWww.progress > 0.15f)
          loadBar.localScale = new Vector3(levelWww.progress, 1f, 1f);
        if (cancelDownload)
        {
          loadBar.localScale = new Vector3(0f, 1f, 1f);
          yield break;
        }
        yield return null;
      }
      if (!string.IsNullOrEmpty(levelWww.error))
      {
        showDownloadError(1);
        yield break;
      }
      string levelKey = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber);
      string levelPath = savePrefix + levelKey + ResourceBootstrap.LookupString(15291);
      FileHelper.WriteAllBytes(levelPath, levelWww.bytes);
      // panelBusy holds the panel buttons until the dismis started by showRank clears it.
      panelBusy = true;
      showRank();
    }
    else if (downloadMode == 2)
    {
      WWW bannerWww = new WWW(webSite + ResourceBootstrap.LookupString(5295) + songNumber + ResourceBootstrap.LookupString(5353));
      while (!bannerWww.isDone)
      {
        if (cancelDownload) yield break;
        yield return null;
      }
      if (!string.IsNullOrEmpty(bannerWww.error))
      {
        showDownloadError(1);
        yield break;
      }
      string bannerKey = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(5330));
      string bannerPath = savePrefix + bannerKey + ResourceBootstrap.LookupString(15291);
      FileHelper.WriteAllBytes(bannerPath, bannerWww.bytes);
      loadBar.localScale = new Vector3(0.75f, 1f, 1f);

      WWW iconWww = new WWW(webSite + ResourceBootstrap.LookupString(5295) + songNumber + ResourceBootstrap.LookupString(5334));
      while (!iconWww.isDone)
      {
        if (cancelDownload) yield break;
        yield return null;
      }
      if (!string.IsNullOrEmpty(iconWww.error))
      {
        showDownloadError(1);
        yield break;
      }
      string iconKey = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(9885));
      string iconPath = savePrefix + iconKey + ResourceBootstrap.LookupString(15291);
      FileHelper.WriteAllBytes(iconPath, iconWww.bytes);
      loadBar.localScale = new Vector3(0.9f, 1f, 1f);

      WWW extraWww = new WWW(webSite + ResourceBootstrap.LookupString(5295) + songNumber + ResourceBootstrap.LookupString(5336));
      while (!extraWww.isDone)
      {
        if (cancelDownload) yield break;
        yield return null;
      }
      if (!string.IsNullOrEmpty(extraWww.error))
      {
        showDownloadError(1);
        yield break;
      }
      string extraKey = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(14415));
      string extraPath = savePrefix + extraKey + ResourceBootstrap.LookupString(15291);
      FileHelper.WriteAllBytes(extraPath, extraWww.bytes);
      loadBar.localScale = new Vector3(1f, 1f, 1f);
      // downloaded true tells prepareSong that the message panel is already open.
      prepareSong(true, false);
    }
  }

  /// <summary>
  /// Replaces the panel text with a localized error chosen by kind and language, and hides the
  /// extra network notice when it applies.
  /// </summary>
  void showDownloadError(int kind)
  {
    string message = string.Empty;
    if (kind == 1)
    {
      message = ResourceBootstrap.LookupString(8991);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        message = ResourceBootstrap.LookupString(9025);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        message = ResourceBootstrap.LookupString(8840);
    }
    else if (kind == 2)
    {
      message = ResourceBootstrap.LookupString(8754);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        message = ResourceBootstrap.LookupString(8754);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        message = ResourceBootstrap.LookupString(8705);
    }
    if (networkState == ResourceBootstrap.LookupString(8799))
    {
      GameObject.Find(ResourceBootstrap.LookupString(7614)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(11105));
    }
    GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = message;
  }

  /// <summary>
  /// Writes the selected song's id, kind and column 6 into FileNameResolver, clears the two
  /// adjustment floats and stores column 4 in PlayerPrefs. Only songs of the 9917 kind go further.
  /// If their folder has no 9879 info file, or redownload is set, the file name is stored and the
  /// 12215 level loads. Otherwise settings are read from the info file and the ranking opens.
  /// </summary>
  void prepareSong(bool downloaded, bool redownload)
  {
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13500), int.Parse(songList.GetCell(selectedSong, 5), numberFormat));
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13479), int.Parse(songList.GetCell(selectedSong, 7), numberFormat));
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13623), int.Parse(songList.GetCell(selectedSong, 6), numberFormat));
    FileNameResolver.SetFloat(ResourceBootstrap.LookupString(13629), 0f);
    FileNameResolver.SetFloat(ResourceBootstrap.LookupString(11538), 0f);
    PlayerPrefs.SetString(ResourceBootstrap.LookupString(9903), songList.GetCell(selectedSong, 4));

    if (songList.GetCell(selectedSong, 7) != ResourceBootstrap.LookupString(9917))
      return;

    bonusFolder = songList.GetCell(selectedSong, 0) + ResourceBootstrap.LookupString(14407) + songList.GetCell(selectedSong, 1);
    bonusFolder = bonusFolder.Replace(ResourceBootstrap.LookupString(9873), string.Empty);
    bonusFolder = bonusFolder.Replace(ResourceBootstrap.LookupString(15952), ResourceBootstrap.LookupString(13327));
    if (!FolderChecker.Exists(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder))
    {
      FolderChecker.Create(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder);
    }
    string[] bonusFiles = FolderChecker.GetFiles(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder + ResourceBootstrap.LookupString(15952), ResourceBootstrap.LookupString(9864));
    // Empty folder: shows a localized message and the help button. The panel is opened here only
    // when the call did not come from a finished download.
    if (bonusFiles.Length == 0)
    {
      string msTxt = ResourceBootstrap.LookupString(10727);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        msTxt = ResourceBootstrap.LookupString(11956);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        msTxt = ResourceBootstrap.LookupString(11916);

      GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = msTxt;
      GameObject.Find(ResourceBootstrap.LookupString(10745)).transform.localScale = new Vector3(0f, 1f, 1f);
      GameObject.Find(ResourceBootstrap.LookupString(12040)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
      if (!downloaded)
      {
        GameObject.Find(ResourceBootstrap.LookupString(8216)).transform.position = new Vector3(0f, 0f, 0f);
        GameObject.Find(ResourceBootstrap.LookupString(8194)).GetComponent<Animator>().Play("pauseEsc");
        GameObject.Find(ResourceBootstrap.LookupString(10552)).GetComponent<Animator>().Play("sairShow");
        GameObject.Find(ResourceBootstrap.LookupString(12061)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14255));
      }
      return;
    }

    // Only the first matching file is used.
    string songFileName = Path.GetFileName(bonusFiles[0]);
    if (!FileHelper.Exists(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder + ResourceBootstrap.LookupString(9879)) || redownload)
    {
      // Two text replacements are applied to the file name before it is stored.
      if (songFileName.Contains(ResourceBootstrap.LookupString(7590)))
      {
        songFileName = songFileName.Replace(ResourceBootstrap.LookupString(7590), ResourceBootstrap.LookupString(7588));
      }
      if (songFileName.Contains(ResourceBootstrap.LookupString(7592)))
      {
        songFileName = songFileName.Replace(ResourceBootstrap.LookupString(7592), ResourceBootstrap.LookupString(7598));
      }

      FileNameResolver.SetString(ResourceBootstrap.LookupString(11569), bonusFolder + ResourceBootstrap.LookupString(15952) + songFileName);
      FileNameResolver.SetString(ResourceBootstrap.LookupString(7570), songFileName);
      FileNameResolver.SetString(ResourceBootstrap.LookupString(7582), bonusFolder);
      clFade.FadeToLevel(ResourceBootstrap.LookupString(12215));
      return;
    }

    string info = FileHelper.ReadAllText(dataRoot + ResourceBootstrap.LookupString(11577) + bonusFolder + ResourceBootstrap.LookupString(9879));
    // The info file is split into lines on the first character of the 7590 value, and each line
    // into key and value on the first character of 7560. Two keys give the start and end
    // adjustments, parsed with the invariant culture; for example, a start line with value 1.5
    // gives startAdjust 1.5. A non-empty "name" value overrides the file name from the folder
    // listing.
    string[] lines = info.Split(new char[] { ResourceBootstrap.LookupString(7590)[0] });
    string[] valS;
    float startAdjust = 0f;
    float endAdjust = 0f;
    string fileName = string.Empty;

    for (int i = 0; i < lines.Length; i++)
    {
      valS = lines[i].Split(new char[] { ResourceBootstrap.LookupString(7560)[0] });
      if (valS[0] == ResourceBootstrap.LookupString(7566))
      {
        startAdjust = float.Parse(valS[1], numberFormat);
      }
      if (valS[0] == ResourceBootstrap.LookupString(7667))
      {
        endAdjust = float.Parse(valS[1], numberFormat);
      }
      if (valS[0] == "name")
      {
        fileName = valS[1];
      }
    }
    if (fileName != songFileName && fileName != string.Empty)
    {
      songFileName = fileName;
    }
    FileNameResolver.SetString(ResourceBootstrap.LookupString(11569), bonusFolder + ResourceBootstrap.LookupString(15952) + songFileName);
    FileNameResolver.SetFloat(ResourceBootstrap.LookupString(13629), startAdjust);
    FileNameResolver.SetFloat(ResourceBootstrap.LookupString(11538), endAdjust);

    showRank();
  }

  /// <summary>
  /// Sets the avatar texture on the child named targetName plus the 5144 suffix. A cached file
  /// under persistentDataPath is loaded through WWW by prefixing its path. Otherwise the image is
  /// downloaded, written to the cache only if its folder exists, and applied. On a download error
  /// the texture is left unchanged.
  /// </summary>
  IEnumerator netSprite(string targetName, string avatarId)
  {
    string avatarFile = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(5341) + avatarId);
    string avatarPath = Application.persistentDataPath + ResourceBootstrap.LookupString(5313) + avatarFile + ResourceBootstrap.LookupString(15291);

    if (!FileHelper.Exists(avatarPath))
    {
      WWW avatarWww = new WWW(webSite + ResourceBootstrap.LookupString(5324) + avatarId + ResourceBootstrap.LookupString(5353));
      while (!avatarWww.isDone)
        yield return null;
      if (!string.IsNullOrEmpty(avatarWww.error))
        yield break;

      if (FolderChecker.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(10398)))
      {
        FileHelper.WriteAllBytes(avatarPath, avatarWww.bytes);
      }
      GameObject.Find(targetName + ResourceBootstrap.LookupString(5144)).renderer.material.SetTexture(ResourceBootstrap.LookupString(13559), avatarWww.texture);
    }
    else
    {
      WWW fallbackWww = new WWW(ResourceBootstrap.LookupString(15274) + avatarPath);
      while (!fallbackWww.isDone)
        yield return null;
      if (!string.IsNullOrEmpty(fallbackWww.error))
        yield break;

      if (GameObject.Find(targetName + ResourceBootstrap.LookupString(5144)) != null)
      {
        GameObject.Find(targetName + ResourceBootstrap.LookupString(5144)).renderer.material.SetTexture(ResourceBootstrap.LookupString(13559), fallbackWww.texture);
      }
    }
  }

  /// <summary>
  /// Opens the ranking panel. With selectedSong -1 it shows the overall list (rankType 2) under key
  /// "0", titled by modeKey and language. Otherwise it shows the selected song's list, closes the
  /// message panel with dismis(true) and loads that song's ranking. Both paths set isRankShown,
  /// which pauses Update's input.
  /// </summary>
  void showRank()
  {
    if (selectedSong == -1)
    {
      // rankRows is reset when entering the overall list from another type, so rows from that list
      // are not counted as loaded.
      if (rankType != 2)
        rankRows = 0;
      rankType = 2;
      GameObject.Find(ResourceBootstrap.LookupString(9995)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
      GameObject.Find(ResourceBootstrap.LookupString(10103)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(7669));

      string title = ResourceBootstrap.LookupString(7621);
      string detail = ResourceBootstrap.LookupString(7474);
      if (deviceLang == ResourceBootstrap.LookupString(14184))
        detail = ResourceBootstrap.LookupString(7484);
      else if (deviceLang == ResourceBootstrap.LookupString(13514))
        detail = ResourceBootstrap.LookupString(7468);
      else if (deviceLang == ResourceBootstrap.LookupString(15306))
        detail = ResourceBootstrap.LookupString(7474);

      if (modeKey == ResourceBootstrap.LookupString(13811))
      {
        if (deviceLang == ResourceBootstrap.LookupString(14184))
          title = ResourceBootstrap.LookupString(7621);
        else if (deviceLang == ResourceBootstrap.LookupString(13514))
          title = ResourceBootstrap.LookupString(7449);
        else if (deviceLang == ResourceBootstrap.LookupString(15306))
          title = ResourceBootstrap.LookupString(7621);
      }
      else if (modeKey == ResourceBootstrap.LookupString(13709))
      {
        if (deviceLang == ResourceBootstrap.LookupString(14184))
          title = ResourceBootstrap.LookupString(7426);
        else if (deviceLang == ResourceBootstrap.LookupString(13514))
          title = ResourceBootstrap.LookupString(7428);
        else if (deviceLang == ResourceBootstrap.LookupString(15306))
          title = ResourceBootstrap.LookupString(7439);
      }
      else if (modeKey == ResourceBootstrap.LookupString(15300))
      {
        if (deviceLang == ResourceBootstrap.LookupString(14184))
          title = ResourceBootstrap.LookupString(7542);
        else if (deviceLang == ResourceBootstrap.LookupString(13514))
          title = ResourceBootstrap.LookupString(7545);
        else if (deviceLang == ResourceBootstrap.LookupString(15306))
          title = ResourceBootstrap.LookupString(7542);
      }

      rankInfoPanel.SetActive(true);
      GameObject.Find(ResourceBootstrap.LookupString(7522)).GetComponent<Text>().text = title;
      GameObject.Find(ResourceBootstrap.LookupString(7531)).GetComponent<Text>().text = detail;
      rankPainelGO.transform.localScale = new Vector3(1f, 1f, 1f);
      rankPainelGO.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(7648));
      GameObject.Find(ResourceBootstrap.LookupString(10215)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14285));
      isRankShown = true;
      rankOpen = true;
      StartCoroutine(loadRank("0", false, true));
      return;
    }

    // Leaving the overall list returns to the per-song global list. A previous load that stopped
    // partway also resets rankRows.
    if (rankType == 2)
    {
      rankRows = 0;
      rankType = 0;
    }
    if (rankRows != rankRowsLoaded)
      rankRows = 0;

    rankInfoPanel.SetActive(false);
    string songId = songList.GetCell(selectedSong, 5);
    GameObject.Find(ResourceBootstrap.LookupString(9995)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(7669));
    GameObject.Find(ResourceBootstrap.LookupString(10103)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
    rankPainelGO.transform.localScale = new Vector3(1f, 1f, 1f);
    rankPainelGO.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(7648));
    GameObject.Find(ResourceBootstrap.LookupString(10215)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(14285));
    GameObject.Find(ResourceBootstrap.LookupString(7663)).GetComponent<Text>().text = songList.GetCell(selectedSong, 0);
    GameObject.Find(ResourceBootstrap.LookupString(7643)).GetComponent<Text>().text = songList.GetCell(selectedSong, 1);
    isRankShown = true;
    rankOpen = true;
    StartCoroutine(dismis(true));
    StartCoroutine(loadRank(songId, false, true));
  }

  /// <summary>
  /// Writes one of three lookup texts into the status label according to deviceLang; any other
  /// language leaves the label as it was.
  /// </summary>
  void setRankStatus(int textA, int textB, int textC)
  {
    if (deviceLang == ResourceBootstrap.LookupString(14184))
      GameObject.Find(ResourceBootstrap.LookupString(7773)).GetComponent<Text>().text = ResourceBootstrap.LookupString(textA);
    else if (deviceLang == ResourceBootstrap.LookupString(13514))
      GameObject.Find(ResourceBootstrap.LookupString(7773)).GetComponent<Text>().text = ResourceBootstrap.LookupString(textB);
    else if (deviceLang == ResourceBootstrap.LookupString(15306))
      GameObject.Find(ResourceBootstrap.LookupString(7773)).GetComponent<Text>().text = ResourceBootstrap.LookupString(textC);
  }

  /// <summary>
  /// Ranking rows are found by the 4528 prefix plus their index; rankRowText adds the child suffix
  /// looked up from part.
  /// </summary>
  GameObject rankRow(int row)
  {
    return GameObject.Find(ResourceBootstrap.LookupString(4528) + row);
  }

  Text rankRowText(int row, int part)
  {
    return GameObject.Find(ResourceBootstrap.LookupString(4528) + row + ResourceBootstrap.LookupString(part)).GetComponent<Text>();
  }

  /// <summary>
  /// Fills the ranking list for songKey. It reuses the shown list when the same song and type are
  /// already loaded; otherwise it reads a cache file or posts a request, which may carry a pending
  /// score for the global list. It then fills one row object per response line, one line per frame,
  /// and sizes the scroll content. Last, when the player's score is flagged, it posts that score
  /// with a checksum.
  /// </summary>
  IEnumerator loadRank(string songKey, bool forceReload, bool fromMenu)
  {
    float startTime = Time.realtimeSinceStartup;
    bool rankComplete = false;
    bool hasLocalCache = false;
    // A random id from 0 to 100. A newer call overwrites rankRequestId, and the row loop below
    // stops once the two no longer match.
    rankRequestId = (int)(UnityEngine.Random.value * 100f);
    int requestId = rankRequestId;

    // Without the 12708 login type, only the global (0) and overall (2) lists are used.
    if (loginType != ResourceBootstrap.LookupString(12708) && rankType != 2)
      rankType = 0;

    if (rankType == 0)
    {
      GameObject.Find(ResourceBootstrap.LookupString(10088)).GetComponent<Image>().enabled = false;
      GameObject.Find(ResourceBootstrap.LookupString(10071)).GetComponent<Image>().enabled = true;
      GameObject.Find(ResourceBootstrap.LookupString(6512)).GetComponent<Text>().color = new Color(0f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(6425)).GetComponent<Text>().color = new Color(1f, 1f, 1f);
      if (loginType == ResourceBootstrap.LookupString(12708))
      {
        setRankStatus(5123, 5224, 5194);
      }
      else
      {
        GameObject.Find(ResourceBootstrap.LookupString(6425)).GetComponent<Text>().text = string.Empty;
        setRankStatus(6034, 6115, 6094);
      }
    }
    else if (rankType == 1)
    {
      GameObject.Find(ResourceBootstrap.LookupString(10088)).GetComponent<Image>().enabled = true;
      GameObject.Find(ResourceBootstrap.LookupString(10071)).GetComponent<Image>().enabled = false;
      GameObject.Find(ResourceBootstrap.LookupString(6512)).GetComponent<Text>().color = new Color(1f, 1f, 1f);
      GameObject.Find(ResourceBootstrap.LookupString(6425)).GetComponent<Text>().color = new Color(0f, 0f, 0f);
      setRankStatus(5914, 5987, 5955);
    }
    else if (rankType == 2)
    {
      if (loginType == ResourceBootstrap.LookupString(12708))
        setRankStatus(5796, 5883, 5824);
      else
        setRankStatus(6034, 6115, 6094);

      if (!rankHeaderSet)
      {
        rankHeaderSet = true;
        GameObject.Find(ResourceBootstrap.LookupString(5649)).GetComponent<Text>().text = string.Empty;
        string titleA = ResourceBootstrap.LookupString(5662);
        string titleB = ResourceBootstrap.LookupString(5639);
        if (deviceLang == ResourceBootstrap.LookupString(14184))
        {
          titleA = ResourceBootstrap.LookupString(5641);
          titleB = ResourceBootstrap.LookupString(5750);
        }
        else if (deviceLang == ResourceBootstrap.LookupString(13514))
        {
          titleA = ResourceBootstrap.LookupString(5752);
          titleB = ResourceBootstrap.LookupString(5728);
        }
        GameObject.Find(ResourceBootstrap.LookupString(5732)).GetComponent<Text>().text = titleA + totalScore.ToString(ResourceBootstrap.LookupString(5741));
        GameObject.Find(ResourceBootstrap.LookupString(5712)).GetComponent<Text>().text = titleB;
      }
    }

    GameObject.Find(ResourceBootstrap.LookupString(5726)).GetComponent<ScrollRect>().vertical = true;
    rankList.transform.localPosition = new Vector3(0f, -175f, 0f);
    rankList.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, 350f);
    // Measured once, as the ratio y / x of the view's bottom-left world corner times 560. Example:
    // a corner at (400, 300) gives 420. Anything under 300 is stored as 0, which means sizing to
    // content.
    if (rankHeight == 0)
    {
      Vector3[] cornerPoints = new Vector3[4];
      GameObject.Find(ResourceBootstrap.LookupString(5726)).GetComponent<RectTransform>().GetWorldCorners(cornerPoints);
      rankHeight = (int)(cornerPoints[0].y / cornerPoints[0].x * 560f);
      if (rankHeight < 300)
        rankHeight = 0;
    }
    GameObject.Find(ResourceBootstrap.LookupString(7762)).GetComponent<Text>().enabled = true;

    string pendingEntry = string.Empty;
    if (rankType == 0)
    {
      pendingEntry = FileNameResolver.GetString(ResourceBootstrap.LookupString(12905) + songKey + modeKey + "id" + playerId);
      // Any pending entry forces a network reload so the stored value is sent to the
      // server and then cleared on success.
      if (FileNameResolver.GetString(ResourceBootstrap.LookupString(12905) + songKey + modeKey + "id" + playerId) != string.Empty)
        forceReload = true;
    }

    bool rowRankedByMe = false;
    // When the same song and type are already loaded and no reload is forced, the rows are reused
    // after 0.3 seconds, or hidden and forgotten if the panel was closed in the meantime.
    if (rankSong == songKey && !forceReload && rankLoadedType == rankType)
    {
      if (!rankOpen)
      {
        if (rankList.activeSelf)
          rankList.SetActive(false);
        rankSong = "0";
        yield break;
      }
      yield return new WaitForSeconds(0.3f);
      if (!rankList.activeSelf)
        rankList.SetActive(true);
      GameObject.Find(ResourceBootstrap.LookupString(7762)).GetComponent<Text>().enabled = false;
    }
    else
    {
      // rankAvatarSong lets loadRankAvatar drop images that arrive for an older song.
      rankSong = songKey;
      rankLoadedType = rankType;
      reloadRankBtn.GetComponentInParent<Image>().enabled = false;
      rankAvatarSong = songKey;

      int rowIndex = 0;
      string responseText = string.Empty;
      // Each kind has its own cache file: per song for friends, per song and mode for global, per
      // mode for the overall list.
      string cacheName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(12839) + songKey);
      string cacheDir = Application.persistentDataPath + ResourceBootstrap.LookupString(12842);
      if (rankType == 0)
        cacheName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(12883) + songKey + modeKey);
      else if (rankType == 2)
        cacheName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(11665) + modeKey);
      string cacheFile = cacheDir + cacheName + ResourceBootstrap.LookupString(15291);

      int cacheAge = 0;
      int scoreFallback = 0;
      // The local best stands in for the player's own score in the friends list when the server's
      // value is lower or missing.
      if (rankType != 2)
        scoreFallback = ScoreStore.GetInt(ResourceBootstrap.LookupString(14411) + songKey + modeKey);
      cacheAge = GameStatus.RankingCacheAge(songKey, rankType, modeKey);

      // Cached responses are used only when GameStatus.RankingCacheAge reports a value under 1440 and no reload
      // is forced; over 10 also enables the reload button so the player can refresh a cached list.
      if (cacheAge < 1440 && !forceReload && FileHelper.Exists(cacheFile))
      {
        responseText = FileHelper.ReadAllText(cacheFile);
        if (cacheAge > 10)
          hasLocalCache = true;
      }

      if (responseText == string.Empty)
      {
        WWWForm requestForm = new WWWForm();
        string requestUrl = string.Empty;
        if (rankType != 2)
        {
          requestForm.AddField(ResourceBootstrap.LookupString(13027), songKey);
        }

        if (rankType == 0)
        {
          requestForm.AddField("id", playerId);
          // The pending entry is split on the 13327 separator. It is sent only when it has at
          // least three parts, its first part is this player and its third equals the current
          // month number. Its checksum hashes player, score, song and mode.
          if (pendingEntry != string.Empty)
          {
            string[] pendingParts = pendingEntry.Split(new string[] { ResourceBootstrap.LookupString(13327) }, StringSplitOptions.None);
            if (pendingParts.Length > 2 && playerId == int.Parse(pendingParts[0], numberFormat))
            {
              if (DateTime.Now.Month.ToString() == pendingParts[2])
              {
                requestForm.AddField(ResourceBootstrap.LookupString(12816), pendingParts[1]);
                requestForm.AddField(ResourceBootstrap.LookupString(12962), FileNameResolver.Md5Sum(playerId + ResourceBootstrap.LookupString(13327) + pendingParts[1] + ResourceBootstrap.LookupString(13327) + songKey + ResourceBootstrap.LookupString(13327) + modeKey));
              }
            }
          }
          requestUrl = webSite + ResourceBootstrap.LookupString(12827);
          requestForm.AddField(ResourceBootstrap.LookupString(13062), modeKey);
        }
        else if (rankType == 1)
        {
          requestUrl = webSite + ResourceBootstrap.LookupString(13014);
          string friendIds = GameStatus.FriendIds();
          if (friendIds == string.Empty)
          {
            friendIds = string.Empty + playerId;
          }
          requestForm.AddField(ResourceBootstrap.LookupString(13032), friendIds);
          requestForm.AddField(ResourceBootstrap.LookupString(13116), playerId);
          requestForm.AddField(ResourceBootstrap.LookupString(13062), modeKey);
          requestForm.AddField(ResourceBootstrap.LookupString(13058), scoreFallback);
        }
        else if (rankType == 2)
        {
          requestUrl = webSite + ResourceBootstrap.LookupString(12894);
          requestForm.AddField(ResourceBootstrap.LookupString(13116), playerId);
          requestForm.AddField(ResourceBootstrap.LookupString(13062), modeKey);
        }

        // On failure, an existing cache file is used; if there is none, the friends list falls
        // back to a single line with the player's own score. On success, the pending entry is
        // cleared and the response is cached.
        WWW rankWww = new WWW(requestUrl, requestForm);
        yield return rankWww;
        if (!string.IsNullOrEmpty(rankWww.error))
        {
          Debug.Log(rankWww.error);
          if (FileHelper.Exists(cacheFile))
          {
            responseText = FileHelper.ReadAllText(cacheFile);
          }
          else if (rankType == 1)
          {
            responseText = playerId + ResourceBootstrap.LookupString(13327) + scoreFallback;
          }
        }
        else
        {
          if (rankType == 0 && pendingEntry != string.Empty)
          {
            FileNameResolver.DeleteKey(ResourceBootstrap.LookupString(12905) + songKey + modeKey + "id" + playerId);
          }
          responseText = rankWww.text;
          if (FolderChecker.Exists(cacheDir))
          {
            FileHelper.WriteAllText(cacheFile, responseText);
          }
        }
      }
      if (responseText == string.Empty && rankType == 1)
      {
        responseText = playerId + ResourceBootstrap.LookupString(13327) + scoreFallback;
      }

      // Results appear no sooner than 0.4 seconds after the call, so the loading text does not
      // flash.
      float delay = Time.realtimeSinceStartup - startTime;
      if (delay < 0.4f)
      {
        delay = 0.4f - delay;
        yield return new WaitForSeconds(delay);
      }

      if (!rankList.activeSelf)
      {
        rankList.SetActive(true);
        GameObject.Find(ResourceBootstrap.LookupString(5706)).GetComponent<Text>().enabled = false;
      }
      rankList.GetComponent<RectTransform>().localPosition = new Vector3(-300f, 0f, 0f);
      GameObject.Find(ResourceBootstrap.LookupString(6454)).GetComponent<Text>().enabled = false;

      // Avatars of previously used rows are reset to rankFoto before the new ones load.
      for (rowIndex = 0; rowIndex < rankRows; rowIndex++)
      {
        if (GameObject.Find(ResourceBootstrap.LookupString(4528) + rowIndex + ResourceBootstrap.LookupString(4536)) != null)
        {
          GameObject.Find(ResourceBootstrap.LookupString(4528) + rowIndex + ResourceBootstrap.LookupString(4536)).GetComponent<RawImage>().texture = rankFoto;
        }
      }

      string friendId = string.Empty;

      if (responseText != string.Empty)
      {
        string[] lines = responseText.Split(new string[] { ResourceBootstrap.LookupString(15952) }, StringSplitOptions.None);
        int rowCursor = 0;
        int rowsAdded = 0;
        int rankOffset = 0;
        int rankBase = 0;
        int myRankCalc = 0;
        bool meFound = false;
        bool skipFirst = false;
        bool isFiftyOne = false;
        int myRowIndex = -1;

        if (lines.Length == 51)
        {
          skipFirst = true;
          isFiftyOne = true;
        }

        rankRowsLoaded = lines.Length;

        for (rowIndex = 0; rowIndex < lines.Length; rowIndex++)
        {
          // Closing the panel or starting a newer load aborts between lines; a superseded load
          // also resets rankRows.
          if (!rankOpen)
          {
            if (rankList.activeSelf)
              rankList.SetActive(false);
            rankSong = "0";
            yield break;
          }
          if (rankRequestId != requestId)
          {
            rankRows = 0;
            yield break;
          }

          if (rankType == 0 || rankType == 2)
          {
            if (skipFirst)
            {
              string[] fieldsA = lines[39].Split(new string[] { ResourceBootstrap.LookupString(13327) }, StringSplitOptions.None);
              rankOffset = int.Parse(fieldsA[2], numberFormat) - 6;
              rowCursor = 39;
              rankBase = rowCursor + 1;
              GameObject.Find(ResourceBootstrap.LookupString(5706)).GetComponent<Text>().enabled = true;
              skipFirst = false;
            }
            else if (isFiftyOne && rowCursor == 50)
            {
              rowCursor = 0;
              rankOffset = 0;
              rankBase = 0;
              isFiftyOne = false;
            }
          }

          // The row highlighted as the player's in the previous load is turned back to black
          // before it is reused.
          if (rowIndex == myRankRow && rankRow(rowIndex) != null)
          {
            rankRowText(rowIndex, 4513).color = new Color(0f, 0f, 0f);
            rankRowText(rowIndex, 4526).color = new Color(0f, 0f, 0f);
            rankRowText(rowIndex, 4500).color = new Color(0f, 0f, 0f);
          }

          // Global and overall lines hold name, user key and score, and are read by rowCursor.
          // Friends lines hold id and score, and are read by rowIndex.
          string[] fields = lines[rankType == 1 ? rowIndex : rowCursor].Split(new string[] { ResourceBootstrap.LookupString(13327) }, StringSplitOptions.None);
          if ((rankType == 0 || rankType == 2) && fields.Length > 1)
          {
            string rankName = fields[0];
            string userKey = fields[1];
            string scoreText = fields[2];

            // On these lists the player's own line is recognised by its user key matching
            // playerName.
            if (userKey == playerName)
            {
              myRowIndex = rowCursor;
            }

            // Rows stack 55 units apart from near the top of the content. At its initial height of
            // 350, cursor 0 sits at 140 and cursor 1 at 85.
            Vector3 rowPosition = new Vector3(0f, rowCursor * -55f + (rankList.GetComponent<RectTransform>().sizeDelta.y / 2f - 35f), 0f);
            // Lines whose user key equals the 4509 value keep their slot, but their row is scaled
            // to zero.
            if (userKey != ResourceBootstrap.LookupString(4509))
            {
              if (rankRow(rowCursor) == null)
              {
                GameObject rowObjA = Instantiate(rankObj, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
                rowObjA.transform.SetParent(rankList.transform);
                rowObjA.name = ResourceBootstrap.LookupString(4528) + rowCursor;
                rowObjA.transform.localPosition = rowPosition;
                rowObjA.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
              }
              else
              {
                rankRow(rowCursor).transform.localScale = new Vector3(0.85f, 0.85f, 1f);
              }

              // On the overall list, the player's own line also fills the header with rank,
              // formatted score, name and avatar.
              if (rowCursor != myRowIndex || rankType != 2)
              {
                StartCoroutine(loadRankAvatar(userKey, cacheDir, rowCursor, songKey, false));
              }
              else if (rankType == 2)
              {
                string titleDetail = ResourceBootstrap.LookupString(5662);
                if (deviceLang == ResourceBootstrap.LookupString(14184))
                  titleDetail = ResourceBootstrap.LookupString(5641);
                else if (deviceLang == ResourceBootstrap.LookupString(13514))
                  titleDetail = ResourceBootstrap.LookupString(5752);

                myRankCalc = rankOffset + (rowCursor - rankBase) + 1;
                Text myRankText = GameObject.Find(ResourceBootstrap.LookupString(5649)).GetComponent<Text>();
                myRankText.text = string.Empty + myRankCalc;
                // The font shrinks with the digit count: 1234 uses 19, 123 uses 21 and 12 uses 25.
                if (myRankCalc > 999)
                  myRankText.fontSize = 19;
                else if (myRankCalc > 99)
                  myRankText.fontSize = 21;
                else if (myRankCalc > 9)
                  myRankText.fontSize = 25;
                GameObject.Find(ResourceBootstrap.LookupString(5732)).GetComponent<Text>().text = titleDetail + int.Parse(scoreText).ToString(ResourceBootstrap.LookupString(5741));
                GameObject.Find(ResourceBootstrap.LookupString(5712)).GetComponent<Text>().text = rankName;
                StartCoroutine(loadRankAvatar(userKey, cacheDir, rowCursor, songKey, true));
              }

              rankRowText(rowCursor, 4526).text = rankName;
              if (rankType != 2)
                rankRowText(rowCursor, 4500).text = scoreText;
              else
                rankRowText(rowCursor, 4500).text = int.Parse(scoreText).ToString(ResourceBootstrap.LookupString(5741));

              // The rank is the offset plus the distance from rankBase plus one; outside the first
              // pass of a 51-line list this is just cursor + 1.
              myRankCalc = rankOffset + (rowCursor - rankBase) + 1;
              rankRowText(rowCursor, 4513).text = string.Empty + myRankCalc;
              if (myRankCalc > 999)
                rankRowText(rowCursor, 4513).fontSize = 16;
              else if (myRankCalc > 99)
                rankRowText(rowCursor, 4513).fontSize = 19;
              else if (myRankCalc > 9)
                rankRowText(rowCursor, 4513).fontSize = 23;

              rowCursor++;
              rowsAdded++;
            }
            else
            {
              if (rankRow(rowCursor) == null)
              {
                GameObject rowObjB = Instantiate(rankObj, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
                rowObjB.transform.SetParent(rankList.transform);
                rowObjB.name = ResourceBootstrap.LookupString(4528) + rowCursor;
                rowObjB.transform.localPosition = rowPosition;
                rowObjB.transform.localScale = new Vector3(0f, 0f, 1f);
              }
              else
              {
                rankRow(rowCursor).transform.localScale = new Vector3(0f, 0f, 1f);
              }
              rowCursor++;
            }
          }
          else if (rankType == 1)
          {
            string userKey = fields[0];
            string scoreText = fields[1];
            string myKey = playerId.ToString();

            if (userKey == myKey)
            {
              myRowIndex = rowCursor;
            }

            // Until the player has been placed, a score with a leading zero is normalised, and on
            // the player's own line that also marks the score for posting. When the local best
            // beats a line's score, the player's line takes that place. Example: local best 900
            // against a friend's 800 puts the player there with 900, and rowIndex is stepped back
            // so the friend's line is read again. Once rowRankedByMe is set, later lines with the
            // player's id are skipped.
            if (!rowRankedByMe || rowRankedByMe && userKey != myKey)
            {
              if (!meFound)
              {
                int parsedScore = 0;
                if (int.TryParse(scoreText, out parsedScore))
                {
                  if (scoreText.Length > 1 && scoreText.Substring(0, 1) == "0")
                  {
                    if (userKey == myKey)
                      rowRankedByMe = true;
                    scoreText = parsedScore.ToString();
                  }
                  if (scoreFallback > parsedScore)
                  {
                    if (userKey == myKey)
                    {
                      scoreText = scoreFallback.ToString();
                      rowRankedByMe = true;
                    }
                    else
                    {
                      userKey = myKey;
                      scoreText = scoreFallback.ToString();
                      rowRankedByMe = true;
                      rowIndex--;
                    }
                  }
                }
                if (userKey == myKey)
                {
                  meFound = true;
                }
              }

              // Only ids that GameStatus.friendIdFB maps to a non-empty id get a row; the others
              // are skipped without using a slot.
              friendId = GameStatus.friendIdFB(userKey);
              if (friendId != string.Empty && friendId != null)
              {
                Vector3 rowPosition = new Vector3(0f, rowCursor * -55f + (rankList.GetComponent<RectTransform>().sizeDelta.y / 2f - 35f), 0f);
                if (rankRow(rowCursor) == null)
                {
                  GameObject rowObjC = Instantiate(rankObj, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
                  rowObjC.transform.parent = rankList.transform;
                  rowObjC.name = ResourceBootstrap.LookupString(4528) + rowCursor;
                  rowObjC.transform.localPosition = rowPosition;
                  rowObjC.transform.localScale = new Vector3(0.85f, 0.85f, 1f);
                }
                else
                {
                  rankRow(rowCursor).transform.localScale = new Vector3(0.85f, 0.85f, 1f);
                }

                StartCoroutine(loadRankAvatar(friendId, cacheDir, rowCursor, songKey, false));
                rankRowText(rowCursor, 4526).text = GameStatus.FriendName(friendId);
                rankRowText(rowCursor, 4500).text = scoreText;
                rankRowText(rowCursor, 4513).text = string.Empty + (rowCursor + 1);
                // From the tenth row on, the rank font shrinks to 23.
                if (rowCursor > 8)
                {
                  rankRowText(rowCursor, 4513).fontSize = 23;
                }
                rowCursor++;
                rowsAdded++;
              }
            }
          }

          // Once 10 rows are filled, the content is sized and the loading text hidden, while the
          // remaining lines keep filling one per frame. Example: with rankHeight 800 and 20 lines,
          // 800 is not above 1125, so the content becomes 1125 high at y -562 (integer division).
          // With 12 lines, 800 exceeds 685 and the content takes the full 800.
          if (rowsAdded == 10)
          {
            rankComplete = true;
            rankFullList = false;
            if (rankHeight > lines.Length * 55 + 25)
            {
              rankList.GetComponent<RectTransform>().localPosition = new Vector3(0f, rankHeight / 2, 0f);
              rankList.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, rankHeight);
            }
            else if (rankHeight != 0)
            {
              if (lines.Length != 51)
              {
                rankList.GetComponent<RectTransform>().localPosition = new Vector3(0f, (lines.Length * -55 - 25) / 2, 0f);
              }
              else
              {
                rankFullList = true;
                rankList.GetComponent<RectTransform>().localPosition = new Vector3(0f, 1408f, 0f);
              }
              int maxRows = lines.Length;
              if (maxRows == 51)
                maxRows = 50;
              rankList.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, maxRows * 55 + 25);
            }
            GameObject.Find(ResourceBootstrap.LookupString(7762)).GetComponent<Text>().enabled = false;
          }
          yield return null;
        }

        // A 51-line list counts as 50 rows when 49 were filled.
        if (rankFullList && rowsAdded == 49)
        {
          rowsAdded++;
        }
        myRankRow = myRowIndex;
        if (rankRow(myRankRow) != null)
        {
          rankRowText(myRankRow, 4513).color = new Color(0.8f, 0f, 0f);
          rankRowText(myRankRow, 4526).color = new Color(0.8f, 0f, 0f);
          rankRowText(myRankRow, 4500).color = new Color(0.8f, 0f, 0f);
        }

        // After a first load, rankRows is taken as 50, so the loop below hides every row that
        // could be left over.
        if (rankRows == 0)
        {
          rankRows = 50;
        }

        Debug.Log(ResourceBootstrap.LookupString(4486) + rankRows);

        if (rankRows > rowsAdded)
        {
          for (rowIndex = rowsAdded; rowIndex < rankRows; rowIndex++)
          {
            if (rankRow(rowIndex) != null)
            {
              rankRow(rowIndex).transform.localScale = new Vector3(0f, 0f, 0f);
            }
          }
        }

        // Recording the filled count lets showRank detect a partially loaded list and reset the
        // row count on the next open.
        rankRows = rowsAdded;
        rankRowsLoaded = rankRows;
        GameObject.Find(ResourceBootstrap.LookupString(7762)).GetComponent<Text>().enabled = false;
      }
      else
      {
        // An empty response shows the no-data text and hides up to 50 rows.
        GameObject.Find(ResourceBootstrap.LookupString(7762)).GetComponent<Text>().enabled = false;
        GameObject.Find(ResourceBootstrap.LookupString(6454)).GetComponent<Text>().enabled = true;
        for (rowIndex = 0; rowIndex < 50; rowIndex++)
        {
          if (rankRow(rowIndex) != null)
          {
            rankRow(rowIndex).transform.localScale = new Vector3(0f, 0f, 0f);
          }
        }
      }

      if (rankType == 2 && GameObject.Find(ResourceBootstrap.LookupString(4592)) != null)
      {
        GameObject.Find(ResourceBootstrap.LookupString(4592)).SetActive(false);
      }

      rankSong = songKey;
      rankLoadedType = rankType;
      if (hasLocalCache)
      {
        reloadRankBtn.GetComponentInParent<Image>().enabled = true;
      }
    }

    // Loads that reused rows, or filled fewer than 10, are sized here from rankRows using the same
    // rules.
    if (!rankComplete)
    {
      if (rankHeight > rankRows * 55 + 25)
      {
        rankList.GetComponent<RectTransform>().localPosition = new Vector3(0f, rankHeight / 2, 0f);
        rankList.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, rankHeight);
      }
      else if (rankHeight != 0)
      {
        if (rankFullList)
        {
          rankList.GetComponent<RectTransform>().localPosition = new Vector3(0f, 1408f, 0f);
        }
        else
        {
          rankList.GetComponent<RectTransform>().localPosition = new Vector3(0f, (rankRows * -55 - 25) / 2, 0f);
        }
        rankList.GetComponent<RectTransform>().sizeDelta = new Vector2(250f, rankRows * 55 + 25);
      }
    }

    // The score is posted when ScoreStore flags this song and mode, or when the friends pass
    // marked it. The flag is cleared only after a successful post.
    if (ScoreStore.GetInt(ResourceBootstrap.LookupString(13044) + songKey + modeKey) == 1)
    {
      rowRankedByMe = true;
    }
    if (!rowRankedByMe)
      yield break;

    int apiScore = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14411) + songKey + modeKey);
    WWWForm postForm = new WWWForm();
    postForm.AddField(ResourceBootstrap.LookupString(13116), playerId);
    postForm.AddField(ResourceBootstrap.LookupString(13083), playerName);
    postForm.AddField(ResourceBootstrap.LookupString(13058), apiScore);
    postForm.AddField(ResourceBootstrap.LookupString(14411), songKey);
    postForm.AddField(ResourceBootstrap.LookupString(13062), modeKey);
    postForm.AddField(ResourceBootstrap.LookupString(13066), unlockedCount);
    // The seven extra fields are sent only when the stored extra data has exactly 10 parts and its
    // third part equals the score being posted.
    string extraData = FileNameResolver.GetString(ResourceBootstrap.LookupString(12713) + songKey + modeKey);
    if (extraData != string.Empty)
    {
      string[] extraParts = extraData.Split(new string[] { ResourceBootstrap.LookupString(14650) }, StringSplitOptions.None);
      if (extraParts.Length == 10 && int.Parse(extraParts[2], numberFormat) == apiScore)
      {
        postForm.AddField(ResourceBootstrap.LookupString(13069), extraParts[3]);
        postForm.AddField(ResourceBootstrap.LookupString(13175), extraParts[4]);
        postForm.AddField(ResourceBootstrap.LookupString(13155), extraParts[5]);
        postForm.AddField(ResourceBootstrap.LookupString(13161), extraParts[6]);
        postForm.AddField(ResourceBootstrap.LookupString(13141), extraParts[7]);
        postForm.AddField(ResourceBootstrap.LookupString(13149), extraParts[8]);
        postForm.AddField(ResourceBootstrap.LookupString(13130), extraParts[9]);
      }
    }
    // The checksum is the MD5 of player id, name, score, song, mode and unlock count, joined with
    // the 13327 separator.
    postForm.AddField(ResourceBootstrap.LookupString(12962), FileNameResolver.Md5Sum(playerId + ResourceBootstrap.LookupString(13327) + playerName + ResourceBootstrap.LookupString(13327) + apiScore + ResourceBootstrap.LookupString(13327) + songKey + ResourceBootstrap.LookupString(13327) + modeKey + ResourceBootstrap.LookupString(13327) + unlockedCount));
    WWW postWww = new WWW(webSite + ResourceBootstrap.LookupString(12966), postForm);
    yield return postWww;
    if (!string.IsNullOrEmpty(postWww.error))
    {
      Debug.Log(postWww.error);
      yield break;
    }
    if (ScoreStore.GetInt(ResourceBootstrap.LookupString(13044) + songKey + modeKey) == 1)
    {
      ScoreStore.DeleteKey(ResourceBootstrap.LookupString(13044) + songKey + modeKey);
    }
  }

  /// <summary>
  /// Fetches a ranking avatar once per id into GameStatus's avatar store, choosing the endpoint by
  /// isGlobal, then applies it to the row's image. On a failed request a cached file is used if one
  /// exists; a successful one is cached when the id is a plain file name. A missing texture falls
  /// back to rankFoto, and the overall list's own row also sets the header image.
  /// </summary>
  IEnumerator loadRankAvatar(string facebookId, string cacheDir, int rowIndex, string songKey, bool isGlobal)
  {
    if (GameStatus.GetAvatar(facebookId) == null)
    {
      string endpoint = ResourceBootstrap.LookupString(4604);
      if (isGlobal)
        endpoint = ResourceBootstrap.LookupString(4582);

      WWW avatarWww = new WWW(webSite + ResourceBootstrap.LookupString(4585) + facebookId + ResourceBootstrap.LookupString(4544) + endpoint);
      while (!avatarWww.isDone)
        yield return null;

      // Nothing is stored if the panel was deactivated during the download.
      if (!rankPainelGO.activeSelf)
        yield break;

      bool cacheable = isPlainFileName(facebookId);
      if (!string.IsNullOrEmpty(avatarWww.error))
      {
        Debug.Log(avatarWww.error);
        if (cacheable && FileHelper.Exists(cacheDir + facebookId + ResourceBootstrap.LookupString(4403)))
        {
          WWW fallbackWww = new WWW(ResourceBootstrap.LookupString(15274) + cacheDir + facebookId + ResourceBootstrap.LookupString(4403));
          while (!fallbackWww.isDone)
            yield return null;
          GameStatus.SetAvatar(facebookId, fallbackWww.texture);
        }
      }
      else
      {
        GameStatus.SetAvatar(facebookId, avatarWww.texture);
        if (cacheable)
          FileHelper.WriteAllBytes(cacheDir + facebookId + ResourceBootstrap.LookupString(4403), avatarWww.bytes);
      }
    }

    // The result is dropped when the row is gone, or, for song lists, when rankAvatarSong has
    // moved on to another song.
    if (GameObject.Find(ResourceBootstrap.LookupString(4528) + rowIndex + ResourceBootstrap.LookupString(4536)) == null || songKey != rankAvatarSong && !isGlobal)
      yield break;

    Texture avatarTexture = GameStatus.GetAvatar(facebookId);
    if (avatarTexture == null)
      avatarTexture = rankFoto;
    GameObject.Find(ResourceBootstrap.LookupString(4528) + rowIndex + ResourceBootstrap.LookupString(4536)).GetComponent<RawImage>().texture = avatarTexture;
    if (isGlobal)
    {
      GameObject.Find(ResourceBootstrap.LookupString(4404)).GetComponent<RawImage>().texture = avatarTexture;
    }
  }

  /// <summary>
  /// Accepts an id only if it can serve as one file name inside cacheDir: not null or empty, with
  /// no slash, backslash or "..", and no character from Path.GetInvalidFileNameChars. Example:
  /// "10203" passes, while "a/b" and ".." fail.
  /// </summary>
  static bool isPlainFileName(string name)
  {
    if (string.IsNullOrEmpty(name))
      return false;
    if (name.IndexOf('/') >= 0 || name.IndexOf('\\') >= 0 || name.Contains(".."))
      return false;
    return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
  }

  /// <summary>
  /// Runs when free play is used up. The watch-ad button is shown only if an ad is ready; after 0.4
  /// seconds the panels swap and the status text changes.
  /// </summary>
  IEnumerator noAdRoutine()
  {
    if (isReadyToShow())
    {
      if (!watchAdObj.activeSelf)
        watchAdObj.SetActive(true);
    }
    else
    {
      if (watchAdObj.activeSelf)
        watchAdObj.SetActive(false);
    }
    GameObject.Find(ResourceBootstrap.LookupString(9995)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
    yield return new WaitForSeconds(0.4f);
    GameObject.Find(ResourceBootstrap.LookupString(10004)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(7669));
    setRankStatus(4413, 4467, 4442);
  }

  /// <summary>
  /// Closes the ranking, waits 0.4 seconds, opens the coins message with selectedSong at -1, and
  /// clears startingSong so the play buttons react again.
  /// </summary>
  IEnumerator rewardRoutine()
  {
    StartCoroutine(hideRank(true));
    yield return new WaitForSeconds(0.4f);
    selectedSong = -1;
    showCoinsMessage();
    startingSong = false;
  }

  /// <summary>
  /// Saves the list height for initList to restore, writes the selected song's id, kind and column
  /// 6, stores column 4 in PlayerPrefs, and fades to the 11365 level.
  /// </summary>
  void launchGame()
  {
    PlayerPrefs.SetFloat(ResourceBootstrap.LookupString(9367), transform.position.y);
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13500), int.Parse(songList.GetCell(selectedSong, 5), numberFormat));
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13479), int.Parse(songList.GetCell(selectedSong, 7), numberFormat));
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13623), int.Parse(songList.GetCell(selectedSong, 6), numberFormat));
    PlayerPrefs.SetString(ResourceBootstrap.LookupString(9903), songList.GetCell(selectedSong, 4));
    clFade.FadeToLevel(ResourceBootstrap.LookupString(11365));
  }

  /// <summary>
  /// Clearing rankOpen stops loadRank's row loop. The click sound plays only when animate is false,
  /// as closeRankPress passes. After 0.4 seconds the panel is scaled to zero, the tabs reset,
  /// isRankShown cleared and selectedSong set to 0, which returns input to the list.
  /// </summary>
  IEnumerator hideRank(bool animate)
  {
    rankOpen = false;
    if (rankList.activeSelf)
      rankList.SetActive(false);
    if (!animate)
      audioSrc.audio.Play();
    rankPainelGO.GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10233));
    GameObject.Find(ResourceBootstrap.LookupString(10215)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(13663));
    GameObject.Find(ResourceBootstrap.LookupString(5726)).GetComponent<ScrollRect>().vertical = false;
    yield return new WaitForSeconds(0.4f);
    rankPainelGO.transform.localScale = new Vector3(0f, 0f, 0f);
    GameObject.Find(ResourceBootstrap.LookupString(10004)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
    GameObject.Find(ResourceBootstrap.LookupString(9995)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
    GameObject.Find(ResourceBootstrap.LookupString(10103)).GetComponent<Animator>().Play(ResourceBootstrap.LookupString(10013));
    isRankShown = false;
    selectedSong = 0;
  }

  void closeRankPress()
  {
    StartCoroutine(hideRank(false));
  }

  /// <summary>
  /// startingSong guards the play buttons against a second launch. With free play left the game
  /// starts; otherwise the no-ad options appear.
  /// </summary>
  void playFreePress()
  {
    audioSrc.audio.Play();
    if (startingSong)
      return;
    if (freePlay == 1)
    {
      launchGame();
      startingSong = true;
    }
    else
    {
      StartCoroutine(noAdRoutine());
    }
  }

  void playPress()
  {
    audioSrc.audio.Play();
    if (startingSong)
      return;
    launchGame();
    startingSong = true;
  }

  /// <summary>
  /// Buys a free play for 10 coins (more than 9 are needed), restarting its timestamp and launching
  /// the game. With fewer coins the coins message opens instead, and rewardRoutine clears
  /// startingSong afterwards.
  /// </summary>
  void buyFreePlayPress()
  {
    audioSrc.audio.Play();
    if (startingSong)
      return;
    int coins = FileNameResolver.GetInt(ResourceBootstrap.LookupString(14242));
    if (coins > 9)
    {
      freePlay = 1;
      FileNameResolver.SetString(ResourceBootstrap.LookupString(7514), DateTime.UtcNow.ToString());
      FileNameResolver.SetInt(ResourceBootstrap.LookupString(13809), freePlay);
      FileNameResolver.SetInt(ResourceBootstrap.LookupString(14242), coins - 10);
      launchGame();
      startingSong = true;
    }
    else
    {
      startingSong = true;
      StartCoroutine(rewardRoutine());
    }
  }

  /// <summary>
  /// Free play and its timestamp are granted as soon as the ad is requested, without waiting for it
  /// to finish, and the game starts right away.
  /// </summary>
  void watchAdPress()
  {
    audioSrc.audio.Play();
    if (startingSong)
      return;
    if (!isReadyToShow())
      return;
    ShowAd(adNetwork);
    freePlay = 1;
    FileNameResolver.SetString(ResourceBootstrap.LookupString(7514), DateTime.UtcNow.ToString());
    FileNameResolver.SetInt(ResourceBootstrap.LookupString(13809), freePlay);
    launchGame();
    startingSong = true;
  }

  /// <summary>
  /// Needs a Facebook login. It remembers which landscape side was in use, forces portrait, and
  /// sends an app request limited to non-users with the localized message and title; convFriendsCB
  /// restores the orientation.
  /// </summary>
  void inviteFriendsPress()
  {
    audioSrc.audio.Play();
    if (!FB.IsLoggedIn)
      return;

    clFade.FadeToLevel(ResourceBootstrap.LookupString(13113));

    if (Screen.orientation == ScreenOrientation.LandscapeLeft)
      wasLandscapeLeft = true;
    else
      wasLandscapeLeft = false;
    Screen.orientation = ScreenOrientation.Portrait;

    List<object> options = new List<object>();
    options.Add("app_non_users");

    FB.AppRequest(FBconvida, null, options, null, null, null, FBconvidaTit, convFriendsCB);
  }

  /// <summary>
  /// Stores the 12708 value under logaIni and fades to the 9375 level.
  /// </summary>
  void loginPress()
  {
    audioSrc.audio.Play();
    PlayerPrefs.SetString("logaIni", ResourceBootstrap.LookupString(12708));
    clFade.FadeToLevel(ResourceBootstrap.LookupString(9375));
  }

  /// <summary>
  /// Reloads the current ranking, bypassing both the cache and the reuse of shown rows.
  /// </summary>
  void reloadRankPress()
  {
    if (rankList.activeSelf)
      rankList.SetActive(false);
    StartCoroutine(loadRank(rankSong, true, false));
  }

  /// <summary>
  /// Tab switches apply only with the 12708 login type. rankSong keeps the current song, so the
  /// same song's list loads under the new type.
  /// </summary>
  void rankFriendsPress()
  {
    if (loginType != ResourceBootstrap.LookupString(12708))
      return;
    if (rankList.activeSelf)
      rankList.SetActive(false);
    rankType = 1;
    StartCoroutine(loadRank(rankSong, false, false));
  }

  void rankGlobalPress()
  {
    if (loginType != ResourceBootstrap.LookupString(12708))
      return;
    if (rankList.activeSelf)
      rankList.SetActive(false);
    rankType = 0;
    StartCoroutine(loadRank(rankSong, false, false));
  }

  /// <summary>
  /// Deletes the song's level file; songs numbered 1000 or more use the suffixed name, matching the
  /// hold check in Update.
  /// </summary>
  void deleteSongFile(int songNumber)
  {
    string fileName;
    if (songNumber >= 1000)
      fileName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber + ResourceBootstrap.LookupString(14415));
    else
      fileName = FileNameResolver.Md5Sum(ResourceBootstrap.LookupString(14411) + songNumber);

    if (FileHelper.Exists(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + fileName + ResourceBootstrap.LookupString(15291)))
    {
      FileHelper.Delete(Application.persistentDataPath + ResourceBootstrap.LookupString(15280) + fileName + ResourceBootstrap.LookupString(15291));
    }
  }

  /// <summary>
  /// Returns to the remembered landscape side first, then re-enables both sides and autorotation,
  /// and fades the scene back in.
  /// </summary>
  void convFriendsCB(FBResult result)
  {
    if (wasLandscapeLeft)
      Screen.orientation = ScreenOrientation.LandscapeLeft;
    else
      Screen.orientation = ScreenOrientation.LandscapeRight;

    Screen.autorotateToLandscapeLeft = true;
    Screen.autorotateToLandscapeRight = true;
    Screen.orientation = ScreenOrientation.AutoRotation;

    clFade.BeginFadeIn();
  }

  /// <summary>
  /// Sets every localized text for the two supported language values; any other value keeps the
  /// scene's texts. It also swaps the list indicator's texture to listaES or listaEN and replaces
  /// the Facebook invite message and title.
  /// </summary>
  void applyLanguage(string lang)
  {
    if (lang == ResourceBootstrap.LookupString(14184))
    {
      GameObject.Find(ResourceBootstrap.LookupString(7489)).guiText.text = ResourceBootstrap.LookupString(7502);
      GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(7334);
      GameObject.Find(ResourceBootstrap.LookupString(7300)).guiText.text = ResourceBootstrap.LookupString(7410);
      GameObject.Find(ResourceBootstrap.LookupString(7198)).guiText.text = ResourceBootstrap.LookupString(7169);
      GameObject.Find(ResourceBootstrap.LookupString(8103)).GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(8080);
      if (GameObject.Find(ResourceBootstrap.LookupString(8092)) != null)
        GameObject.Find(ResourceBootstrap.LookupString(8092)).GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(8068);
      if (GameObject.Find(ResourceBootstrap.LookupString(8079)) != null)
        GameObject.Find(ResourceBootstrap.LookupString(8079)).GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(8186);
      GameObject.Find(ResourceBootstrap.LookupString(10891)).guiText.text = ResourceBootstrap.LookupString(10766);
      GameObject.Find(ResourceBootstrap.LookupString(8161)).guiText.text = ResourceBootstrap.LookupString(8175);
      GameObject.Find(ResourceBootstrap.LookupString(7987)).guiText.text = ResourceBootstrap.LookupString(7995);
      GameObject.Find(ResourceBootstrap.LookupString(7971)).guiText.text = ResourceBootstrap.LookupString(7979);
      GameObject.Find(ResourceBootstrap.LookupString(9409)).guiText.text = ResourceBootstrap.LookupString(7955);
      GameObject.Find(ResourceBootstrap.LookupString(9422)).guiText.text = ResourceBootstrap.LookupString(7965);
      GameObject.Find(ResourceBootstrap.LookupString(9268)).guiText.text = ResourceBootstrap.LookupString(7995);
      GameObject.Find(ResourceBootstrap.LookupString(9279)).guiText.text = ResourceBootstrap.LookupString(7979);
      GameObject.Find(ResourceBootstrap.LookupString(8056)).guiText.text = ResourceBootstrap.LookupString(8039);
      GameObject.Find(ResourceBootstrap.LookupString(9800)).guiTexture.texture = listaES;
      FBconvida = ResourceBootstrap.LookupString(7725);
      FBconvidaTit = ResourceBootstrap.LookupString(7792);
      GameObject.Find(ResourceBootstrap.LookupString(7779)).GetComponent<Text>().text = ResourceBootstrap.LookupString(10953);
      GameObject.Find(ResourceBootstrap.LookupString(7762)).GetComponent<Text>().text = "Cargando...";
      GameObject.Find(ResourceBootstrap.LookupString(7773)).GetComponent<Text>().text = ResourceBootstrap.LookupString(7755);
      GameObject.Find(ResourceBootstrap.LookupString(6547)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6528);
      GameObject.Find(ResourceBootstrap.LookupString(6643)).guiText.text = ResourceBootstrap.LookupString(6654);
      GameObject.Find(ResourceBootstrap.LookupString(6454)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6461);
      GameObject.Find(ResourceBootstrap.LookupString(6425)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6409);
      GameObject.Find(ResourceBootstrap.LookupString(6512)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6525);
      GameObject.Find(ResourceBootstrap.LookupString(6501)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6484);
      GameObject.Find(ResourceBootstrap.LookupString(6465)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6320);
      GameObject.Find(ResourceBootstrap.LookupString(6329)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6320);
    }
    else if (lang == ResourceBootstrap.LookupString(13514))
    {
      GameObject.Find(ResourceBootstrap.LookupString(7489)).guiText.text = ResourceBootstrap.LookupString(6313);
      GameObject.Find(ResourceBootstrap.LookupString(10552)).guiText.text = ResourceBootstrap.LookupString(6303);
      GameObject.Find(ResourceBootstrap.LookupString(7300)).guiText.text = ResourceBootstrap.LookupString(6395);
      GameObject.Find(ResourceBootstrap.LookupString(7198)).guiText.text = ResourceBootstrap.LookupString(6166);
      GameObject.Find(ResourceBootstrap.LookupString(8103)).GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(7095);
      if (GameObject.Find(ResourceBootstrap.LookupString(8092)) != null)
        GameObject.Find(ResourceBootstrap.LookupString(8092)).GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(7075);
      if (GameObject.Find(ResourceBootstrap.LookupString(8079)) != null)
        GameObject.Find(ResourceBootstrap.LookupString(8079)).GetComponent<TextMesh>().text = ResourceBootstrap.LookupString(7082);
      GameObject.Find(ResourceBootstrap.LookupString(10891)).guiText.text = ResourceBootstrap.LookupString(9657);
      GameObject.Find(ResourceBootstrap.LookupString(8161)).guiText.text = ResourceBootstrap.LookupString(7085);
      GameObject.Find(ResourceBootstrap.LookupString(7987)).guiText.text = ResourceBootstrap.LookupString(7054);
      GameObject.Find(ResourceBootstrap.LookupString(7971)).guiText.text = ResourceBootstrap.LookupString(7155);
      GameObject.Find(ResourceBootstrap.LookupString(9409)).guiText.text = ResourceBootstrap.LookupString(7156);
      GameObject.Find(ResourceBootstrap.LookupString(9422)).guiText.text = ResourceBootstrap.LookupString(7144);
      GameObject.Find(ResourceBootstrap.LookupString(9268)).guiText.text = ResourceBootstrap.LookupString(7054);
      GameObject.Find(ResourceBootstrap.LookupString(9279)).guiText.text = ResourceBootstrap.LookupString(7155);
      GameObject.Find(ResourceBootstrap.LookupString(8056)).guiText.text = ResourceBootstrap.LookupString(7106);
      GameObject.Find(ResourceBootstrap.LookupString(9800)).guiTexture.texture = listaEN;
      FBconvida = ResourceBootstrap.LookupString(6806);
      FBconvidaTit = ResourceBootstrap.LookupString(6908);
      GameObject.Find(ResourceBootstrap.LookupString(7779)).GetComponent<Text>().text = ResourceBootstrap.LookupString(15717);
      GameObject.Find(ResourceBootstrap.LookupString(7762)).GetComponent<Text>().text = "Loading...";
      GameObject.Find(ResourceBootstrap.LookupString(7773)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6895);
      GameObject.Find(ResourceBootstrap.LookupString(6547)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6862);
      GameObject.Find(ResourceBootstrap.LookupString(6643)).guiText.text = ResourceBootstrap.LookupString(6713);
      GameObject.Find(ResourceBootstrap.LookupString(6454)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6771);
      GameObject.Find(ResourceBootstrap.LookupString(6425)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6754);
      GameObject.Find(ResourceBootstrap.LookupString(6512)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6762);
      GameObject.Find(ResourceBootstrap.LookupString(6501)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6738);
      GameObject.Find(ResourceBootstrap.LookupString(6465)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6722);
      GameObject.Find(ResourceBootstrap.LookupString(6329)).GetComponent<Text>().text = ResourceBootstrap.LookupString(6722);
    }
  }
}
