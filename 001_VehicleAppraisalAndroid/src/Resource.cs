/*
 * Maps about a thousand names to fixed int values, held as public constants in the nested class
 * Resource.Id, so other code reads them as Resource.Id.name. Nothing here runs: there is no logic,
 * no shared mutable state and no call order to respect. The values follow ordinal, case-sensitive
 * name order, while the lines are listed roughly alphabetically ignoring case, so a constant's
 * neighbours in the listing say little about its number. Warning CS1591, which flags public
 * members without XML comments, is disabled before the namespace and restored after it closes.
 */
#pragma warning disable 1591

namespace VehicleAppraisal.Android {
	
	
	public partial class Resource {
		
		public partial class Id {
			
			/// <summary>
			/// Every member is a public const int, so the compiler copies its value into each
			/// expression that names it. Code in another assembly keeps the old number until it is
			/// rebuilt. Because the values are constants, they can also serve as switch case labels
			/// or attribute arguments. action0 holds 2131230756, one above Year at 2131230755,
			/// which is the highest of the capital-initial names, so the lowercase run begins here.
			/// </summary>
			public const int action0 = 2131230756;
			
			/// <summary>
			/// actions is listed second but holds 2131230774, above action_bar (2131230757) through
			/// action_text (2131230773). After the shared "action", the characters '0' and '_' both
			/// sort below 's' in ordinal order, so every action_ name and action0 come before
			/// actions.
			/// </summary>
			public const int actions = 2131230774;
			
			public const int action_bar = 2131230757;
			
			public const int action_bar_activity_content = 2131230758;
			
			public const int action_bar_container = 2131230759;
			
			public const int action_bar_root = 2131230760;
			
			public const int action_bar_spinner = 2131230761;
			
			public const int action_bar_subtitle = 2131230762;
			
			public const int action_bar_title = 2131230763;
			
			public const int action_container = 2131230764;
			
			public const int action_context_bar = 2131230765;
			
			public const int action_divider = 2131230766;
			
			public const int action_image = 2131230767;
			
			public const int action_menu_divider = 2131230768;
			
			public const int action_menu_presenter = 2131230769;
			
			public const int action_mode_bar = 2131230770;
			
			public const int action_mode_bar_stub = 2131230771;
			
			public const int action_mode_close_button = 2131230772;
			
			public const int action_text = 2131230773;
			
			public const int activity_chooser_view_content = 2131230775;
			
			public const int add = 2131230776;
			
			public const int adjust_height = 2131230777;
			
			public const int adjust_width = 2131230778;
			
			public const int alertTitle = 2131230779;
			
			public const int all = 2131230780;
			
			/// <summary>
			/// ALT is listed between all and always because the listing ignores case, yet its value
			/// 2131230720 is the smallest in the class, 60 below all at 2131230780. Read each value
			/// through its name, never from its position. ALT, CTRL, FUNCTION, META, SHIFT and SYM
			/// all fall in the low block that holds the capital-initial names, 2131230720 to
			/// 2131230755.
			/// </summary>
			public const int ALT = 2131230720;
			
			public const int always = 2131230781;
			
			public const int appBar = 2131230782;
			
			public const int appraiserLayout = 2131230783;
			
			public const int areaText = 2131230784;
			
			public const int async = 2131230785;
			
			public const int auto = 2131230786;
			
			public const int background_image = 2131230787;
			
			public const int beginning = 2131230788;
			
			public const int BetweenTicks = 2131230721;
			
			public const int blocking = 2131230789;
			
			public const int bottom = 2131230790;
			
			/// <summary>
			/// C# names are case-sensitive, so Bottom and bottom just above are separate constants
			/// with different values: Bottom is 2131230722 and bottom is 2131230790, 68 apart. A
			/// reference with the wrong casing still compiles but yields the other value. The same
			/// split applies to Left/left, None/none, Right/right, Top/top and Visible/visible.
			/// </summary>
			public const int Bottom = 2131230722;
			
			public const int btnAdd = 2131230791;
			
			public const int btnAddPrice = 2131230792;
			
			public const int btnBack = 2131230793;
			
			public const int btnCancel = 2131230794;
			
			public const int btnCheck = 2131230795;
			
			public const int btnClose = 2131230796;
			
			public const int btnCustomDate = 2131230797;
			
			public const int btnDaily = 2131230798;
			
			public const int btnDay = 2131230799;
			
			public const int btnDealerSetting = 2131230800;
			
			public const int btnDecrease = 2131230801;
			
			public const int btnDeleteCondition = 2131230802;
			
			public const int btnDeleteImage = 2131230803;
			
			public const int btnDeleteSoftLock = 2131230804;
			
			public const int btnEdit = 2131230805;
			
			public const int btnEditOption = 2131230806;
			
			public const int btnEditPrice = 2131230807;
			
			public const int btnEmail = 2131230808;
			
			public const int btnExteriorCostDetail = 2131230809;
			
			public const int btnGlassGuide = 2131230810;
			
			public const int btnInclusionAmountDetail = 2131230812;
			
			public const int btnIncrease = 2131230813;
			
			/// <summary>
			/// btnInProgress is listed after btnInclusionAmountDetail and btnIncrease but holds the
			/// smaller value 2131230811, against their 2131230812 and 2131230813, because capital
			/// 'P' sorts below lowercase 'c'. This is the general pattern here: where two names
			/// share a prefix and then differ, the one that continues with a capital letter gets
			/// the lower number.
			/// </summary>
			public const int btnInProgress = 2131230811;
			
			public const int btnInteriorCostDetail = 2131230814;
			
			public const int btnLogin = 2131230815;
			
			public const int btnLost = 2131230816;
			
			public const int btnMechanicalCostDetail = 2131230817;
			
			public const int btnMonth = 2131230818;
			
			public const int btnMonthly = 2131230819;
			
			public const int btnNext = 2131230820;
			
			public const int btnOK = 2131230821;
			
			public const int btnOptionAmountDetail = 2131230822;
			
			public const int btnPending = 2131230823;
			
			public const int btnPositive = 2131230824;
			
			public const int btnRecap = 2131230825;
			
			public const int btnRedBook = 2131230826;
			
			public const int btnRegoSearch = 2131230827;
			
			public const int btnRemove = 2131230828;
			
			public const int btnSave = 2131230829;
			
			public const int btnSearch = 2131230830;
			
			public const int btnSendPassword = 2131230831;
			
			public const int btnServiceHistory = 2131230832;
			
			public const int btnStart = 2131230833;
			
			public const int btnStepBack = 2131230834;
			
			public const int btnStepNext = 2131230835;
			
			public const int btnSubmit = 2131230836;
			
			public const int btnTakePicture = 2131230837;
			
			public const int btnToolbarBack = 2131230838;
			
			public const int btnToolbarExtraAction = 2131230839;
			
			public const int btnToolbarMenu = 2131230840;
			
			public const int btnToolbarSubMenu = 2131230841;
			
			public const int btnTotalPriceInfo = 2131230842;
			
			/// <summary>
			/// The tyre condition constants come in five numbered sets of three, Average, Bad and
			/// Good, with consecutive values from 2131230843 to 2131230857, 15 in all. For tyre n
			/// the Average value is 2131230843 plus 3 × (n − 1); for tyre 4 that gives 2131230852.
			/// The pattern describes the current values only, so code should reference the named
			/// constants rather than compute them.
			/// </summary>
			public const int btnTyre1AverageCondition = 2131230843;
			
			public const int btnTyre1BadCondition = 2131230844;
			
			public const int btnTyre1GoodCondition = 2131230845;
			
			public const int btnTyre2AverageCondition = 2131230846;
			
			public const int btnTyre2BadCondition = 2131230847;
			
			public const int btnTyre2GoodCondition = 2131230848;
			
			public const int btnTyre3AverageCondition = 2131230849;
			
			public const int btnTyre3BadCondition = 2131230850;
			
			public const int btnTyre3GoodCondition = 2131230851;
			
			public const int btnTyre4AverageCondition = 2131230852;
			
			public const int btnTyre4BadCondition = 2131230853;
			
			public const int btnTyre4GoodCondition = 2131230854;
			
			public const int btnTyre5AverageCondition = 2131230855;
			
			public const int btnTyre5BadCondition = 2131230856;
			
			public const int btnTyre5GoodCondition = 2131230857;
			
			public const int btnUploadPicture = 2131230858;
			
			public const int btnValued = 2131230859;
			
			public const int btnVinBarcode = 2131230860;
			
