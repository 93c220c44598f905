/// <summary>
/// Declares integer-backed enums for platform service plugins, covering camera capture, licensing,
/// dialogs, ads, leaderboards, achievements, multiplayer rooms and matches, analytics hits,
/// purchases and ad engines. Every member carries an explicit value, so an integer cast yields
/// exactly the number written. Any code that converts raw integers into these types depends on
/// those numbers staying fixed. Several enums share member names but differ in values, so
/// converting between them through their integer values can change meaning.
/// </summary>
public enum AN_CameraCaptureType {
	Thumbnail = 0,
	FullSizePhoto = 1,
}

public enum AN_LicenseRequestResult {
	/// <summary>
	/// RESULT_LICENSED is 0, which is the enum's default value, so an unassigned field of this type
	/// reads as RESULT_LICENSED.
	/// </summary>
	RESULT_LICENSED = 0,
	RESULT_RETRY = 1,
	RESULT_NOT_LICENSED = 2,
	ERROR_CHECK_IN_PROGRESS = 3,
	ERROR_INVALID_PACKAGE_NAME = 4,
	ERROR_INVALID_PUBLIC_KEY = 5,
	ERROR_MISSING_PERMISSION = 6,
	ERROR_NON_MATCHING_UID = 7,
	ERROR_NOT_MARKET_MANAGED = 8,
	ERROR_UNKNOWN = 9,
}

public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2,
}

public enum AN_PlusBtnSize {
	SIZE_SMALL = 0,
	SIZE_MEDIUM = 1,
	SIZE_TALL = 2,
	SIZE_STANDARD = 3,
}

public enum AdroidActivityResultCodes {
	/// <summary>
	/// RESULT_OK is -1 and RESULT_CANCELED is 0, so default(AdroidActivityResultCodes) is
	/// RESULT_CANCELED.
	/// </summary>
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
}

public enum AndroidDialogResult {
	/// <summary>
	/// AndroidDialogResult and MNDialogResult share values 0 to 5, while IOSDialogResult and
	/// WP8DialogResult stop at 4 with no CLOSED, so casting 5 into them gives an unnamed value.
	/// </summary>
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5,
}

public enum GADBannerSize {
	/// <summary>
	/// Values start at 1, so default(GADBannerSize) is 0, which names no member.
	/// </summary>
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5,
}

public enum GADInAppResolution {
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3,
}

public enum GCBoardTimeSpan {
	/// <summary>
	/// Members are listed in descending order but valued ascending, TODAY 0, WEEK 1, ALL_TIME 2,
	/// the same as GPBoardTimeSpan.
	/// </summary>
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0,
}

public enum GCCollectionType {
	/// <summary>
	/// GLOBAL is 1 and FRIENDS is 0 here, the reverse of GPCollectionType, so
	/// (GPCollectionType)(int)GCCollectionType.GLOBAL yields FRIENDS.
	/// </summary>
	GLOBAL = 1,
	FRIENDS = 0,
}

public enum GPAchievementState {
	STATE_UNLOCKED = 0,
	STATE_REVEALED = 1,
	STATE_HIDDEN = 2,
}

public enum GPAchievementType {
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1,
}

public enum GPBoardTimeSpan {
	ALL_TIME = 2,
	WEEK = 1,
	TODAY = 0,
}

public enum GPCollectionType {
	GLOBAL = 0,
	FRIENDS = 1,
}

public enum GPConnectionState {
	STATE_UNCONFIGURED = 0,
	STATE_DISCONNECTED = 1,
	STATE_CONNECTING = 2,
	STATE_CONNECTED = 3,
}

public enum GPGameRequestType {
	/// <summary>
	/// No member has value 0, so default(GPGameRequestType) is neither gift nor wish.
	/// </summary>
	TYPE_GIFT = 1,
	TYPE_WISH = 2,
}

public enum GPLogLevel {
	VERBOSE = 0,
	INFO = 1,
	WARNING = 2,
	ERROR = 3,
}

public enum GP_AppStateStatusCodes {
	STATUS_OK = 0,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_NETWORK_ERROR_STALE_DATA = 3,
	STATUS_NETWORK_ERROR_NO_DATA = 4,
	STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 5,
	STATUS_NETWORK_ERROR_OPERATION_FAILED = 6,
	STATUS_DEVELOPER_ERROR = 7,
	/// <summary>
	/// Values jump from 7 to 14, and the 2000 block stands apart, so an int from 8 to 13 casts to
	/// an unnamed member.
	/// </summary>
	STATUS_INTERRUPTED = 14,
	STATUS_TIMEOUT = 15,
	STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
	STATUS_WRITE_SIZE_EXCEEDED = 2001,
	STATUS_STATE_KEY_NOT_FOUND = 2002,
	STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003,
}

