// Stands in for the Unity player's scene and prefab assets, which are not written: one line per
// scene or prefab, read by Builder.cs. Tokens (space separated; '+' in a name is a space):
//   path=T1,T2      an object at path (root for a prefab: "=T"), its component types; a segment
//                   may start with ! (inactive), end with #tag, and hold {a,b} or {1..9} (one each;
//                   the same group twice in a token takes the same value)
//   Type.field*N    array or list size    Type.field=T1,T2   what the field's object(s) hold
//   Type.field~a..b:v  a slider's or plus/minus control's range (after *N), a control's start v
//   Type.field^x:w  its rect anchored at x of its parent's width (0 left, 1 right), w wide
//   Type.field<a..b the fields declared from a to b are made inside this field's object
//   Type.field!     its object(s) inactive  Type.field@  a prefab template (also any "pref" field)
//   Type.field/p=T  children of the field's object(s)   Type.field>p1,p2  links to objects at p
//   Type.field-     left empty.  Type may be the name of the object holding the component.
//                   A field named like a listed object (less '_', any case), or
//                   like a field's child listed under its owner, is that object.  In a field's
//                   component list {i} is the element index, {a,b,c} picks the element's own,
//                   and Model is an airplane model's renderer and materials.  Fields not named
//                   here get blank objects (Builder.cs).
using System.Collections.Generic;