			public const int btnVinLink = 2131230861;
			
			public const int btnWeek = 2131230862;
			
			public const int btnWeekly = 2131230863;
			
			public const int btnWon = 2131230864;
			
			public const int buttonPanel = 2131230865;
			
			public const int button_add_response = 2131230866;
			
			public const int button_attachment = 2131230867;
			
			public const int button_login = 2131230868;
			
			public const int button_refresh = 2131230869;
			
			public const int button_send = 2131230870;
			
			public const int button_update = 2131230871;
			
			public const int cancel_action = 2131230872;
			
			public const int caption = 2131230873;
			
			public const int cardView = 2131230874;
			
			public const int cbHeroImage = 2131230875;
			
			public const int center = 2131230876;
			
			public const int center_horizontal = 2131230877;
			
			public const int center_vertical = 2131230878;
			
			public const int chart1View = 2131230879;
			
			public const int chart21View = 2131230880;
			
			public const int chart22View = 2131230881;
			
			public const int chart3View = 2131230882;
			
			public const int chartView = 2131230883;
			
			public const int chart_data_point_content_container = 2131230884;
			
			public const int chart_layout_root = 2131230885;
			
			public const int chart_tooltip_category = 2131230886;
			
			public const int chart_tooltip_pointer = 2131230887;
			
			public const int chart_tooltip_value = 2131230888;
			
			public const int chart_trackball_category = 2131230889;
			
			public const int chart_trackball_value = 2131230890;
			
			public const int checkbox = 2131230891;
			
			public const int chkRememberUsername = 2131230892;
			
			public const int chronometer = 2131230893;
			
			public const int circle = 2131230894;
			
			public const int clear_label = 2131230895;
			
			/// <summary>
			/// Clip (2131230724) and clip_horizontal (2131230896) are listed side by side, but Clip
			/// belongs to the low block of capital-initial names, so it lies 172 below
			/// clip_horizontal. The lowercase clip_ names run on from clip_horizontal to
			/// clip_vertical at 2131230897.
			/// </summary>
			public const int Clip = 2131230724;
			
			public const int clip_horizontal = 2131230896;
			
			public const int clip_vertical = 2131230897;
			
			public const int closeText = 2131230898;
			
			/// <summary>
			/// Cluster (2131230725) comes directly after Clip because, after the shared 'Cl', 'i'
			/// sorts below 'u'. Within the capital block, names are ordered by their full ordinal
			/// spelling just as in the lowercase block.
			/// </summary>
			public const int Cluster = 2131230725;
			
			public const int collapseActionView = 2131230899;
			
			public const int container = 2131230900;
			
			public const int containerBtnRepeat = 2131230901;
			
			public const int containerDayForMonth = 2131230902;
			
			public const int containerDayWeek = 2131230903;
			
			public const int containerTimeBtn = 2131230904;
			
			public const int content = 2131230905;
			
			public const int contentFrame = 2131230906;
			
			public const int contentPanel = 2131230907;
			
			public const int coordinator = 2131230908;
			
			/// <summary>
			/// CTRL has 2131230723, one below Clip at 2131230724, although Clip is listed well
			/// before it. In ordinal order, CTRL's second letter 'T' comes before the 'l' of Clip.
			/// CTRL is also 185 below coordinator (2131230908), the name listed just before it.
			/// </summary>
			public const int CTRL = 2131230723;
			
			public const int custom = 2131230909;
			
			public const int customPanel = 2131230910;
			
			public const int dark = 2131230911;
			
			public const int Date = 2131230726;
			
			public const int dateEnd = 2131230912;
			
			public const int dateStart = 2131230913;
			
			/// <summary>
			/// Day, DayOfWeek and DayOfYear hold 2131230727 to 2131230729, directly after Date at
			/// 2131230726. A name that is a prefix of others sorts first, which places Day first.
			/// 'W' before 'Y' then orders the other two.
			/// </summary>
			public const int Day = 2131230727;
			
			public const int DayOfWeek = 2131230728;
			
			public const int DayOfYear = 2131230729;
			
			public const int ddAppraiser = 2131230914;
			
			public const int ddBodyStyle = 2131230915;
			
			public const int ddLocation = 2131230916;
			
			public const int ddMake = 2131230917;
			
			public const int ddModel = 2131230918;
			
			public const int ddNoOfSeats = 2131230919;
			
			public const int ddOfferStatus = 2131230920;
			
			public const int ddSalesperson = 2131230921;
			
			public const int ddStatus = 2131230922;
			
			public const int ddValuer = 2131230923;
			
			public const int decor_content_parent = 2131230924;
			
			public const int default_activity_button = 2131230925;
			
			public const int design_bottom_sheet = 2131230926;
			
			public const int design_menu_item_action_area = 2131230927;
			
			public const int design_menu_item_action_area_stub = 2131230928;
			
			public const int design_menu_item_text = 2131230929;
			
			public const int design_navigation_view = 2131230930;
			
			public const int disableHome = 2131230931;
			
			public const int dropDownDay = 2131230932;
			
			public const int edit_query = 2131230933;
			
			public const int edtNumber = 2131230934;
			
			public const int emptyContent = 2131230935;
			
			public const int end = 2131230936;
			
			public const int end_padder = 2131230937;
			
			public const int enterAlways = 2131230938;
			
			public const int enterAlwaysCollapsed = 2131230939;
			
			public const int etInput = 2131230940;
			
			public const int exitUntilCollapsed = 2131230941;
			
			/// <summary>
			/// expanded_menu (2131230943) is listed before expand_activities_button but is one
			/// above its 2131230942. After the shared "expand", the underscore sorts below 'e'. The
			/// same rule puts fill_horizontal (2131230945) and fill_vertical (2131230946) below
			/// filled (2131230947), although filled is listed between fill and fill_horizontal.
			/// </summary>
			public const int expanded_menu = 2131230943;
			
			public const int expand_activities_button = 2131230942;
			
			public const int fill = 2131230944;
			
			public const int filled = 2131230947;
			
			public const int fill_horizontal = 2131230945;
			
			public const int fill_vertical = 2131230946;
			
			public const int filter = 2131230948;
			
			/// <summary>
			/// fixed is a reserved C# keyword, so this identifier needs the verbatim @ prefix to be
			/// declared, and callers write Resource.Id.@fixed. The @ is not part of the member name
			/// in metadata, so reflection sees a field called fixed.
			/// </summary>
			public const int @fixed = 2131230949;
			
			public const int flCaptured = 2131230950;
			
			public const int forever = 2131230951;
			
			public const int fragmentContainer = 2131230952;
			
			public const int frameCacheDuration = 2131230953;
			
			public const int FUNCTION = 2131230730;
			
			public const int ghost_view = 2131230954;
			
			public const int glassguideLinearContainer = 2131230955;
			
			public const int glassguideRelativeContainer = 2131230956;
			
			public const int group_divider = 2131230957;
			
			public const int Hidden = 2131230731;
			
			public const int highText = 2131230958;
			
			public const int home = 2131230959;
			
			public const int homeAsUp = 2131230960;
			
			public const int horizontal = 2131230961;
			
			public const int Hour = 2131230732;
			
			public const int icon = 2131230962;
			
			public const int icon_group = 2131230963;
			
			public const int icon_only = 2131230964;
			
			public const int ifRoom = 2131230965;
			
			public const int image = 2131230966;
			
			public const int imageView = 2131230967;
			
			public const int imgBackground = 2131230968;
			
			public const int indicator = 2131230969;
			
			public const int indicator_view = 2131230970;
			
			public const int info = 2131230971;
			
			public const int input_email = 2131230972;
			
			public const int input_message = 2131230973;
			
			public const int input_name = 2131230974;
			
			public const int input_password = 2131230975;
			
			public const int input_subject = 2131230976;
			
			public const int italic = 2131230977;
			
			public const int item_touch_helper_previous_elevation = 2131230978;
			
			public const int ivAddItem = 2131230979;
			
			public const int ivAvatar = 2131230980;
			
			public const int ivConditionImage = 2131230981;
			
			public const int ivDeletePicture = 2131230982;
			
			public const int ivExterior = 2131230983;
			
			public const int ivFile = 2131230984;
			
			public const int ivHeroImage = 2131230985;
			
			public const int ivIcon = 2131230986;
			
			public const int ivImage = 2131230987;
			
			public const int ivInterior = 2131230988;
			
			public const int ivMenuImage = 2131230989;
			
