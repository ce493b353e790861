/*
 * Shared game-wide definitions: enums for network message and result codes, screen, shop, farm and
 * pet states, generic callback delegates, the command and view message interfaces, and a static
 * holder of download and session values. Most enums pin explicit numbers, so a code keeps its
 * value when members are added around it. The only state is the static fields in UICache, which
 * any caller can read and write.
 */
using LitJson;

/// <summary>
/// Flags enum: each non-zero state is its own power of two starting at 2, so states combine with
/// bitwise OR, e.g. scanning | capturing = 4 | 8 = 12, and none = 0 means no bit is set.
/// </summary>
[System.FlagsAttribute]
public enum AR_STATE
{
    none = 0,
    searching = 2,
    scanning = 4,
    capturing = 8,
    capturePause = 16,
    phoenixCapturing = 32,
    captured = 64,
}

/// <summary>
/// The eight walk directions take 0–7 and the idle directions repeat the same order at 8–15, so
/// idle equals walk plus 8 for one direction, e.g. walk_left 2 gives idle_left 10.
/// </summary>
public enum AnimationType
{
    walk_up           = 0,
    walk_down         = 1,
    walk_left         = 2,
    walk_right        = 3,
    walk_left_up      = 4,
    walk_left_down    = 5,
    walk_right_up     = 6,
    walk_right_down   = 7,
    idle_up           = 8,
    idle_down         = 9,
    idle_left         = 10,
    idle_right        = 11,
    idle_left_up      = 12,
    idle_left_down    = 13,
    idle_right_up     = 14,
    idle_right_down   = 15,
}

public enum AwardType
{
    /// <summary>
    /// none is -1 and named awards start at 1, so 0 cast to AwardType is not a named member.
    /// </summary>
    none = -1,
    coins = 1,
    diamonds = 2,
    kytb = 3,
    eCoins = 4,
    seed = 5,
}

public enum BehaviourScenery
{
    nomal = 1,
    ar_capture = 2,
    road = 3,
    fence = 4,
}

public enum BtnStadus
{
    pay,
    waitOk,
    waitpay,
    Oktransfer,
    none,
}

/// <summary>
/// Four callback delegates share one name and differ only by generic arity, taking zero to three
/// arguments of caller-chosen types.
/// </summary>
public delegate void CallBack();

public delegate void CallBack<T>(T t);

public delegate void CallBack<T, V>(T t, V v);

public delegate void CallBack<T, V, U>(T t, V v, U u);

public enum ConnectServerType
{
    getVersion = 0,
    userLogin = 1,
    /// <summary>
    /// No explicit value, so it follows userLogin and is 2.
    /// </summary>
    visitorLogin, 
}

public enum ECodeError
{
    Success = 0,
    Fail = 1,
    AdLoaded = 2,
    AdSkip = 3,
}

public enum EMissionType
{
    Success = 0,
    Fail,
}

public enum EPotState
{
	/// <summary>
	/// Implicit numbering gives Lock 0 through Equip 4.
	/// </summary>
	Lock = 0,
	VideoBuy,
	Mission,
	Have,
	Equip
}

public enum EPotViewType
{
	None = 0,
	Mission,
	Shop
}

public enum FarmState
{
    self,
    friend,
    stranger,
}

public enum FeetState
{
    self,
    friend,
    stranger,
}

public enum FriendMessageType
{
    sent,
    received,
}

public enum FriendShakeState
{
    none = -1,
    invited,
    agreed,
}

public enum Gender
{
    none,
    male,
    female,
}

/// <summary>
/// Commands and views both receive an IMessage: a command acts on it in Execute, while a view
/// reacts to it in OnMessage.
/// </summary>
public interface ICommand
{
    void Execute(IMessage message);
}

public interface IView
{
    void OnMessage(IMessage message);
}

public enum JumpState
{
    none = 0,
    back = 1,
    waitingForCapture = 2,
    map = 3,
}