namespace Player
{
    public static class Table
    {
        public static readonly Dictionary<string, string> Scenes = new Dictionary<string, string>
        {
            ["CompanyLogo"] = "Global#Global=Global,AppDelegateListener Global.audioSound*24 GameManager#GameManager=GameManager,FullVerMgr,GameCenterMgr,AndroidManager,AndroidAPIManager,NotificationManager,ClipboardManager SceneLoader=SceneLoader EventSystem=EventSystem",
            ["Title"] = "TitleVC=TitleManager TitleVC/!RegisterNickname=RegisterNickname TitleVC/!SelectChannel=SelectChannel EventSystem=EventSystem SelectChannel.buttonChannel*10 SelectChannel.textChannel*10 SelectChannel.textDate*10 SelectChannel.textPlayer*10",
            ["SelectMainHub"] = "SceneManager=SceneManager SceneManager/GameSetting=GameSetting SceneManager/!SelectBackgroundCities=SelectBackgroundCities SceneManager/!SelectMainHub=SelectMainHub SceneManager/!RegisterCompany=RegisterCompany,PlaneRotate MainCamera#MainCamera=Camera,CameraManager Earth#Earth=PlanetManager,Renderer,SphereCollider EventSystem=EventSystem " + Globe + " CameraManager._mainButtonManager- SelectMainHub.cam_manager>MainCamera SelectMainHub.prefabScrollUnit=Button SelectMainHub.prefabScrollUnit/Text=Text SelectBackgroundCities.prefab_scroll_list=Button,SelectBackgroundCitiesUnit SelectBackgroundCities.button_check_num/Image= SelectBackgroundCities.button_check_region/Image= SelectBackgroundCities.button_check_all/Image= SelectBackgroundCities.button_next=Button " +
                "SceneManager/!SelectMainHub/ScrollView{0..2}/Content= SelectMainHub.rectTrScrollLayer*3>SceneManager/SelectMainHub/ScrollView0/Content,SceneManager/SelectMainHub/ScrollView1/Content,SceneManager/SelectMainHub/ScrollView2/Content " +
                "SceneManager/GameSetting/button{Minus,Plus}{ComputerPlayer,Level,PlayMode}=Button SceneManager/GameSetting/imageSettingFrame/button{Minus,Plus}{Years,Money}=Button SceneManager/GameSetting/imageSettingFrame/{textStartSettingText,textTimePassing,textMoney}=Text GameSetting._computerMinusPlusManager~0..24:10 GameSetting._levelMinusPlusManager~0..2 GameSetting._modeMinusPlusManager~0..1 " +
                "_computerMinusPlusManager.button{Minus,Plus}>SceneManager/GameSetting/button{Minus,Plus}ComputerPlayer _levelMinusPlusManager.button{Minus,Plus}>SceneManager/GameSetting/button{Minus,Plus}Level " +
                "_modeMinusPlusManager.button{Minus,Plus}>SceneManager/GameSetting/button{Minus,Plus}PlayMode _yearsMinusPlusManager.button{Minus,Plus}>SceneManager/GameSetting/imageSettingFrame/button{Minus,Plus}Years _moneyMinusPlusManager.button{Minus,Plus}>SceneManager/GameSetting/imageSettingFrame/button{Minus,Plus}Money " +
                "SceneManager/GameSetting/_DoublicHandlesSlider=DoubleHandlesSlider SceneManager/GameSetting/_DoublicHandlesSlider/buttonLeftHandle=Button GameSetting._DoublicHandlesSlider^:700 DoubleHandlesSlider.rectHandleSlideArea^:700 " +
                "DoubleHandlesSlider.rectLeftHandle^0>SceneManager/GameSetting/_DoublicHandlesSlider/buttonLeftHandle DoubleHandlesSlider.selectedHandle^0 DoubleHandlesSlider.rectRightHandle^1=Button " + Register,
            ["RegisterCompany"] = "RegisterCompany=RegisterCompany,PlaneRotate EventSystem=EventSystem " + Register,
            ["GameMain"] = "GameMain#GameMain=GameMainObjectManager GameMain/MainCamera#MainCamera=Camera,CameraManager GameMain/Earth#Earth=PlanetManager,Renderer,SphereCollider GameMainCanvas#GameMainCanvas=CitySearch,Canvas GameMainCanvas/CitySearchScrollView=CitySearchScrollView,ScrollRect MoneyVC=MoneyVC MoneyVC/MoneyVC2= MainUI=MainButtonManager,Animator MainUI/M&A+Button=Button MainUI/SideStatus=SideStatusManager EventSystem=EventSystem " + Globe + " PlanetManager.selectMainHubVC- CitySearchScrollView.item_list*10=CitySearchContentPointer MainButtonManager.main_button*10 MainButtonManager.main_button_image*10 MainButtonManager.main_button_text*10 MainUI/{BuyPlaneNew,BuyPlaneLease}=Button MainUI/{BuyPlaneNew,BuyPlaneLease}/Text=Text MainButtonManager.buy_plane_button_text*2>MainUI/BuyPlaneNew/Text,MainUI/BuyPlaneLease/Text MainButtonManager.main_group*4=Animator MainButtonManager.main_group_show*4 MainButtonManager.sprite_change_company*2 MainButtonManager.sprite_line_category*3 MainButtonManager.sprite_show_other_route*2 MainButtonManager.button_change_company! MoneyVC.money_bar*2 MoneyVC.option_group_move_point*2 MoneyVC.sprite_option*2 MoneyVC.money_vc_button*6 MoneyVC.MoneyVCAnimator*6 SideStatusManager.group_status*9 SideStatusManager.group_status_show*9 SideStatusManager.group_status_move_point*18 SideStatusManager.airplane_button*2 SideStatusManager.airplane_button_symbol*2 SideStatusManager.airplane_button_sprite*3 SideStatusManager.delivery_airplane_model*2 SideStatusManager.delivery_airplane_num*2 SideStatusManager.delivery_airplane_remain_time*2",
            ["Airport"] = "AirportScene=AirportObjectManager AirportScene/AirportManager=AirportManager AirportScene/AirportCamera#MainCamera=Camera,CameraControl AirportScene/AirportUI#UICanvas=AirportUIManager,Animator,Canvas AirportScene/AirportUI/AirportInfo=AirportInfoManager AirportScene/AirportUI/CityInfo=CItyInfoManager AirportManager.ParkingPlanes*6!=ParkingPlane{i},AudioSource AirportManager.Planes*6!=Plane_{0_0,0_1,1_0,1_1,2_0,2_1},AudioSource AirportManager.RouteOpenAnimation!=RouteOpenAnimation,AudioSource AirportUIManager.buttonSlot/TextSlotText=Text AirportScene/AirportUI/ButtonFrame/{buttonCounter#1,buttonOffice#2,buttonTank#3,buttonCargo#4,buttonMaintenance#5,buttonLounge#6}=Button AirportScene/AirportUI/Background/imageRouteOpenFrame/{textRouteOpenTitle,textRouteOpenMessage,textRouteOpenCitys,textButton}=Text",
            ["LandingSimulator"] = "FlightUI=FlightInfo,FlightInfo3D,Canvas Aeroplane=AeroplaneController,AeroplaneUserControl2Axis,AeroplaneAnimator,AeroplaneAudio,Rigidbody Environment=LSAirportManager,WeatherManager,SkyBoxControl,ShadowControl FlightUI/LandingGear=LandingGearState FlightUI/SliderFade=SliderFade,Animator FlightUI/!LandingResult=LandingResult MainCamera#MainCamera=Camera EventSystem=EventSystem FlightInfo.trRunways*3 FlightInfo.rectTrSpeedLines*3 FlightInfo.textSmallSpeed*15 FlightInfo.rectTrAltitudeLines*3 FlightInfo.textSmallAltitude*15 ShadowControl.trPlane>Aeroplane FlightInfo.rectTrLandingGearUpDown*2 FlightInfo3D.prefabCompass/Compass= LandingResult.spriteCharacter*2 LandingResult.spriteTitle*2",
        };