			public const int ivObjectLeftImage = 2131230990;
			
			public const int ivObjectRightImage = 2131230991;
			
			public const int ivPhotoViewer = 2131230992;
			
			public const int ivRightImage = 2131230993;
			
			public const int ivSectionCondition = 2131230994;
			
			public const int ivSectionCustomer = 2131230995;
			
			public const int ivSectionGallery = 2131230996;
			
			public const int ivSectionInclusion = 2131230997;
			
			public const int ivSectionOption = 2131230998;
			
			public const int ivSectionVehicle = 2131230999;
			
			public const int ivToolbarImage = 2131231000;
			
			/// <summary>
			/// labeled holds 2131231008, above the seven label_ names listed after it (label_author
			/// at 2131231001 through label_version at 2131231007). After the shared "label", the
			/// underscore sorts below 'e'.
			/// </summary>
			public const int labeled = 2131231008;
			
			public const int label_author = 2131231001;
			
			public const int label_date = 2131231002;
			
			public const int label_last_updated = 2131231003;
			
			public const int label_message = 2131231004;
			
			public const int label_text = 2131231005;
			
			public const int label_title = 2131231006;
			
			public const int label_version = 2131231007;
			
			public const int largeLabel = 2131231009;
			
			public const int layoutAppraiserNotification = 2131231010;
			
			public const int layoutImage = 2131231011;
			
			public const int layoutNotification = 2131231012;
			
			public const int layoutObject = 2131231013;
			
			public const int layoutObjectLeft = 2131231014;
			
			public const int layoutObjectRight = 2131231015;
			
			public const int layoutPpsrPassword = 2131231016;
			
			public const int layoutPpsrUsername = 2131231017;
			
			public const int layoutSupplierNotification = 2131231018;
			
			public const int layoutValuerNotification = 2131231019;
			
			public const int layout_content = 2131231020;
			
			public const int layout_drawer = 2131231021;
			
			public const int layout_exterior_content = 2131231022;
			
			public const int layout_interior_content = 2131231023;
			
			public const int layout_left_drawer = 2131231024;
			
			public const int layout_option_content = 2131231025;
			
			public const int lblAddress = 2131231028;
			
			public const int lblAdjustmentValue = 2131231029;
			
			public const int lblAllowCreateCustomer = 2131231031;
			
			public const int lblAllReports = 2131231030;
			
			/// <summary>
			/// lblAOPrice (2131231027) is the smallest lbl name, one below lblAddress (2131231028)
			/// although listed after it, because capital 'O' sorts before lowercase 'd'. For the
			/// same reason lblAllReports (2131231030) sits below lblAllowCreateCustomer
			/// (2131231031): 'R' sorts before 'o'.
			/// </summary>
			public const int lblAOPrice = 2131231027;
			
			public const int lblAppraisal = 2131231032;
			
			public const int lblAppraisalDate = 2131231033;
			
			public const int lblAppraisalDateHeader = 2131231034;
			
			public const int lblAppraisalExpiryDays = 2131231035;
			
			public const int lblAppraisalNote = 2131231036;
			
			public const int lblAppraisalRetentionDays = 2131231037;
			
			public const int lblAppraiser = 2131231038;
			
			public const int lblAppraiserHeader = 2131231039;
			
			public const int lblAppraiserNotification = 2131231040;
			
			public const int lblBaseValue = 2131231041;
			
			public const int lblBaseValueHeader = 2131231042;
			
			public const int lblBidPrice = 2131231043;
			
			public const int lblBodyStyle = 2131231044;
			
			public const int lblBodyStyle2 = 2131231045;
			
			public const int lblBuildDate = 2131231046;
			
			public const int lblBuildDateHeader = 2131231047;
			
			public const int lblCacheDuration = 2131231048;
			
			public const int lblCarPresent = 2131231049;
			
			public const int lblCategory = 2131231050;
			
			public const int lblCity = 2131231051;
			
			public const int lblColumn1 = 2131231052;
			
			public const int lblColumn2 = 2131231053;
			
			public const int lblColumn3 = 2131231054;
			
			public const int lblColumn4 = 2131231055;
			
			public const int lblCommenceDate = 2131231056;
			
			public const int lblCondition = 2131231057;
			
			public const int lblCost = 2131231058;
			
			public const int lblCountry = 2131231059;
			
			public const int lblCurrencySymbol = 2131231060;
			
			public const int lblCustomerEmail = 2131231061;
			
			public const int lblCustomerFirstName = 2131231062;
			
			public const int lblCustomerId = 2131231063;
			
			public const int lblCustomerMobile = 2131231064;
			
			public const int lblCustomerMobileHeader = 2131231065;
			
			public const int lblCustomerName = 2131231066;
			
			public const int lblCustomerNameHeader = 2131231067;
			
			public const int lblCustomerOrganisation = 2131231068;
			
			public const int lblCustomerSurname = 2131231069;
			
			public const int lblDamageType = 2131231072;
			
			public const int lblDashboard = 2131231073;
			
			public const int lblDescription = 2131231074;
			
			/// <summary>
			/// lblDMSIntegration (2131231070) and lblDMSUserId (2131231071) are listed after
			/// lblDamageType, lblDashboard and lblDescription, yet they come before lblDamageType
			/// at 2131231072. After "lblD", capital 'M' sorts below lowercase 'a' and 'e'.
			/// </summary>
			public const int lblDMSIntegration = 2131231070;
			
			public const int lblDMSUserId = 2131231071;
			
			public const int lblDuration = 2131231075;
			
			public const int lblDurationHeader = 2131231076;
			
			public const int lblEmail = 2131231078;
			
			public const int lblEmpty = 2131231079;
			
			public const int lblEmptyAppraiser = 2131231080;
			
			public const int lblEmptyCondition = 2131231081;
			
			public const int lblEmptyExterior = 2131231082;
			
			public const int lblEmptyInclusion = 2131231083;
			
			public const int lblEmptyInterior = 2131231084;
			
			public const int lblEmptyOffer = 2131231085;
			
			public const int lblEmptyOption = 2131231086;
			
			public const int lblEmptySupplier = 2131231087;
			
			public const int lblEmptyValuer = 2131231088;
			
			public const int lblEncumbered = 2131231089;
			
			public const int lblEndDate = 2131231090;
			
			public const int lblEOPrice = 2131231077;
			
			public const int lblError = 2131231091;
			
			public const int lblExpiryKm = 2131231092;
			
			public const int lblExteriorCost = 2131231093;
			
			public const int lblExteriorImages = 2131231094;
			
			public const int lblExteriorTotal = 2131231095;
			
			public const int lblFamily = 2131231096;
			
			public const int lblFamilyHeader = 2131231097;
			
			public const int lblFavourites = 2131231098;
			
			public const int lblFilters = 2131231099;
			
			public const int lblFinancier = 2131231100;
			
			public const int lblFloorMats = 2131231101;
			
			public const int lblGivenName = 2131231102;
			
			public const int lblGlassGuide = 2131231103;
			
			public const int lblGlassGuidePrice = 2131231104;
			
			public const int lblHeader = 2131231106;
			
			/// <summary>
			/// lblHPI is 2131231105 and lblHeader is 2131231106, the reverse of their listed order.
			/// A run of capitals after a shared first letter sorts ahead of lowercase
			/// continuations, the same reason lblEOPrice (2131231077) precedes lblEmail
			/// (2131231078).
			/// </summary>
			public const int lblHPI = 2131231105;
			
			public const int lblId = 2131231107;
			
			public const int lblIncludeInactiveUser = 2131231108;
			
			public const int lblInclusion = 2131231109;
			
			public const int lblInclusionAmount = 2131231110;
			
			public const int lblInclusionName = 2131231111;
			
			public const int lblInclusionTotal = 2131231112;
			
			public const int lblInteriorCost = 2131231113;
			
			public const int lblInteriorImages = 2131231114;
			
			public const int lblInteriorTotal = 2131231115;
			
			public const int lblLocation = 2131231116;
			
			public const int lblMake = 2131231117;
			
			public const int lblMakeHeader = 2131231118;
			
			public const int lblMechanicalCost = 2131231119;
			
			public const int lblMechanicalNote = 2131231120;
			
			public const int lblMileage = 2131231121;
			
			public const int lblMinutes = 2131231122;
			
			public const int lblModel = 2131231123;
			
			public const int lblModelHeader = 2131231124;
			
			public const int lblMonthlyPayment = 2131231125;
			
			public const int lblMotorWeb = 2131231126;
			
