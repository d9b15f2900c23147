/*
 * Turns server JSON replies into typed result objects with LitJson. Each public parser first calls
 * parseResult, which fills the status and message shared by all replies and returns the root, then
 * reads its own keys from that root. Private helpers each fill one nested object, set it to null
 * when the node is absent or of type None, and are reused across replies, such as parseGame for
 * users and friend entries. Lists stay null when the server sends none.
 */
using System;
using LitJson;

public class BLJsonParser
{
    private static void parseUser(JsonData data, out BLUserInfo result)
    {
        result = null;
    }

    /// <summary>
    /// Counters that may be large are read as double and truncated to ulong, so a fractional value
    /// loses its fraction, e.g. an EXP of 12.7 becomes 12; ids and counts are read as long and
    /// narrowed to uint.
    /// </summary>
    private static void parseGame(JsonData data, out BLUserGame result)
    {
        result = null;
        if (data == null || data.GetJsonType() == JsonType.None)
        {
            return;
        }

        result = new BLUserGame();
        result.uid = (uint)(long)data["UID"];
        result.ballID = (uint)(long)data["BALL_ID"];
        result.avatartID = (uint)(long)data["AID"];
        result.nick = (string)data["NICKNAME"];
        result.level = (uint)(long)data["LEVEL_NUM"];
        result.exp = (ulong)(double)data["EXP"];
        result.gems = (ulong)(double)data["GEM"];
        result.coins = (ulong)(double)data["USER_COINS"];
        result.maxCoins = (ulong)(double)data["USER_MAX_COINS"];
        result.nWin = (uint)(long)data["WIN_COUNT"];
        result.nPlay = (uint)(long)data["PLAY_COUNT"];
    }

    private static void parseAppVersion(JsonData data, out BLAppVersion result)
    {
        result = null;
        if (data == null || data.GetJsonType() == JsonType.None)
        {
            return;
        }

        result = new BLAppVersion();
        result.bForceUpdate = (bool)data["FUP"];
        result.bNeedUpdate = (bool)data["NEED_UP"];
        // The integer sent as DEVICE_TYPE is cast straight to BLTypeDevice without a range check.
        result.type = (BLTypeDevice)(int)data["DEVICE_TYPE"];
        result.version = (string)data["VERSION"];
        result.downloadURL = (string)data["DL_URL"];
    }

    private static void parseRankMe(JsonData data, out BLRankMe result)
    {
        result = null;
        if (data == null || data.GetJsonType() == JsonType.None)
        {
            return;
        }

        result = new BLRankMe();
        result.rank = (uint)(long)data["RANK"];
        result.score = (ulong)(double)data["COINSGEMS"];
    }

    /// <summary>
    /// A top-100 entry carries the full game profile of the ranked user, while beyond-100 entries
    /// carry only uid and score.
    /// </summary>
    private static void parseRankWithin100(JsonData data, out BLRankWithin100 result)
    {
        result = null;
        if (data == null || data.GetJsonType() == JsonType.None)
        {
            return;
        }

        result = new BLRankWithin100();
        parseGame(data["USER_GAMEINFO"], out result.game);
        result.uid = (uint)(long)data["UID"];
        result.score = (ulong)(double)data["COINSGEMS"];
    }

    private static void parseRankBeyond100(JsonData data, out BLRankBeyond100 result)
    {
        result = null;
        if (data == null || data.GetJsonType() == JsonType.None)
        {
            return;
        }

        result = new BLRankBeyond100();
        result.uid = (uint)(long)data["UID"];
        result.score = (ulong)(double)data["COINSGEMS"];
    }

    private static void parseAD(JsonData data, out BLAD result)
    {
        result = null;
    }

    private static void parseStageInfo(JsonData data, out BLStageInfo result)
    {
        result = null;
    }

    private static void parseTapjoyConfig(JsonData data, out BLTapjoyConfig result)
    {
        result = null;
    }

    /// <summary>
    /// Both values come from the login reply's SYS_CHARTBOOST_CONF node; frozenSwitches stays a
    /// signed long.
    /// </summary>
    private static void parseChartboostConfig(JsonData data, out BLChartboostConfig result)
    {
        result = null;
        if (data == null || data.GetJsonType() == JsonType.None)
        {
            return;
        }

        result = new BLChartboostConfig();
        result.switches = (uint)(long)data["STAND_ALONE_NUM"];
        result.frozenSwitches = (long)data["STAND_ALONE_TIME"];
    }

    /// <summary>
    /// Every reply must hold a RESULT object with MSG and STATUS; a true STATUS maps to BLStatus.OK
    /// and false to BLStatus.ERROR. The root is returned so the caller can read its own keys
    /// without parsing the text again.
    /// </summary>
    public static JsonData parseResult(string json, BLRcv result)
    {
        JsonData root = JsonMapper.ToObject(json);
        JsonData rstRoot = root["RESULT"];
        result.message = (string)rstRoot["MSG"];
        result.status = ((bool)rstRoot["STATUS"] ? BLStatus.OK : BLStatus.ERROR);
        return root;
    }

