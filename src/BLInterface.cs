/*
 * Wraps five groups of server calls (gift, login, ranking, shop, upload) in plain classes. Each
 * constructor adds a matching MonoBehaviour component to the given GameObject and routes that
 * component's completion delegates to private callbacks. Each request method passes its payload
 * straight to the component. When the component reports back, the callback forwards the result to
 * the public delegate a caller has set, with the wrapper itself as the sender. A caller must set
 * the public delegate before the reply arrives, or that result is dropped.
 */
using UnityEngine;

/// <summary>
/// Completion signatures shared by the wrappers and their components; the first argument is the
/// object reporting the result, the second the parsed reply.
/// </summary>
public delegate void askLifeDidFinish(BLInterface net, BLRcv result);
public delegate void sendLifeDidFinish(BLInterface net, BLRcv result);
public delegate void confirmLifeDidFinish(BLInterface net, BLRcvLifeConfirms result);
public delegate void lifeRequestsDidFinish(BLInterface net, BLRcvLives result);
public delegate void lifeReceivesDidFinish(BLInterface net, BLRcvLives result);
public delegate void uploadScoreDidFinish(BLInterface net, BLRcv result);
public delegate void getLevelRankingDidFinish(BLInterface net, BLRcvLevelRanking result);
public delegate void verifyDidFinish(BLInterface net, BLRcvIapVerify result);
public delegate void uploadTokenDidFinish(BLInterface net, BLRcv result);
public delegate void bindFacebookDidFinish(BLInterface net, BLRcvFacebookBind result);

/// <summary>
/// Common base of the wrappers; it only carries an id that callers may set and read back from the
/// sender argument of a callback.
/// </summary>
public class BLInterface {
    public int RequestID { get; set; }
}

/// <summary>
/// Life-gift calls: asking for, sending and confirming lives, and listing pending requests and
/// received lives.
/// </summary>
public class BLInterfaceGift : BLInterface {

    BLTransformGift transform;
    public askLifeDidFinish askLifeDelegate;
    public sendLifeDidFinish sendLifeDelegate;
    public confirmLifeDidFinish confirmLifeDelegate;
    public lifeRequestsDidFinish lifeRequestsDelegate;
    public lifeReceivesDidFinish lifeReceivesDelegate;

    /// <summary>
    /// Each construction adds a new BLTransformGift to obj, so building two wrappers on one
    /// GameObject leaves two components, each reporting only to its own wrapper.
    /// </summary>
    public BLInterfaceGift(GameObject obj) {
        transform = obj.AddComponent<BLTransformGift>();
        transform.askLifeDelegate = new askLifeDidFinish(askLifeDidFinishCallback);
        transform.sendLifeDelegate = new sendLifeDidFinish(sendLifeDidFinishCallback);
        transform.confirmLifeDelegate = new confirmLifeDidFinish(confirmLifeDidFinishCallback);
        transform.lifeRequestsDelegate = new lifeRequestsDidFinish(lifeRequestsDidFinishCallback);
        transform.lifeReceivesDelegate = new lifeReceivesDidFinish(lifeReceivesDidFinishCallback);
    }

    /// <summary>
    /// Returns at once; the reply comes later through askLifeDelegate.
    /// </summary>
    public void askLife(BLSendAskLife data) {
        transform.askLife (data);
    }

    public void sendLife(BLSendLife data) {
        transform.sendLife(data);
    }

    public void confirmLife(BLSendConfirmLife data) {
        transform.confirmLife(data);
    }

    /// <summary>
    /// lifeRequests and lifeReceives both take a bare BLSend and reply with BLRcvLives, so each
    /// needs its own delegate to tell the two replies apart.
    /// </summary>
    public void lifeRequests(BLSend data) {
        transform.lifeRequests(data);
    }

    public void lifeReceives(BLSend data) {
        transform.lifeReceives(data);
    }

    /// <summary>
    /// Replaces the component passed as net with this wrapper, so subscribers see the object they
    /// created and can read its RequestID.
    /// </summary>
    private void askLifeDidFinishCallback(BLInterface net, BLRcv result) {
        if (askLifeDelegate != null) {
            askLifeDelegate.Invoke(this, result);
        }
    }

    private void sendLifeDidFinishCallback(BLInterface net, BLRcv result) {
        if (sendLifeDelegate != null) {
            sendLifeDelegate.Invoke(this, result);
        }
    }

    private void confirmLifeDidFinishCallback(BLInterface net, BLRcvLifeConfirms result) {
        if (confirmLifeDelegate != null) {
            confirmLifeDelegate.Invoke(this, result);
        }
    }