			public const int lblName = 2131231127;
			
			public const int lblNameUserSetup = 2131231128;
			
			public const int lblNoOfSeats = 2131231129;
			
			public const int lblNote = 2131231130;
			
			public const int lblNotification = 2131231131;
			
			public const int lblOdometerUnit = 2131231132;
			
			public const int lblOfferPrice = 2131231133;
			
			public const int lblOfferPriceHeader = 2131231134;
			
			public const int lblOfferStatus = 2131231135;
			
			public const int lblOption = 2131231136;
			
			public const int lblOptionAmount = 2131231137;
			
			public const int lblOptionName = 2131231138;
			
			public const int lblOptions = 2131231140;
			
			public const int lblOptionTotal = 2131231139;
			
			public const int lblOrganisationName = 2131231141;
			
			public const int lblOther = 2131231142;
			
			public const int lblOutstandingAmount = 2131231143;
			
			public const int lblOverallCondition = 2131231144;
			
			public const int lblParcelShelf = 2131231147;
			
			public const int lblPendingAppraisal = 2131231148;
			
			public const int lblPhoneNumber = 2131231149;
			
			public const int lblPpsrIntegration = 2131231150;
			
			/// <summary>
			/// lblPPSRPassword (2131231145) and lblPPSRUserName (2131231146) are listed after
			/// lblPpsrIntegration but sit below it (2131231150) and below lblParcelShelf
			/// (2131231147), since capital 'P' sorts before both 'a' and 'p'. Names that differ
			/// only in the casing of a segment are distinct members, so each spelling refers only
			/// to its own value.
			/// </summary>
			public const int lblPPSRPassword = 2131231145;
			
			public const int lblPPSRUserName = 2131231146;
			
			public const int lblPrice = 2131231151;
			
			public const int lblQuickGoOcrEnabled = 2131231152;
			
			public const int lblRecentAppraisal = 2131231153;
			
			public const int lblReconditioningCost = 2131231156;
			
			public const int lblReconEstimate = 2131231154;
			
			public const int lblReconEstimateHeader = 2131231155;
			
			public const int lblRedbook = 2131231158;
			
			/// <summary>
			/// lblRedBookDirect (2131231157) comes before lblRedbook (2131231158) and
			/// lblRedbookPrice (2131231159) because capital 'B' sorts before 'b'. The same split
			/// gives switchRedBookDirect 2131231437 and switchRedbook 2131231438. Code has to use
			/// the exact casing of each name.
			/// </summary>
			public const int lblRedBookDirect = 2131231157;
			
			public const int lblRedbookPrice = 2131231159;
			
			public const int lblRego = 2131231160;
			
			public const int lblRegoHeader = 2131231161;
			
			public const int lblRegoNumber = 2131231162;
			
			public const int lblReleaseDate = 2131231163;
			
			public const int lblResult = 2131231164;
			
			public const int lblResults = 2131231165;
			
			public const int lblRoles = 2131231166;
			
			public const int lblSalePersonName = 2131231167;
			
			public const int lblSalePersonPhone = 2131231168;
			
			public const int lblSalesperson = 2131231169;
			
			public const int lblSalespersonHeader = 2131231170;
			
			public const int lblScheduleType = 2131231171;
			
			public const int lblSearchText = 2131231172;
			
			public const int lblSectionCondition = 2131231173;
			
			public const int lblSectionCustomer = 2131231174;
			
			public const int lblSectionGallery = 2131231175;
			
			public const int lblSectionInclusion = 2131231176;
			
			public const int lblSectionOption = 2131231177;
			
			public const int lblSectionVehicle = 2131231178;
			
			public const int lblSignature = 2131231179;
			
			public const int lblStars = 2131231182;
			
			public const int lblStarsHeader = 2131231183;
			
			public const int lblStartDate = 2131231184;
			
			/// <summary>
			/// lblStarValue (2131231180) and lblStarValueEffectsTradeValue (2131231181) come before
			/// lblStars (2131231182) and lblStarsHeader (2131231183), because after "lblStar"
			/// capital 'V' sorts below 's'. Within each pair, the shorter name is a prefix of the
			/// longer and so sorts first.
			/// </summary>
			public const int lblStarValue = 2131231180;
			
			public const int lblStarValueEffectsTradeValue = 2131231181;
			
			public const int lblState = 2131231185;
			
			public const int lblStatementOfTruth = 2131231186;
			
			public const int lblStatus = 2131231187;
			
			public const int lblStatusHeader = 2131231188;
			
			public const int lblStreetLine1 = 2131231189;
			
			public const int lblStreetLine2 = 2131231190;
			
			public const int lblStreetNumber = 2131231191;
			
			public const int lblSupplierNotification = 2131231192;
			
			public const int lblSurname = 2131231193;
			
			public const int lblTerminationDate = 2131231194;
			
			public const int lblTestDriveNote = 2131231195;
			
			public const int lblText = 2131231196;
			
			public const int lblTextBold = 2131231197;
			
			public const int lblTime = 2131231198;
			
			public const int lblTitle = 2131231199;
			
			public const int lblTitleCustomData = 2131231200;
			
			public const int lblTitleSetSchedule = 2131231201;
			
			public const int lblTotal = 2131231202;
			
			public const int lblTotalCost = 2131231203;
			
			public const int lblTotalPrice = 2131231204;
			
			public const int lblTransferable = 2131231205;
			
			public const int lblTransmission = 2131231206;
			
			public const int lblTyre1 = 2131231207;
			
			public const int lblTyre2 = 2131231208;
			
			public const int lblTyre3 = 2131231209;
			
			public const int lblTyre4 = 2131231210;
			
			public const int lblTyre5 = 2131231211;
			
			public const int lblUpholsteryType = 2131231212;
			
			public const int lblUsername = 2131231213;
			
			public const int lblValuationPrice = 2131231214;
			
			public const int lblValuer = 2131231215;
			
			public const int lblValuerHeader = 2131231216;
			
			public const int lblValuerNotification = 2131231217;
			
			public const int lblVehicle = 2131231218;
			
			public const int lblVehicleAppraisal = 2131231219;
			
			public const int lblVehicleCondition = 2131231220;
			
			public const int lblVehicleDescription = 2131231221;
			
			public const int lblVehicleDriven = 2131231222;
			
			public const int lblVehicleHeader = 2131231223;
			
			public const int lblVehicleRego = 2131231224;
			
			public const int lblVehicleValue = 2131231225;
			
			public const int lblVehicleVin = 2131231226;
			
			public const int lblVinLink = 2131231227;
			
			public const int lblWarrantyCode = 2131231228;
			
			public const int lblWeatherCondition = 2131231229;
			
			public const int lblYear = 2131231230;
			
			public const int lblZipCode = 2131231231;
			
			/// <summary>
			/// lbRepeat holds 2131231026, one below lblAOPrice at 2131231027, although it is listed
			/// after every lbl name. The 'R' in "lbR" sorts below the 'l' in "lbl", so lbRepeat
			/// opens the numeric run that the lbl names continue.
			/// </summary>
			public const int lbRepeat = 2131231026;
			
			public const int left = 2131231232;
			
			/// <summary>
			/// Left (2131230733) and left (2131231232) are distinct members 499 apart. The
			/// capitalised one belongs to the low block that ends at 2131230755, and the lowercase
			/// one to the block that starts at 2131230756.
			/// </summary>
			public const int Left = 2131230733;
			
			public const int leftView = 2131231233;
			
			public const int legendItemIconView = 2131231234;
			
			public const int legendItemTitleView = 2131231235;
			
			public const int legendRecyclerView = 2131231236;
			
			public const int light = 2131231237;
			
			public const int line1 = 2131231238;
			
			public const int line3 = 2131231239;
			
			public const int listMode = 2131231240;
			
			public const int list_attachments = 2131231241;
			
			public const int list_feedback_messages = 2131231242;
			
			public const int list_item = 2131231243;
			
			public const int locationRelativeContainer = 2131231244;
			
			public const int lowText = 2131231245;
			
			public const int masked = 2131231246;
			
			public const int media_actions = 2131231247;
			
			public const int message = 2131231248;
			
			public const int META = 2131230734;
			
			public const int middle = 2131231249;
			
			/// <summary>
			/// Millisecond, Minute, Month and Multiline take consecutive values 2131230735 to
			/// 2131230738, after META at 2131230734. META's capital 'E' sorts below the lowercase
			/// 'i', 'o' and 'u' of the others, and 'l' before 'n' puts Millisecond ahead of Minute.
			/// </summary>
			public const int Millisecond = 2131230735;
			