[System.Serializable]
public enum LevelState
{
    normal,
    stimulateFront,
    stimulateBack,
}

public enum LoginType {
	user,
    guest,
}

/// <summary>
/// Every member carries an explicit consecutive number from 0 to 38, so inserting a member without
/// a value would not renumber the existing ones.
/// </summary>
public enum MESSAGE_TYPE
{
    NONE = 0,
    USER_LOGIN = 1,
    VISITOR_LOGIN = 2,
    BIND_ACCOUNT = 3,
    MODIFY_USER_INFO = 4,
    GET_GAME_USER_INFO = 5,
    GET_USER_INFO = 6,
    SET_USER_INFO = 7,
    GET_OFFLINE_MSG = 8,
    GET_LAND_INFOS = 9,
    GET_LAND_TYPE_INFOS = 10,
    ENLARGE_LAND = 11,
    SAW = 12,
    FERTILIZER = 13,
    GIVE_LAND = 14,
    GET_TREESTATE_DURATION = 15,
    GET_SERVERTIME = 16,
    STOLE_TREE = 17, 
    INVITE_ASTOLEB = 18,
    CHECK_ASTOLEB = 19,
    GET_PRODUCT_INFOS = 20,
    BUY_GUARDIAN = 21,
    END_GUARDIAN = 22,
    BUY_FERTILIZER = 23,
    BUY_SEEDS = 24,
    BUY_COINS = 25,
    GET_FRIEND_INFOS = 26,
    GET_FRIEND_SHAKE_STATE_LIST = 27,
    GET_SINGLE_FRIEND_INFO = 28,
    GET_FRIEND_LAND_INFOS = 29,
    INVITE_SHAKING = 30,
    ACCEPT_SHAKE = 31,
    GET_ARPLACE_INFOS = 32,
    GET_MYPET_INFOS = 33,
	CAPTURE_PET = 34,
	HARVEST_PET = 35,
	GET_PET_DETAILS = 36,
	HEARTBEAT = 37,
	RECONNECT = 38,
}

public enum MSGRESULT
{
    /// <summary>
    /// The three generic outcomes are -1, 0 and 1, while specific failures use six-digit codes from
    /// 404001; 404016 is not assigned.
    /// </summary>
    msg_exeption = -1,
    msg_failed = 0,
    msg_succeed = 1,
    UserIsNotExist = 404001,
    SeedIsNotEnough = 404002,
    LandIsNotExitst = 404003,
    NutritionIsNotEnough = 404004,
    GrowthIsNotEnough = 404005,
    LandIsFull = 404006,
    GamecashIsNotEnough = 404007,
    GoldeggIsNotEnough = 404008,
    EcashIsNotEnough = 404009,
    PaytypeIsNotExist = 404010,
    IsNotUpdateTime = 404011,
    tokenPassTime = 404012,
    IsNotTreeSteal = 404013,
    FilterWords = 404014,
    AnimalNotExists = 404015,
    NickNameExists = 404017,
}

public enum MyPathType{
    forward = 0,
    backward,
    sameRoad,
}

public enum NicknameError
{
    none,
    empty,
    emoji,
    space,
    overflow,
    sensitivity,
}

public enum NotifyViewType{
	show,
	update,
	hide,
	sort,
}

public enum OrderType
{
    fishing = 0,
    fishEnd,
    fishShen,
    transferWait,
    transfering,
    transferEnd,
    transferShen,
    appeal,
}

[System.Serializable]
public enum PROMPT_TYPE {
    landscape = 0,
    portrait,
}

public enum PetType
{
    /// <summary>
    /// mouse is 3001 and the following eleven members count up to pig at 3012; kai restarts at 4001
    /// through bao at 4004, and goldCock is set to 4050.
    /// </summary>
    mouse = 3001,
    bull, 
    tiger,
    rabbit, 
    dragon, 
    snake,
    horse, 
    sheep,
    monkey, 
    cock, 
    dog, 
    pig, 
    kai = 4001,
    yuan,
    tong,
    bao,
    goldCock = 4050,
}