public enum GP_GamesActivityResultCodes {
	RESULT_OK = -1,
	RESULT_CANCELED = 0,
	RESULT_FIRST_USER = 1,
	RESULT_RECONNECT_REQUIRED = 10001,
	RESULT_SIGN_IN_FAILED = 10002,
	RESULT_LICENSE_FAILED = 10003,
	RESULT_APP_MISCONFIGURED = 10004,
	RESULT_LEFT_ROOM = 10005,
	RESULT_NETWORK_FAILURE = 10006,
	RESULT_SEND_REQUEST_FAILED = 10007,
	RESULT_INVALID_ROOM = 10008,
}

public enum GP_InvitationType {
	INVITATION_TYPE_REAL_TIME = 0,
	INVITATION_TYPE_TURN_BASED = 1,
}

public enum GP_QuestSortOrder {
	SORT_ORDER_RECENTLY_UPDATED_FIRST = 0,
	SORT_ORDER_ENDING_SOON_FIRST = 1,
}

public enum GP_QuestState {
	STATE_UPCOMING = 1,
	STATE_OPEN = 2,
	STATE_ACCEPTED = 3,
	STATE_COMPLETED = 4,
	STATE_EXPIRED = 5,
	STATE_FAILED = 6,
}

public enum GP_RTM_MessageType {
	Reliable = 0,
	Unreliable = 1,
}

public enum GP_RTM_PackageType {
	RELIABLE = 0,
	UNRELIABLE = 1,
}

public enum GP_RTM_ParticipantStatus {
	STATUS_NOT_INVITED_YET = 0,
	STATUS_INVITED = 1,
	STATUS_JOINED = 2,
	STATUS_DECLINED = 3,
	STATUS_LEFT = 4,
	STATUS_FINISHED = 5,
	STATUS_UNRESPONSIVE = 6,
}

public enum GP_RTM_RoomStatus {
	/// <summary>
	/// This -1 member sits below statuses 0 to 3, so default(GP_RTM_RoomStatus) is
	/// ROOM_STATUS_INVITING, not ROOM_VARIANT_DEFAULT.
	/// </summary>
	ROOM_VARIANT_DEFAULT = -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3,
}

public enum GP_TBM_MatchStatus {
	MATCH_STATUS_AUTO_MATCHING = 0,
	MATCH_STATUS_ACTIVE = 1,
	MATCH_STATUS_COMPLETE = 2,
	MATCH_STATUS_EXPIRED = 3,
	MATCH_STATUS_CANCELED = 4,
}

public enum GP_TBM_MatchTurnStatus {
	MATCH_TURN_STATUS_INVITED = 0,
	MATCH_TURN_STATUS_MY_TURN = 1,
	MATCH_TURN_STATUS_THEIR_TURN = 2,
	MATCH_TURN_STATUS_COMPLETE = 3,
}

public enum GP_TBM_MatchesSortOrder {
	SORT_ORDER_MOST_RECENT_FIRST = 0,
	SORT_ORDER_SOCIAL_AGGREGATION = 1,
}

public enum GameCenterDataSendType {
	RELIABLE = 0,
	UNRELIABLE = 1,
}

public enum GoogleAnalyticsHitType {
	PAGEVIEW = 0,
	APPVIEW = 1,
	EVENT = 2,
	TRANSACTION = 3,
	ITEM = 4,
	SOCIAL = 5,
	EXCEPTION = 6,
	TIMING = 7,
}

public enum GoogleGender {
	Unknown = 0,
	Male = 1,
	Female = 2,
}

public enum GooglePurchaseState {
	PURCHASED = 0,
	CANCELED = 1,
	REFUNDED = 2,
}

public enum IOSDateTimePickerMode {
	Time = 1,
	Date = 2,
	DateAndTime = 3,
	CountdownTimer = 4,
}

public enum IOSDialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
}

public enum IOSGalleryLoadImageFormat {
	PNG = 0,
	JPEG = 1,
}

public enum IOSTransactionErrorCode {
	SKErrorUnknown = 0,
	SKErrorClientInvalid = 1,
	SKErrorPaymentCancelled = 2,
	SKErrorPaymentInvalid = 3,
	SKErrorPaymentNotAllowed = 4,
	SKErrorStoreProductNotAvailable = 5,
}

public enum InAppPurchaseState {
	Purchased = 0,
	Failed = 1,
	Deferred = 2,
	Restored = 3,
}

public enum MNDialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5,
}

public enum ScreenPosition {
	UpperLeft = 0,
	UpperMiddle = 1,
	UpperRight = 2,
	Left = 3,
	Middle = 4,
	Right = 5,
	LowerLeft = 6,
	LowerMiddle = 7,
	LowerRight = 8,
}

public enum UM_ConnectionState {
	UNDEFINED = 0,
	CONNECTING = 1,
	CONNECTED = 2,
	DISCONNECTED = 3,
}

public enum UM_IOSAdEngineOprions {
	iAdAppNetwork = 0,
	GoogleMobileAd = 1,
}

public enum UM_WP8AdEngineOprions {
	GoogleMobileAd = 0,
}

public enum WP8DialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
}