			public const int mini = 2131231250;
			
			public const int Minute = 2131230736;
			
			public const int Month = 2131230737;
			
			public const int mtrl_child_content_container = 2131231251;
			
			public const int mtrl_internal_children_alpha_tag = 2131231252;
			
			public const int Multiline = 2131230738;
			
			public const int multiply = 2131231253;
			
			public const int myCheckBox = 2131231254;
			
			public const int navigationItemText = 2131231256;
			
			public const int navigation_header_container = 2131231257;
			
			/// <summary>
			/// navItemsLayout is listed after navigationItemText and navigation_header_container,
			/// but its value 2131231255 is lower than their 2131231256 and 2131231257, because
			/// capital 'I' sorts before lowercase 'i'. navigationItemText in turn precedes
			/// navigation_header_container because 'I' sorts below '_'.
			/// </summary>
			public const int navItemsLayout = 2131231255;
			
			public const int never = 2131231258;
			
			public const int none = 2131231259;
			
			/// <summary>
			/// None (2131230739) and none (2131231259) are separate members 520 apart. A switch
			/// over these constants can list both as case labels because their values differ; C#
			/// rejects two case labels with the same constant value.
			/// </summary>
			public const int None = 2131230739;
			
			public const int normal = 2131231260;
			
			public const int notification_background = 2131231261;
			
			public const int notification_main_column = 2131231262;
			
			public const int notification_main_column_container = 2131231263;
			
			public const int numberStar = 2131231264;
			
			/// <summary>
			/// OnTicks (2131230740) is a prefix of OnTicksPadded (2131230741) and so sorts first.
			/// Quarter follows at 2131230742, ahead of Right at 2131230743.
			/// </summary>
			public const int OnTicks = 2131230740;
			
			public const int OnTicksPadded = 2131230741;
			
			public const int openText = 2131231265;
			
			public const int outline = 2131231266;
			
			public const int parallax = 2131231267;
			
			public const int parentPanel = 2131231268;
			
			public const int parent_matrix = 2131231269;
			
			public const int pbLoading = 2131231270;
			
			public const int pdfWebView = 2131231271;
			
			public const int pickerCommenceDate = 2131231272;
			
			public const int pickerTerminationDate = 2131231273;
			
			public const int pickerTerminationDateError = 2131231274;
			
			public const int pin = 2131231275;
			
			public const int progress_circular = 2131231276;
			
			public const int progress_horizontal = 2131231277;
			
			public const int Quarter = 2131230742;
			
			public const int radio = 2131231278;
			
			public const int radio_yes = 2131231279;
			
			public const int rbAdmin = 2131231280;
			
			public const int rbAppraiser = 2131231281;
			
			public const int rbCarPresentNo = 2131231282;
			
			public const int rbCarPresentYes = 2131231283;
			
			public const int rbChecked = 2131231284;
			
			public const int rbCustomerName = 2131231285;
			
			public const int rbDrivenNo = 2131231286;
			
			public const int rbDrivenYes = 2131231287;
			
			public const int rbFloorMatsCondition1 = 2131231288;
			
			public const int rbFloorMatsCondition2 = 2131231289;
			
			public const int rbFloorMatsCondition3 = 2131231290;
			
			public const int rbIncludeLost = 2131231291;
			
			public const int rbIncludeWon = 2131231292;
			
			public const int rbLost = 2131231293;
			
			public const int rbMortoweb = 2131231294;
			
			public const int rbNo = 2131231295;
			
			public const int rbOverallCondition1 = 2131231296;
			
			public const int rbOverallCondition2 = 2131231297;
			
			public const int rbOverallCondition3 = 2131231298;
			
			public const int rbParcelShelfCondition1 = 2131231299;
			
			public const int rbParcelShelfCondition2 = 2131231300;
			
			public const int rbParcelShelfCondition3 = 2131231301;
			
			public const int rbRedbook = 2131231302;
			
			public const int rbRegistration = 2131231303;
			
			public const int rbReportManager = 2131231304;
			
			public const int rbSalesperson = 2131231305;
			
			public const int rbUpholsteryType1 = 2131231306;
			
			public const int rbUpholsteryType2 = 2131231307;
			
			public const int rbValuer = 2131231308;
			
			public const int rbVehicle1 = 2131231309;
			
			public const int rbVehicle2 = 2131231310;
			
			public const int rbVin = 2131231311;
			
			public const int rbWeather1 = 2131231312;
			
			public const int rbWeather2 = 2131231313;
			
			public const int rbWeather3 = 2131231314;
			
			public const int rbWeather4 = 2131231315;
			
			public const int rbWon = 2131231316;
			
			public const int rbYes = 2131231317;
			
			public const int redbookLinearContainer = 2131231318;
			
			public const int redbookRelativeContainer = 2131231319;
			
			public const int regoSearchLinearContainer = 2131231320;
			
			public const int regoSearchRelativeContainer = 2131231321;
			
			public const int renderSurface = 2131231322;
			
			public const int rgAppraisal = 2131231323;
			
			public const int rgCarPresent = 2131231324;
			
			public const int rgEncumbrance = 2131231325;
			
			public const int rgFloorMatsCondition = 2131231326;
			
			public const int rgOverallCondition = 2131231327;
			
			public const int rgParcelShelfCondition = 2131231328;
			
			public const int rgRegoOption = 2131231329;
			
			public const int rgUpholsteryType = 2131231330;
			
			public const int rgVehicleCondition = 2131231331;
			
			public const int rgVehicleDriven = 2131231332;
			
			public const int rgWeatherCondition = 2131231333;
			
			public const int right = 2131231334;
			
			/// <summary>
			/// Right (2131230743) lies 591 below right (2131231334). rightView, right_icon and
			/// right_side follow right at 2131231335 to 2131231337, because 'V' sorts below '_',
			/// and after the underscore 'i' sorts below 's'.
			/// </summary>
			public const int Right = 2131230743;
			
			public const int rightView = 2131231335;
			
			public const int right_icon = 2131231336;
			
			public const int right_side = 2131231337;
			
			public const int Rotate = 2131230744;
			
			public const int rvAllAppraisal = 2131231338;
			
			public const int rvAppraisals = 2131231339;
			
			public const int rvAppraiser = 2131231340;
			
			public const int rvBidPrice = 2131231341;
			
			public const int rvCondition = 2131231342;
			
			public const int rvConditionItem = 2131231343;
			
			public const int rvConditions = 2131231344;
			
			public const int rvCustomer = 2131231345;
			
			public const int rvDamage = 2131231346;
			
			public const int rvExteriorImages = 2131231347;
			
			public const int rvFollowingAppraisal = 2131231348;
			
			public const int rvGlassGuide = 2131231349;
			
			public const int rvImageList = 2131231350;
			
			public const int rvImages = 2131231351;
			
			public const int rvInclusion = 2131231352;
			
			public const int rvInsights = 2131231353;
			
			public const int rvInteriorImages = 2131231354;
			
			public const int rvLandingMenu = 2131231355;
			
			public const int rvLocation = 2131231356;
			
			public const int rvMenu = 2131231357;
			
			public const int rvOption = 2131231358;
			
			public const int rvOptionDetailList = 2131231359;
			
			public const int rvOptionItem = 2131231360;
			
			public const int rvOptions = 2131231362;
			
			/// <summary>
			/// rvOptionTypeCategory (2131231361) precedes rvOptions (2131231362) numerically,
			/// though it is listed after it: after "rvOption", 'T' sorts below 's'. The same
			/// happens with lblOptionTotal (2131231139) ahead of lblOptions (2131231140), and with
			/// tfOTotalPrice (2131231481) ahead of tfOption (2131231482).
			/// </summary>
			public const int rvOptionTypeCategory = 2131231361;
			
			public const int rvPendingList = 2131231363;
			
			public const int rvRecentList = 2131231364;
			
			public const int rvRedBook = 2131231365;
			
			public const int rvReportSchedule = 2131231366;
			
			public const int rvResultList = 2131231367;
			
			public const int rvServiceHistory = 2131231368;
			
			public const int rvSetting = 2131231369;
			
			public const int rvSoftLock = 2131231370;
			
			public const int rvSteps = 2131231371;
			
			public const int rvSupplier = 2131231372;
			
			public const int rvSupplierOffer = 2131231373;
			
			public const int rvUser = 2131231374;
			