[System.Serializable]
public delegate void PointerEvent(UnityEngine.EventSystems.PointerEventData data);

public enum RankDefaultTab {
    dim,
    pet, 
    coin,
    ecoin,
}

public enum RankMyWeek{
	putong = 0,
	now,
	nice,
	next,
}

public enum RankTypeTab {
    week,
    total,
    award,
}

public enum ReqMapPetType {
    ToOpenMap,
    ToOpenCapture,  
}

public enum ResultInfo {
	succful,
	faild,
	runing,
	start,
}

public enum ScrollDir
{
    Horizontal,
    Vertical
}

public enum ServerErrorCode
{
    SUCCESS = 0,
    SERVER_ERR_SRV_NO_READY = 1,
    SERVER_ERR_SRV_OVERLOAD = 2,
    SERVER_ERR_ILLEGAL_LOGIN = 3,
    SERVER_ERR_NAME_PASSWORD = 4,
    SERVER_ERR_NAME = 5,
    SERVER_ERR_PASSWORD = 6,
    SERVER_ERR_ACCOUNT_CREATE_FAILED = 7,
    SERVER_ERR_BUSY = 8,
    SERVER_ERR_ACCOUNT_LOGIN_ANOTHER = 9,
    SERVER_ERR_ACCOUNT_IS_ONLINE = 10,
    SERVER_ERR_PROXY_DESTROYED = 11,
    SERVER_ERR_ENTITYDEFS_NOT_MATCH = 12,
    SERVER_ERR_SERVER_IN_SHUTTINGDOWN = 13,
    SERVER_ERR_NAME_MAIL = 14,
    SERVER_ERR_ACCOUNT_LOCK = 15,
    SERVER_ERR_ACCOUNT_DEADLINE = 16,
    SERVER_ERR_ACCOUNT_NOT_ACTIVATED = 17,
    SERVER_ERR_VERSION_NOT_MATCH = 18,
    SERVER_ERR_OP_FAILED = 19,
    SERVER_ERR_SRV_STARTING = 20,
}

public enum ShopDefaultTab
{
    coins,
    seed,
    fer,
    props,
    skin,
}

public enum SpriteNameToPayType
{
    /// <summary>
    /// Numbering starts at 1, so icon_rmb is 5; icon_coin 1, icon_diamond 2 and icon_e_coin 4 share
    /// their numbers with AwardType coins, diamonds and eCoins.
    /// </summary>
    icon_coin = 1,
    icon_diamond,
    icon_kaiyuan,
    icon_e_coin,
    icon_rmb,
}

public enum TOAST_TYPE
{
    common,
    copyView,
}

/// <summary>
/// Static fields hold values shared across the whole process for as long as it runs, with no access
/// control, so any code can overwrite them.
/// </summary>
public static class UICache
{
    /// <summary>
    /// long rather than int, so byte counts above int.MaxValue (about 2 GiB) still fit.
    /// </summary>
    public static long TotalBytes;
    public static long BytesReceived;
    public static string totalFileSizeStr;
    public static string DownLoadSpeed;
    public static bool isKicked;
    public static System.DateTime buildStartTime;
    public static string downloadURL;
}

public enum UniWebViewToolbarPosition
{
    Top,
    Bottom }

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

public enum WarehouseSate
{
    farm = 0,
    fruit,
    props, 
    skin,
}

public enum WebType
{
    /// <summary>
    /// POST is 0 and GET is 1.
    /// </summary>
    POST = 0,
    GET = 1,
    
}

public enum feetShopTab
{
    fodder = 0,
    props = 1,
}

public enum feetWarehouseSate
{
    fodder = 0,
    prop = 1,
    certificate = 2,
}