        const string Globe = "PlanetManager.dot_mesh*4 PlanetManager.dot_material*4 PlanetManager.earth_material*2 PlanetManager.group_city_info_move_point*2 PlanetManager.city_touch_mark*3 PlanetManager.city_info*3 PlanetManager.airport_info_background_sprite*3 PlanetManager.route_info*2! PlanetManager.so_route_info! PlanetManager.route_airport_code*2 PlanetManager.route_airport_city*2 PlanetManager.so_sprite*2 PlanetManager.Vectrosity_canvas*2=CanvasGroup PlanetManager.Other_Vectrosity_canvas*2=CanvasGroup PlanetManager.Other_City_Vectrosity_Canvas=CanvasGroup PlanetManager.City_Vectrosity_Canvas=CanvasGroup CameraManager._labelCanvasGroup*1 CitySearch.sprite_search_symbol*2";
        const string Register = "RegisterCompany.sliderColors*3~0..255 RegisterCompany.buttonParts*8 RegisterCompany.part_on*8 RegisterCompany.part_off*8 RegisterCompany.trPlaneModel=Model";

        public static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string>
        {
            ["SubView/Message/MessageVC"] = "MessageMgr=MessageMgr MessageMgr.spriteCharacter*21",
            ["SubView/Message/SendMessageVC"] = "=SendMessageVC",
            ["SubView/Misc/QuitVC"] = "=QuitVC",
            ["SubView/Misc/SaveLoadVC"] = "=SaveLoadMgr SaveLoadMgr.buttonSlots/{TextTime,TextCompanyName,TextEmpty}=Text",
            ["SubView/Misc/TurnOverVC"] = "=TurnOverVC,CanvasGroup TurnOverVC.image_level_up*2 TurnOverVC.text_date*2",
            ["SubView/Misc/TurnOverInfoVC"] = "=TurnOverInfoVC TurnOverInfoVC.objectState=TurnOverInfoState TurnOverInfoVC.objectAllRoute=TrunOverInfoAllRoute TurnOverInfoVC.objectHuman=TurnOverInfoMessage TurnOverInfoVC.rectFramePos*3 TurnOverInfoVC.rectChaPos*3 TurnOverInfoVC.rectTopPos*3 TurnOverInfoVC.rectBottomPos*3 TurnOverInfoMessage.prefab_scroll_list=TurnOverInfoUnit TrunOverInfoAllRoute.CompanyUnit@=Button,TurnOverInfoCompanyUnit",
            ["SubView/Title/CreditVC"] = "=Credits",
            ["SubView/Option/SelectLanguageVC"] = "=SelectLanguageVC SelectLanguageVC.btnLanguage*8 SelectLanguageVC.txtLanguage*8 SelectLanguageVC.btnImage*2",
            ["SubView/Option/GraphicSettingVC"] = "=GraphicSetting",
            ["SubView/Option/OptionVC"] = "=OptionVC OptionVC._AutoSaveMinusPlusManager~1..10 OptionVC.musicVolumeSlider~0..10 OptionVC.soundVolumeSlider~0..10 OptionVC.btnImage*2 OptionVC.distanceToggle*2 OptionVC.incrementToggle*2 OptionVC.graphicButton*3 OptionVC.graphicButtonSprite*2",
            ["SubView/Option/ChangeInfoVC"] = "=ChangeInfoVC",
            ["SubView/Option/UserInfomationVC"] = "=UserInfomationVC,UserInfomationLongClick,PlaneRotate UserInfomationVC.partButton*8 UserInfomationVC.partOn*8 UserInfomationVC.partOff*8 UserInfomationVC.colorSlider*3~0..255 {colorMinusButton,colorPlusButton}{0..2}=Button UserInfomationLongClick.longClickButton*6>colorMinusButton0,colorPlusButton0,colorMinusButton1,colorPlusButton1,colorMinusButton2,colorPlusButton2",
            ["SubView/Option/SelectCompanyLogoVC"] = "=SelectCompanyLogo SelectCompanyLogo.prefabScrollUnit=Button SelectCompanyLogo.prefabScrollUnit/Image=Image",
            ["SubView/InApp/InAppVC"] = "=InApp InApp.textCost*2 InApp.textCash*2 InApp.buttonBuys*2",
            ["SubView/TutorialVC"] = "=Tutorial",
            ["SubView/NewsVC"] = "=News NewsScroll=NewsScrollView News.change_image*5 News.language_label*3 NewsScrollView.prefab_scroll_list=NewsUnit",
            ["SubView/QuestVC"] = "Quest=Quest Quest.quest/ImageLevel{0..4}=Image Quest.quest/ImageLevel{0..4}/ImageCheck= Quest.quest/ImageLevel{0..4}/TextNum=Text Quest.quest/ImageLevel{0..4}/ButtonAccept=Button",
            ["SubView/MnAVC"] = "MnA=MnA MnA.prefab=MnAUnit MnA.prefab/{ButtonBuy,ButtonView}=Button",
            ["SubView/Alarm/AlarmVC"] = "=AlarmVC,CanvasGroup AlarmVC.pref_alarm_item=AlarmItem AlarmVC.rt_tab*2 AlarmVC.tabBtn*2 AlarmVC.tabImg*4 AlarmVC.tabIconImg*2 AlarmVC.tabNewMark*2 !alarmvcNoAlarm=Text !noNotice=Text AlarmVC.noMsg*2>alarmvcNoAlarm,noNotice AlarmVC.pointImg*5",
            ["SubView/Report/ReportVC"] = "=ReportVC ReportVC.rt_tab*2 ReportVC.tabBtn*2 ReportVC.tabImg*2 ReportVC.ChangeSprites*5 ReportVC.managementReport<reportCompanySummary..worldTravelerIndexChange ReportVC.financialReport<reportNetProfit..totalExpenseChange",
            ["SubView/Investment/InvestmentVC"] = "=InvestmentVC",
            ["SubView/Investment/AdvertisementVC"] = "=AdvertisementVC AdvertisementVC.controlPanel*6 AdvertisementVC.continentName*6 AdvertisementVC.nameValueCircle*6 AdvertisementVC.nameValue*6 AdvertisementVC.level*6 AdvertisementVC.exp*6 AdvertisementVC.advMinusButton*6 AdvertisementVC.advPlusButton*6",
            ["SubView/Investment/FuelTradeVC"] = "=FuelTradeVC,FuelTradeLongClick panel{0,1}= panel0/{fuelPurchaseMinus,fuelPurchasePlus,fuelPurchaseFull,fuelPurchaseButton}=Button panel1/{fuelSellMinus,fuelSellPlus,fuelSellFull,fuelSellButton}=Button panel0/{fuelPurchaseCount,fuelPurchasePrice}=Text panel1/{fuelSellCount,fuelSellPrice}=Text FuelTradeVC.tab*2 FuelTradeVC.tabImage*2 FuelTradeVC.panel*2>panel0,panel1 FuelTradeLongClick.longClickButton*4>panel0/fuelPurchaseMinus,panel0/fuelPurchasePlus,panel1/fuelSellMinus,panel1/fuelSellPlus",
            ["SubView/Investment/HumanVC"] = "=HumanVC HumanVC.levelImg*6 HumanVC.satisImg*2",
            ["SubView/BuyPlane/BuyPlaneVC"] = "=BuyPlane PanelFrame= BuyPlane.prefabCompanyScrollUnit=Button,BuyPlaneCompanyUnit BuyPlane.prefabFamilyUnit=Button,BuyPlaneFamilyUnit BuyPlane.prefabModelUnit=BuyPlaneModelUnit,CanvasGroup BuyPlaneCompanyUnit.imageCompany*2 BuyPlaneFamilyUnit.imageFamily*2 BuyPlane.framePlane3D! BuyPlaneModelUnit.{front_view,back_view}=Button BuyPlaneModelUnit.front_view/buttonFrontCost=Button BuyPlaneModelUnit.back_view/buttonBackCost=Button",
            ["SubView/BuyPlane/BuyPlaneOverlayVC"] = "!=BuyPlaneOverlay",
            ["SubView/BuyPlane/SeatConfigurationVC"] = "=SeatConfiguration SeatConfiguration.textSeatNum*3 SeatConfiguration.imageClass*3 SeatConfiguration.buttonSeatDetail*3 SeatConfiguration.rectTrSeatDetail*3 SeatConfiguration.spriteBar*2 SeatConfiguration.trGroupSeatClass*3 SeatConfiguration.prefabImageSeat*3=Image !SeatDetailVC/SeatDetail=SeatDetail SeatDetail.buttonOptions*4 SeatDetail.textOptions*4 SeatDetail.imageOptions*4 SeatDetail.imageSeatStyle*2",
            ["SubView/BuyPlane/UpgradePlaneVC"] = "=UpgradePlane UpgradePlane.upgrade_unit*4",
            ["SubView/BuyPlane/ConfirmBuyPlaneVC"] = "=ConfirmBuyPlane",
            ["SubView/BuyPlane/LeasePlaneVC"] = "=LeasePlane LeasePlane.prefabScrollUnit=LeaseModelUnit LeaseModelUnit.{front_view,back_view}=Button LeaseModelUnit.front_view/buttonFrontLease=Button LeaseModelUnit.back_view/buttonBackLease=Button",
            ["SubView/MakeRoute/MakeRouteVC"] = "#MakeRoute= MakeRoute=MakeRoute MakeRoute.buttonSlot*2/ImageAdd= MakeRoute.buttonCounter*2/ImageAdd= MakeRoute.buttonOffice*2/ImageAdd= MakeRoute.buttonPlane/ImageAdd=",
            ["SubView/MakeRoute/MakeRouteStopOverVC"] = "#MakeRoute= MakeRouteStopOver=MakeRouteStopOver MakeRouteStopOver.imageAirport/{TextAirport{0..2},TextCity{0..2}}=Text MakeRouteStopOver.imageSlot/{TextSlot{0..2},TextSlotValue{0..2}}=Text MakeRouteStopOver.imageSlot/ButtonSlot{0..2}=Button MakeRouteStopOver.imageSlot/ButtonSlot{0..2}/ImageAdd= MakeRouteStopOver.imageCounter/{TextCounter{0..2},TextCounterValue{0..2}}=Text MakeRouteStopOver.imageCounter/ButtonCounter{0..2}=Button MakeRouteStopOver.imageCounter/ButtonCounter{0..2}/ImageAdd= MakeRouteStopOver.imageOffice/{TextOffice{0..2},TextOfficeValue{0..2}}=Text MakeRouteStopOver.imageOffice/ButtonOffice{0..2}=Button MakeRouteStopOver.imageOffice/ButtonOffice{0..2}/ImageAdd= MakeRouteStopOver.imagePlane/{TextPlaneValue,TextRange}=Text MakeRouteStopOver.imagePlane/ButtonPlane=Button MakeRouteStopOver.imagePlane/ButtonPlane/ImageAdd=",
            ["SubView/MakeRoute/RouteManagementVC"] = "RouteManagement=RouteManagement RouteManagement.imageNewRoute/textNewRouteText=Text",
            ["SubView/MakeRoute/RouteTrendVC"] = "RouteTrend=RouteTrend",
            ["SubView/MakeRoute/ScheduleFareVC"] = "ScheduleFare=ScheduleFare ScheduleFare.imageRoute/TextRoute=Text ScheduleFare/groupClass{0..2}/{textClass,textClassValue,textClassRate}{0..2}=Text ScheduleFare/groupClass{0..2}/sliderClass{0..2}=Slider ScheduleFare/groupClass0/buttonPlusMinus{0,1}=Button ScheduleFare/groupClass1/buttonPlusMinus{2,3}=Button ScheduleFare/groupClass2/buttonPlusMinus{4,5}=Button",
            ["SubView/MakeRoute/SelectPlanesVC"] = "SelectPlanes=SelectPlanes SelectPlanes/ModelPlane=SelectPlanesModel,PlaneRotate SelectPlanes.prefab_scroll_list=Button,SelectPlanesUnit SelectPlanes.prefab_scroll_list/ButtonCheck=Button",
            ["SubView/MakeRoute/SelectServiceVC"] = "SelectService=SelectService SelectService/!ImageSelectMeal1/Food{0..24}= SelectService/!ImageSelectMeal2/Food{0,{25..46}}= SelectService.prefab_food_list/ButtonFood=Button SelectService.prefab_food_list/{TextFoodName,TextFoodCost}=Text SelectService.prefab_scroll_list=Button SelectService.imageRoute/TextRoute=Text SelectService.select_menu_vc*2>SelectService/ImageSelectMeal1,SelectService/ImageSelectMeal2",
            ["SubView/CompetitorList/CompetitorListVC"] = "CompetitorList=CompetitorList CompetitorList/ImageFrame= CompetitorList.prefab_scroll_list=CompetitorListUnit CompetitorList.textTabs*8",
            ["SubView/PlaneListVC"] = "PlaneList=PlaneList,Animator PlaneList.prefab_scroll_list=Button,PlaneListUnit",
            ["SubView/PlaneList/PlaneListDetailVC"] = "PlaneListDetail=PlaneListDetail PlaneListDetail.prefab_scroll_list=Button,PlaneListDetailUnit PlaneListDetail.buttonRenovationAll/Text=Text PlaneListDetail.buttonSort/Text=Text PlaneListDetail.buttonPayload/Image=Image PlaneListDetail.imageTooltip=Text",
            ["SubView/PlaneList/PlaneDetailVC"] = "PlaneDetail=PlaneDetail PlaneDetail/ModelPlane=PlaneDetailModel,PlaneRotate",
            ["SubView/PlaneList/PlaneDetailOverlayVC"] = "PlaneDetailOverlay=PlaneDetailOverlay",
            ["SubView/PlaneList/SellPlaneVC"] = "SellPlane=SellPlane SellPlane.spriteCheck*2",
            ["SubView/PlaneList/SetRenovationVC"] = "SetRenovation=SetRenovation",
            ["SubView/RouteListVC"] = "RouteList=RouteList,Animator RouteList.prefab_scroll_list=Button,RouteListUnit RouteList.spriteUpDown*3 RouteList.buttonSort/Image=Image",
            ["SubView/RouteList/SetAllRouteVC"] = "SetAllRoute=SetAllRoute",
            ["SubView/AirportListVC"] = "AirportList=AirportList AirportList/ImageFrame=Animator AirportList.prefab_scroll_list=Button,AirportListUnit AirportList/{buttonSorts0#1,buttonSorts1#2,buttonSorts2#3,buttonSorts3#4,buttonSorts4#5,buttonSorts5#6,buttonSorts6}=Button AirportList/buttonSorts6/Image=Image",
            ["SubView/UserAirportListVC"] = "UserAirportList=UserAirportList UserAirportList/ImageFrame=Animator UserAirportList.prefab_scroll_list=Button,UserAirportListUnit UserAirportList/{buttonSorts0#1,buttonSorts1#2,buttonSorts2#3}=Button",
            ["SubView/AirportScene/AirportManagementVC"] = "AirportManagement=AirportManagement AirportManagement/{buttonsPlusMinus0#0,buttonsPlusMinus1#1,buttonsPlusMinus2#2,buttonsPlusMinus3#3,buttonsPlusMinus4#4,buttonsPlusMinus5#5,buttonsPlusMinus6#6,buttonsPlusMinus7#7,buttonsPlusMinus8#8,buttonsPlusMinus9#9}=Button",
            ["SubView/AirportScene/BuildSubVC"] = "BuildSubManager=BuildSubManager",
            ["SubView/AirportScene/BuyAirportVC"] = "BuyAirportManager=BuyAirportManager",
            ["SubView/AirportScene/CompanyListVC"] = "CompanyList=CompanyList CompanyList.prefab_scroll_list=Button,CompanyListUnit",
            ["SubView/AirportScene/RequestSlotsVC"] = "SlotManager=SlotManager SlotManager.buttonRequestSub*3",
            ["SubView/AirportScene/RequestSubVC"] = "RequestSubManager=RequestSubManager",
            ["SubView/AirportScene/SubBusinessVC"] = "SubBusinessManager=SubBusinessManager SubBusinessManager.{imageHotelFrame,imageLimousineFrame,imageTravelFrame}/{Image,ImageIcon}=Image SubBusinessManager.{imageHotelFrame,imageLimousineFrame,imageTravelFrame}/{Text,TextCost}=Text",
            ["SubView/AirportScene/UpgradeAirportVC"] = "UpgradeAirportManager=UpgradeAirportManager",
            ["Prefabs/Misc/LoadingVC"] = "=LoadingMgr",
            ["Prefabs/GameMain/dot"] = "#City=Renderer,MeshFilter,SphereCollider",
            ["Prefabs/GameMain/Text"] = "=LabelPointer LabelPointer.cityName=Outline LabelPointer.airportSlot*3=Outline",
            ["Prefabs/GameMain/OtherCompanyAirplanePainting"] = "=OtherCompanyAirplanePainting,PlaneRotate",
            ["Prefabs/Graph/Coordinate Label"] = "=Text",
            ["Prefabs/Graph/X Grid Label"] = "=Text",
            ["Prefabs/Graph/Y Grid Label"] = "=Text",
            ["Prefabs/Particle/particle_coin"] = "=ParticleSystem,ParticleOneShot",
            // No class in the code: blank objects. Prefabs/Misc/ConnectingVC, Prefabs/AirportObject/*,
            // SubView/HelpVC, EndingVC, RankVC, PromotionVC, Report/GraphVC, PlaneList/UsedPlaneListVC.
        };
    }
}