			public const int rvValuer = 2131231375;
			
			public const int rvVinLink = 2131231376;
			
			public const int rvWarrantyList = 2131231377;
			
			public const int save_image_matrix = 2131231378;
			
			public const int save_non_transition_alpha = 2131231379;
			
			public const int save_scale_type = 2131231380;
			
			public const int scannerLayout = 2131231381;
			
			public const int screen = 2131231382;
			
			public const int scroll = 2131231383;
			
			/// <summary>
			/// scrollable is 2131231387, above scrollIndicatorDown, scrollIndicatorUp and
			/// scrollView (2131231384 to 2131231386), although it is listed before them. After
			/// "scroll", capital 'I' and 'V' sort below lowercase 'a'.
			/// </summary>
			public const int scrollable = 2131231387;
			
			public const int scrollIndicatorDown = 2131231384;
			
			public const int scrollIndicatorUp = 2131231385;
			
			public const int scrollView = 2131231386;
			
			public const int search_badge = 2131231388;
			
			public const int search_bar = 2131231389;
			
			public const int search_button = 2131231390;
			
			public const int search_close_btn = 2131231391;
			
			public const int search_edit_frame = 2131231392;
			
			public const int search_go_btn = 2131231393;
			
			public const int search_mag_icon = 2131231394;
			
			public const int search_plate = 2131231395;
			
			public const int search_src_text = 2131231396;
			
			public const int search_voice_btn = 2131231397;
			
			public const int Second = 2131230747;
			
			public const int selected = 2131231399;
			
			public const int select_dialog_listview = 2131231398;
			
			/// <summary>
			/// SHIFT (2131230745) and SYM (2131230746) have lower values than Second (2131230747),
			/// even though Second is listed first. Their second letters, 'H' and 'Y', are capitals
			/// and sort below the lowercase 'e' of Second.
			/// </summary>
			public const int SHIFT = 2131230745;
			
			public const int shortcut = 2131231400;
			
			public const int showCustom = 2131231401;
			
			public const int showHome = 2131231402;
			
			public const int showTitle = 2131231403;
			
			/// <summary>
			/// signatureView (2131231404) comes before signature_canvas, signature_line and
			/// signature_prompt (2131231405 to 2131231407), since capital 'V' sorts below the
			/// underscore.
			/// </summary>
			public const int signatureView = 2131231404;
			
			public const int signature_canvas = 2131231405;
			
			public const int signature_line = 2131231406;
			
			public const int signature_prompt = 2131231407;
			
			public const int smallLabel = 2131231408;
			
			public const int snackbar_action = 2131231409;
			
			public const int snackbar_text = 2131231410;
			
			public const int snap = 2131231411;
			
			public const int snapMargins = 2131231412;
			
			public const int spacer = 2131231413;
			
			public const int split_action_bar = 2131231414;
			
			public const int src_atop = 2131231415;
			
			public const int src_in = 2131231416;
			
			public const int src_over = 2131231417;
			
			/// <summary>
			/// Stack (2131230748) is a prefix of Stack100 (2131230749), so it sorts first.
			/// SupplierLayout follows at 2131230750 because its 'u' sorts above the 't' of Stack.
			/// </summary>
			public const int Stack = 2131230748;
			
			public const int Stack100 = 2131230749;
			
			public const int standard = 2131231418;
			
			public const int start = 2131231419;
			
			public const int status_bar_latest_event_content = 2131231420;
			
			public const int stepView = 2131231421;
			
			public const int stretch = 2131231422;
			
			public const int submenuarrow = 2131231423;
			
			public const int submit_area = 2131231424;
			
			public const int SupplierLayout = 2131230750;
			
			public const int switchAllowCreateCustomer = 2131231425;
			
			public const int switchAllowPPSR = 2131231426;
			
			public const int switchAllowViewPricingGuides = 2131231427;
			
			public const int switchAppraiserNotification = 2131231428;
			
			public const int switchDMS = 2131231429;
			
			public const int switchGlassGuide = 2131231430;
			
			public const int switchHPI = 2131231431;
			
			public const int switchInactiveUser = 2131231432;
			
			public const int switchMotorWeb = 2131231433;
			
			public const int switchNotification = 2131231434;
			
			public const int switchPPSR = 2131231435;
			
			public const int switchQuickGoOcrEnabled = 2131231436;
			
			public const int switchRedbook = 2131231438;
			
			public const int switchRedBookDirect = 2131231437;
			
			public const int switchStarValueEffectsTradeValue = 2131231439;
			
			public const int switchStatus = 2131231440;
			
			public const int switchSupplierNotification = 2131231441;
			
			public const int switchTransferable = 2131231442;
			
			public const int switchValuerNotification = 2131231443;
			
			public const int switchVinLink = 2131231444;
			
			/// <summary>
			/// swtichExternalItem (2131231445) follows switchVinLink (2131231444) because its
			/// second letter 'w' sorts above 'i'. References must use this exact spelling to reach
			/// this value.
			/// </summary>
			public const int swtichExternalItem = 2131231445;
			
			public const int SYM = 2131230746;
			
			public const int tabItemImageView = 2131231446;
			
			public const int tabItemTextView = 2131231447;
			
			public const int tabLayout = 2131231448;
			
			public const int tabMode = 2131231449;
			
			public const int tag_transition_group = 2131231450;
			
			public const int tag_unhandled_key_event_manager = 2131231451;
			
			public const int tag_unhandled_key_listeners = 2131231452;
			
			public const int text = 2131231453;
			
			public const int text2 = 2131231454;
			
			/// <summary>
			/// The text names show three orderings at once. textSpacerNoButtons, textSpacerNoTitle
			/// and textStart (2131231455 to 2131231457) continue with capital 'S'. text_headline
			/// and text_input_password_toggle (2131231458, 2131231459) continue with '_'.
			/// textinput_counter through textinput_helper_text (2131231460 to 2131231462) continue
			/// with 'i'. The values rise in that order, although the listing puts the textinput_
			/// names first.
			/// </summary>
			public const int textinput_counter = 2131231460;
			
			public const int textinput_error = 2131231461;
			
			public const int textinput_helper_text = 2131231462;
			
			public const int textSpacerNoButtons = 2131231455;
			
			public const int textSpacerNoTitle = 2131231456;
			
			public const int textStart = 2131231457;
			
			public const int text_headline = 2131231458;
			
			public const int text_input_password_toggle = 2131231459;
			
			public const int tfBadge = 2131231463;
			
			public const int tfBody = 2131231464;
			
			public const int tfConfirmPassword = 2131231465;
			
			public const int tfDescription = 2131231467;
			
			/// <summary>
			/// tfDMSUserId (2131231466) comes before tfDescription (2131231467), as tvDMSUserId
			/// (2131231533) comes before tvDamageType (2131231534). A capital after the shared
			/// prefix sorts first, whatever the listed order.
			/// </summary>
			public const int tfDMSUserId = 2131231466;
			
			public const int tfEmail = 2131231468;
			
			public const int tfEngine = 2131231469;
			
			public const int tfExteriorTotal = 2131231470;
			
			public const int tfFamily = 2131231471;
			
			public const int tfGivenName = 2131231472;
			
			public const int tfId = 2131231473;
			
			public const int tfInclusion = 2131231474;
			
			public const int tfInclusionTotal = 2131231475;
			
			public const int tfInteriorTotal = 2131231476;
			
			public const int tfLayout = 2131231477;
			
			public const int tfMake = 2131231478;
			
			public const int tfMinutes = 2131231479;
			
			public const int tfName = 2131231480;
			
			public const int tfOption = 2131231482;
			
			public const int tfOptionTotal = 2131231483;
			
			public const int tfOrganisationName = 2131231484;
			
			public const int tfOther = 2131231485;
			
			public const int tfOTotalPrice = 2131231481;
			
			public const int tfPassword = 2131231486;
			
			public const int tfPhoneNumber = 2131231487;
			
			public const int tfPrice = 2131231488;
			
			public const int tfSeries = 2131231489;
			
			public const int tfStarValue = 2131231490;
			
			public const int tfSurname = 2131231491;
			
			public const int tfTransmission = 2131231492;
			
			public const int tfVariant = 2131231493;
			
			public const int tfYear = 2131231494;
			
			public const int time = 2131231495;
			
			public const int TimeOfDay = 2131230751;
			
			public const int timePicker1 = 2131231496;
			
			public const int title = 2131231497;
			
			public const int titleDividerNoCustom = 2131231498;
			