    private void lifeRequestsDidFinishCallback(BLInterface net, BLRcvLives result) {
        if (lifeRequestsDelegate != null) {
            lifeRequestsDelegate.Invoke(this, result);
        }
    }

    private void lifeReceivesDidFinishCallback(BLInterface net, BLRcvLives result) {
        if (lifeReceivesDelegate != null) {
            lifeReceivesDelegate.Invoke(this, result);
        }
    }
}

public class BLInterfaceLogin : BLInterface {

    /// <summary>
    /// Unlike the other wrappers, login declares its delegate type inside the class, so outside
    /// code names it BLInterfaceLogin.loginDidFinish.
    /// </summary>
    public delegate void loginDidFinish(BLInterface net, BLRcvLogin result);

    BLTransformLogin transform;
    public loginDidFinish loginDelegate;

    public BLInterfaceLogin(GameObject obj) {
        transform = obj.AddComponent<BLTransformLogin>();
        transform.loginDelegate = new loginDidFinish(loginDidFinishCallback);
    }

    public void login(BLSendLogin data) {
        transform.login(data);
    }

    private void loginDidFinishCallback(BLInterface net, BLRcvLogin result) {
        if (loginDelegate != null) {
            loginDelegate.Invoke(this, result);
        }
    }
}

/// <summary>
/// Score upload and per-level ranking fetch; a score upload reports only the shared status and
/// message.
/// </summary>
public class BLInterfaceRanking : BLInterface {

    BLTransformRanking transform;
    public uploadScoreDidFinish uploadScoreDelegate;
    public getLevelRankingDidFinish getLevelRankingDelegate;

    public BLInterfaceRanking(GameObject obj) {
        transform = obj.AddComponent<BLTransformRanking>();
        transform.uploadScoreDelegate = new uploadScoreDidFinish(uploadScoreDidFinishCallback);
        transform.getLevelRankingDelegate = new getLevelRankingDidFinish(getLevelRankingDidFinishCallback);
    }

    public void uploadScore(BLSendLevelScore data) {
        transform.uploadScore(data);
    }

    public void getLevelRanking(BLSendLevelRanking data) {
        transform.getLevelRanking(data);
    }

    private void uploadScoreDidFinishCallback(BLInterface net, BLRcv result) {
        if (uploadScoreDelegate != null) {
            uploadScoreDelegate.Invoke(this, result);
        }
    }

    private void getLevelRankingDidFinishCallback(BLInterface net, BLRcvLevelRanking result) {
        if (getLevelRankingDelegate != null) {
            getLevelRankingDelegate.Invoke(this, result);
        }
    }
}

/// <summary>
/// In-app purchase receipt verification, with a single request and reply.
/// </summary>
public class BLInterfaceShop : BLInterface {

    BLTransformShop transform;
    public verifyDidFinish verifyDelegate;

    public BLInterfaceShop(GameObject obj) {
        transform = obj.AddComponent<BLTransformShop>();
        transform.verifyDelegate = new verifyDidFinish(verifyDidFinishCallback);
    }

    public void verify(BLSendIapVerify data) {
        transform.verify(data);
    }

    private void verifyDidFinishCallback(BLInterface net, BLRcvIapVerify result) {
        if (verifyDelegate != null) {
            verifyDelegate.Invoke(this, result);
        }
    }
}

/// <summary>
/// Push-token upload and Facebook account binding.
/// </summary>
public class BLInterfaceUpload : BLInterface {

    BLTransformUpload transform;
    public uploadTokenDidFinish uploadTokenDelegate;
    public bindFacebookDidFinish bindFacebookDelegate;

    public BLInterfaceUpload(GameObject obj) {
        transform = obj.AddComponent<BLTransformUpload>();
        transform.uploadTokenDelegate = new uploadTokenDidFinish(uploadTokenDidFinishCallback);
        transform.bindFacebookDelegate = new bindFacebookDidFinish(bindFacebookDidFinishCallback);
    }

    public void uploadToken(BLSendToken data) {
        transform.uploadToken(data);
    }

    public void bindFacebook(BLSendFacebookBind data) {
        transform.bindFacebook(data);
    }

    private void uploadTokenDidFinishCallback(BLInterface net, BLRcv result) {
        if (uploadTokenDelegate != null) {
            uploadTokenDelegate.Invoke(this, result);
        }
    }

    private void bindFacebookDidFinishCallback(BLInterface net, BLRcvFacebookBind result) {
        if (bindFacebookDelegate != null) {
            bindFacebookDelegate.Invoke(this, result);
        }
    }
}

/// <summary>
/// Empty MonoBehaviour base, kept alongside the wrappers.
/// </summary>
public class BLTransform : MonoBehaviour {
}
