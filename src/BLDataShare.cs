/*
 * Keeps app-wide game state in one lazily created instance: the login result, lives send and
 * receive buffers, and game and banner flags. Registering the first login callback starts a
 * network login. When it finishes, the result is merged with locally saved user data, stored,
 * passed to every waiting callback, and any held push token is uploaded. Notifications wait in a
 * queue while a game is playing and are shown together once showNotification is called outside
 * play. loginDidFinish reads gameObject, so that field must be set before a login is started.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using LitJson;
using System.Xml.Serialization;

public class BLDataShare
{
  public bool isShowRank = true;
  //应用类的全局数据，这里才是放置游戏数据的地方

  //Singleton单例实现
  static BLDataShare instance;
  string token;
  List<string> notifications = new List<string>();

  BLDataShare()
  {
    suffix = string.Empty;
    sendList = new ArrayList();
    rcvList = new ArrayList();
    sendExist = false;
    rcvExist = false;

    //应用变量数据区
    rcvLogin = new BLRcvLogin();
    rcvLogin.game = new BLUserGame();
    rcvLogin.chartboost = new BLChartboostConfig();
  }

  public static BLDataShare Instance
  {
    get
    {
      if (instance == null)
      {
        instance = new BLDataShare();
      }
      return instance;
    }
  }

  public GameObject gameObject;
  
  //login
  public BLRcvLogin rcvLogin;

  //lives
  public bool isSend;
  public BLRcvLives sendLives;
  public bool sendExist;
  public int sendNumber;
  public ArrayList sendList;
  public string sendJsonStr;
  public BLRcvLives rcvLives;
  public bool rcvExist;
  public int rcvNumber;
  public ArrayList rcvList;
  public string rcvJsonStr;

  //game
  public string suffix;
  public bool shouldPopLevelView;
  public int tempStageIndex;

  //banner
  public string sceneName;
  public bool hasAdSpace;
  public int manualHeight;
  public Texture2D avatarTex;

  static event BLInterfaceLogin.loginDidFinish loginEvent;
  // login event lists
  public bool isNeedLogin()
  {
    // True while the stored user's uid still equals the invalid marker, meaning no valid user has
    // been loaded or received.
    return BLConstants.INVALIDATED_UID == rcvLogin.game.uid;
  }
  public void unRegisterLoginEvent(BLInterfaceLogin.loginDidFinish callback)
  {
    if (null != loginEvent && null != callback)
    {
      loginEvent -= callback;
    }
  }
  public void registerLoginEvent(BLInterfaceLogin.loginDidFinish callback)
  {
    // Checked before adding so that a login already waiting on callbacks is not started again.
    // Removing before adding stops the same delegate from being registered twice.
    bool bHasEvent = !(null == loginEvent);

    loginEvent -= callback;
    loginEvent += callback;
    if (!bHasEvent)
    {
      //没有任何登录事件时才运行自动登录
      _login();
    }
	}

  public void uploadToken()
  {
    if (string.IsNullOrEmpty(token))
    {
      return;
    }
    if (BLConstants.INVALIDATED_UID != rcvLogin.game.uid)
    {
      _uploadToken();
    }
  }

  public void uploadToken(string token)
  {
    // The token is kept even while logged out, so the uploadToken call at the end of
    // loginDidFinish can send it later.
    this.token = token;
    if (BLConstants.INVALIDATED_UID != rcvLogin.game.uid)
    {
      _uploadToken();
    }
  }

  private void _login()
  {
    BLSendLogin sendLogin = new BLSendLogin();
    sendLogin.fillData();

    BLInterfaceLogin interfaceLogin = new BLInterfaceLogin(gameObject);
    interfaceLogin.loginDelegate = loginDidFinish;
    interfaceLogin.login(sendLogin);
  }

  private void _uploadToken()
  {
    BLSendToken sendToken = new BLSendToken();
    sendToken.fillData();
    sendToken.token = token;

    BLInterfaceUpload interfaceUpload = new BLInterfaceUpload(gameObject);
    interfaceUpload.uploadTokenDelegate = uploadTokenDidFinish;
    interfaceUpload.uploadToken(sendToken);
  }

  public bool isLobbyEntered;
  public BLLobbyInit lobbyInit;

  public void showNotification()
  {
    if (!IsPlayingGame)
    {
      _showNotification();
    }
  }
  public void showNotification(string message)
  {
    notifications.Add(message);
    if (!IsPlayingGame)
    {
      _showNotification();
    }
  }
  public bool IsPlayingGame { get; set; }
  void _showNotification()
  {
    // Returns early when nothing is queued.
    if (notifications.Count == 0)
    {
      return;
    }
    foreach (string message in notifications)
    {
      DDAplication.showMessageBox(Localization.instance.Get("Notification"), message);
    }

    // The queue is cleared after display, so each message appears only once.
    notifications.Clear();
  }

  private void uploadTokenDidFinish(BLInterface net, BLRcv result)
  {
    BLTransformUpload transformUpload = gameObject.GetComponent<BLTransformUpload>();
    if (null != transformUpload)
    {
      GameObject.Destroy(transformUpload);
    }
  }

  private void loginDidFinish(BLInterface net, BLRcvLogin result)
  {
    BLTransformLogin transformLogin = gameObject.GetComponent<BLTransformLogin>();
    if (null != transformLogin)
    {
      GameObject.Destroy(transformLogin);
    }

    if (result.status == BLStatus.statusSuccess)
    {
      BLChartboostConfig.serialize(result.chartboost);

      int currentSpan = PlayerPrefs.GetInt("PREFS_SECONDS_PER_WHISTLE", BLConstants.DEFAULT_SECONDS_PER_WHISTLE);
      // Only a positive server value that differs from the saved one is stored. For example, saved
      // 1800 and server 1200 stores 1200 and calls spanChanged, while a server value of 0 keeps
      // 1800.
      if (result.secondsPerLife > 0 && result.secondsPerLife != currentSpan)
      {
        PlayerPrefs.SetInt("PREFS_SECONDS_PER_WHISTLE", (int)result.secondsPerLife);
        PlayerPrefs.Save();
        BLUtility.spanChanged();
      }

      BLUserGame clientGame = null;
      // Saved local user data with a valid uid takes precedence over the server's copy. Otherwise
      // the server's user data is written locally.
      if (BLUserGame.deserialize(out clientGame) && clientGame.uid != BLConstants.INVALIDATED_UID)
      {
        result.game = clientGame;
      }
      else
      {
        BLUserGame.serialize(result.game);
      }
      
      rcvLogin = result;

      if (null != lobbyInit)
      {
        lobbyInit.updateUserInfo();
      }
    }

    // Callbacks also run on failure. Clearing them afterwards lets the next registerLoginEvent
    // start a fresh login.
    if (null != loginEvent)
    {
      loginEvent(net, result);
      loginEvent = null;
    }

    // Runs after every login attempt, but it does nothing without a token or while the uid is
    // still invalid.
    uploadToken();
  }

  public void updateGame(BLUserGame game)
  {
    // Updates the in-memory copy and the saved copy together, so a later login prefers this data
    // over the server's copy.
    rcvLogin.game = game;
    BLUserGame.serialize(game);
  }
}