			public const int title_template = 2131231499;
			
			public const int toolbar = 2131231500;
			
			public const int tooltip_content_container = 2131231501;
			
			/// <summary>
			/// Top (2131230752) and top (2131231502) are distinct members, 750 apart. Here the
			/// capitalised name is listed first, while bottom, left, none and right are listed
			/// before their capitalised twins. The listing sets no fixed rule for case ties, and
			/// the values follow the ordinal rule regardless.
			/// </summary>
			public const int Top = 2131230752;
			
			public const int top = 2131231502;
			
			public const int topPanel = 2131231503;
			
			public const int totalChart = 2131231504;
			
			public const int totalChartView = 2131231505;
			
			public const int touch_outside = 2131231506;
			
			public const int trackball_points_list = 2131231507;
			
			public const int transition_current_scene = 2131231508;
			
			public const int transition_layout_save = 2131231509;
			
			public const int transition_position = 2131231510;
			
			public const int transition_scene_layoutid_cache = 2131231511;
			
			public const int transition_transform = 2131231512;
			
			public const int tvAboveAvgPrice = 2131231513;
			
			public const int tvAddress = 2131231514;
			
			public const int tvAppName = 2131231515;
			
			public const int tvAppraisalCreation = 2131231517;
			
			/// <summary>
			/// tvAppVersion (2131231516) lies between tvAppName (2131231515) and
			/// tvAppraisalCreation (2131231517), although it is listed after the latter. After
			/// "tvApp", 'N' and 'V' are capitals and sort below 'r'.
			/// </summary>
			public const int tvAppVersion = 2131231516;
			
			public const int tvAvgPrice = 2131231518;
			
			public const int tvBadge = 2131231519;
			
			public const int tvBelowAvgPrice = 2131231520;
			
			public const int tvBody = 2131231521;
			
			public const int tvBodyStyle = 2131231522;
			
			public const int tvBuildDate = 2131231523;
			
			public const int tvCaptured = 2131231524;
			
			public const int tvCommenceDate = 2131231525;
			
			public const int tvComplianceDate = 2131231526;
			
			public const int tvComplianceNo = 2131231527;
			
			public const int tvConditionPrice = 2131231528;
			
			public const int tvConfirmPassword = 2131231529;
			
			public const int tvCost = 2131231530;
			
			public const int tvCustomerId = 2131231531;
			
			public const int tvCustomerName = 2131231532;
			
			public const int tvDamageType = 2131231534;
			
			public const int tvDate = 2131231535;
			
			public const int tvDealerId = 2131231536;
			
			public const int tvDescription = 2131231537;
			
			public const int tvDMSUserId = 2131231533;
			
			public const int tvDropDownText = 2131231538;
			
			public const int tvEmail = 2131231539;
			
			public const int tvEmpty = 2131231540;
			
			public const int tvEngine = 2131231541;
			
			public const int tvEngineCapacity = 2131231542;
			
			public const int tvEngineNo = 2131231543;
			
			public const int tvExpiryDate = 2131231544;
			
			public const int tvExpiryKm = 2131231545;
			
			public const int tvExteriorColor = 2131231546;
			
			public const int tvFamily = 2131231547;
			
			public const int tvForgotPassword = 2131231548;
			
			public const int tvGoodPrice = 2131231549;
			
			public const int tvId = 2131231550;
			
			public const int tvInactive = 2131231551;
			
			public const int tvInclusionName = 2131231552;
			
			public const int tvInclusionPrice = 2131231553;
			
			public const int tvInteriorColor = 2131231554;
			
			public const int tvLocation = 2131231555;
			
			public const int tvLocationName = 2131231556;
			
			public const int tvMake = 2131231557;
			
			public const int tvMenuTitle = 2131231558;
			
			public const int tvMessage = 2131231559;
			
			public const int tvMileage = 2131231560;
			
			public const int tvModel = 2131231561;
			
			public const int tvModelYear = 2131231562;
			
			public const int tvName = 2131231563;
			
			public const int tvNotificaion = 2131231564;
			
			public const int tvNumber = 2131231565;
			
			public const int tvObjectLeftCount = 2131231566;
			
			public const int tvObjectLeftLabel = 2131231567;
			
			public const int tvObjectRightCount = 2131231568;
			
			public const int tvObjectRightLabel = 2131231569;
			
			public const int tvOdometer = 2131231570;
			
			public const int tvOptionName = 2131231571;
			
			public const int tvOptionPrice = 2131231572;
			
			public const int tvOptionTypeCategory = 2131231573;
			
			public const int tvPassword = 2131231574;
			
			public const int tvPhoneNumber = 2131231575;
			
			public const int tvPrice = 2131231576;
			
			public const int tvRegistrationNumber = 2131231577;
			
			public const int tvRego = 2131231578;
			
			public const int tvReleaseDate = 2131231579;
			
			public const int tvRoles = 2131231580;
			
			public const int tvRolesError = 2131231581;
			
			public const int tvSeats = 2131231582;
			
			public const int tvSelectedNumber = 2131231583;
			
			public const int tvSeries = 2131231584;
			
			public const int tvSettingExternalTitle = 2131231585;
			
			public const int tvSheduleName = 2131231586;
			
			public const int tvState = 2131231587;
			
			public const int tvSubtitle = 2131231588;
			
			public const int tvTerminationDate = 2131231589;
			
			public const int tvTime = 2131231590;
			
			public const int tvTitle = 2131231591;
			
			public const int tvToolbarTitle = 2131231592;
			
			public const int tvTotal = 2131231593;
			
			public const int tvTotalAmount = 2131231594;
			
			public const int tvTransmission = 2131231595;
			
			public const int tvUsername = 2131231596;
			
			public const int tvVariant = 2131231597;
			
			public const int tvVehicleDescription = 2131231598;
			
			public const int tvVehicleType = 2131231599;
			
			public const int tvVin = 2131231600;
			
			public const int tvWarrantyCode = 2131231601;
			
			public const int tvYear = 2131231602;
			
			public const int txtAddress = 2131231603;
			
			public const int txtAdjustmentValue = 2131231604;
			
			public const int txtAppraisalExpiryDays = 2131231605;
			
			public const int txtAppraisalNote = 2131231606;
			
			public const int txtAppraisalRetentionDays = 2131231607;
			
			public const int txtBaseValue = 2131231608;
			
			public const int txtBodyStyle = 2131231609;
			
			public const int txtBuildDate = 2131231610;
			
			public const int txtCategory = 2131231611;
			
			public const int txtCity = 2131231612;
			
			public const int txtComplianceDate = 2131231613;
			
			public const int txtComplianceNo = 2131231614;
			
			public const int txtConfirmPassword = 2131231615;
			
			public const int txtCountry = 2131231616;
			
			public const int txtCurrencySymbol = 2131231617;
			
			public const int txtCurrentPassword = 2131231618;
			
			public const int txtCustomerEmail = 2131231619;
			
			public const int txtCustomerFirstName = 2131231620;
			
			public const int txtCustomerId = 2131231621;
			
			public const int txtCustomerMobile = 2131231622;
			
			public const int txtCustomerOrganisation = 2131231623;
			
			public const int txtCustomerSurname = 2131231624;
			
			public const int txtDamageCost = 2131231625;
			
			public const int txtDealerId = 2131231626;
			
			public const int txtDescription = 2131231627;
			
			public const int txtEmail = 2131231628;
			
			public const int txtEngine = 2131231629;
			
			public const int txtEngineCapacity = 2131231630;
			
			public const int txtEngineNo = 2131231631;
			
			public const int txtExpiriDate = 2131231632;
			
			public const int txtExpiryDate = 2131231633;
			
			public const int txtExpiryKm = 2131231634;
			
			public const int txtExteriorColour = 2131231635;
			
			public const int txtExteriorCost = 2131231636;
			
			public const int txtFinancier = 2131231637;
			
			public const int txtGivenName = 2131231638;
			
			public const int txtId = 2131231639;
			
			public const int txtInclusionAmount = 2131231640;
			
			public const int txtInteriorColour = 2131231641;
			
			public const int txtInteriorCost = 2131231642;
			
			public const int txtMake = 2131231643;
			
			public const int txtMechanicalCost = 2131231644;
			
			public const int txtMechanicalNote = 2131231645;
			
			public const int txtMileage = 2131231646;
			
			public const int txtModel = 2131231647;
			
			public const int txtModelYear = 2131231648;
			
			public const int txtMonthlyRepayment = 2131231649;
			
