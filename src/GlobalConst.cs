/*
 * Global-namespace enums, constant tables and small interfaces shared across the game. They cover
 * scene and window numbers, resource path formats, the prop, effect and audio name lists, role and
 * node animations, pooled objects, model-to-view pairing, rewards and a joystick handler delegate.
 * Most enums give explicit values, so stored numbers survive reordering.
 */
using UnityEngine;

public enum SceneName
{
	UIScene = 0,
	Scenes01 = 1,
	GameScenes_001 = 2,
	GameScenes_002 = 3,
}

public enum WinName
{
	MainUI = 0,
	GameUI = 1,
	LookUpUI = 2,
	SetUI = 3,
	BattleSetUI = 4,
	VictoryUI = 5,
	DefeatUI = 6,
	ProducerUI = 7,
	KnapsackUI = 8,
	BlackMaskUI = 9,
	GameConsole = 10,
    CDKEYPanel = 11,
    ServiceUI = 12,
}

/// <summary>
/// Format strings with one {0} slot; for example, string.Format(ResourcePath.ROLE, "Girl") gives
/// "Role/Girl", with no leading slash or extension.
/// </summary>
public static class ResourcePath
{
	public const string AnimatorObj = "AnimatorPrefab/{0}";
	public const string CONFIG_PATH = "Config/{0}";
	public const string ROLE = "Role/{0}";
	public const string EFFECT_PATH = "Effect/{0}";
	public const string SHADER = "Shader/{0}";
	public const string PROPS_OBJ = "PropsItem/{0}";
}

public enum TaskID
{
	PlayerDead = 0,
	TriggerProps = 1,
	AnimatorFinish = 2,
}

/// <summary>
/// Shares names and values 0 to 6 with EnterAnimator, so a numeric cast between the two keeps the
/// name. EnterGame, value 7, has no counterpart here and casts to an unnamed NodeAnimator value.
/// </summary>
public enum NodeAnimator
{
	DontMove = 0,
	Flash = 1,
	Resurrection = 2,
	ResurrectionDontMove = 3,
	Idle = 4,
	ResurrectionAgain = 5,
	ResurrectionAgainDontMove = 6,
}

public enum EnterAnimator
{
	DontMove = 0,
	Flash = 1,
	Resurrection = 2,
	ResurrectionDontMove = 3,
	Idle = 4,
	ResurrectionAgain = 5,
	ResurrectionAgainDontMove = 6,
	EnterGame = 7,
}

public enum RoleAnimType
{
	None = 0,
	Idle = 1,
	Climb = 2,
	Death = 3,
	Shoot = 4,
	Squat = 5,
	Walk = 6,
	Resurrection = 7,
	ResurrectionAgain = 8,
	Resurrection02 = 9,
	EatDrug = 10,
	DrugYes = 11,
	DrugNo = 12
}

public enum MoveAnim
{
	Walk = 0,
	Run = 1,
}

/// <summary>
/// Every prop has an explicit value from 0 to 69, so new props can be appended without renumbering.
/// </summary>
public enum PropsName
{
	Badge = 0,
	BaoXianSi = 1,
	Beer = 2,
	BingLi = 3,
	Boltdriver = 4,
	book = 5,
	book01 = 6,
	Card01 = 7,
	Card02 = 8,
	Card03 = 9,
	chilun = 10,
	Cup = 11,
	daopian = 12,
	DianShi = 13,
	DuoCangGuiZi = 14,
	Electric = 15,
	Electric02 = 16,
	Flashligh = 17,
	JianXianQian = 18,
	Key01 = 19,
	Key02 = 20,
	Key03 = 21,
	Key04 = 22,
	KuaiDiHeZi = 23,
	LOCK01 = 24,
	LOCK02 = 25,
	LOCK03 = 26,
	Men = 27,
	personal = 28,
	Phone = 29,
	Photo_bingchuang01_2d = 30,
	photo_bingfang01 = 31,
	photo_jingcha = 32,
	Photo_nvhai_2d = 33,
	picture_car = 34,
	Ring_man = 35,
	Ring_woman = 36,
	ShouYinJi = 37,
	shuitong = 38,
	Suitcase = 39,
	SuitcaseLock = 40,
	Taser = 41,
	Taser_Battery = 42,
	Taser_bullet = 43,
	Taser_trigger = 44,
	tiesi = 45,
	yaoping = 46,
	ZhuoZi = 47,
	ZuoJi = 48,
	Light = 49,
	Crowbar = 50,
	Trigger = 51,
	DianXian = 52,
	M1911 = 53,
	M1911_Weapon = 54,
	zitiao = 55,
	baohisuipian = 56,
	baohisuipian1 = 57,
	baohisuipian2 = 58,
	GrilSleep = 59,
	WifeIdle = 60,
	WifeSleep = 61,
	WifeStool = 62,
	Taser_Body = 63,
	YaoPing02 = 64,
    huaping = 65,
    DoorJiaoXue = 66,
    DoorPropShackles = 67,
    ADTV = 68,
    Bed = 69,
}

