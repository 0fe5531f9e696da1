/*
 * Holds the game's shared state in one Unity component that persists across scenes. That state
 * covers tuning constants, settings read from PlayerPrefs, per-company tables of planes, routes
 * and airport holdings, city and plane-model data parsed from tab-separated text assets, and
 * screen-navigation flags. Awake keeps only the first instance. Start allocates every array at a
 * fixed size, reads stored settings and calls DataInit, which runs DataReInit (reset plus city and
 * airport-level loading), then LanguageDataReInit (localized strings), then loads countries, plane
 * models and fixed tables. Company 0 gets larger plane and route arrays than companies 1 to 24.
 * Helpers compute distances, flight times, schedules and fares, find and copy plane and route
 * records, and drive music rotation and sound effects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Globalization;

/// <summary>
/// Most array fields stay null until Start allocates them, so no other method here may run before
/// Start. Every field is public and mutable, and all of them are shared by whatever code holds this
/// instance.
/// </summary>
public class Global : MonoBehaviour
{
    public const string BundleVersion = "1.2.0";

    //Verison Setting
    public const int DeveloperMode = 0;


    /// <summary>
    /// Not read by any method in this class.
    /// </summary>
    public const int TURN_FULL_VER = 24;
    /// <summary>
    /// Start copies this value into FullVersion, so FullVersion is 1 after start-up whatever the
    /// field initializer says.
    /// </summary>
    public const int FreeVersion = 1;
    public const float DelayInitSeconds = 0.01f;

    //Country & Cities
    public const int CountryNum = 165;
    /// <summary>
    /// Sizes City, AirportInfo, CitySelection, the second dimension of UserAirport and both
    /// dimensions of RouteSum, which gives 487 × 487 = 237,169 route_sum objects. It also bounds
    /// how many rows of the city file can be read without overrunning City.
    /// </summary>
    public const int CityNum = 487;

    //Plane
    public const int PlaneCompanyNum = 13;                      //항공기 제작사 수
    /// <summary>
    /// Equals the second dimension that Start gives PlaneFamily, so each maker row holds at most 9
    /// family names.
    /// </summary>
    public const int PlaneFamilyNum = 9;                        //항공기 null 배열수
    /// <summary>
    /// Sizes PlaneInfo. DataInit writes one airplane-file row per model, so a file with more than
    /// 155 rows would index past the array.
    /// </summary>
    public const int PlaneModelNum = 155;                       //항공기 모델보유수

    //Company & Player & AI
    public const int MaxPlayerNum = 25;                         //최대 입제 회사수
    /// <summary>
    /// Start gives company 0 the MaxUser* plane and route sizes and companies 1 to MaxPlayerNum - 1
    /// the MaxAI* sizes. That makes 24 companies, which is this value and also the size of
    /// CompanyNamePool.
    /// </summary>
    public const int MaxAINum = 24;                             //최대 AI 회사수

    //Save & Load
    public const int SaveSlotNum = 6;                           //세이브 이용 가능파일수

    //Event
    public const int EventNum = 100;

    //User Running Data
    public const int MaxUserPlaneNum = 4000;
    /// <summary>
    /// Sizes Route[0] and also the second dimension of RoutePre for every company, including
    /// companies whose Route row only has MaxAIRouteNum entries.
    /// </summary>
    public const int MaxUserRouteNum = 3000;
    /// <summary>
    /// Each of companies 1 to 24 gets this many plane slots. With 4000 for company 0, Start builds
    /// 4000 + 24 × 2000 = 52,000 plane objects.
    /// </summary>
    public const int MaxAIPlaneNum = 2000;
    /// <summary>
    /// Each of companies 1 to 24 gets this many route slots. With 3000 for company 0, Start builds
    /// 3000 + 24 × 1500 = 39,000 route objects.
    /// </summary>
    public const int MaxAIRouteNum = 1500;
    /// <summary>
    /// Second dimension of PlaneArrayIndex, giving 25 × 12000 entries.
    /// </summary>
    public const int MaxUserPlaneIdx = 12000;
    /// <summary>
    /// Second dimension of RouteArrayIndex, giving 25 × 6000 entries.
    /// </summary>
    public const int MaxRouteIdx = 6000;
    public const int FuelCapacityPerTank = 40;
    public const int MaxOrderPlane = 2;
    /// <summary>
    /// CopyRouteData and CopyMnARouteData copy this many plane_idx entries, which matches the
    /// 5-element plane_idx arrays and SelectedPlanes built in Start.
    /// </summary>
    public const int MaxOrderPlaneNum = 5;

    //Rank
    public const int MaxCompanyRank = 25;

    //Slot Request
    public const int RequestSlotMax = 4;

    //Etc
    public const int CompetitorNum = 20;

    //Credit
    public const int PLANE_ORDER_EXPAND_CREDIT = 100;

    /// <summary>
    /// Not allocated anywhere in this class.
    /// </summary>
    public int[] BuyAirportCredit;

    // Sound
    public AudioSource Speaker_Music;
    /// <summary>
    /// PlaySound plays its one-shot clips through this source, while music goes through
    /// Speaker_Music.
    /// </summary>
    public AudioSource Speaker_Sound;
    /// <summary>
    /// PlaySound indexes this array with SOUND values 0 to 23, so clip order in the array must
    /// follow the SOUND enum's order.
    /// </summary>
    public AudioClip[] audioSound;
    /// <summary>
    /// When 0, PlayMusic returns at once. Start replaces this initializer with the stored MUSIC_ON
    /// value, defaulting to 1.
    /// </summary>
    public int MusicOn = 1;
    /// <summary>
    /// PlayMusic copies this into Speaker_Music.volume each time it runs.
    /// </summary>
    public float MusicVolume = 0.5f;
    /// <summary>
    /// When 0, PlaySound returns without playing anything. Start reloads it from SOUND_ON.
    /// </summary>
    public int SoundOn = 1;
    /// <summary>
    /// Passed as the volume scale of every PlayOneShot call in PlaySound.
    /// </summary>
    public float SoundVolume = 0.5f;
    public int GraphicQuality = 1;

    // General Setting
    public int Language = 0;
    /// <summary>
    /// LanguageDataReInit rewrites this to 4 for Language values 1, 4, 5, 6 and 7 and to 0 for all
    /// others.
    /// </summary>
    public int FontSizeOffset = 0;      // 2014.02.11 언어별 폰트 크기 조정을 위한 변수 - 한글 픽셀 수가 적어 +4 해줌 

    public string UserID;
    public string Passwd;
    public string[] Nickname;
    public int ChannelNum = 0;
    public int TurnNum = 0;
    public int EndTurnNum = 0;
    public int StartTurnNum = 0;

    public int Reward = 0;

    public DateTime GameSlotTime;
    public int GameSlotTurnNum;
    public int GameSlotLevel;
    public string GameSlotCompanyName;

    // 2014-04-16 - GameCenter
    public bool GameCenterOn = false;

    // 2014.02.11 - 인앱 메일 발송 내역 체크
    public bool IsInAppPurchase = false;

    //각종 화면 전환시 필요한 변수들
    public string PrevSceneName = string.Empty;
    /// <summary>
    /// DataReInit resets this and each screen-transition flag below to false.
    /// </summary>
    public bool IsRenovation = false;					//항공기 개조 중일 때
    public bool IsRedownload = false;

    public bool TutorialOn = false;

    public bool IsBackToForeground = false;				//게임 종료 없이 Activity가 백그라운드로 갔다 올 때
    public bool IsAirportView = false;					//게임 중 화면 전환이 일어난 상태인지를 체크
    public bool IsAirportSubView = false;
    /// <summary>
    /// DataReInit reloads this from the SHOW_CARGO_ROUTE preference instead of zeroing it.
    /// </summary>
    public int ShowCargoRoute = 0;						//Subview New Interface

    /// <summary>
    /// Start loads this from DISTANCE_UNITS. Kilometers2Miles is the conversion available in this
    /// class.
    /// </summary>
    public int DistanceUnits = 0;						//2014.03.10 - 단위 표시용 인터페이스 변수 0 : KM 1 : M

    /// <summary>
    /// Start loads this from INCREMENT_ROUTES, with 0 as the default.
    /// </summary>
    public int IncrementRoutes = 0;

    public bool IsEndTurn = false;						//프로그램이 턴 종료 처리결과를 받고 display 중인지 체크
    public bool IsTurnOverInfo = false;					//턴종료 화면에 진입하기 이전이 공항뷰인지 체크

    public bool IsAirportFromRouteDetail = false;		//항로에서 공항으로 갔다가 다시 전 화면인 항로화면으로 돌아갈때를 체크
    public bool IsRouteDetailFromPlaneDetail = false;	//항로화면이 항공기 상세화면에서 바로 넘어온 화면임을 체크
    public bool IsRouteDetailFromGameMain = false;		//항로화면이 항로 새탭에서 바로 넘어온 화면임을 체크
    public bool IsAirportFromAirportList = false;		//공항에서 공항으로 갔다가 다시 전 화면인 공항목록 화면으로 돌아갈때를 체크
    public bool IsAirportFromUserAirportList = false;	//공항에서 공항으로 갔다가 다시 전 화면인
    public bool IsAirportFromMakeRoute = false;			//항로를 만들다가 공항화면으로 진입했을 경우를 체크
    public bool IsViewCompetitorFromMakeRoute = false;	//항로생성에서 경쟁항로 확인을 위해 진입했을 경우를 체크
    public bool IsRouteListFromAirport = false;			//항로목록에서 넘어왔을경우
    public bool IsSeatConfigurationFromPlaneDetail = false;
    public bool IsPlaneListDetailFromAlarm = false;		//Alarm에서 항공기화면으로 넘어왔을때.
    public bool IsSelectSeatFromPlaneDetail = false;	// 항공기 상세에서 바로 좌석 수정화면으로 진입했을경우를 체크
    public bool IsPlaneDetailFromSelectPlanes = false;	// 항로 상세 > 항공기에 배치 화면에서 항공기 상세로 진입했을경우를 체크
    public bool IsBuyPlaneFromSeatOrUpgrade = false;

    public bool IsLoadGameFromTitle = false;

    public bool IsZooming = false;						//2014.02.20 손가락으로 줌중일때 더블탭 방지.
    public bool IsMapView = false;						//지도화면일 경우와 공항화면일 경우를 구분짓기 위한 용도
    /// <summary>
    /// True only when the SHOW_OTHER_ROUTE preference holds exactly 1; any other stored number
    /// reads as false.
    /// </summary>
    public bool ShowOtherRoute = false;
    public bool CityInfoOn = false;
    public bool IsCompetitorDetail = false;

    //2014.12.09 - 인재등록 경고팝업 뜰 때 회귀버그 방지 변수
    public bool rankvc_opened = false;
    //각종 화면 전환시 필요한 변수들 End


    //Runtime Event
    public int LogoutReason = 0;				//경고창 표시시 사유를 체크

    /// <summary>
    /// LanguageDataReInit fills all 24 entries with fixed names that do not depend on Language.
    /// </summary>
    public string[] CompanyNamePool;

    /// <summary>
    /// Holds EventNum (100) event records; Start allocates each one and DataReInit zeroes all four
    /// fields of every record.
    /// </summary>
    public game_event[] gameEvent;

    //2014.02.05 InApp Purchase Credit for cash three tier system
    public int[] ClassCheck;

    // 2014.01.14 Slot Request Sub
    public bool[] CheckSlotRequestSub;

    //Game Common
    public int IsPreGame = 0;

    //Plane Buy
    public bool IsBuying = false;
    /// <summary>
    /// DataReInit zeroes the scalar buy-plane fields from here down; the per-class arrays below are
    /// cleared by ClearUserArray.
    /// </summary>
    public int BuyPlaneIdx = 0;
    public int BuyPlaneNum = 0;
    /// <summary>
    /// Start allocates this and the other buy-plane arrays with 3 entries each, one per seat class
    /// as used by the SEAT_CLASS-indexed tables.
    /// </summary>
    public float[] BuyPlaneClassRatio;
    public int[] BuyPlaneSeatNum;
    public int[] BuyPlanePitch;
    public int SelectedClass = 0;
    public int[] BuyPlaneSeatType;
    /// <summary>
    /// A 3 × 4 grid of flags; DataReInit sets every cell back to false.
    /// </summary>
    public bool[,] BuyPlaneSeatOption;
    public int[] BuyPlaneSeat;
    public int BuyPlaneTotalPrice = 0;
    public int BuyPlaneTotalCredit = 0;
    public int BuyPlaneEngine = 0;
    public int BuyPlaneCoating = 0;
    public int BuyPlanePrice = 0;
    public int BuyModelPrice = 0;
    public int BuyPlaneCredit = 0;
    public float BuyPlaneSatisfaction = 0;

    //Plane Sale
    public int SellPriceOnUsedMarket = 0;

    //Plane Detail
    public int SetRenovationPercent = 0;
    public int SelectedModelIndex = 0;
    public bool IsAllPlaneDetail = false;
    public int SelectedPlaneIndex = 0;
    public int RouteListType = 0;           //0: unallocated 1: allocated 2: airport

    /// <summary>
    /// Start allocates MaxUserPlaneNum entries. ClearUserArray replaces the array with a new one
    /// instead of clearing it, so a reference taken before a reset keeps pointing at the old array.
    /// </summary>
    public int[] ItemOrder;
    public int ItemOrderIndex = 0;
    public int OrderMaxNum = 0;

    public int RouteListSortBy = 0;
    public bool RouteListSortUp = false;
    public int PlaneListSortBy = 0;
    public bool PlaneListSortUp = false;
    public int AirportListSortBy = 0;
    public bool AirportListSortUp = false;

    public int UserAirportListSortBy = 0;					// 2013.12.16 유저 공항 목록 정렬
    public bool UserAirportListSortUp = false;				// 2013.12.16 유저 공항 목록 정렬

    //종료 후 진입했을 때 리스트 화면을 종료할때로 돌려놓기위함
    public int SaveRouteListSortBy = 0;
    /// <summary>
    /// DataReInit and ClearUserArray both zero these saved sort settings.
    /// </summary>
    public bool SaveRouteListSortUp = false;
    public int SavePlaneListSortBy = 0;
    public bool SavePlaneListSortUp = false;
    public int SaveAirportListSortBy = 0;
    public bool SaveAirportListSortUp = false;
    public int SaveUserAirportListSortBy = 0;				// 2013.12.16 유저 공항 목록 화면 종료시 정렬 순서 저장
    public bool SaveUserAirportListSortUp = false;			// 2013.12.16 유저 공항 목록 화면 종료시 정렬 순서 저장

    public int SaveRouteListType = 0;						// 2014-11-21 항로 리스트 정렬 순서 저장

    //2014-08-07 Sort Seat Need Filter for AirportList
    public int SaveAirportListSubBizType = 0;				//새로 출시되는 항공기등록 공항리스트에는 Sub-Business Filter가 있음.

    //List Scroll Index&Offset Save - 2014.03.24
    public int SaveRouteListScrollStartIndex = 0;
    /// <summary>
    /// Route, plane and used-plane list offsets are Vector3 while airport and select-planes offsets
    /// are Vector2. DataReInit zeros each one with the zero value of its own type.
    /// </summary>
    public Vector3 SaveRouteListScrollOffSet = Vector3.zero;
    public int SavePlaneListScrollStartIndex = 0;
    public Vector3 SavePlaneListScrollOffSet = Vector3.zero;
    public int SavePlaneListDetailStartIndex = 0;
    public Vector3 SavePlaneListDetailScrollOffSet = Vector3.zero;
    public int SaveUsedPlaneListStartIndex = 0;
    public Vector3 SaveUsedPlaneListScrollOffSet = Vector3.zero;
    public int SaveAirportListScrollStartIndex = 0;
    /// <summary>
    /// Has no initializer, so it starts as the default Vector2, which is zero, until DataReInit
    /// sets it explicitly.
    /// </summary>
    public Vector2 SaveAirportListScrollOffSet;
    public int SaveUserAirportListScrollStartIndex = 0;					// 2013.12.18 유저 공항 스크롤바 인덱스 저장
    public Vector2 SaveUserAirportListScrollOffSet;						// 2013.12.18 유저 공항 스크롤바 오프셋 저장
    public int SaveSelectPlanesScrollStartIndex = 0;
    public Vector2 SaveSelectPlanesScrollOffset;

    //Airport View
    public int SelectedCity = 0;
    public int SelectedCityforAirport = 0;
    public int SelectedAirportforAirport = 0;
    public int ItemNum = 0;
    public int SelectedFacility = 0;
    public int AirportBuildCost = 0;
    public int AirportBuildCreditUse = 0;
    public int AirportTotalSlot = 0;

    //MakeRoute
    public bool IsNewRoute = false;
    public int IsCargo = 0;
    /// <summary>
    /// Start allocates 3 entries here and in AirportForRoute, one more than a route's 2-entry city
    /// and airport arrays. ClearUserArray zeroes both.
    /// </summary>
    public int[] CityForRoute;
    public int[] AirportForRoute;
    public int MakeRouteIdx = 0;
    /// <summary>
    /// Allocated inline with 5 flags; DataReInit clears all five by index.
    /// </summary>
    public bool[] MakeRouteChanged = new bool[5];
    public int SelectedPlaneNum = 0;
    /// <summary>
    /// Start allocates 5 entries, matching MaxOrderPlaneNum and route.plane_idx.
    /// </summary>
    public int[] SelectedPlanes;
    /// <summary>
    /// Start gives each of the three fare arrays 2 entries.
    /// </summary>
    public int[] Economy_fare;
    public int[] Business_fare;
    public int[] First_fare;
    public int Schedules = 0;

    //Service
    public int[] SelectService;
    /// <summary>
    /// A long array, matching the long type of route.meal that the copy methods carry across.
    /// </summary>
    public long[] SelectFood;

    //Route Inspection
    public int SelectedRoute = 0;
    public int SelectedSoRoute = 0;

    //Competitive Route
    public int[] ServiceUseRate;
    /// <summary>
    /// Start allocates 2 entries here, 14 in ServiceUseRate and ServiceSatisfaction, 20 in FoodCost
    /// and 2 in RouteServiceLevel. ClearUserArray zeroes all of them.
    /// </summary>
    public int[] ServiceCost;
    public int[] ServiceSatisfaction;
    public int[] FoodCost;
    public float[] RouteServiceLevel;

    //Company Index
    public int CompanyIndex = 0;
    public int OtherCompanyIndex = 0;

    //Animation Cut
    public int[] SetPlaneAnimationCut;
    public int CurrentRunningPlaneModelNum = 0;
    /// <summary>
    /// Start allocates 100 entries. CurrentRunningPlaneModelNum is reset to 0 separately in Start
    /// and DataReInit.
    /// </summary>
    public int[] CurrentRunningPlaneModelIdx;

    //Start Game Setting
    public int GameMode = 0;
    public int GameLevel = 0;
    public int PlayerNum = 0;
    public int AIPlayerNum = 0;
    public int TotalPlayerNum = 0;
    public int MinPeriod = 0;
    public int StartYear;
    public int EndYear;
    public int TimePassing = 0;
    public int SavePeriod;
    /// <summary>
    /// One entry per city (CityNum), zeroed by ClearUserArray.
    /// </summary>
    public int[] CitySelection;
    public int SaveLoad = 0;                        //0 : New 1 : Continue
    public int SelectedCityNum = 0;

    public int GameDataLength = 0;
    public int FullVersion = 1;

    //Economy Data
    public float EconomyGrowth;
    public int EconomyCrisis;
    public int CrisisStartTurn;
    public int CrisisFallingPeriod;
    public int CrisisBottomPeriod;

    public float FuelPrice;
    public float FuelPriceGrowth;
    public int FuelCrisis;
    public int FuelCrisisStartTurn;
    public int FuelCrisisRisingPeriod;

    //Company Setting
    public string[] CompanyName;
    /// <summary>
    /// Shaped [MaxPlayerNum, 8, 3]: each company has 8 entries of 3 ints, and DataReInit zeroes
    /// every one in a triple loop.
    /// </summary>
    public int[,,] CompanyPlaneColor;
    public int[] CompanyLogoIndex;
    /// <summary>
    /// Cash and value are longs per company, so amounts larger than int can hold are kept without
    /// overflow.
    /// </summary>
    public long[] CompanyCash;
    public long[] CompanyValue;
    public int Credit = 0;
    public int CreditForCash = 0;

    //Competitor Info
    public int[] MainCity;


    public int TutorialDone;
    public int BonusCredit = 0;
    public int[] BonusCash;

    //2014.02.11 - 홍보물 임대가격에 영향을 줌 0 : 소액, 1 : 중간, 2 : 대규모 투자
    public float[,] NameValue;
    /// <summary>
    /// Per-company arrays follow: NameValue, InvestAdv and EmployeeNum are [25, 6] and
    /// EmployeeSalary is [25, 5]. DataReInit resets InvestAdv and InvestService to 3 rather than 0.
    /// </summary>
    public float[] ServiceLevel;
    public int[,] InvestAdv;
    public int[] InvestService;
    public float[] HoldingFuel;
    public int[] AveFuelPrice;
    public int[] SalaryRate;
    public int[] EmployeeRate;
    public int[,] EmployeeSalary;
    public int[,] EmployeeNum;

    /// <summary>
    /// Start allocates 10 completion slots and 5 thresholds in each Quest*Num table; DataInit fills
    /// the thresholds.
    /// </summary>
    public int[] QuestComplete;
    public int[] QuestRouteNum;
    public int[] QuestPassengerNum;
    public int[] QuestCargoNum;

    /// <summary>
    /// One record per company. Start allocates each record's history arrays at 60 entries and its
    /// income and expense arrays at 2 entries.
    /// </summary>
    public user[] User;
    /// <summary>
    /// One user_airport per company per city, [25, 487], so city indexes select the same airport as
    /// in AirportInfo.
    /// </summary>
    public user_airport[,] UserAirport;

    /// <summary>
    /// The city index where the airport building is in progress.
    /// </summary>
    public int AirportBuildCityIdx = 0;

    /// <summary>
    /// The airport style index.
    /// </summary>
    public int AirportBuildAirportIdx = 0;



    /// <summary>
    /// Bounds the search in getPlaneArrayIndex: only Plane[user][0] through
    /// Plane[user][PlaneNum[user] - 1] are compared.
    /// </summary>
    public int[] PlaneNum;
    public int[,] PlaneArrayIndex;
    /// <summary>
    /// The outer array is sized here. Start fills row 0 with MaxUserPlaneNum planes and rows 1 to
    /// 24 with MaxAIPlaneNum planes each, so valid inner indexes differ by company.
    /// </summary>
    public plane[][] Plane = new plane[MaxPlayerNum][];

    public long[] SlotRequestTime;
    public int[,] SlotRequestAirportIdx;

    /// <summary>
    /// Bounds the search in getRouteArrayIndex in the same way PlaneNum bounds planes.
    /// </summary>
    public int[] RouteNum;
    /// <summary>
    /// Row 0 gets MaxUserRouteNum routes and rows 1 to 24 get MaxAIRouteNum routes in Start.
    /// </summary>
    public route[][] Route = new route[MaxPlayerNum][];
    /// <summary>
    /// Shaped [MaxPlayerNum, MaxUserRouteNum]. CopyRoutePreData writes a route's schedule and 3
    /// fares into a slot here.
    /// </summary>
    public route_pre[,] RoutePre;
    public int[,] RouteArrayIndex;
    /// <summary>
    /// Indexed by two city indexes, one entry per ordered pair. Each entry holds two 2-element
    /// arrays that DataReInit zeroes.
    /// </summary>
    public route_sum[,] RouteSum;
    /// <summary>
    /// Shaped [2, CompetitorNum]; CompetitorRouteNum has one count per first index.
    /// </summary>
    public competitor_route[,] CompetitorRoute;

    public int[] CompetitorRouteNum;

    public int ValueAverageHistory = 0;
    /// <summary>
    /// Both histories hold 60 entries, the same length as the per-company value, passenger and
    /// cargo histories.
    /// </summary>
    public float[] TravelerHistory;
    public float[] FuelPriceHistory;
    /// <summary>
    /// LanguageDataReInit fills these 6 continent names and the 12 month names below for Language 0
    /// to 7; any other value leaves the previous text.
    /// </summary>
    public string[] ContinentName;
    public string[] MonthName;
    public string[] CountryName;
    /// <summary>
    /// Filled from the second column of Data/country, one row per country.
    /// </summary>
    public int[] CountryContinent;
    /// <summary>
    /// Coordinates, development levels and sub-business prices come from Data/city in DataReInit;
    /// names come from LanguageDataReInit.
    /// </summary>
    public city_info[] City;
    /// <summary>
    /// Shares City's index. DataReInit sets background, name and code from the city file and level
    /// from Data/airport_level.
    /// </summary>
    public airport_info[] AirportInfo;
    public string[] PlaneCompany;
    /// <summary>
    /// Shaped [PlaneCompanyNum, 9]. Only the first row is full, so the other rows keep null in
    /// their unused columns.
    /// </summary>
    public string[,] PlaneFamily;
    public plane_info[] PlaneInfo;

    /// <summary>
    /// SeatRatio, ClassName, MinSeatPitch and SeatPrice hold 3 entries each, indexed by SEAT_CLASS
    /// values and filled in DataInit.
    /// </summary>
    public float[] SeatRatio;
    /// <summary>
    /// This instance's creation order as counted in Awake; only the instance with 0 survives.
    /// </summary>
    private int index;
    public string[] ClassName;
    public int[] MinSeatPitch;
    public int[] SeatPrice;

    //Message
    public int MessageGroup = 0;
    public int MessageIndex = 0;
    /// <summary>
    /// Instance fields rather than constants, so other code can assign new values to them.
    /// </summary>
    public int MSG_TYPE_INFO = 1, MSG_TYPE_ERROR = 2, MSG_TYPE_YESNO = 3;
    public int[] MessageTag;
    /// <summary>
    /// Start allocates 210 slots; LanguageDataReInit fills them from keys msg_0 to msg_209.
    /// </summary>
    public string[] MessageContent;
    public string MessageAdd;

    //Help
    public int HelpNum = 0;

    //Tutorial
    public int TutorialIdx = 0;
    public int TutorialViewOffset = 0;
    public bool TutorialViewOnOff = false;
    public bool SubviewHideTutorial = false;
    public int TutorialArrowOffset = 0;
    public Vector2 TutorialArrowCenter = Vector2.zero;
    public string[] TutorialContent;
    public int TutorialSecondCity = 0;
    public int TutorialBuyPlaneIdx = 0;
    public int TutorialBuyPlanePosIdx = 0;

    //News
    public int NewsNum = 0;
    /// <summary>
    /// Fixed at 30 slots, each with a 3-element arg array; DataReInit and ClearUserArray reset
    /// them.
    /// </summary>
    public news[] News;
    public int NewNewsCount = 0;
    /// <summary>
    /// 23 titles and 23 contents, loaded by index from the news language table.
    /// </summary>
    public string[] NewsTitle;
    public string[] NewsContent;

    //Alarm
    public int AlarmNum = 0;
    /// <summary>
    /// Unlike News, a growable list; ClearUserArray empties it and DataReInit sets AlarmNum back to
    /// 0.
    /// </summary>
    public List<alarm> Alarm;
    public bool IsNewAlarm = false;
    /// <summary>
    /// 19 strings loaded from alarm_content_0 to alarm_content_18.
    /// </summary>
    public string[] AlarmContent;

    //Quest
    public bool IsNewQuestComplete = false;

    //Graph
    public int GraphIndex = 0;

    //2013.07.18 Disaster
    public int[] DisasterCity = {-1, -1};
    /// <summary>
    /// Two rates, matching the two entries of DisasterCity, which start at -1.
    /// </summary>
    public float[] DisasterCityDownRate = new float[2];

    //Rank
    public long[,] GraphData;											//0 Airport Value, 1 Share , 2 Rank, 3 Revenue

    //Map View
    public int MapIndex = 0;

    //Achievement
    public int[] Achievement;
    /// <summary>
    /// Handle of the running BgmRotate coroutine, or null when none runs. PlayMusic starts a
    /// rotation only while this is null.
    /// </summary>
    private Coroutine co_bgm_rotate = null;
    /// <summary>
    /// Picks the clip that PlayMusic loads in GameMain: value 3 loads "Music/bgm3". BgmRotate
    /// changes it to a different value between 1 and 4.
    /// </summary>
    private int bgm_idx;

    //Color
    public Color Cyan = new Color(0.0f/255, 150.0f/255, 255.0f/255);
    /// <summary>
    /// Each channel is a 0 to 255 byte value divided by 255, because Unity's Color takes components
    /// from 0 to 1; 150/255 gives about 0.588.
    /// </summary>
    public Color Orange = new Color(255.0f/255, 170.0f/255, 0.0f/255);
    public Color Red = new Color(255.0f/255, 40.0f/255, 0.0f/255);
    public Color Green = new Color(160.0f/255, 255.0f/255, 10.0f/255);
    public Color Yellow = new Color(255.0f/255, 210.0f/255, 20.0f/255, 255.0f/255);    //FFD214FF
    public Color Blue = new Color(0.0f/255, 94.0f/255, 140.0f/255, 255.0f/255);            //005E8CFF
    public Color Gray = new Color(65.0f/255, 65.0f/255, 65.0f/255, 255.0f/255);            //414141FF



    /// <summary>
    /// Plain record for one entry of gameEvent. DataReInit zeroes every field.
    /// </summary>
    public class game_event
    {
        public int city_idx;
        public int event_idx;
        public int start_turn;
        public int period;
    }

    /// <summary>
    /// Per-company record. Start allocates its arrays once, ClearUserArray zeroes them in place,
    /// and DataReInit resets the scalar fields and sets running to 1.
    /// </summary>
    public class user
    {
        public int running;
        public int level;

        public int[] my_rank;
        public int[] my_pre_rank;

        public int cash_save;
        public int salary_basis;

        public int request_slot_max;
        public int order_plane_max;

        public long[] value_history;
        public long[] cash_history;

        public int[] passenger_history;
        public int[] cargo_history;

        public int[] passenger_income;
        public int[] cargo_income;
        public int[] subbiz_income;
        public int[] airport_income;

        public int[] personal_exp;
        public int[] fuel_exp;
        public int[] invest_exp;
        public int[] slot_exp;
        public int[] office_exp;
        public int[] facility_exp;
        public int[] maintenance_exp;
        public int[] lease_exp;
        public int[] tax_exp;
        public int[] insurance_exp;
        public int[] buyplane_exp;
        public int[] sellplane_income;
        public int[] depreciation;

        public int fuel_exp_save;
        public int maintenance_exp_save;

        public long airport_value;

        public int mna;
        public int landing_success;
        public int landing_trial;

        public int plane_num;
        public float fuel_consumption;

        public int passenger_num;
        public int cargo_ton;
        public int company_profit;
        public long overoll_profit;
        // 2014-01-23 연료 탱크 저장
        public int fuel_exp_from_tank;

        public int ai_character;
    }


    /// <summary>
    /// Per company and per city holdings. Start allocates all 25 × 487 records, and DataReInit
    /// zeroes every field listed here.
    /// </summary>
    public class user_airport
    {
        public int owned_slot;
        public int used_slot;
        public int request_slot;

        public int counter;
        public float counter_usage;
        public int office;
        public float office_usage;
        public int lounge;

        public int fuel_tank;
        public int mnt_depot;
        public int warehouse;

        public int hotel;							//여객부분 Sub-Business
        public int limousine;						//여객부분 Sub-Business
        public int travel_agency;					//여객부분 Sub-Business

        public int hotel_profit;					//여객부분 Sub-Business
        public int limousine_profit;				//여객부분 Sub-Business
        public int travel_agency_profit;			//여객부분 Sub-Business

        public int passenger_num;
        public int cargo_ton;
        public int route_num;
    }

    /// <summary>
    /// One plane slot. Start gives every slot its own three 3-element seat arrays; CopyPlaneData
    /// and CopyMnAPlaneData replace those arrays when copying into a slot.
    /// </summary>
    public class plane
    {
        public int idx;
        public int model;
        public int order_status;
        public int value;
        public int lifetime_left;
        public int satisfaction;
        public int engine;
        public int coating;
        public int[] seat_num;
        public int[] seat_pitch;
        public int[] seat_classify;
        public int route_idx;

        public int flight_range;
        public float speed;
        public float fuel_efficiency;
        public int sell_price;
        public int renovated_turn;
    }

    /// <summary>
    /// One route slot. city and airport have 2 entries, plane_idx has 5, the per-class arrays have
    /// 3, and passenger and profit have PlaneCompanyNum entries.
    /// </summary>
    public class route
    {
        public int idx;
        public int classify;
        public int[] city;
        public int[] airport;
        public int[] plane_idx;
        public int schedule;
        public int[] fare;
        public int cabin_service;
        public long meal;
        public int service_cost;
        public float service_level;
        public int satisfaction;
        public int[] occupancy_class;
        public int[] passenger_class;
        public int[] passenger;
        public int[] profit;
        public int[] total_seat;
        public int[] fare_base;
        public int start_turn;
        public int stop_over;
    }

    /// <summary>
    /// Holds a route's schedule, 3 fares and cabin service; CopyRoutePreData fills schedule and
    /// fares from a Route entry.
    /// </summary>
    public class route_pre
    {
        public int schedule;
        public int[] fare;
        public int cabin_service;
    }

    /// <summary>
    /// Counters for one city pair. DataReInit zeroes both entries of both arrays for every pair.
    /// </summary>
    public class route_sum
    {
        public int[] company_num;
        public int[] schedule_num;
    }

    /// <summary>
    /// Start gives each of its [2, 20] instances a 5-entry model array and a 3-entry fare array.
    /// </summary>
    public class competitor_route
    {
        public int[] model;
        public int schedule;
        public int[] fare;
        public int satisfaction;

        public int occupancy;
        public int passenger;
        public int profit;
        public string company_name;
        public int stop_over;
    }

    public class rank_unit
    {
        public int idx;
        public int rank;
        public int rank_variation;
        public long value;
        public int route_num;
        public int plane_num;
        public int logo_idx;
        public string company_name;
        public string nick_name;
    }

    /// <summary>
    /// busi_level and tour_level are computed in DataReInit from the *_pre values times
    /// development_rate. They are truncated to whole numbers although stored as floats.
    /// </summary>
    public class city_info
    {
        public int country;
        public float[] location;
        public int exist;
        public float busi_level_pre;
        public float tour_level_pre;
        public float busi_level;
        public float tour_level;
        public float development_rate;
        public int developing;
        public int hotel_price;
        public int travel_agency_price;
        public int limousine_price;
        public int user_num;
        public string name;
    }

    /// <summary>
    /// One per city index. DataReInit zeroes or empties every field, then reloads background_img,
    /// name, code and level from data files.
    /// </summary>
    public class airport_info
    {
        //공항 소유/미소유
        public int own;

        //공항 레벨
        public int level;

        //공항 스타일 0 : 부정기, 1 : 중형, 2 : 대형
        public int airport_style;
        public int background_img;
        public int runaway_num;

        public int total_slot;
        public int used_slot;

        public int passanger_num;
        public int cargo_ton;
        public int route_num;

        public int slot_cost;
        public int landing_cost;
        public int office_cost;
        public int counter_cost;
        public int lounge_cost;
        public int fueltank_cost;
        public int mnt_depot_cost;
        public int warehouse_cost;

        public int slot_income;
        public int office_income;
        public int counter_income;
        public int lounge_income;
        public int storage_income;
        public int maintenance_income;
        public int fueltank_income;
        public int tax_income;
        public int total_income;

        public string name;
        public string code;

        public int build_turn;
        public int upgrade_turn;
        public int upgrade_airport_style;
        public int turn;
        public int order_status;
        public int full_count;				// pay-at-use
    }

    /// <summary>
    /// All fields except employee are read from Data/airplane. DataInit derives employee from
    /// max_payload and classnum.
    /// </summary>
    public class plane_info								//2013.03.29 item_id 삭제
    {
        public int company;
        public int family;
        public int time_test;
        public int time_production;
        public int time_prod_end;
        public bool leasing;
        public int classnum;
        public int price;
        public int max_payload;
        public float fuel_efficiency;
        public int engine_num;
        public int flight_range;
        public float speed;
        public float length;
        public float wing_span;
        public float height;
        public int employee;
        public int[] logo_pos;
        public int[] paint3_pos;
        public int logo_size;
        public string name;
        public int preference;
        public int lease;
    }

    /// <summary>
    /// Values run from 0 to 23 in declaration order. PlaySound uses them directly as audioSound
    /// indexes.
    /// </summary>
    public enum SOUND :	int
    {
        ACCOMPLISH_QUEST = 0	,
        AFTER_OPENING_NEW_ROUTE ,
        AIRPLANE_PASSING_BY		,
        ALARM_MESSAGE			,
        BACK_BUTTON				,
        BUILDING_MAINTENANCE	,
        CLICK_BUTTON			,
        CLOSING_PAGE			,
        CREDIT_PURCHAGE			,
        ERROR_MESSAGE			,
        HELP_BUTTON				,
        LEVEL_UP				,
        LOGIN_NEW_USER			,
        NEXT_BUTTON				,
        NOTICE_MESSAGE			,
        OPENING_PAGE			,
        OPENING_SUB_MENU		,
        OPTION_MENU				,
        PLUS_MINUS				,
        SELECT_CITY				,
        SORTING_BUTTON			,
        TURNOVER				,
        YES_NO_QUESTION			,
        ROUTE_OPEN				,
    }

    /// <summary>
    /// arg has 3 entries, allocated in Start and zeroed by ClearUserArray.
    /// </summary>
    public class news
    {
        public int msg_index;
        public int[] arg;
        public string arg_str;
        public int turn;


    }

    /// <summary>
    /// Entries are added to the Alarm list by code outside this class and removed all at once by
    /// ClearUserArray.
    /// </summary>
    public class alarm
    {
        public int idx;
        public int msg_index;
        public int[] arg;
        public int turn;
    }


	// Use this for initialization
	void Awake () 
	{
        // The static counter gives the first instance 0 and every later instance a higher number.
        // Only the first is kept across scene loads; any later copy destroys its own GameObject,
        // so a scene may contain this object without duplicating state.
        index = count++;
        if (index == 0)
        {
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
		
	}

    /// <summary>
    /// Shared by all instances and only ever incremented, so once the first instance exists no
    /// later one can claim index 0.
    /// </summary>
    private static int count = 0;

    /// <summary>
    /// Allocates every fixed-size table before DataInit runs, because DataReInit, ClearUserArray
    /// and LanguageDataReInit write into these arrays without null checks.
    /// </summary>
    void Start()
    {
        // Stores this instance in the static SceneLoader.gl field.
        SceneLoader.gl = this;

        // 2014.05.26 Remove Ads Strings
        FullVersion = FreeVersion;

        // Start first sets several fields that ClearUserArray later sets again; this array is
        // reallocated there.
        ItemOrder = new int[MaxUserPlaneNum];

        SaveRouteListSortBy = 0;
        SavePlaneListSortBy = 0;
        SaveAirportListSortBy = 0;
        SaveUserAirportListSortBy = 0;

        CityForRoute = new int[3];
        AirportForRoute = new int[3];

        Economy_fare = new int[2];
        Business_fare = new int[2];
        First_fare = new int[2];

        SelectService = new int[2];
        SelectFood = new long[2];

        // These sizes are fixed here, and ClearUserArray clears each array using its own Length,
        // so changing a size here needs no change there.
        ServiceUseRate = new int[14];
        ServiceCost = new int[2];
        ServiceSatisfaction = new int[14];
        FoodCost = new int[20];
        RouteServiceLevel = new float[2];

        ClassCheck = new int[3];

        // Each per-company array below gets MaxPlayerNum entries, one per company index 0 to 24.
        CompanyCash = new long[MaxPlayerNum];
        CompanyValue = new long[MaxPlayerNum];
        CompanyName = new string[MaxPlayerNum];
        CompanyLogoIndex = new int[MaxPlayerNum];
        MainCity = new int[MaxPlayerNum];
        // 25 × 8 × 3 = 600 ints per reset.
        CompanyPlaneColor = new int[MaxPlayerNum, 8, 3];
        NameValue = new float[MaxPlayerNum, 6];

        ServiceLevel = new float[MaxPlayerNum];
        InvestAdv = new int[MaxPlayerNum, 6];
        InvestService = new int[MaxPlayerNum];
        HoldingFuel = new float[MaxPlayerNum];
        AveFuelPrice = new int[MaxPlayerNum];

        SalaryRate = new int[MaxPlayerNum];
        EmployeeRate = new int[MaxPlayerNum];
        EmployeeSalary = new int[MaxPlayerNum, 5];
        EmployeeNum = new int[MaxPlayerNum, 6];

        // The Quest threshold arrays get 5 tiers to match the 5 values DataInit writes into each.
        QuestComplete = new int[10];
        QuestRouteNum = new int[5];
        QuestPassengerNum = new int[5];
        QuestCargoNum = new int[5];

        // Every company gets a user record with its own arrays, so no two companies share history
        // or income arrays.
        User = new user[MaxPlayerNum];
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            User[i] = new user();

            User[i].my_rank = new int[3];
            User[i].my_pre_rank = new int[3];

            // value_history and the passenger and cargo histories hold 60 entries; cash_history
            // holds only 2.
            User[i].value_history = new long[60];
            User[i].cash_history = new long[2];
            User[i].passenger_history = new int[60];
            User[i].cargo_history = new int[60];

            User[i].passenger_income = new int[2];
            User[i].cargo_income = new int[2];
            User[i].subbiz_income = new int[2];
            User[i].airport_income = new int[2];
            User[i].personal_exp = new int[2];
            User[i].fuel_exp = new int[2];
            User[i].invest_exp = new int[2];
            User[i].slot_exp = new int[2];
            User[i].office_exp = new int[2];
            User[i].facility_exp = new int[2];
            User[i].maintenance_exp = new int[2];
            User[i].lease_exp = new int[2];
            User[i].tax_exp = new int[2];
            User[i].insurance_exp = new int[2];
            User[i].buyplane_exp = new int[2];
            User[i].sellplane_income = new int[2];
            User[i].depreciation = new int[2];

            // Every company slot starts marked running = 1; DataReInit sets the same value again.
            User[i].running = 1;
        }

        ValueAverageHistory = 0;

        TravelerHistory = new float[60];
        FuelPriceHistory = new float[60];

        // 25 × 487 = 12,175 records; the nested loop fills every cell so later field writes never
        // find null.
        UserAirport = new user_airport[MaxPlayerNum, CityNum];

        for (int i = 0; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < CityNum; j++)
            {
                UserAirport[i, j] = new user_airport();
            }
        }

        PlaneNum = new int[MaxPlayerNum];

        // Company 0's plane row is sized MaxUserPlaneNum; the loop below gives the AI companies
        // MaxAIPlaneNum slots each.
        Plane[0] = new plane[MaxUserPlaneNum];
        for (int i = 0; i < MaxUserPlaneNum; i++)
        {
            Plane[0][i] = new plane();
            Plane[0][i].seat_num = new int[3];
            Plane[0][i].seat_pitch = new int[3];
            Plane[0][i].seat_classify = new int[3];
        }

        // Starts at 1 because row 0 was built above with the larger size.
        for (int i = 1; i < MaxPlayerNum; i++)
        {
            Plane[i] = new plane[MaxAIPlaneNum];
            for (int j = 0; j < MaxAIPlaneNum; j++)
            {
                Plane[i][j] = new plane();
                Plane[i][j].seat_num = new int[3];
                Plane[i][j].seat_pitch = new int[3];
                Plane[i][j].seat_classify = new int[3];
            }
        }

        // One int per company and per plane index up to MaxUserPlaneIdx; not filled here.
        PlaneArrayIndex = new int[MaxPlayerNum, MaxUserPlaneIdx];

        RouteNum = new int[MaxPlayerNum];
        // Company 0's route row holds MaxUserRouteNum routes; the AI rows below get MaxAIRouteNum.
        Route[0] = new route[MaxUserRouteNum];

        for (int i = 0; i < MaxUserRouteNum; i++)
        {
            Route[0][i] = new route();
            Route[0][i].city = new int[2];
            Route[0][i].airport = new int[2];
            Route[0][i].plane_idx = new int[5];
            Route[0][i].fare = new int[3];
            Route[0][i].occupancy_class = new int[3];
            Route[0][i].passenger_class = new int[3];
            // passenger and profit are sized by PlaneCompanyNum (13), and the copy methods loop
            // over that same count.
            Route[0][i].passenger = new int[PlaneCompanyNum];
            Route[0][i].profit = new int[PlaneCompanyNum];
            Route[0][i].total_seat = new int[3];
            Route[0][i].fare_base = new int[3];
        }

        for (int i = 1; i < MaxPlayerNum; i++)
        {
            Route[i] = new route[MaxAIRouteNum];
            for (int j = 0; j < MaxAIRouteNum; j++)
            {
                Route[i][j] = new route();
                Route[i][j].city = new int[2];
                Route[i][j].airport = new int[2];
                Route[i][j].plane_idx = new int[5];
                Route[i][j].fare = new int[3];
                Route[i][j].occupancy_class = new int[3];
                Route[i][j].passenger_class = new int[3];
                Route[i][j].passenger = new int[PlaneCompanyNum];
                Route[i][j].profit = new int[PlaneCompanyNum];
                Route[i][j].total_seat = new int[3];
                Route[i][j].fare_base = new int[3];
            }
        }

        // One int per company and per route index up to MaxRouteIdx; not filled here.
        RouteArrayIndex = new int[MaxPlayerNum, MaxRouteIdx];
        // Every company gets MaxUserRouteNum RoutePre slots, twice the MaxAIRouteNum routes that
        // companies 1 to 24 can have.
        RoutePre = new route_pre[MaxPlayerNum, MaxUserRouteNum];
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < MaxUserRouteNum; j++)
            {
                RoutePre[i, j] = new route_pre();
                RoutePre[i, j].fare = new int[3];
            }
        }

        ContinentName = new string[6];
        MonthName = new string [12];

        CountryName = new string[CountryNum];
        CountryContinent = new int[CountryNum];

        // location holds two coordinates; DataReInit reads them from columns 3 and 4 of the city
        // file, and GetDistance uses both.
        City = new city_info[CityNum];
        for (int i = 0; i < CityNum; i++)
        {
            City[i] = new city_info();
            City[i].location = new float[2];
        }

        AirportInfo = new airport_info[CityNum];
        for (int i = 0; i < CityNum; i++)
        {
            AirportInfo[i] = new airport_info();
        }


        // One maker name per index up to PlaneCompanyNum - 1, filled in DataInit.
        PlaneCompany = new string[PlaneCompanyNum];

        // The second dimension repeats PlaneFamilyNum's value 9 as a literal.
        PlaneFamily = new string[PlaneCompanyNum, 9];

        // logo_pos and paint3_pos get 2 entries each, matching the two columns DataInit parses for
        // each.
        PlaneInfo = new plane_info[PlaneModelNum];		//2013.03.29 item_id 배열수 딱맞춤
        for (int i = 0; i < PlaneModelNum; i++)
        {
            PlaneInfo[i] = new plane_info();
            PlaneInfo[i].logo_pos = new int[2];
            PlaneInfo[i].paint3_pos = new int[2];
        }
        SelectedPlanes = new int[5];

        // Index order is [first city, second city]. The outer i loop runs the inner allocation
        // twice, and the second pass replaces the first objects; each final entry has 2-element
        // company_num and schedule_num arrays.
        RouteSum = new route_sum[CityNum, CityNum];
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < CityNum; j++)
            {
                for (int k = 0; k < CityNum; k++)
                {
                    RouteSum[j, k] = new route_sum();
                    RouteSum[j, k].company_num = new int[2];
                    RouteSum[j, k].schedule_num = new int[2];
                }
            }
        }

        // 2 × 20 = 40 competitor slots.
        CompetitorRoute = new competitor_route[2, CompetitorNum];
        for (int i = 0; i < 2; i++)
        {
            for (int j = 0; j < CompetitorNum; j++)
            {
                CompetitorRoute[i, j] = new competitor_route();
                CompetitorRoute[i, j].model = new int[5];
                CompetitorRoute[i, j].fare = new int[3];
            }
        }

        CompetitorRouteNum = new int[2];

        // The message table length decides how many msg_ keys LanguageDataReInit requests: 0 to
        // 209.
        MessageContent = new string[210];

        // 30 news slots, each with a 3-entry arg array.
        News = new news[30];
        for (int i = 0; i < 30; i++)
        {
            News[i] = new news();
            News[i].arg = new int[3];
        }
        // These lengths decide how many news and alarm keys LanguageDataReInit loads: 23 titles,
        // 23 contents and 19 alarms.
        NewsTitle = new string[23];
        NewsContent = new string[23];

        Alarm = new List<alarm>();
        AlarmContent = new string[19];

        // The buy-plane working arrays are sized 3 for the three seat classes; the option grid
        // adds 4 flags per class.
        BuyPlaneClassRatio = new float[3];
        BuyPlaneSeatNum = new int[3];
        BuyPlanePitch = new int[3];
        BuyPlaneSeatType = new int[3];
        BuyPlaneSeat = new int[3];
        BuyPlaneSeatOption = new bool[3, 4];
        ClassName = new string[3];
        SeatRatio = new float[3];
        MinSeatPitch = new int[3];
        SeatPrice = new int[3];

        // 4 rows of 60 longs each.
        GraphData = new long[4, 60];			//0 Airport Value, 1 Share , 2 Rank, 3 Revenue

        SetPlaneAnimationCut = new int[6];
        CurrentRunningPlaneModelNum = 0;
        // 100 model slots, zeroed by ClearUserArray.
        CurrentRunningPlaneModelIdx = new int[100];
        CitySelection = new int[CityNum];

        // Sized to MaxAINum, and LanguageDataReInit writes exactly indexes 0 to 23.
        CompanyNamePool = new string[24];


        // Every event slot is allocated so DataReInit can zero fields without null checks.
        gameEvent = new game_event[EventNum];
        for (int i = 0; i < EventNum; i++)
        {
            gameEvent[i] = new game_event();
        }

        // 2014.01.15 Slot Request Subscription setting
        CheckSlotRequestSub = new bool[3];

        // Stored settings load with defaults for a first run: save period 4, language 0, sound and
        // music on, volumes 0.5, distance units 0, increment routes 0.
        SavePeriod =  PlayerPrefs.GetInt("SAVE_PERIOD", 4);
        Language = PlayerPrefs.GetInt("CHECK_LANGUAGE", 0);
        SoundOn = PlayerPrefs.GetInt("SOUND_ON", 1);
        SoundVolume = PlayerPrefs.GetFloat("SOUND_VOLUME", 0.5f);
        MusicOn = PlayerPrefs.GetInt("MUSIC_ON", 1);
        MusicVolume = PlayerPrefs.GetFloat("MUSIC_VOLUME", 0.5f);
        DistanceUnits = PlayerPrefs.GetInt("DISTANCE_UNITS", 0);
        IncrementRoutes = PlayerPrefs.GetInt("INCREMENT_ROUTES", 0);
        // Comparing with 1 turns the stored int into a bool; missing keys read 0 and so give
        // false.
        ShowOtherRoute = PlayerPrefs.GetInt("SHOW_OTHER_ROUTE", 0) == 1;

        // The three slot-request subscription flags read as true only when the stored value is
        // exactly 1. A first run defaults counter and office to 1 (on) and cargo to 0 (off).
        if (PlayerPrefs.GetInt("SLOT_SUB_COUNTER", 1)== 1)
            CheckSlotRequestSub[(int)SaveDataManager.SLOT_SUB.COUNTER] = true;
        else
            CheckSlotRequestSub[(int)SaveDataManager.SLOT_SUB.COUNTER] = false;

        if (PlayerPrefs.GetInt("SLOT_SUB_OFFICE", 1)== 1)
            CheckSlotRequestSub[(int)SaveDataManager.SLOT_SUB.OFFICE] = true;
        else
            CheckSlotRequestSub[(int)SaveDataManager.SLOT_SUB.OFFICE] = false;

        if (PlayerPrefs.GetInt("SLOT_SUB_CARGO", 0)== 1)
            CheckSlotRequestSub[(int)SaveDataManager.SLOT_SUB.CARGO] = true;
        else
            CheckSlotRequestSub[(int)SaveDataManager.SLOT_SUB.CARGO] = false;

        // Runs last, after every array above exists, because DataInit fills the arrays through
        // DataReInit, LanguageDataReInit and the file loaders.
        DataInit();
    }

    /// <summary>
    /// Resets nearly every piece of run state to the start of a game, clears the per-company
    /// arrays, drops several SceneLoader references and reloads city and airport-level data from
    /// text assets. DataInit calls it first, before the language and model data.
    /// </summary>
    public void DataReInit()
    {
        Debug.Log("DataReInit");

        // ClearUserArray, called below, also clears MainCity and CompanyLogoIndex.
        MainCity[0] = 403;
        CompanyLogoIndex[0] = -1;

        IsBackToForeground = false;			

        IsNewQuestComplete = false;

        IsAirportView = false;
        IsInAppPurchase = false;
        RouteListSortBy = 0;
        RouteListSortUp = false;
        PlaneListSortBy = 1;
        PlaneListSortUp = false;
        AirportListSortBy = 1;
        AirportListSortUp = false;

        UserAirportListSortBy = 1;									// 2013.12.16 유저 공항 목록 정렬 : 처음 설정 - 보유 슬롯 많은 순
        UserAirportListSortUp = false;								// 2013.12.16 유저 공항 목록 정렬 : 처음 설정 내림차순

        SelectedCity = -1;
        IsZooming = false;
        CityInfoOn = false;
        PrevSceneName = string.Empty;
        TurnNum = 0;
        EndTurnNum = 0;
        StartTurnNum = 0;
        Reward = 0;

        // 2014.03.26 Trail 쿠폰을 사용한 경우 계속적으로 팝업이 발생하므로 알맞게 초기화
        IsInAppPurchase = false;				// 2014.02.11 인앱 메일 발송 내역 체크 - 2014.05.26 Remove Ads Strings

        //각종 화면 전환시 필요한 변수들 초기화
        IsRenovation = false;						//항공기 개조 중일 때
        IsRedownload = false;

        IsBackToForeground = false;

        IsAirportView = false;
        IsAirportSubView = false;

        // Unlike the other view flags, this one is restored from PlayerPrefs instead of being
        // reset.
        ShowCargoRoute = PlayerPrefs.GetInt("SHOW_CARGO_ROUTE", 0);


        IsEndTurn = false;
        IsTurnOverInfo = false;

        IsAirportFromRouteDetail = false;		//항로에서 공항으로 갔다가 다시 전 화면인 항로화면으로 돌아갈때를 체크
        IsRouteDetailFromPlaneDetail = false;	//항로화면이 항공기 상세화면에서 바로 넘어온 화면임을 체크
        IsRouteDetailFromGameMain = false;		//항로화면이 항로 새탭에서 바로 넘어온 화면임을 체크
        IsAirportFromAirportList = false;		//공항에서 공항으로 갔다가 다시 전 화면인 공항목록 화면으로 돌아갈때를 체크
        IsAirportFromUserAirportList = false;	//공항에서 공항으로 갔다가 다시 전 화면인
        IsAirportFromMakeRoute = false;			//항로를 만들다가 공항화면으로 진입했을 경우를 체크
        IsViewCompetitorFromMakeRoute = false;	//항로생성에서 경쟁항로 확인을 위해 진입했을 경우를 체크
        IsRouteListFromAirport = false;			//항로목록에서 넘어왔을경우
        IsSeatConfigurationFromPlaneDetail = false;
        IsPlaneListDetailFromAlarm = false;		//Alarm에서 항공기화면으로 넘어왔을때.
        IsSelectSeatFromPlaneDetail = false;	// 항공기 상세에서 바로 좌석 수정화면으로 진입했을경우를 체크
        IsPlaneDetailFromSelectPlanes = false;	// 항로 상세 > 항공기에 배치 화면에서 항공기 상세로 진입했을경우를 체크

        IsBuyPlaneFromSeatOrUpgrade = false;


        // Clears all 5 flags of the inline MakeRouteChanged array.
        for (int i = 0; i < 5; i++) MakeRouteChanged[i] = false;

        IsZooming = false;
        IsMapView = false;
        CityInfoOn = false;
        //각종 화면 전환시 필요한 변수들 초기화 End

        IsPreGame = 0;

        IsBuying = false;
        BuyPlaneIdx = 0;
        BuyPlaneNum = 0;

        SelectedClass = 0;
        BuyPlaneTotalPrice = 0;
        BuyPlaneTotalCredit = 0;
        BuyPlaneEngine = 0;
        BuyPlaneCoating = 0;
        BuyPlanePrice = 0;
        BuyModelPrice = 0;
        BuyPlaneCredit = 0;
        BuyPlaneSatisfaction = 0.0f;

        SellPriceOnUsedMarket = 0;

        SetRenovationPercent = 0;
        SelectedModelIndex = 0;
        IsAllPlaneDetail = false;

        SelectedPlaneIndex = 0;
        RouteListType = 0;

        ItemOrderIndex = 0;
        OrderMaxNum = 0;


        RouteListSortBy = 0;
        RouteListSortUp = false;
        PlaneListSortBy = 0;
        PlaneListSortUp = false;
        AirportListSortBy = 0;
        AirportListSortUp = false;

        UserAirportListSortBy = 0;							// 2013.12.16 유저 공항 목록 정렬
        UserAirportListSortUp = false;						// 2013.12.16 유저 공항 목록 정렬

        SaveRouteListSortBy = 0;
        SaveRouteListSortUp = false;
        SavePlaneListSortBy = 0;
        SavePlaneListSortUp = false;
        SaveAirportListSortBy = 0;
        SaveAirportListSortUp = false;
        SaveUserAirportListSortBy = 0;
        SaveUserAirportListSortUp = false;

        SaveRouteListType = 0;

        SaveAirportListSubBizType = 0;

        //List Scroll Index&Offset Save - 2014.03.24
        SaveRouteListScrollStartIndex = 0;
        SaveRouteListScrollOffSet = Vector3.zero;
        SavePlaneListScrollStartIndex = 0;
        SavePlaneListScrollOffSet = Vector3.zero;
        SavePlaneListDetailStartIndex = 0;
        SavePlaneListDetailScrollOffSet = Vector3.zero;
        SaveUsedPlaneListStartIndex = 0;
        SaveUsedPlaneListScrollOffSet = Vector3.zero;
        SaveAirportListScrollStartIndex = 0;
        SaveAirportListScrollOffSet = Vector2.zero;
        SaveUserAirportListScrollStartIndex = 0;			// 2013.12.18 유저 공항 스크롤바 인덱스 저장
        SaveUserAirportListScrollOffSet = Vector2.zero;		// 2013.12.18 유저 공항 스크롤바 오프셋 저장
        SaveSelectPlanesScrollStartIndex = 0;
        SaveSelectPlanesScrollOffset = Vector2.zero;

        // DataReInit assigns SelectedCity twice: -1 earlier in this method, then 0 here.
        SelectedCity = 0;
        SelectedCityforAirport = 0;
        SelectedAirportforAirport = 0;
        ItemNum = 0;
        SelectedFacility = 0;
        AirportBuildCost = 0;
        AirportBuildCreditUse = 0;
        AirportTotalSlot = 0;

        IsNewRoute = false;
        IsCargo = 0;
        MakeRouteIdx = 0;
        SelectedPlaneNum = 0;
        Schedules = 0;

        SelectedRoute = 0;
        SelectedSoRoute = 0;

        CompanyIndex = 0;
        OtherCompanyIndex = 0;

        IsCompetitorDetail = false;
        LogoutReason = 0;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                BuyPlaneSeatOption[i, j] = false;
            }
        }

        CurrentRunningPlaneModelNum = 0;

        GameMode = 0;
        GameLevel = 0;
        PlayerNum = 0;
        AIPlayerNum = 0;
        TotalPlayerNum = 0;
        MinPeriod = 0;
        StartYear = 0;
        EndYear = 0;
        TimePassing = 0;

        SelectedCityNum = 0;
        
        GameDataLength = 0;

        EconomyGrowth = 0.0f;
        EconomyCrisis = 0;
        CrisisStartTurn = 0;
        CrisisFallingPeriod = 0;
        CrisisBottomPeriod = 0;

        FuelPrice = 0.0f;
        FuelPriceGrowth = 0.0f;
        FuelCrisis = 0;
        FuelCrisisStartTurn = 0;
        FuelCrisisRisingPeriod = 0;

        // 25 × 8 × 3 zero writes cover every entry of CompanyPlaneColor.
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            for(int j=0;j<8;j++)
            {
                for(int k=0;k<3;k++)
                CompanyPlaneColor[i, j, k] = 0;
            }
        }

        TutorialDone = 0;
        BonusCredit = 0;

        // NameValue, InvestAdv and EmployeeNum all have 6 columns, so one pair of loops resets all
        // three; InvestAdv is then overwritten with 3 further down.
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < 6; j++)
            {
                NameValue[i, j] = 0.0f;
                InvestAdv[i, j] = 0;
                EmployeeNum[i, j] = 0;
            }
        }

        for (int i = 0; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                EmployeeSalary[i, j] = 0;
            }
        }

        HelpNum = 0;
        TutorialIdx = 0;
        TutorialViewOffset = 0;
        TutorialViewOnOff = false;
        SubviewHideTutorial = false;
        TutorialArrowOffset = 0;
        TutorialArrowCenter = Vector2.zero;
        TutorialSecondCity = 0;

        NewsNum = 0;
        NewNewsCount = 0;
        AlarmNum = 0;
        IsNewAlarm = false;

        IsNewQuestComplete = false;

        GraphIndex = 0;
        MapIndex = 0;

        CurrentRunningPlaneModelNum = 0;

        // Zeroes both slots of both arrays for all 237,169 city pairs, which makes this the
        // largest loop in the reset.
        for (int i = 0; i < CityNum; i++)
        {
            for (int j = 0; j < CityNum; j++)
            {
                RouteSum[i, j].company_num[0] = 0;
                RouteSum[i, j].schedule_num[0] = 0;
                RouteSum[i, j].company_num[1] = 0;
                RouteSum[i, j].schedule_num[1] = 0;
            }
        }

        // After this loop every company has 3 in InvestService and in all six InvestAdv columns,
        // and its user scalars are back to zero with running set to 1.
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            InvestService[i] = 3;
            for (int j = 0; j < 6; j++)
            {
                InvestAdv[i, j] = 3;
            }

            User[i].running = 1;
            User[i].level = 0;
            User[i].cash_save = 0;
            User[i].salary_basis = 0;
            User[i].request_slot_max = 0;
            User[i].order_plane_max = 0;
            User[i].fuel_exp_save = 0;
            User[i].maintenance_exp_save = 0;
            User[i].airport_value = 0;
            User[i].mna = 0;
            User[i].landing_success = 0;
            User[i].landing_trial = 0;
            User[i].plane_num = 0;
            User[i].fuel_consumption = 0.0f;
            User[i].passenger_num = 0;
            User[i].cargo_ton = 0;
            User[i].company_profit = 0;
            User[i].overoll_profit = 0;
            User[i].fuel_exp_from_tank = 0;
            User[i].ai_character = 0;
        }


        // Walks every company and every city, 12,175 records, setting facility counts,
        // sub-business counts and profits, and traffic totals to zero.
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < CityNum; j++)
            {
                UserAirport[i, j].owned_slot = 0;
                UserAirport[i, j].used_slot = 0;
                UserAirport[i, j].request_slot = 0;
                UserAirport[i, j].counter = 0;
                UserAirport[i, j].counter_usage = 0.0f;
                UserAirport[i, j].office = 0;
                UserAirport[i, j].office_usage = 0.0f;
                UserAirport[i, j].lounge = 0;
                UserAirport[i, j].fuel_tank = 0;
                UserAirport[i, j].mnt_depot = 0;
                UserAirport[i, j].warehouse = 0;

                UserAirport[i, j].hotel = 0;			//여객 Sub-Business
                UserAirport[i, j].limousine = 0;		//여객 Sub-Business
                UserAirport[i, j].travel_agency = 0;	//여객 Sub-Business

                UserAirport[i, j].hotel_profit = 0;			//////2014-06-30 여객 Sub-Business
                UserAirport[i, j].limousine_profit = 0;		//////2014-06-30 여객 Sub-Business
                UserAirport[i, j].travel_agency_profit = 0;	//////2014-06-30 여객 Sub-Business

                UserAirport[i, j].passenger_num = 0;
                UserAirport[i, j].cargo_ton = 0;
                UserAirport[i, j].route_num = 0;
            }
        }

        // PlayerNum was set to 0 above, so this starts at company 0. It resets the first
        // MaxAIPlaneNum slots of every company's plane row; seat arrays are cleared later in
        // ClearUserArray.
        for (int i = PlayerNum; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < MaxAIPlaneNum; j++)
            {
                Plane[i][j].idx = 0;
                Plane[i][j].model = 0;
                Plane[i][j].order_status = 0;
                Plane[i][j].value = 0;
                Plane[i][j].lifetime_left = 0;
                Plane[i][j].satisfaction = 0;
                Plane[i][j].engine = 0;
                Plane[i][j].coating = 0;

                Plane[i][j].route_idx = 0;
                Plane[i][j].flight_range = 0;
                Plane[i][j].speed = 0;

                Plane[i][j].fuel_efficiency = 0;
                Plane[i][j].sell_price = 0;
                Plane[i][j].renovated_turn = 0;
            }
        }


        // Company 0's route scalars are reset over MaxUserRouteNum slots here, and the AI rows
        // over MaxAIRouteNum slots below, matching the row lengths from Start.
        for (int i = 0; i < MaxUserRouteNum; i++)
        {
            Route[0][i].idx = 0;
            Route[0][i].classify = 0;
            Route[0][i].schedule = 0;
            Route[0][i].cabin_service = 0;
            Route[0][i].service_cost = 0;
            Route[0][i].service_level = 0;
            Route[0][i].satisfaction = 0;
            Route[0][i].start_turn = 0;
            Route[0][i].stop_over = 0;
        }

        for (int i = 1; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < MaxAIRouteNum; j++)
            {
                Route[i][j].idx = 0;
                Route[i][j].classify = 0;
                Route[i][j].schedule = 0;
                Route[i][j].cabin_service = 0;
                Route[i][j].service_cost = 0;
                Route[i][j].service_level = 0;
                Route[i][j].satisfaction = 0;
                Route[i][j].start_turn = 0;
                Route[i][j].stop_over = 0;
            }
        }

        // Resets schedule and cabin service in every RoutePre slot; the fare arrays are cleared in
        // ClearUserArray.
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < MaxUserRouteNum; j++)
            {
                RoutePre[i, j].schedule = 0;
                RoutePre[i, j].cabin_service = 0;
            }
        }

        // Every airport field is zeroed or emptied here; the city-file loop below then sets
        // background_img, name and code again, and the level loop sets level.
        for (int i = 0; i < CityNum; i++)
        {
            AirportInfo[i].own = 0;

            AirportInfo[i].level = 0;

            AirportInfo[i].airport_style = 0;
            AirportInfo[i].background_img = 0;
            AirportInfo[i].runaway_num = 0;

            AirportInfo[i].total_slot = 0;
            AirportInfo[i].used_slot = 0;

            AirportInfo[i].passanger_num = 0;
            AirportInfo[i].cargo_ton = 0;
            AirportInfo[i].route_num = 0;

            AirportInfo[i].slot_cost = 0;
            AirportInfo[i].landing_cost = 0;
            AirportInfo[i].office_cost = 0;
            AirportInfo[i].counter_cost = 0;
            AirportInfo[i].lounge_cost = 0;
            AirportInfo[i].fueltank_cost = 0;
            AirportInfo[i].mnt_depot_cost = 0;
            AirportInfo[i].warehouse_cost = 0;

            AirportInfo[i].slot_income = 0;
            AirportInfo[i].office_income = 0;
            AirportInfo[i].counter_income = 0;
            AirportInfo[i].lounge_income = 0;
            AirportInfo[i].storage_income = 0;
            AirportInfo[i].maintenance_income = 0;
            AirportInfo[i].fueltank_income = 0;
            AirportInfo[i].tax_income = 0;
            AirportInfo[i].total_income = 0;

            AirportInfo[i].name = string.Empty;
            AirportInfo[i].code = string.Empty;

            AirportInfo[i].build_turn = 0;
            AirportInfo[i].upgrade_turn = 0;
            AirportInfo[i].upgrade_airport_style = 0;

            AirportInfo[i].turn = 0;
            AirportInfo[i].order_status = 0;
            AirportInfo[i].full_count = 0;
        }

        // Resets the scalar fields of all 30 news slots; arg arrays are cleared in ClearUserArray.
        for (int i = 0; i < 30; i++)
        {
            News[i].msg_index = 0;
            News[i].arg_str = string.Empty;
            News[i].turn = 0;
        }

        for (int i = 0; i < EventNum; i++)
        {
            gameEvent[i].city_idx = 0;
            gameEvent[i].event_idx = 0;
            gameEvent[i].start_turn = 0;
            gameEvent[i].period = 0;
        }

        // Clears the array contents that the field resets above leave untouched.
        ClearUserArray();

        // Sets these SceneLoader static references to null so that none of them keeps pointing at
        // an object from a previous run.
        SceneLoader.GameMainScene = null;

        SceneLoader.AirportScene = null;
        SceneLoader.WillRemoveSubView = null;
        SceneLoader.WillRemoveSubView2 = null;
        SceneLoader.Cmgr = null;
        SceneLoader.Pmgr = null;
        SceneLoader.MainButtonMgr = null;	//2013.12.09 아테나활성화관리를 위한 init
        SceneLoader.MoneyVCmgr = null;
        SceneLoader.iReportVC = null;
        SceneLoader.iNewsVC = null;
        SceneLoader.iTurnOverVC = null;
        SceneLoader.tutorialMgr = null;
        SceneLoader.gameCenterMgr = null;



        // Loads the city table from Resources as a TextAsset and splits it into rows on newlines.
        TextAsset txt_City = (TextAsset)Resources.Load("Data/city");
        string[] cityData = Regex.Split(txt_City.text, "\n");

        // Skips the last split element. A file ending in a newline leaves an empty last element,
        // so every real row is read; without that final newline the last real row would be
        // skipped. Row i fills City[i] and AirportInfo[i].
        for (int i = 0; i < cityData.Length - 1; i++)
        {
            // Columns are tab-separated and read in fixed order, with j stepping through them.
            string[] cityDataIndex = Regex.Split(cityData[i], "\t");

            int j = 0;
            City[i].country = Int32.Parse(cityDataIndex[j++]);

            // Skips the second column without reading it.
            j++;
            // Parses coordinates with the invariant culture, so a period is always the decimal
            // separator whatever the device locale.
            City[i].location[0] = float.Parse(cityDataIndex[j++], CultureInfo.InvariantCulture);
            City[i].location[1] = float.Parse(cityDataIndex[j++], CultureInfo.InvariantCulture);

            // Columns 5 to 7 give the airport background image, name and code; later language
            // loading does not touch AirportInfo names.
            AirportInfo[i].background_img = Int32.Parse(cityDataIndex[j++]);
            AirportInfo[i].name = cityDataIndex[j++];
            AirportInfo[i].code = cityDataIndex[j++];

            City[i].exist = int.Parse(cityDataIndex[j++]);

            //airport_development을 float형으로 받아옴
            City[i].busi_level_pre = float.Parse(cityDataIndex[j++], CultureInfo.InvariantCulture) * 0.75f;
            // Both raw development values are scaled by 0.75 before storage, so a file value of 8
            // is stored as 6.0.
            City[i].tour_level_pre = float.Parse(cityDataIndex[j++], CultureInfo.InvariantCulture) * 0.75f;
            
            City[i].development_rate = float.Parse(cityDataIndex[j++], CultureInfo.InvariantCulture);

            // The levels are the scaled value times development_rate, truncated by the int cast:
            // 6.0 × 1.5 = 9.0 gives 9, and 7.5 × 0.5 = 3.75 gives 3.
            City[i].busi_level = (int)(City[i].busi_level_pre * City[i].development_rate);
            City[i].tour_level = (int)(City[i].tour_level_pre * City[i].development_rate);

            // The last three columns are the hotel, travel agency and limousine prices of the
            // city.
            City[i].hotel_price = Int32.Parse(cityDataIndex[j++]);
            City[i].travel_agency_price = Int32.Parse(cityDataIndex[j++]);
            City[i].limousine_price = Int32.Parse(cityDataIndex[j++]);
        }

        // The airport-level file is read the same way: one row per city index, last split element
        // skipped.
        TextAsset txt_AirportLevel = (TextAsset)Resources.Load("Data/airport_level");
        string[] AirportLevelData = Regex.Split(txt_AirportLevel.text, "\n");

        for (int i = 0; i < AirportLevelData.Length - 1; i++)
        {
            string[] AirportLevelIndex = Regex.Split(AirportLevelData[i], "\t");
            // Column 0 is skipped; the level is the second column.
            int j = 1;

            AirportInfo[i].level = Int32.Parse(AirportLevelIndex[j++]);
        }

        

    }

    /// <summary>
    /// Clears the user array.
    /// </summary>
    private void ClearUserArray()
    {
        // Zeroes or reallocates the nested arrays that DataReInit's field-by-field reset does not
        // reach, mostly in place, so the array objects allocated by Start are kept.
        ItemOrder = new int[MaxUserPlaneNum];
        SaveRouteListSortBy = 0;
        SavePlaneListSortBy = 0;
        SaveAirportListSortBy = 0;
        SaveUserAirportListSortBy = 0;

        // Array.Clear sets each element to 0, or to null for string arrays such as CompanyName.
        Array.Clear(CityForRoute, 0, CityForRoute.Length);
        Array.Clear(AirportForRoute, 0, AirportForRoute.Length);
        Array.Clear(Economy_fare, 0, Economy_fare.Length);
        Array.Clear(Business_fare, 0, Business_fare.Length);
        Array.Clear(First_fare, 0, First_fare.Length);
        Array.Clear(SelectService, 0, SelectService.Length);
        Array.Clear(SelectFood, 0, SelectFood.Length);

        Array.Clear(ServiceUseRate, 0, ServiceUseRate.Length);
        Array.Clear(ServiceCost, 0, ServiceCost.Length);
        Array.Clear(ServiceSatisfaction, 0, ServiceSatisfaction.Length);
        Array.Clear(FoodCost, 0, FoodCost.Length);
        Array.Clear(RouteServiceLevel, 0, RouteServiceLevel.Length);

        Array.Clear(ClassCheck, 0, ClassCheck.Length);

        Array.Clear(CompanyCash, 0, CompanyCash.Length);
        Array.Clear(CompanyValue, 0, CompanyValue.Length);
        Array.Clear(CompanyName, 0, CompanyName.Length);
        Array.Clear(CompanyLogoIndex, 0, CompanyLogoIndex.Length);
        Array.Clear(MainCity, 0, MainCity.Length);

        // InvestService is refilled with 3 rather than cleared, matching the value DataReInit
        // sets.
        for (int i = 0; i < InvestService.Length; i++) InvestService[i] = 3;
        Array.Clear(HoldingFuel, 0, HoldingFuel.Length);
        Array.Clear(AveFuelPrice, 0, AveFuelPrice.Length);

        Array.Clear(SalaryRate, 0, SalaryRate.Length);
        // Array.Clear treats the two-dimensional array as one flat run, so Length (25 × 5) covers
        // every entry.
        Array.Clear(EmployeeSalary, 0, EmployeeSalary.Length);

        Array.Clear(QuestComplete, 0, QuestComplete.Length);

        Array.Clear(CityForRoute, 0, CityForRoute.Length);

        // Clears every history, income and expense array in each company's user record, leaving
        // the arrays themselves in place.
        for (int i = 0; i < MaxPlayerNum; i++)
        {
            Array.Clear(User[i].my_rank, 0, User[i].my_rank.Length);
            Array.Clear(User[i].my_pre_rank, 0, User[i].my_pre_rank.Length);
            Array.Clear(User[i].value_history, 0, User[i].value_history.Length);
            Array.Clear(User[i].cash_history, 0, User[i].cash_history.Length);
            Array.Clear(User[i].passenger_history, 0, User[i].passenger_history.Length);
            Array.Clear(User[i].cargo_history, 0, User[i].cargo_history.Length);
            Array.Clear(User[i].passenger_income, 0, User[i].passenger_income.Length);
            Array.Clear(User[i].cargo_income, 0, User[i].cargo_income.Length);
            Array.Clear(User[i].subbiz_income, 0, User[i].subbiz_income.Length);
            Array.Clear(User[i].airport_income, 0, User[i].airport_income.Length);
            Array.Clear(User[i].personal_exp, 0, User[i].personal_exp.Length);
            Array.Clear(User[i].fuel_exp, 0, User[i].fuel_exp.Length);
            Array.Clear(User[i].invest_exp, 0, User[i].invest_exp.Length);
            Array.Clear(User[i].slot_exp, 0, User[i].slot_exp.Length);
            Array.Clear(User[i].office_exp, 0, User[i].office_exp.Length);
            Array.Clear(User[i].facility_exp, 0, User[i].facility_exp.Length);
            Array.Clear(User[i].maintenance_exp, 0, User[i].maintenance_exp.Length);
            Array.Clear(User[i].lease_exp, 0, User[i].lease_exp.Length);		// 2014.03.05
            Array.Clear(User[i].tax_exp, 0, User[i].tax_exp.Length);
            Array.Clear(User[i].insurance_exp, 0, User[i].insurance_exp.Length);
            Array.Clear(User[i].buyplane_exp, 0, User[i].buyplane_exp.Length);
            Array.Clear(User[i].sellplane_income, 0, User[i].sellplane_income.Length);
            Array.Clear(User[i].depreciation, 0, User[i].depreciation.Length);
        }

        Array.Clear(TravelerHistory, 0, TravelerHistory.Length);
        Array.Clear(FuelPriceHistory, 0, FuelPriceHistory.Length);

        Array.Clear(PlaneNum, 0, PlaneNum.Length);

        // Clears seat arrays in place for all 4000 slots of company 0 and, below, all 2000 slots
        // of each AI company.
        for (int i = 0; i < MaxUserPlaneNum; i++)
        {
            Array.Clear(Plane[0][i].seat_num, 0, Plane[0][i].seat_num.Length);
            Array.Clear(Plane[0][i].seat_pitch, 0, Plane[0][i].seat_pitch.Length);
            Array.Clear(Plane[0][i].seat_classify, 0, Plane[0][i].seat_classify.Length);
        }

        for (int i = 1; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < MaxAIPlaneNum; j++)
            {
                Array.Clear(Plane[i][j].seat_num, 0, Plane[i][j].seat_num.Length);
                Array.Clear(Plane[i][j].seat_pitch, 0, Plane[i][j].seat_pitch.Length);
                Array.Clear(Plane[i][j].seat_classify, 0, Plane[i][j].seat_classify.Length);
            }
        }

        Array.Clear(RouteNum, 0, RouteNum.Length);

        for (int i = 0; i < MaxUserRouteNum; i++)
        {
            Array.Clear(Route[0][i].city, 0, Route[0][i].city.Length);
            Array.Clear(Route[0][i].airport, 0, Route[0][i].airport.Length);
            Array.Clear(Route[0][i].plane_idx, 0, Route[0][i].plane_idx.Length);
            Array.Clear(Route[0][i].fare, 0, Route[0][i].fare.Length);
            Array.Clear(Route[0][i].occupancy_class, 0, Route[0][i].occupancy_class.Length);
            Array.Clear(Route[0][i].passenger_class, 0, Route[0][i].passenger_class.Length);
            Array.Clear(Route[0][i].passenger, 0, Route[0][i].passenger.Length);
            Array.Clear(Route[0][i].profit, 0, Route[0][i].profit.Length);
            Array.Clear(Route[0][i].total_seat, 0, Route[0][i].total_seat.Length);
            Array.Clear(Route[0][i].fare_base, 0, Route[0][i].fare_base.Length);

            // RoutePre fares for company 0 are cleared in the same loop over MaxUserRouteNum
            // slots.
            Array.Clear(RoutePre[0, i].fare, 0, RoutePre[0, i].fare.Length);
        }

        for (int i = 1; i < MaxPlayerNum; i++)
        {
            for (int j = 0; j < MaxAIRouteNum; j++)
            {
                Array.Clear(Route[i][j].city, 0, Route[i][j].city.Length);
                Array.Clear(Route[i][j].airport, 0, Route[i][j].airport.Length);
                Array.Clear(Route[i][j].plane_idx, 0, Route[i][j].plane_idx.Length);
                Array.Clear(Route[i][j].fare, 0, Route[i][j].fare.Length);
                Array.Clear(Route[i][j].occupancy_class, 0, Route[i][j].occupancy_class.Length);
                Array.Clear(Route[i][j].passenger_class, 0, Route[i][j].passenger_class.Length);
                Array.Clear(Route[i][j].passenger, 0, Route[i][j].passenger.Length);
                Array.Clear(Route[i][j].profit, 0, Route[i][j].profit.Length);
                Array.Clear(Route[i][j].total_seat, 0, Route[i][j].total_seat.Length);
                Array.Clear(Route[i][j].fare_base, 0, Route[i][j].fare_base.Length);

                // Because this sits in the AI route loop, only the first MaxAIRouteNum RoutePre
                // fare arrays of companies 1 to 24 are cleared.
                Array.Clear(RoutePre[i, j].fare, 0, RoutePre[i, j].fare.Length);
            }
        }

        Array.Clear(SelectedPlanes, 0, SelectedPlanes.Length);

        for (int i = 0; i < 30; i++)
        {
            Array.Clear(News[i].arg, 0, News[i].arg.Length);
        }

        // Empties the alarm list; the list object itself is kept.
        Alarm.Clear();

        Array.Clear(BuyPlaneClassRatio, 0, BuyPlaneClassRatio.Length);
        Array.Clear(BuyPlaneSeatNum, 0, BuyPlaneSeatNum.Length);
        Array.Clear(BuyPlanePitch, 0, BuyPlanePitch.Length);
        Array.Clear(BuyPlaneSeatType, 0, BuyPlaneSeatType.Length);
        Array.Clear(BuyPlaneSeat, 0, BuyPlaneSeat.Length);

        Array.Clear(SetPlaneAnimationCut, 0, SetPlaneAnimationCut.Length);
        Array.Clear(CurrentRunningPlaneModelIdx, 0, CurrentRunningPlaneModelIdx.Length);
        // CitySelection is cleared for all CityNum entries.
        Array.Clear(CitySelection, 0, CitySelection.Length);
    }

	//Data Init With Selected Language
    public void LanguageDataReInit()
    {
        //Language
        if (Language == 1 || Language == 4 || Language == 5 || Language == 6 || Language == 7)		// 2014.03.24 한국어, 중국어, 일본어 2글자 자간 간격
        {
            // Chosen for Language values 1, 4, 5, 6 and 7; every other value gets 0.
            FontSizeOffset = 4;              // 2014.02.11 언어별 폰트 크기 조정 한국어, 중국어, 일본어, 러시아어는 +4정도 더 설정해 줘서 보정
        }
        else
        {
            FontSizeOffset = 0;
        }

        // The table name is a prefix plus the Language number, so Language 2 loads "message_2".
        // Message keys run from msg_0 up to the array length minus one.
        Etc.Classes.Lang.Lang lang_message = new Etc.Classes.Lang.Lang("language", "message_" + Language);
        for (int i = 0; i < MessageContent.Length; i++)
        {
            // Each slot is set from whatever getString returns for its key, and slot i always
            // corresponds to key msg_i.
            MessageContent[i] = lang_message.getString("msg_" + i);
        }

        // Alarm strings come from "alarm_" plus Language, keys alarm_content_0 to
        // alarm_content_18.
        Etc.Classes.Lang.Lang lang_alarm = new Etc.Classes.Lang.Lang("language", "alarm_" + Language);
        for (int i = 0; i < AlarmContent.Length; i++)
        {
            AlarmContent[i] = lang_alarm.getString("alarm_content_" + i);
        }

        // One news table feeds both title and content arrays, using separate key prefixes.
        Etc.Classes.Lang.Lang lang_news = new Etc.Classes.Lang.Lang("language", "news_" + Language);
        for (int i = 0; i < NewsTitle.Length; i++)
        {
            NewsTitle[i] = lang_news.getString("news_title_" + i);
        }

        for (int i = 0; i < NewsContent.Length; i++)
        {
            NewsContent[i] = lang_news.getString("news_content_" + i);
        }

        // Country and city names come from tables under Data/city_country_name, one key per index
        // up to CountryNum and CityNum.
        Etc.Classes.Lang.Lang lang_city_country = new Etc.Classes.Lang.Lang("Data/city_country_name", "country_" + Language);
        for (int i = 0; i < CountryName.Length; i++)
        {
            CountryName[i] = lang_city_country.getString("country_name_" + i);
        }

        // Overwrites City[i].name for every city; the airport names from the city file are left as
        // they are.
        Etc.Classes.Lang.Lang lang_city = new Etc.Classes.Lang.Lang("Data/city_country_name", "city_" + Language);
        for (int i = 0; i < City.Length; i++)
        {
            City[i].name = lang_city.getString("city_name_" + i);
        }

        // Continent names are hard-coded per language. Language values outside 0 to 7 match no
        // branch and keep whatever ContinentName already holds.
        if (Language == 0)			//English	
        {
            ContinentName[0] = "North America";
            ContinentName[1] = "Europe";
            ContinentName[2] = "Asia";
            ContinentName[3] = "South America";
            ContinentName[4] = "Africa";
            ContinentName[5] = "Oceania";
        }
        else if (Language == 1)     //Korea
        {
            ContinentName[0] = "북미지역";
            ContinentName[1] = "유럽";
            ContinentName[2] = "아시아";
            ContinentName[3] = "남미지역";
            ContinentName[4] = "아프리카";
            ContinentName[5] = "오세아니아";
        }
        else if (Language == 2)     //Español
        {
            ContinentName[0] = "Norteamérica";
            ContinentName[1] = "Europa";
            ContinentName[2] = "Asia";
            ContinentName[3] = "Sudamérica";
            ContinentName[4] = "África";
            ContinentName[5] = "Oceanía";
        }
        else if (Language == 3)
        {
            ContinentName[0] = "Nordamerika";
            ContinentName[1] = "Europa";
            ContinentName[2] = "Asien";
            ContinentName[3] = "Südamerika";
            ContinentName[4] = "Afrika";
            ContinentName[5] = "Ozeanien";
        }
        else if (Language == 4)     //繁体字
        {
            ContinentName[0] = "北美洲";
            ContinentName[1] = "歐洲";
            ContinentName[2] = "亞洲";
            ContinentName[3] = "南美洲";
            ContinentName[4] = "非洲";
            ContinentName[5] = "大洋洲";
        }
        else if (Language == 5)     //日本語
        {
            ContinentName[0] = "北アメリカ";
            ContinentName[1] = "ヨーロッパ";
            ContinentName[2] = "アジア";
            ContinentName[3] = "南アメリカ";
            ContinentName[4] = "アフリカ";
            ContinentName[5] = "オセアニア";
        }
        else if (Language == 6)  //简体
        {
            ContinentName[0] = "北美洲";
            ContinentName[1] = "欧洲";
            ContinentName[2] = "亚洲";
            ContinentName[3] = "南美洲";
            ContinentName[4] = "非洲";
            ContinentName[5] = "大洋洲";
        }
        else if (Language == 7)     //Russian
        {
            ContinentName[0] = "Северная Америка";
            ContinentName[1] = "Европа";
            ContinentName[2] = "Азия";
            ContinentName[3] = "Южная Америка";
            ContinentName[4] = "Африка";
            ContinentName[5] = "Австралия и Океания";
        }

        // Month names follow the same language branches, except that 4, 5 and 6 share one set.
        if (Language == 0)			//English	
        {
            MonthName[0] = "Jan";
            MonthName[1] = "Feb";
            MonthName[2] = "Mar";
            MonthName[3] = "Apr";
            MonthName[4] = "May";
            MonthName[5] = "Jun";
            MonthName[6] = "Jul";
            MonthName[7] = "Aug";
            MonthName[8] = "Sep";
            MonthName[9] = "Oct";
            MonthName[10] = "Nov";
            MonthName[11] = "Dec";
        }
        else if (Language == 1)     //Korea
        {
            MonthName[0] = "1월";
            MonthName[1] = "2월";
            MonthName[2] = "3월";
            MonthName[3] = "4월";
            MonthName[4] = "5월";
            MonthName[5] = "6월";
            MonthName[6] = "7월";
            MonthName[7] = "8월";
            MonthName[8] = "9월";
            MonthName[9] = "10월";
            MonthName[10] = "11월";
            MonthName[11] = "12월";
        }
        else if (Language == 2)     //Español
        {
            MonthName[0] = "enero";
            MonthName[1] = "febrero";
            MonthName[2] = "marzo";
            MonthName[3] = "abril";
            MonthName[4] = "mayo";
            MonthName[5] = "junio";
            MonthName[6] = "julio";
            MonthName[7] = "agosto";
            MonthName[8] = "septiembre";
            MonthName[9] = "octubre";
            MonthName[10] = "noviembre";
            MonthName[11] = "diciembre";
        }
        else if (Language == 3)
        {
            MonthName[0] = "Januar";
            MonthName[1] = "Februar";
            MonthName[2] = "Marz";
            MonthName[3] = "April";
            MonthName[4] = "Mai";
            MonthName[5] = "Juni";
            MonthName[6] = "Juli";
            MonthName[7] = "August";
            MonthName[8] = "September";
            MonthName[9] = "Oktober";
            MonthName[10] = "November";
            MonthName[11] = "Dezember";
        }
        else if (Language == 4 || Language == 5 || Language == 6)
        {
            // Languages 4, 5 and 6 all use this set of month names.
            MonthName[0] = "1月";
            MonthName[1] = "2月";
            MonthName[2] = "3月";
            MonthName[3] = "4月";
            MonthName[4] = "5月";
            MonthName[5] = "6月";
            MonthName[6] = "7月";
            MonthName[7] = "8月";
            MonthName[8] = "9月";
            MonthName[9] = "10月";
            MonthName[10] = "11月";
            MonthName[11] = "12月";
        }
        else if (Language == 7)  //Russian
        {
            MonthName[0] = "Янв";
            MonthName[1] = "Фев";
            MonthName[2] = "Мар";
            MonthName[3] = "Апр";
            MonthName[4] = "Май";
            MonthName[5] = "Июн";
            MonthName[6] = "Июл";
            MonthName[7] = "Авг";
            MonthName[8] = "Сен";
            MonthName[9] = "Окт";
            MonthName[10] = "Ноя";
            MonthName[11] = "Дек";
        }

        // These 24 company names are set the same way for every Language value.
        CompanyNamePool[0] = "Aegean Airways";
        CompanyNamePool[1] = "Czech Air";
        CompanyNamePool[2] = "Air Americana";
        CompanyNamePool[3] = "United Airways";
        CompanyNamePool[4] = "Eurostar";
        CompanyNamePool[5] = "Eastern Air";
        CompanyNamePool[6] = "British Line";
        CompanyNamePool[7] = "Kaja Airlines";
        CompanyNamePool[8] = "Asian Airlines";
        CompanyNamePool[9] = "Kenya Air";
        CompanyNamePool[10] = "Air Eastwest";
        CompanyNamePool[11] = "Finn Air Lines";
        CompanyNamePool[12] = "North Air";
        CompanyNamePool[13] = "Swiss Air";
        CompanyNamePool[14] = "AeroKorea";
        CompanyNamePool[15] = "Austrian Air";
        CompanyNamePool[16] = "Sri Airlines";
        CompanyNamePool[17] = "Worldliner";
        CompanyNamePool[18] = "Africana";
        CompanyNamePool[19] = "Freeway Air";
        CompanyNamePool[20] = "Osean Air";
        CompanyNamePool[21] = "Royalstream";
        CompanyNamePool[22] = "Jet Airlines";
        CompanyNamePool[23] = "Air Oseanian";
        
    }

    /// <summary>
    /// Initializes the game data.
    /// </summary>
    public void DataInit()
    {


        // Resets state and loads city and airport-level data first, then localized text, then the
        // remaining tables below.
        DataReInit();
        LanguageDataReInit();

        // Country rows follow the same convention as the city file: newline rows, tab columns,
        // last split element skipped.
        TextAsset txt_CC = (TextAsset)Resources.Load("Data/country");
        string[] ccData = Regex.Split(txt_CC.text, "\n");

        for (int i = 0; i < ccData.Length - 1; i++)
        {

            string[] ccDataIndex = Regex.Split(ccData[i], "\t");

            // Column 0 is skipped; the continent index is column 1, stored at the country's row
            // index.
            int j = 1;

            CountryContinent[i] = Int32.Parse(ccDataIndex[j++]);
        }

        // Row i of the airplane file fills PlaneInfo[i], so row order defines model indexes.
        TextAsset txt_Plane = (TextAsset)Resources.Load("Data/airplane");
        string[] planeData = Regex.Split(txt_Plane.text, "\n");

        for (int i = 0; i < planeData.Length - 1; i++)
        {
            string[] planeDataIndex = Regex.Split(planeData[i], "\t");

            // Columns are consumed strictly in order through j. Inserting a column in the file
            // shifts every later field.
            int j = 0;

            PlaneInfo[i].name = planeDataIndex[j++];
            PlaneInfo[i].company = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].family = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].time_test = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].time_production = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].time_prod_end = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].price = Int32.Parse(planeDataIndex[j++]);
            // A model supports leasing when its parsed value is greater than
            // LEASING_TYPE.LEASING_FALSE.
            PlaneInfo[i].leasing = Int32.Parse(planeDataIndex[j++]) > (int)LEASING_TYPE.LEASING_FALSE ? true : false;
            PlaneInfo[i].fuel_efficiency = float.Parse(planeDataIndex[j++]);
            PlaneInfo[i].max_payload = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].classnum = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].engine_num = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].flight_range = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].speed = float.Parse(planeDataIndex[j++]);
            // The file lists wing span before length, which differs from the field order in
            // plane_info.
            PlaneInfo[i].wing_span = float.Parse(planeDataIndex[j++]);
            PlaneInfo[i].length = float.Parse(planeDataIndex[j++]);
            PlaneInfo[i].height = float.Parse(planeDataIndex[j++]);

            // employee is derived, not read: a max_payload of 150 gives 150 / 3 = 50 when classnum
            // is 0 and 150 / 15 = 10 otherwise, with integer division dropping remainders.
            if (0 == PlaneInfo[i].classnum)
                PlaneInfo[i].employee = PlaneInfo[i].max_payload / 3;
            else
                PlaneInfo[i].employee = PlaneInfo[i].max_payload / 15;

            // After the derived employee field, j continues at the logo columns, so logo_pos,
            // paint3_pos, logo_size and preference are the last six columns.
            PlaneInfo[i].logo_pos[0] = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].logo_pos[1] = Int32.Parse(planeDataIndex[j++]);

            PlaneInfo[i].paint3_pos[0] = Int32.Parse(planeDataIndex[j++]);
            PlaneInfo[i].paint3_pos[1] = Int32.Parse(planeDataIndex[j++]);

            PlaneInfo[i].logo_size = Int32.Parse(planeDataIndex[j++]);

            //2013.08.11 Preference Data Added
            PlaneInfo[i].preference = Int32.Parse(planeDataIndex[j++]);

            // Only writes a debug log line for models with a range of at least 9800 and a nonzero
            // classnum; no data changes.
            if (PlaneInfo[i].flight_range >= 9800 && PlaneInfo[i].classnum > 0)
            {
                Debug.Log("Time production of stopover plane = " + PlaneInfo[i].time_production);
            }

        }


        // Seat-class tables are indexed by SEAT_CLASS values: ratio 1.0, 2.5 and 5.0, minimum
        // pitch 28, 46 and 62, and price 2, 10 and 20, from economy to first.
        SeatRatio[(int)SEAT_CLASS.ECONOMY_CLASS] = 1.0f;
        SeatRatio[(int)SEAT_CLASS.BUSINESS_CLASS] = 2.5f;
        SeatRatio[(int)SEAT_CLASS.FIRST_CLASS] = 5.0f;

        // Class names are fixed English strings; LanguageDataReInit does not change them.
        ClassName[(int)SEAT_CLASS.ECONOMY_CLASS] = "Economy Class";
        ClassName[(int)SEAT_CLASS.BUSINESS_CLASS] = "Business Class";
        ClassName[(int)SEAT_CLASS.FIRST_CLASS] = "First Class";
        MinSeatPitch[(int)SEAT_CLASS.ECONOMY_CLASS] = 28;
        MinSeatPitch[(int)SEAT_CLASS.BUSINESS_CLASS] = 46;
        MinSeatPitch[(int)SEAT_CLASS.FIRST_CLASS] = 62;

        // 2014-06-30 Seat Price 공항사용료 설정값 변경
        SeatPrice[(int)SEAT_CLASS.ECONOMY_CLASS] = 2;
        // Business is 5 times and first 10 times the economy value of 2.
        SeatPrice[(int)SEAT_CLASS.BUSINESS_CLASS] = 10;
        SeatPrice[(int)SEAT_CLASS.FIRST_CLASS] = 20;

        // Thirteen maker names fill indexes 0 to 12; PlaneInfo.company values read from the
        // airplane file refer to these indexes.
        PlaneCompany[0] = "Boeing";
        PlaneCompany[1] = "McDonnell Douglas";
        PlaneCompany[2] = "Airbus";
        PlaneCompany[3] = "Bombardier";
        PlaneCompany[4] = "Ilyushin";
        PlaneCompany[5] = "Sukhoi";
        PlaneCompany[6] = "Tupolev";
        PlaneCompany[7] = "Comac";
        PlaneCompany[8] = "Embraer";
        PlaneCompany[9] = "Lockheed Martin";
        PlaneCompany[10] = "Antonov";
        PlaneCompany[11] = "British Aerospace";
        PlaneCompany[12] = "Fokker";

        //0. Boeing Commercial Airlines
        PlaneFamily[0, 0] = "B707";
        // Each maker row lists its family names from column 0; PlaneInfo.family values refer to
        // these columns.
        PlaneFamily[0, 1] = "B717";
        PlaneFamily[0, 2] = "B727";
        PlaneFamily[0, 3] = "B737";
        PlaneFamily[0, 4] = "B747";
        PlaneFamily[0, 5] = "B757";
        PlaneFamily[0, 6] = "B767";
        PlaneFamily[0, 7] = "B777";
        PlaneFamily[0, 8] = "B787";

        //1. McDonnell Douglas
        PlaneFamily[1, 0] = "MD-80";
        PlaneFamily[1, 1] = "MD-11";
        PlaneFamily[1, 2] = "MD-90";
        PlaneFamily[1, 3] = "DC-8";
        PlaneFamily[1, 4] = "DC-9";
        PlaneFamily[1, 5] = "DC-10";

        //2. Airbus SE
        PlaneFamily[2, 0] = "A300";
        PlaneFamily[2, 1] = "A310";
        PlaneFamily[2, 2] = "A320";
        PlaneFamily[2, 3] = "A330";
        PlaneFamily[2, 4] = "A340";
        PlaneFamily[2, 5] = "A350";
        PlaneFamily[2, 6] = "A380";
        PlaneFamily[2, 7] = "Concorde";

        //3. Bombardier Airspace
        PlaneFamily[3, 0] = "CRJ";
        PlaneFamily[3, 1] = "DASH8";
        PlaneFamily[3, 2] = "CS";

        //4. Ilyushin
        PlaneFamily[4, 0] = "IL";

        //5. Sukhoi
        PlaneFamily[5, 0] = "SSJ100";

        //6. Tupolev
        PlaneFamily[6, 0] = "TU";

        //7. ComAC
        PlaneFamily[7, 0] = "ARJ21";
        PlaneFamily[7, 1] = "C919";

        //8. Embraer
        PlaneFamily[8, 0] = "E-Jet";

        //9. Lockheed Martin
        PlaneFamily[9, 0] = "L";

        //10. Antonov
        PlaneFamily[10, 0] = "AN";

        //11. British Aerospace
        PlaneFamily[11, 0] = "BAe";
        
        //12. Fokker
        PlaneFamily[12, 0] = "Fokker";            
        
        //Quest
        QuestRouteNum[0] = 1;
        // Each quest kind has five ascending thresholds, written into the 5-entry arrays from
        // Start.
        QuestRouteNum[1] = 5;
        QuestRouteNum[2] = 20;
        QuestRouteNum[3] = 50;
        QuestRouteNum[4] = 100; 

        QuestPassengerNum[0] = 10000;
        QuestPassengerNum[1] = 30000;
        QuestPassengerNum[2] = 90000;
        QuestPassengerNum[3] = 200000;
        QuestPassengerNum[4] = 500000;

        QuestCargoNum[0] = 1000;
        QuestCargoNum[1] = 3000;
        QuestCargoNum[2] = 9000;
        QuestCargoNum[3] = 20000;
        QuestCargoNum[4] = 50000;
        
    }

    /// <summary>
    /// Great-circle style distance between two city indexes, from the haversine form d =
    /// 2R·asin(√(…)) with 12756 as 2R. The two coordinates go straight into Mathf trig functions,
    /// which take radians. The same city gives asin(0) = 0, and swapping the two indexes gives the
    /// same result.
    /// </summary>
    public int GetDistance(int idx0, int idx1)
    {
        // latdiff holds half the difference of location[0] and londiff half the difference of
        // location[1]; abs makes both independent of argument order.
        float latdiff = Mathf.Abs(City[idx0].location[0] - City[idx1].location[0]) / 2;
        float londiff = Mathf.Abs(City[idx0].location[1] - City[idx1].location[1]) / 2;

        // The cosines use location[1] of both cities, so location[1] fills the latitude role of
        // the haversine formula.
        float halfchord = Mathf.Pow(Mathf.Pow(Mathf.Sin(londiff), 2) + Mathf.Cos(City[idx0].location[1]) * Mathf.Cos(City[idx1].location[1]) * Mathf.Pow(Mathf.Sin(latdiff), 2), 0.5f);

        // 12756 times the arcsine turns the half-chord into a length, with the result in the same
        // unit as that constant.
        float distance = 12756 * Mathf.Asin(halfchord);

        // Truncates toward zero, so 1234.9 becomes 1234. Every caller below works from this
        // whole-number distance.
        return (int)distance;
    }

    // distance in km, speed in Km/Hr.
    public int GetFlightTime(int idx0, int idx1, float speed)
    {
        // Divides the distance by speed × 1224, scales by 60 and adds a fixed 25. For a distance
        // of 2448 and speed 1.0: 2448 / 1224 = 2, 2 × 60 = 120, + 25 = 145.
        int time = (int)((GetDistance(idx0, idx1) / (speed * 1224.0f)) * 60.0f + 25.0f);
        return time;
    }

    // to use in Route List Estimation scheduling.
    public int GetMaxSchedule(int idx0, int idx1, float speed)
    {
        // 126 divided by (travel term + 1.5). For a distance of 2448 and speed 1.0: 2 + 1.5 = 3.5,
        // and 126 / 3.5 = 36.
        float schedule = 126.0f / (GetDistance(idx0, idx1) / (speed * 1224.0f) + 1.5f);
        // Halves the count and adds 0.5 before the int cast, so 36 becomes 18.5 and then 18.
        schedule = schedule / 2 + 0.5f;
        return (int)schedule;
    }

    // to use in Route List Estimation scheduling.
	public int GetMaxScheduleStopOver(int idx0, int idx1, int idx2, float speed)
    {
        // Same formula with the two legs added first; each leg is truncated by GetDistance before
        // the sum. Legs of 1224 and 1224 at speed 1.0 give 126 / 3.5 = 36, then 18.
        float schedule = 126.0f / ((float)(GetDistance(idx0, idx1) + GetDistance(idx1, idx2)) / (speed * 1224.0f) + 1.5f);
        schedule = schedule / 2 + 0.5f;
        return (int)schedule;
    }

    /// <summary>
    /// Fare from distance as (distance^0.8 + 250) divided by a class-dependent factor: 2.2 when
    /// classify is 0, 0.4 (0.5 × 0.8) for any other value.
    /// </summary>
    public int GetBasicFare(int idx0, int idx1, int classify)
    {
        int fare;
        // Works on the truncated integer distance, stored as a float for Mathf.Pow.
        float distance = GetDistance(idx0, idx1);

        if (classify == 0)
        {
            // For a distance of 1024: 1024^0.8 = 256, (256 + 250) / 2.2 = 230, and the int cast
            // keeps 230.
            fare = (int) ( ((Mathf.Pow(distance,0.8f) + 250.0f)/2.2f));
        }
        else
        {
            // The same distance here gives 506 / 0.4 = 1265, so a nonzero classify yields 5.5
            // times the classify-0 fare before truncation.
            fare = (int) ( ((Mathf.Pow(distance,0.8f) + 250.0f)/(0.5f * 0.8f)));
        }

        return fare;
    }

    //2013.08.05 	항공기 배열 검색 공용 함수
    /// <summary>
    /// Gets the index of the plane array.
    /// </summary>
    /// <returns>The plane array index.</returns>
    /// <param name="user">User.</param>
    /// <param name="plane_idx">Plane idx.</param>
    public int getPlaneArrayIndex(int user, int plane_idx)
    {
        // Linear scan over the first PlaneNum[user] slots; with duplicate idx values the first
        // match wins.
        for (int i = 0; i < PlaneNum[user]; i++)
        {
            if (Plane[user][i].idx == plane_idx)
            {
                return i;
            }
        }

        // Returned when no slot in that range has the idx, including when PlaneNum[user] is 0.
        return -1;
    }

    //2013.08.05 	항로 배열 검색 공용 함수
    /// <summary>
    /// Gets the index of the route array.
    /// </summary>
    /// <returns>The route array index.</returns>
    /// <param name="user">User.</param>
    /// <param name="route_idx">Route idx.</param>
    public int getRouteArrayIndex(int user, int route_idx)
    {
        // Linear scan over the first RouteNum[user] slots, returning the first slot whose idx
        // matches.
        for (int i = 0; i < RouteNum[user]; i++)
        {
            if (Route[user][i].idx == route_idx)
            {
                return i;
            }
        }

        // Returned when no active slot carries route_idx, including when RouteNum[user] is 0.
        return -1;
    }

    /// <summary>
    /// Copies the plane data.
    /// </summary>
    /// <param name="user">User.</param>
    /// <param name="dest_idx">Destination index.</param>
    /// <param name="src_idx">Source index.</param>
    public void CopyPlaneData(int user, int dest_idx, int src_idx)
    {

        // Copies one plane slot onto another within the same company's row, field by field.
        Plane[user][dest_idx].idx = Plane[user][src_idx].idx;
        Plane[user][dest_idx].model = Plane[user][src_idx].model;
        Plane[user][dest_idx].order_status = Plane[user][src_idx].order_status;
        Plane[user][dest_idx].value = Plane[user][src_idx].value;
        Plane[user][dest_idx].lifetime_left = Plane[user][src_idx].lifetime_left;
        Plane[user][dest_idx].satisfaction = Plane[user][src_idx].satisfaction;
        Plane[user][dest_idx].engine = Plane[user][src_idx].engine;
        Plane[user][dest_idx].coating = Plane[user][src_idx].coating;
        // The destination gets fresh seat arrays before the loop, so it never shares arrays with
        // the source. When dest_idx equals src_idx, the loop then reads the new arrays and the
        // seat values end up zero.
        Plane[user][dest_idx].seat_num = new int[3];
        Plane[user][dest_idx].seat_pitch = new int[3];
        Plane[user][dest_idx].seat_classify = new int[3];
        // Three entries per array, matching the 3-element seat arrays from Start.
        for (int i = 0; i < 3; i++)
        {
            Plane[user][dest_idx].seat_num[i] = Plane[user][src_idx].seat_num[i];
            Plane[user][dest_idx].seat_pitch[i] = Plane[user][src_idx].seat_pitch[i];
            Plane[user][dest_idx].seat_classify[i] = Plane[user][src_idx].seat_classify[i];
        }
        Plane[user][dest_idx].route_idx = Plane[user][src_idx].route_idx;

        Plane[user][dest_idx].flight_range = Plane[user][src_idx].flight_range;
        Plane[user][dest_idx].speed = Plane[user][src_idx].speed;

        Plane[user][dest_idx].fuel_efficiency = Plane[user][src_idx].fuel_efficiency;
        Plane[user][dest_idx].sell_price = Plane[user][src_idx].sell_price;
        Plane[user][dest_idx].renovated_turn = Plane[user][src_idx].renovated_turn;
    }

    /// <summary>
    /// Copies the route data.
    /// </summary>
    /// <param name="user">User.</param>
    /// <param name="dest_idx">Destination index.</param>
    /// <param name="src_idx">Source index.</param>
    public void CopyRouteData(int user, int dest_idx, int src_idx)
    {

        // Copies into the destination's existing arrays instead of replacing them, so the
        // destination keeps its own arrays and only their contents change.
        Route[user][dest_idx].idx = Route[user][src_idx].idx;
        Route[user][dest_idx].classify = Route[user][src_idx].classify;
        // city and airport hold 2 entries; plane_idx is copied for MaxOrderPlaneNum (5) entries.
        for (int i = 0; i < 2; i++)
        {
            Route[user][dest_idx].city[i] = Route[user][src_idx].city[i];
            Route[user][dest_idx].airport[i] = Route[user][src_idx].airport[i];
        }
        for (int i = 0; i < MaxOrderPlaneNum; i++)
        {
            Route[user][dest_idx].plane_idx[i] = Route[user][src_idx].plane_idx[i];
        }
        Route[user][dest_idx].schedule = Route[user][src_idx].schedule;

        for (int i = 0; i < 3; i++)
        {
            Route[user][dest_idx].fare[i] = Route[user][src_idx].fare[i];
        }

        Route[user][dest_idx].cabin_service = Route[user][src_idx].cabin_service;
        Route[user][dest_idx].meal = Route[user][src_idx].meal;
        Route[user][dest_idx].service_cost = Route[user][src_idx].service_cost;
        Route[user][dest_idx].service_level = Route[user][src_idx].service_level;
        Route[user][dest_idx].satisfaction = Route[user][src_idx].satisfaction;

        for (int i = 0; i < 3; i++)
        {
            Route[user][dest_idx].occupancy_class[i] = Route[user][src_idx].occupancy_class[i];
            Route[user][dest_idx].passenger_class[i] = Route[user][src_idx].passenger_class[i];
            Route[user][dest_idx].fare_base[i] = Route[user][src_idx].fare_base[i];
        }

        // passenger and profit are copied over PlaneCompanyNum entries, the length Start gives
        // them.
        for (int i = 0; i < PlaneCompanyNum; i++)
        {
            Route[user][dest_idx].passenger[i] = Route[user][src_idx].passenger[i];
            Route[user][dest_idx].profit[i] = Route[user][src_idx].profit[i];
        }
        for (int i = 0; i < 3; i++)
        {
            Route[user][dest_idx].total_seat[i] = Route[user][src_idx].total_seat[i];
        }

        Route[user][dest_idx].start_turn = Route[user][src_idx].start_turn;
        Route[user][dest_idx].stop_over = Route[user][src_idx].stop_over;
    }

    /// <summary>
    /// Copies the route schedule and fares into the previous route data.
    /// </summary>
    /// <param name="user">User.</param>
    /// <param name="dest_idx">Destination index.</param>
    /// <param name="src_idx">Source index.</param>
    public void CopyRoutePreData(int user, int dest_idx, int src_idx)
    {
        // Takes the schedule and 3 fares of Route[user][src_idx] into RoutePre[user, dest_idx];
        // cabin_service in RoutePre is not touched here.
        RoutePre[user, dest_idx].schedule = Route[user][src_idx].schedule;
        for (int i = 0; i < 3; i++)
        {
            RoutePre[user, dest_idx].fare[i] = Route[user][src_idx].fare[i];
        }
    }

    /// <summary>
    /// Copies the MnA plane data.
    /// </summary>
    /// <param name="user">User.</param>
    /// <param name="mna_user_idx">Mna user index.</param>
    /// <param name="plane_idx">Plane index.</param>
    /// <param name="mna_plane_idx">Mna plane index.</param>
    public void CopyMnAPlaneData(int user, int mna_user_idx, int plane_idx, int mna_plane_idx)
    {
        // Same copy as CopyPlaneData but across companies: the plane slot of mna_user_idx is
        // written into a slot of user, keeping its idx value unchanged.
        Plane[user][plane_idx].idx = Plane[mna_user_idx][mna_plane_idx].idx;
        Plane[user][plane_idx].model = Plane[mna_user_idx][mna_plane_idx].model;
        Plane[user][plane_idx].order_status = Plane[mna_user_idx][mna_plane_idx].order_status;
        Plane[user][plane_idx].value = Plane[mna_user_idx][mna_plane_idx].value;
        Plane[user][plane_idx].lifetime_left = Plane[mna_user_idx][mna_plane_idx].lifetime_left;
        Plane[user][plane_idx].satisfaction = Plane[mna_user_idx][mna_plane_idx].satisfaction;
        Plane[user][plane_idx].engine = Plane[mna_user_idx][mna_plane_idx].engine;
        Plane[user][plane_idx].coating = Plane[mna_user_idx][mna_plane_idx].coating;
        // The target plane gets new seat arrays, so it shares none with the source company's
        // plane.
        Plane[user][plane_idx].seat_num = new int[3];
        Plane[user][plane_idx].seat_pitch = new int[3];
        Plane[user][plane_idx].seat_classify = new int[3];
        for (int i = 0; i < 3; i++)
        {
            Plane[user][plane_idx].seat_num[i] = Plane[mna_user_idx][mna_plane_idx].seat_num[i];
            Plane[user][plane_idx].seat_pitch[i] = Plane[mna_user_idx][mna_plane_idx].seat_pitch[i];
            Plane[user][plane_idx].seat_classify[i] = Plane[mna_user_idx][mna_plane_idx].seat_classify[i];
        }
        Plane[user][plane_idx].route_idx = Plane[mna_user_idx][mna_plane_idx].route_idx;

        Plane[user][plane_idx].flight_range = Plane[mna_user_idx][mna_plane_idx].flight_range;
        Plane[user][plane_idx].speed = Plane[mna_user_idx][mna_plane_idx].speed;

        Plane[user][plane_idx].fuel_efficiency = Plane[mna_user_idx][mna_plane_idx].fuel_efficiency;
        Plane[user][plane_idx].sell_price = Plane[mna_user_idx][mna_plane_idx].sell_price;
        Plane[user][plane_idx].renovated_turn = Plane[mna_user_idx][mna_plane_idx].renovated_turn;
    }

    /// <summary>
    /// Copies the MnA route data.
    /// </summary>
    /// <param name="user">User.</param>
    /// <param name="mna_user_idx">Mna user index.</param>
    /// <param name="route_idx">Route index.</param>
    /// <param name="mna_route_idx">Mna route index.</param>
    public void CopyMnARouteData(int user, int mna_user_idx, int route_idx, int mna_route_idx)
    {
        // Route fields of mna_user_idx's slot are copied into user's slot, filling the target's
        // existing arrays; idx is carried over unchanged.
        Route[user][route_idx].idx = Route[mna_user_idx][mna_route_idx].idx;
        Route[user][route_idx].classify = Route[mna_user_idx][mna_route_idx].classify;
        for (int i = 0; i < 2; i++)
        {
            Route[user][route_idx].city[i] = Route[mna_user_idx][mna_route_idx].city[i];
            Route[user][route_idx].airport[i] = Route[mna_user_idx][mna_route_idx].airport[i];
        }
        // Copies 5 plane_idx entries, so both route slots must have been allocated with 5 entries,
        // as Start does for every route.
        for (int i = 0; i < MaxOrderPlaneNum; i++)
        {
            Route[user][route_idx].plane_idx[i] = Route[mna_user_idx][mna_route_idx].plane_idx[i];
        }
        Route[user][route_idx].schedule = Route[mna_user_idx][mna_route_idx].schedule;

        for (int i = 0; i < 3; i++)
        {
            Route[user][route_idx].fare[i] = Route[mna_user_idx][mna_route_idx].fare[i];
        }

        Route[user][route_idx].cabin_service = Route[mna_user_idx][mna_route_idx].cabin_service;
        Route[user][route_idx].meal = Route[mna_user_idx][mna_route_idx].meal;
        Route[user][route_idx].service_cost = Route[mna_user_idx][mna_route_idx].service_cost;
        Route[user][route_idx].service_level = Route[mna_user_idx][mna_route_idx].service_level;
        Route[user][route_idx].satisfaction = Route[mna_user_idx][mna_route_idx].satisfaction;

        for (int i = 0; i < 3; i++)
        {
            Route[user][route_idx].occupancy_class[i] = Route[mna_user_idx][mna_route_idx].occupancy_class[i];
            Route[user][route_idx].passenger_class[i] = Route[mna_user_idx][mna_route_idx].passenger_class[i];
            Route[user][route_idx].fare_base[i] = Route[mna_user_idx][mna_route_idx].fare_base[i];
        }

        for (int i = 0; i < PlaneCompanyNum; i++)
        {
            Route[user][route_idx].passenger[i] = Route[mna_user_idx][mna_route_idx].passenger[i];
            Route[user][route_idx].profit[i] = Route[mna_user_idx][mna_route_idx].profit[i];
        }
        for (int i = 0; i < 3; i++)
        {
            Route[user][route_idx].total_seat[i] = Route[mna_user_idx][mna_route_idx].total_seat[i];
        }

        Route[user][route_idx].start_turn = Route[mna_user_idx][mna_route_idx].start_turn;
        Route[user][route_idx].stop_over = Route[mna_user_idx][mna_route_idx].stop_over;
    }

    // 2013.11.09 - 거리 Kilometer to Miles
    public int Kilometers2Miles(int kilometers)
    {
        // Multiplies by the km-to-mile factor and truncates: 100 gives 62.137 and then 62, and 1
        // gives 0.
        int miles = (int)(kilometers * 0.621371192);

        return miles;
    }

    /// <summary>
    /// Plain access to bgm_idx, the number PlayMusic puts into "Music/bgm{n}" in GameMain.
    /// </summary>
    public int BgmIdx
    {
        get
        {
            return bgm_idx;
        }
        set
        {
            bgm_idx = value;
        }
    }

    /// <summary>
    /// Chooses a music clip for the loaded scene and either resumes it or starts it. In GameMain it
    /// also makes sure a BgmRotate coroutine is running to switch tracks when a clip ends.
    /// </summary>
    public void PlayMusic()
    {
        // With music off nothing changes: any rotation coroutine keeps whatever state it had.
        if (MusicOn == 0) return;

        // Keeps the current clip's name so that, after a new clip is chosen, it can tell whether
        // the same track is still selected.
        string bgm_name = string.Empty;
        if (Speaker_Music.clip != null)
            bgm_name = Speaker_Music.clip.name;

        // Title and CompanyLogo use one looping title track, so any GameMain rotation is stopped
        // first.
        if (Application.loadedLevelName.Equals("Title") || Application.loadedLevelName.Equals("CompanyLogo"))
        {
            // The coroutine was started by name, so stopping it by the same name ends it; the
            // handle is cleared so a later PlayMusic in GameMain can start a new one.
            if (co_bgm_rotate != null)
            {
                StopCoroutine("BgmRotate");
                co_bgm_rotate = null;
            }

            // A looping clip never ends on its own, which is why no rotation runs in these scenes.
            Speaker_Music.clip = (AudioClip)Resources.Load("Music/title");
            Speaker_Music.loop = true;
        }
        else if (Application.loadedLevelName.Equals("GameMain"))
        {
            // GameMain tracks do not loop, because BgmRotate waits for the clip to finish and then
            // picks another.
            Speaker_Music.clip = (AudioClip)Resources.Load(string.Format("Music/bgm{0}", bgm_idx));
            Speaker_Music.loop = false;
        }

        // Volume is reapplied on every call, so changes to MusicVolume take effect the next time
        // PlayMusic runs.
        Speaker_Music.volume = MusicVolume;

        // When the clip name matches the one from before, playback resumes from where it was
        // paused; a different clip starts from the beginning.
        if (bgm_name.Equals(Speaker_Music.clip.name))
        {
            Speaker_Music.UnPause();
        }
        else
        {
            Speaker_Music.Play();
        }

        // Starts a rotation only in GameMain and only when none is running, so repeated PlayMusic
        // calls never stack several BgmRotate coroutines.
        if (co_bgm_rotate == null && Application.loadedLevelName.Equals("GameMain"))
        {
            Debug.Log("Bgm Rotate Start! name = " + Speaker_Music.clip.name + ", length = " + Speaker_Music.clip.length + ", Time = " + Speaker_Music.time);
            co_bgm_rotate = StartCoroutine("BgmRotate");
        }
    }

    /// <summary>
    /// Pauses music and, in GameMain, stops the rotation so its timer cannot fire and switch tracks
    /// while paused.
    /// </summary>
    public void PauseMusic()
    {
        // In other scenes the music is paused without touching the coroutine handle.
        if (Application.loadedLevelName.Equals("GameMain"))
        {
            StopCoroutine("BgmRotate");
            co_bgm_rotate = null;
        }

        // Pause rather than Stop keeps the playback position, so PlayMusic can resume with
        // UnPause.
        Speaker_Music.Pause();
    }

    /// <summary>
    /// Waits out the rest of the current GameMain clip, then switches to a different random track
    /// and calls PlayMusic again.
    /// </summary>
    IEnumerator BgmRotate()
    {
        // Waits for the clip length minus the current playback time, so a clip 180 s long that is
        // 30 s in waits 150 s.
        yield return new WaitForSeconds(Speaker_Music.clip.length - Speaker_Music.time);
        // The handle is cleared before PlayMusic runs so that PlayMusic will start the next
        // rotation.
        co_bgm_rotate = null;

        // Loops until Random.Range picks a number different from the current track.
        int temp = bgm_idx;
        while (temp == bgm_idx)
        { 
            // Unity's integer Random.Range excludes its upper bound, so the result is 1, 2, 3 or
            // 4. If bgm_idx starts outside that range, the first pick is accepted.
            bgm_idx = UnityEngine.Random.Range(1, 5);
        }
            
        // The new clip name differs from the old one, so PlayMusic starts it from the beginning
        // and schedules the next rotation.
        PlayMusic();
    }

    /// <summary>
    /// Each PlaySound_* wrapper passes one SOUND value to PlaySound, giving other code one method
    /// per effect.
    /// </summary>
    public void PlaySound_AccomplishQuest()
    {
        PlaySound((int)SOUND.ACCOMPLISH_QUEST);
    }

    public void PlaySound_AfterOpeningNewRoute()
    {
        PlaySound((int)SOUND.AFTER_OPENING_NEW_ROUTE);
    }

    public void PlaySound_AirplanePassingBy()
    {
        PlaySound((int)SOUND.AIRPLANE_PASSING_BY);
    }

    public void PlaySound_AlarmMessage()
    {
        PlaySound((int)SOUND.ALARM_MESSAGE);
    }

    public void PlaySound_BackButton()
    {
        PlaySound((int)SOUND.BACK_BUTTON);
    }

    public void PlaySound_BuildingMaintenance()
    {
        PlaySound((int)SOUND.BUILDING_MAINTENANCE);
    }

    public void PlaySound_ClickButton()
    {
        PlaySound((int)SOUND.CLICK_BUTTON);
    }

    public void PlaySound_ClosingPage()
    {
        PlaySound((int)SOUND.CLOSING_PAGE);
    }

    public void PlaySound_CreditPurchase()
    {
        PlaySound((int)SOUND.CREDIT_PURCHAGE);
    }

    public void PlaySound_ErrorMessage()
    {
        PlaySound((int)SOUND.ERROR_MESSAGE);
    }

    public void PlaySound_HelpButton()
    {
        PlaySound((int)SOUND.HELP_BUTTON);
    }

    public void PlaySound_LevelUp()
    {
        PlaySound((int)SOUND.LEVEL_UP);
    }

    public void PlaySound_LoginNewUser()
    {
        PlaySound((int)SOUND.LOGIN_NEW_USER);
    }

    public void PlaySound_NextButton()
    {
        PlaySound((int)SOUND.NEXT_BUTTON);
    }

    public void PlaySound_NoticeMessage()
    {
        PlaySound((int)SOUND.NOTICE_MESSAGE);
    }

    public void PlaySound_OpeningPage()
    {
        PlaySound((int)SOUND.OPENING_PAGE);
    }

    public void PlaySound_OpeningSubMenu()
    {
        PlaySound((int)SOUND.OPENING_SUB_MENU);
    }

    public void PlaySound_OptionMenu()
    {
        PlaySound((int)SOUND.OPTION_MENU);
    }

    public void PlaySound_PlusMinus()
    {
        PlaySound((int)SOUND.PLUS_MINUS);
    }

    public void PlaySound_SelectCity()
    {
        PlaySound((int)SOUND.SELECT_CITY);
    }

    public void PlaySound_SortingButton()
    {
        PlaySound((int)SOUND.SORTING_BUTTON);
    }

    public void PlaySound_Turnover()
    {
        PlaySound((int)SOUND.TURNOVER);
    }

    public void PlaySound_YesNoQuestion()
    {
        PlaySound((int)SOUND.YES_NO_QUESTION);
    }

    //2014-06-24 Route Open Sound Added
    public void PlaySound_RouteOpen()
    {
        PlaySound((int)SOUND.ROUTE_OPEN);
    }

    /// <summary>
    /// Plays audioSound[idx] once on Speaker_Sound, scaled by SoundVolume.
    /// </summary>
    private void PlaySound(int idx)
    {
        // A SoundOn of 0 mutes every effect, since all PlaySound_* wrappers go through here.
        if (SoundOn == 0) return;

        // PlayOneShot lets effects overlap on the same source instead of cutting each other off.
        Speaker_Sound.PlayOneShot(audioSound[idx], SoundVolume);
    }

    /// <summary>
    /// Hands the unload to a coroutine so it runs on this persistent object.
    /// </summary>
    public void UnloadAssets()
    {
        StartCoroutine(UnloadAssetsCoroutine());
    }

    private IEnumerator UnloadAssetsCoroutine()
    {
        // The coroutine yields once before unloading, so Resources.UnloadUnusedAssets runs only
        // after it resumes.
        yield return new AsyncOperation();
        // Frees assets loaded through Resources that nothing references any more, such as music
        // clips that are no longer playing.
        Resources.UnloadUnusedAssets();
    }
}