			public const int txtNewPassword = 2131231650;
			
			public const int txtNote = 2131231651;
			
			public const int txtOdometerUnit = 2131231652;
			
			public const int txtOfferPrice = 2131231653;
			
			public const int txtOptionAmount = 2131231654;
			
			public const int txtOrgName = 2131231655;
			
			public const int txtOutstandingAmount = 2131231656;
			
			/// <summary>
			/// txtPassword (2131231659) is listed before txtPPSRPassword and txtPPSRUserName but is
			/// above both, which hold 2131231657 and 2131231658. The full run is
			/// txtOutstandingAmount 2131231656, the two PPSR names, txtPassword, then
			/// txtPhoneNumber at 2131231660.
			/// </summary>
			public const int txtPassword = 2131231659;
			
			public const int txtPhoneNumber = 2131231660;
			
			public const int txtPPSRPassword = 2131231657;
			
			public const int txtPPSRUserName = 2131231658;
			
			public const int txtReconditioningCost = 2131231661;
			
			public const int txtRegistrationNumber = 2131231662;
			
			public const int txtRego = 2131231663;
			
			public const int txtSearch = 2131231664;
			
			public const int txtSeats = 2131231665;
			
			public const int txtSheduleName = 2131231666;
			
			public const int txtState = 2131231667;
			
			public const int txtStreetLine1 = 2131231668;
			
			public const int txtStreetLine2 = 2131231669;
			
			public const int txtStreetNumber = 2131231670;
			
			public const int txtSurname = 2131231671;
			
			public const int txtTestDriveNote = 2131231672;
			
			public const int txtTotalCost = 2131231673;
			
			public const int txtTransmission = 2131231674;
			
			public const int txtUserId = 2131231675;
			
			public const int txtVehicleDescription = 2131231676;
			
			public const int txtVehicleRego = 2131231677;
			
			public const int txtVehicleType = 2131231678;
			
			public const int txtVehicleValue = 2131231679;
			
			public const int txtVehicleVin = 2131231680;
			
			public const int txtVin = 2131231681;
			
			public const int txtWarrantyCode = 2131231682;
			
			public const int txtZIP = 2131231683;
			
			public const int uniform = 2131231684;
			
			public const int unlabeled = 2131231685;
			
			public const int up = 2131231686;
			
			public const int useLogo = 2131231687;
			
			public const int vAdjustment = 2131231688;
			
			/// <summary>
			/// vAdjustment (2131231688) and vAdjustmetn (2131231689) are distinct members with
			/// consecutive values. They part at the ninth character, where 'e' sorts below 't', and
			/// each name yields only its own value.
			/// </summary>
			public const int vAdjustmetn = 2131231689;
			
			/// <summary>
			/// valuerLayout (2131231736) is listed among the vA to vD names but holds a value just
			/// after vVinLink (2131231735). Any name starting with 'v' plus a capital sorts before
			/// any starting with "va", so the capitalised v-names run from vAdjustment at
			/// 2131231688 to vVinLink before valuerLayout, vertical and the vi names.
			/// </summary>
			public const int valuerLayout = 2131231736;
			
			public const int vBackground = 2131231690;
			
			public const int vBidPrice = 2131231691;
			
			public const int vBidPriceFrame = 2131231692;
			
			public const int vBottom = 2131231693;
			
			public const int vChartStatusView = 2131231694;
			
			public const int vColumns = 2131231695;
			
			public const int vConditionTitle = 2131231696;
			
			public const int vContentCondition = 2131231697;
			
			public const int vContentCustomer = 2131231698;
			
			public const int vContentGallery = 2131231699;
			
			public const int vContentInclusion = 2131231700;
			
			public const int vContentOption = 2131231701;
			
			public const int vContentVehicle = 2131231702;
			
			public const int vCustomer = 2131231703;
			
			public const int vDashboard3 = 2131231704;
			
			public const int vDashboardFilter = 2131231705;
			
			public const int vDashboardHeader = 2131231706;
			
			public const int vDashboardLeft = 2131231707;
			
			public const int vDashboardMember1 = 2131231708;
			
			public const int vDashboardRight = 2131231709;
			
			public const int vDateRange = 2131231710;
			
			public const int vertical = 2131231737;
			
			public const int vGlassGuide = 2131231711;
			
			/// <summary>
			/// viewHighlightBar (2131231738) precedes view_header (2131231739) and
			/// view_offset_helper (2131231740) because capital 'H' sorts below '_'.
			/// vinlinkLinearContainer and vinlinkRelativeContainer follow at 2131231741 and
			/// 2131231742.
			/// </summary>
			public const int viewHighlightBar = 2131231738;
			
			public const int view_header = 2131231739;
			
			public const int view_offset_helper = 2131231740;
			
			public const int vIncludeInactiveUserFrame = 2131231712;
			
			public const int vinlinkLinearContainer = 2131231741;
			
			public const int vinlinkRelativeContainer = 2131231742;
			
			public const int vInsightHeader = 2131231713;
			
			/// <summary>
			/// Visible (2131230753) and visible (2131231743) are distinct, with the capitalised one
			/// listed first here. Visible is the third-highest capital-initial value; only Week
			/// (2131230754) and Year (2131230755) sit above it in that block.
			/// </summary>
			public const int Visible = 2131230753;
			
			public const int visible = 2131231743;
			
			public const int vMain = 2131231714;
			
			public const int vMenuHeader = 2131231715;
			
			public const int vOfferPrice = 2131231716;
			
			public const int vpCondition = 2131231744;
			
			public const int vpHeroImages = 2131231745;
			
			public const int vpIdentification = 2131231746;
			
			public const int vpImages = 2131231747;
			
			public const int vpInclusionOption = 2131231748;
			
			public const int vpRetrieve = 2131231749;
			
			public const int vpReview = 2131231750;
			
			public const int vpSupplier = 2131231751;
			
			public const int vRadioGroup = 2131231717;
			
			public const int vRedBook = 2131231718;
			
			/// <summary>
			/// vRedBook (2131231718) and vRedbook (2131231719) are separate members, one apart,
			/// differing only in the case of the B, and the capital spelling sorts first. Both lie
			/// below vpCondition (2131231744) and the other vp names listed above them, because 'R'
			/// is a capital and 'p' is not.
			/// </summary>
			public const int vRedbook = 2131231719;
			
			public const int vResult = 2131231720;
			
			public const int vResultHeader = 2131231721;
			
			public const int vSearch = 2131231722;
			
			public const int vSearchResult = 2131231723;
			
			public const int vSectionBottom = 2131231724;
			
			public const int vSectionCondition = 2131231725;
			
			public const int vSectionCustomer = 2131231726;
			
			public const int vSectionGallery = 2131231727;
			
			public const int vSectionInclusion = 2131231728;
			
			public const int vSectionOption = 2131231729;
			
			public const int vSectionVehicle = 2131231730;
			
			public const int vService = 2131231731;
			
			public const int vServiceHistory = 2131231732;
			
			public const int vStatusChartView = 2131231733;
			
			public const int vVehicleWarrantyList = 2131231734;
			
			public const int vVinLink = 2131231735;
			
			public const int web_update_details = 2131231752;
			
			public const int Week = 2131230754;
			
			public const int wide = 2131231753;
			
			public const int withText = 2131231754;
			
			public const int wrapper_attachments = 2131231756;
			
			public const int wrapper_feedback = 2131231757;
			
			public const int wrapper_feedback_scroll = 2131231758;
			
			public const int wrapper_messages = 2131231759;
			
			public const int wrapper_messages_buttons = 2131231760;
			
			/// <summary>
			/// wrap_content (2131231755) is listed after the five wrapper_ names but sits below
			/// them (2131231756 to 2131231760), since after "wrap" the underscore sorts below 'p'.
			/// </summary>
			public const int wrap_content = 2131231755;
			
			public const int xText = 2131231761;
			
			/// <summary>
			/// Year (2131230755) is the highest value among the capital-initial names and sits
			/// directly below action0 at 2131230756, so the two blocks meet without a gap between
			/// them.
			/// </summary>
			public const int Year = 2131230755;
			
			/// <summary>
			/// yText holds 2131231762, the largest value in the class, 1042 above ALT at
			/// 2131230720. The values therefore span 1043 integers, the same as the number of
			/// constants declared in Resource.Id. xText sits one below yText at 2131231761.
			/// </summary>
			public const int yText = 2131231762;
		}
	}
}
#pragma warning restore 1591