/// <summary>
/// Sound is an alias of Effect, so both are 0 and Music is 1. ToString on 0 may return either name.
/// </summary>
public enum AudioType
{
    Effect,
    Sound = Effect,
    Music
}

/// <summary>
/// Keys whose values are decimal digit strings; as strings they match only exactly, so "10" does
/// not equal "010".
/// </summary>
public static class AIConstKey
{
    public const string Event10 = "10";
    public const string Event11 = "11";
    public const string Event12 = "12";
    public const string Event13 = "13";
    public const string Event14 = "14";
    public const string Event22 = "22";
}

public interface IPoolObject
{
    GameObject gameObject { get; }
}

/// <summary>
/// T must derive from ObjectView. LoadView takes the parent Transform, and view is settable, so the
/// model can hold or drop its view object.
/// </summary>
public interface IObjectModel<T> where T : ObjectView
{
    T view { get; set; }

    void LoadView(Transform parent);

    void UnloadView();
}

public enum EffectName
{
    GunShot= 0,
    GunHit= 1,
    TaserShot = 2,
    TaserHit = 3,
    CupHit = 4,
    HuaPingHit = 5,
    DissolveParticel = 6,
}

/// <summary>
/// Serializable, so Unity can store these public fields, for example in the inspector.
/// </summary>
[System.Serializable]
public struct CameraMoveParam
{
    public Vector3 OriginPosition;
    public Vector3 OriginRotaion;
    public float Distance;
    public float Time;
}

public delegate void JoyStickHandler(object o, JoyStickArgs e);

public interface IReward
{
    Reward reward { get; }
}
public enum AudioName
{
    None = 0,
    Doorlock = 1,
    Resurrection = 2,
    ResurrectionAgain = 3,
    Walk = 4,
    LigthOn = 5,
    LigthOff = 6,
    GunShot = 7,
    OpenDoor = 8,
    CloseDoor = 9,
    KnockDoor = 10,
    GhostShout = 11,
    GhostWalk = 12,
    FlashlightBright = 13,
    Shakingflashlight = 14,
    LightShake = 15,
    TVsnow = 16,
    Radionoise = 17,
    AutodoorOpen = 18,
    Alarmclock = 19,
    GhostRush = 20,
    Playercaugth = 21,
    Gunloaded = 22,
    StartSubtitle = 23,
    AddBullet = 24,
    Playerbreath = 25,
    Ghostbreath = 26,
    Stabbed = 27,
    Quickbreath = 28,
    Currencysound = 29,
    Outbasement = 30,
    Inbasement = 31,
    ChainRock = 32,
    GirlCry = 33,
    BreakCup = 34,
    Breakbottle = 35,
    Screwdriver = 36,
    TVoff = 37,
    Phonering = 38,
    Ticker = 39,
    Phoneshock = 40,
    AlarmRings = 41,
    GrilBreath = 42,
    TakeProp = 43,
    OpenPaperBox = 44,
    OpenDrawer = 45,
    BG03 = 46,
    BG04 = 47,
    WhiteEffect = 48,
    EatMedicine = 49,
    MainUIBG = 50,
    LittleGirlMove = 51,
    LittleGirlLookUp = 52,
    BGGrilDie = 53,
    Dissolve = 54
}

/// <summary>
/// Languages with implicit values from 0, so an unassigned field is en.
/// </summary>
public enum CurlanguageS
{
    en,
    ch_s,
    ch_t,
    fr,
    de,
    jp,
    es,
    pt,
    be
}