    /// <summary>
    /// The login reply holds the session, maintenance flag and seconds per life along with several
    /// optional nested blocks, each filled by its own helper.
    /// </summary>
    public static void parseLogin(string json, out BLRcvLogin result)
    {
        result = new BLRcvLogin();
        JsonData root = parseResult(json, result);
        parseAD(root["SYS_OPENMESS_INFO"], out result.ad);
        parseUser(root["USER_INFO"], out result.user);
        parseGame(root["USER_GAMEINFO"], out result.game);
        parseStageInfo(root["SYS_STAGEINFO"], out result.stage);
        parseAppVersion(root["SYS_APP_VERSION_INFO"], out result.version);
        parseTapjoyConfig(root["SYS_TAPJOY_CONF_INFO"], out result.tapjoy);
        parseChartboostConfig(root["SYS_CHARTBOOST_CONF"], out result.chartboost);
        result.sessionID = (string)root["SESSION_ID"];
        result.bUnderMaintain = (bool)root["SERVER_MAINTAIN_FLAG"];
        result.secondsPerLife = (uint)(long)root["SYS_LIFETIME_CONF"];
    }

    public static void parseIapVerify(string json, out BLRcvIapVerify result)
    {
        result = new BLRcvIapVerify();
        JsonData root = parseResult(json, result);
        result.result = (BLTypeIapVerify)(int)root["VALIDATE"];
    }

    /// <summary>
    /// The array is sized from the node count, and an entry that parseGame cannot read becomes a
    /// null slot rather than being skipped.
    /// </summary>
    public static void parseFacebookBind(string json, out BLRcvFacebookBind result)
    {
        result = new BLRcvFacebookBind();
        JsonData root = parseResult(json, result);
        parseGame(root["USER_GAMEINFO"], out result.game);

        JsonData friendsRoot = root["NEW_FRIENDS"];
        if (friendsRoot != null && friendsRoot.GetJsonType() != JsonType.None && friendsRoot.Count > 0)
        {
            result.friends = new BLUserGame[friendsRoot.Count];
            for (int i = 0; i < friendsRoot.Count; i++)
            {
                BLUserGame element = null;
                parseGame(friendsRoot[i], out element);
                result.friends[i] = element;
            }
        }
    }

    public static void parseLifeAsk(string json, out BLRcvLifeAsk result)
    {
        result = new BLRcvLifeAsk();
        JsonData root = parseResult(json, result);

        JsonData friendsRoot = root["FRIENDS"];
        if (friendsRoot != null && friendsRoot.GetJsonType() != JsonType.None && friendsRoot.Count > 0)
        {
            result.friends = new BLUserGame[friendsRoot.Count];
            for (int i = 0; i < friendsRoot.Count; i++)
            {
                BLUserGame element = null;
                parseGame(friendsRoot[i], out element);
                result.friends[i] = element;
            }
        }
    }

    public static void parseLifeReceives(string json, out BLRcvLives result)
    {
        result = new BLRcvLives();
        JsonData root = parseResult(json, result);

        JsonData friendsRoot = root["FRIENDS"];
        // friends stays null when there are no friends.
        if (friendsRoot != null && friendsRoot.GetJsonType() != JsonType.None && friendsRoot.Count > 0)
        {
            result.friends = new BLUserGame[friendsRoot.Count];
            for (int i = 0; i < friendsRoot.Count; i++)
            {
                BLUserGame element = null;
                parseGame(friendsRoot[i], out element);
                result.friends[i] = element;
            }
        }
    }

    /// <summary>
    /// Reads the count under SUCCESS as the number of lives confirmed.
    /// </summary>
    public static void parseLifeConfirms(string json, out BLRcvLifeConfirms result)
    {
        result = new BLRcvLifeConfirms();
        JsonData root = parseResult(json, result);
        result.lives = (uint)(long)root["SUCCESS"];
    }

    /// <summary>
    /// RANK200, RANK300 and RANK500 each hold one entry, not a list; RANK100 is a list that is
    /// sorted after parsing.
    /// </summary>
    public static void parseLevelRanking(string json, out BLRcvLevelRanking result)
    {
        result = new BLRcvLevelRanking();
        JsonData root = parseResult(json, result);
        parseRankMe(root["ME"], out result.me);
        parseRankBeyond100(root["RANK200"], out result.beyond200);
        parseRankBeyond100(root["RANK300"], out result.beyond300);
        parseRankBeyond100(root["RANK500"], out result.beyond500);

        JsonData within100Root = root["RANK100"];
        if (within100Root != null && within100Root.GetJsonType() != JsonType.None && within100Root.Count > 0)
        {
            result.within100 = new BLRankWithin100[within100Root.Count];
            for (int i = 0; i < within100Root.Count; i++)
            {
                BLRankWithin100 element = null;
                parseRankWithin100(within100Root[i], out element);
                result.within100[i] = element;
            }

            // Sorts by score, highest first: scores 50, 80, 70 become 80, 70, 50. Array.Sort is
            // not stable, so entries with equal scores may come out in any order.
            Array.Sort<BLRankWithin100>(result.within100, delegate(BLRankWithin100 r1, BLRankWithin100 r2)
            {
                // Returning -1 when r1 has the higher score places it earlier, giving descending
                // order.
                return (r1.score == r2.score ? 0 : (r1.score > r2.score ? -1 : 1));
            });
        }

        result.bMore = (bool)root["HAS_MORE"];
    }
}
