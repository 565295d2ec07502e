#pragma warning disable 1591

namespace VehicleAppraisal.Android
{
	public partial class Resource
	{
		public class Animation
		{
			
			// aapt resource value: 0x7f010000
			public const int slide_in_right = 2130771968;
			
			// aapt resource value: 0x7f010001
			public const int slide_out_left = 2130771969;
			
			static Animation()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Animation()
			{
			}
		}
		
		public class Attribute
		{
			
			// aapt resource value: 0x7f020000
			public const int selectableItemBackground = 2130837504;
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public class Color
		{
			
			// aapt resource value: 0x7f040000
			public const int appTextColor = 2130968576;
			
			// aapt resource value: 0x7f040001
			public const int blue = 2130968577;
			
			// aapt resource value: 0x7f040002
			public const int bottom_bar_text_selected = 2130968578;
			
			// aapt resource value: 0x7f040003
			public const int brown = 2130968579;
			
			// aapt resource value: 0x7f040004
			public const int color_highlight = 2130968580;
			
			// aapt resource value: 0x7f040005
			public const int color_normal_text = 2130968581;
			
			// aapt resource value: 0x7f040006
			public const int color_transparent = 2130968582;
			
			// aapt resource value: 0x7f040007
			public const int colorPrimary = 2130968583;
			
			// aapt resource value: 0x7f040008
			public const int colorPrimaryDark = 2130968584;
			
			// aapt resource value: 0x7f040009
			public const int colorSectionHeader = 2130968585;
			
			// aapt resource value: 0x7f04000a
			public const int colorUnselectedButton = 2130968586;
			
			// aapt resource value: 0x7f04000b
			public const int gray_dark = 2130968587;
			
			// aapt resource value: 0x7f04000c
			public const int green = 2130968588;
			
			// aapt resource value: 0x7f04000d
			public const int grey = 2130968589;
			
			// aapt resource value: 0x7f04000e
			public const int inProgressAppraisalColor = 2130968590;
			
			// aapt resource value: 0x7f04000f
			public const int inProgressButNABuyColor = 2130968591;
			
			// aapt resource value: 0x7f040010
			public const int LastBarColor = 2130968592;
			
			// aapt resource value: 0x7f040011
			public const int lostAppraisalColor = 2130968593;
			
			// aapt resource value: 0x7f040012
			public const int mandatory_text = 2130968594;
			
			// aapt resource value: 0x7f040013
			public const int NotOfferedBarColor = 2130968595;
			
			// aapt resource value: 0x7f040014
			public const int OfferedBarColor = 2130968596;
			
			// aapt resource value: 0x7f040015
			public const int orange = 2130968597;
			
			// aapt resource value: 0x7f040016
			public const int primary_red = 2130968598;
			
			// aapt resource value: 0x7f040017
			public const int RecentListIconBGColor = 2130968599;
			
			// aapt resource value: 0x7f040018
			public const int red = 2130968600;
			
			// aapt resource value: 0x7f040019
			public const int rego_no_appraisal = 2130968601;
			
			// aapt resource value: 0x7f04001a
			public const int status_in_progress = 2130968602;
			
			// aapt resource value: 0x7f04001b
			public const int status_lost = 2130968603;
			
			// aapt resource value: 0x7f04001c
			public const int status_offer = 2130968604;
			
			// aapt resource value: 0x7f04001d
			public const int status_won = 2130968605;
			
			// aapt resource value: 0x7f04001e
			public const int white = 2130968606;
			
			// aapt resource value: 0x7f04001f
			public const int wonAppraisalColor = 2130968607;
			
			// aapt resource value: 0x7f040020
			public const int WonBarColor = 2130968608;
			
			// aapt resource value: 0x7f040021
			public const int x_dark_grey = 2130968609;
			
			static Color()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color()
			{
			}
		}
		
		public class Dimension
		{
			
			// aapt resource value: 0x7f050000
			public const int interactive_image_size = 2131034112;
			
			// aapt resource value: 0x7f050001
			public const int interactive_object_size = 2131034113;
			
			// aapt resource value: 0x7f050002
			public const int menu_landing_margin_bottom = 2131034114;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public class Drawable
		{
			
			// aapt resource value: 0x7f060000
			public const int bg_field_disable = 2131099648;
			
			// aapt resource value: 0x7f060001
			public const int bg_field_spacing = 2131099649;
			
			// aapt resource value: 0x7f060002
			public const int bg_inclusion_form_field = 2131099650;
			
			// aapt resource value: 0x7f060003
			public const int bg_inclusion_form_field_error = 2131099651;
			
			// aapt resource value: 0x7f060004
			public const int border_layout_dotted_transparent_indigo = 2131099652;
			
			// aapt resource value: 0x7f060005
			public const int carInteriorObject0 = 2131099653;
			
			// aapt resource value: 0x7f060006
			public const int carInteriorObject1 = 2131099654;
			
			// aapt resource value: 0x7f060007
			public const int carInteriorObject2 = 2131099655;
			
			// aapt resource value: 0x7f060008
			public const int carInteriorObject3 = 2131099656;
			
			// aapt resource value: 0x7f060009
			public const int check_box_checked = 2131099657;
			
			// aapt resource value: 0x7f06000a
			public const int check_box_unchecked = 2131099658;
			
			// aapt resource value: 0x7f06000b
			public const int exterior_dot_grey = 2131099659;
			
			// aapt resource value: 0x7f06000c
			public const int exterior_dot_image = 2131099660;
			
			// aapt resource value: 0x7f06000d
			public const int exterior_dot_inverted_grey = 2131099661;
			
			// aapt resource value: 0x7f06000e
			public const int exterior_dot_inverted_image = 2131099662;
			
			// aapt resource value: 0x7f06000f
			public const int ic_avatar_holder = 2131099663;
			
			// aapt resource value: 0x7f060010
			public const int ic_check = 2131099664;
			
			// aapt resource value: 0x7f060011
			public const int ic_check_box = 2131099665;
			
			// aapt resource value: 0x7f060012
			public const int ic_confirm_password = 2131099666;
			
			// aapt resource value: 0x7f060013
			public const int ic_export = 2131099667;
			
			// aapt resource value: 0x7f060014
			public const int ic_history = 2131099668;
			
			// aapt resource value: 0x7f060015
			public const int ic_input_password = 2131099669;
			
			// aapt resource value: 0x7f060016
			public const int ic_log_out = 2131099670;
			
			// aapt resource value: 0x7f060017
			public const int ic_password = 2131099671;
			
			// aapt resource value: 0x7f060018
			public const int ic_send_dr3 = 2131099672;
			
			// aapt resource value: 0x7f060019
			public const int ic_setting = 2131099673;
			
			// aapt resource value: 0x7f06001a
			public const int ic_submit = 2131099674;
			
			// aapt resource value: 0x7f06001b
			public const int ic_uncheck = 2131099675;
			
			// aapt resource value: 0x7f06001c
			public const int ic_user_guide = 2131099676;
			
			// aapt resource value: 0x7f06001d
			public const int ic_user_id = 2131099677;
			
			// aapt resource value: 0x7f06001e
			public const int icon_about = 2131099678;
			
			// aapt resource value: 0x7f06001f
			public const int icon_appraisal = 2131099679;
			
			// aapt resource value: 0x7f060020
			public const int icon_report_information = 2131099680;
			
			// aapt resource value: 0x7f060021
			public const int icon_road_test = 2131099681;
			
			// aapt resource value: 0x7f060022
			public const int icon_scrap_vehicle = 2131099682;
			
			// aapt resource value: 0x7f060023
			public const int icon_search_car = 2131099683;
			
			// aapt resource value: 0x7f060024
			public const int icon_search_customer = 2131099684;
			
			// aapt resource value: 0x7f060025
			public const int icon_search_file = 2131099685;
			
			// aapt resource value: 0x7f060026
			public const int icon_vehicle_check_in = 2131099686;
			
			// aapt resource value: 0x7f060027
			public const int img_avatar_place_holder = 2131099687;
			
			// aapt resource value: 0x7f060028
			public const int NoImage = 2131099688;
			
			// aapt resource value: 0x7f060029
			public const int selectedicon = 2131099689;
			
			// aapt resource value: 0x7f06002a
			public const int small_textfield_disabled = 2131099690;
			
			// aapt resource value: 0x7f06002b
			public const int small_textfield_enabled = 2131099691;
			
			// aapt resource value: 0x7f06002c
			public const int thinny_button_blue_background = 2131099692;
			
			// aapt resource value: 0x7f06002d
			public const int thinny_button_blue_background_border_only = 2131099693;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public partial class Id
		{
			
			// aapt resource value: 0x7f080413
			public const int apcBTN_negative = 2131231763;
			
			// aapt resource value: 0x7f080414
			public const int apcBTN_positive = 2131231764;
			
			// aapt resource value: 0x7f080415
			public const int apcTV_title = 2131231765;
			
			// aapt resource value: 0x7f080416
			public const int atxt_warranty_code_value = 2131231766;
			
			// aapt resource value: 0x7f080417
			public const int autocomplete_state = 2131231767;
			
			// aapt resource value: 0x7f080418
			public const int background = 2131231768;
			
			// aapt resource value: 0x7f08041a
			public const int btn_add_price = 2131231770;
			
			// aapt resource value: 0x7f08041b
			public const int btn_back = 2131231771;
			
			// aapt resource value: 0x7f08041c
			public const int btn_check = 2131231772;
			
			// aapt resource value: 0x7f08041e
			public const int btn_close = 2131231774;
			
			// aapt resource value: 0x7f08041f
			public const int btn_delete = 2131231775;
			
			// aapt resource value: 0x7f080420
			public const int btn_delete_condition = 2131231776;
			
			// aapt resource value: 0x7f080421
			public const int btn_delete_image = 2131231777;
			
			// aapt resource value: 0x7f080422
			public const int btn_edit_price = 2131231778;
			
			// aapt resource value: 0x7f080423
			public const int btn_extra_action = 2131231779;
			
			// aapt resource value: 0x7f080425
			public const int btn_login = 2131231781;
			
			// aapt resource value: 0x7f080427
			public const int btn_ok = 2131231783;
			
			// aapt resource value: 0x7f080428
			public const int btn_positive = 2131231784;
			
			// aapt resource value: 0x7f080429
			public const int btn_recap = 2131231785;
			
			// aapt resource value: 0x7f08042a
			public const int btn_remove = 2131231786;
			
			// aapt resource value: 0x7f08042b
			public const int btn_search = 2131231787;
			
			// aapt resource value: 0x7f08042c
			public const int btn_start = 2131231788;
			
			// aapt resource value: 0x7f08042d
			public const int btn_sub_menu = 2131231789;
			
			// aapt resource value: 0x7f08042e
			public const int btn_take_picture = 2131231790;
			
			// aapt resource value: 0x7f08042f
			public const int btn_upload_picture = 2131231791;
			
			// aapt resource value: 0x7f080430
			public const int BtnClose = 2131231792;
			
			// aapt resource value: 0x7f080431
			public const int btnCloseRedbookPrice = 2131231793;
			
			// aapt resource value: 0x7f080432
			public const int btnCloseTotalPriceInfo = 2131231794;
			
			// aapt resource value: 0x7f080433
			public const int btnDecreaseSelectTire = 2131231795;
			
			// aapt resource value: 0x7f080434
			public const int btnDeleteExterior = 2131231796;
			
			// aapt resource value: 0x7f080435
			public const int btnDialogClose = 2131231797;
			
			// aapt resource value: 0x7f080436
			public const int btnDialogPositive = 2131231798;
			
			// aapt resource value: 0x7f080437
			public const int btnDone = 2131231799;
			
			// aapt resource value: 0x7f080439
			public const int btnIncreaseSelectTire = 2131231801;
			
			// aapt resource value: 0x7f08043a
			public const int BtnNext = 2131231802;
			
			// aapt resource value: 0x7f08043b
			public const int btnProperty = 2131231803;
			
			// aapt resource value: 0x7f08043c
			public const int btnRedbook = 2131231804;
			
			// aapt resource value: 0x7f08043d
			public const int BtnSave = 2131231805;
			
			// aapt resource value: 0x7f08043e
			public const int btnSaveRedbookPrice = 2131231806;
			
			// aapt resource value: 0x7f08043f
			public const int btnSaveTotalPriceInfo = 2131231807;
			
			// aapt resource value: 0x7f080440
			public const int btnShowCustomDate = 2131231808;
			
			// aapt resource value: 0x7f080441
			public const int btnShowDay = 2131231809;
			
			// aapt resource value: 0x7f080442
			public const int btnShowMonth = 2131231810;
			
			// aapt resource value: 0x7f080443
			public const int btnShowWeek = 2131231811;
			
			// aapt resource value: 0x7f080444
			public const int btnTotalPrice = 2131231812;
			
			// aapt resource value: 0x7f080445
			public const int button_add = 2131231813;
			
			// aapt resource value: 0x7f080446
			public const int button_bars = 2131231814;
			
			// aapt resource value: 0x7f080447
			public const int button_close = 2131231815;
			
			// aapt resource value: 0x7f080448
			public const int button_edit = 2131231816;
			
			// aapt resource value: 0x7f080449
			public const int button_positive = 2131231817;
			
			// aapt resource value: 0x7f08044a
			public const int button_search = 2131231818;
			
			// aapt resource value: 0x7f08044b
			public const int Button_SupplierConfig = 2131231819;
			
			// aapt resource value: 0x7f08044c
			public const int cb_soft_lock = 2131231820;
			
			// aapt resource value: 0x7f08044d
			public const int cbIncluded = 2131231821;
			
			// aapt resource value: 0x7f08044e
			public const int chk_remember_username = 2131231822;
			
			// aapt resource value: 0x7f08044f
			public const int customer_name = 2131231823;
			
			// aapt resource value: 0x7f080450
			public const int dateEndPicker = 2131231824;
			
			// aapt resource value: 0x7f080451
			public const int dateStartPicker = 2131231825;
			
			// aapt resource value: 0x7f080452
			public const int dd_status = 2131231826;
			
			// aapt resource value: 0x7f080453
			public const int dialogTitle = 2131231827;
			
			// aapt resource value: 0x7f080454
			public const int drawer_layout = 2131231828;
			
			// aapt resource value: 0x7f080455
			public const int dropDownAppraiser = 2131231829;
			
			// aapt resource value: 0x7f080456
			public const int dropDownSalesperson = 2131231830;
			
			// aapt resource value: 0x7f08064d
			public const int dropDownStatus = 2131232333;
			
			// aapt resource value: 0x7f08064e
			public const int dropDownType = 2131232334;
			
			// aapt resource value: 0x7f080457
			public const int dropDownValuer = 2131231831;
			
			// aapt resource value: 0x7f080458
			public const int dtxt_warranty_expiry_date = 2131231832;
			
			// aapt resource value: 0x7f080459
			public const int edt_password = 2131231833;
			
			// aapt resource value: 0x7f08045a
			public const int edt_user_id = 2131231834;
			
			// aapt resource value: 0x7f08045b
			public const int edtSelectTireCount = 2131231835;
			
			// aapt resource value: 0x7f08045c
			public const int et_input = 2131231836;
			
			// aapt resource value: 0x7f08045d
			public const int et_txt_input = 2131231837;
			
			// aapt resource value: 0x7f08045e
			public const int exterior_lfg = 2131231838;
			
			// aapt resource value: 0x7f08045f
			public const int exterior_lfm = 2131231839;
			
			// aapt resource value: 0x7f080460
			public const int exterior_lfn = 2131231840;
			
			// aapt resource value: 0x7f080461
			public const int exterior_lrg = 2131231841;
			
			// aapt resource value: 0x7f080462
			public const int exterior_lrm = 2131231842;
			
			// aapt resource value: 0x7f080463
			public const int exterior_lrn = 2131231843;
			
			// aapt resource value: 0x7f080464
			public const int exterior_rdg = 2131231844;
			
			// aapt resource value: 0x7f080465
			public const int exterior_rdm = 2131231845;
			
			// aapt resource value: 0x7f080466
			public const int exterior_rdn = 2131231846;
			
			// aapt resource value: 0x7f080467
			public const int exterior_rfg = 2131231847;
			
			// aapt resource value: 0x7f080468
			public const int exterior_rfm = 2131231848;
			
			// aapt resource value: 0x7f080469
			public const int exterior_rfn = 2131231849;
			
			// aapt resource value: 0x7f08046a
			public const int exterior_rrg = 2131231850;
			
			// aapt resource value: 0x7f08046b
			public const int exterior_rrm = 2131231851;
			
			// aapt resource value: 0x7f08046c
			public const int exterior_rrn = 2131231852;
			
			// aapt resource value: 0x7f08046d
			public const int fl_container = 2131231853;
			
			// aapt resource value: 0x7f08046e
			public const int frag_user_config_ddLocation = 2131231854;
			
			// aapt resource value: 0x7f08046f
			public const int frag_user_config_pickerCommenceDate = 2131231855;
			
			// aapt resource value: 0x7f080470
			public const int frag_user_config_pickerTerminationDate = 2131231856;
			
			// aapt resource value: 0x7f080471
			public const int frag_user_config_rbAdmin = 2131231857;
			
			// aapt resource value: 0x7f080472
			public const int frag_user_config_rbAppraiser = 2131231858;
			
			// aapt resource value: 0x7f080473
			public const int frag_user_config_rbReportManager = 2131231859;
			
			// aapt resource value: 0x7f080474
			public const int frag_user_config_rbSalesperson = 2131231860;
			
			// aapt resource value: 0x7f080475
			public const int frag_user_config_rbValuer = 2131231861;
			
			// aapt resource value: 0x7f080476
			public const int frag_user_config_switchAllowPPSR = 2131231862;
			
			// aapt resource value: 0x7f080477
			public const int frag_user_config_switchAllowViewPricingGuides = 2131231863;
			
			// aapt resource value: 0x7f080478
			public const int frag_user_config_switchNotification = 2131231864;
			
			// aapt resource value: 0x7f080479
			public const int frag_user_config_tfConfirmPassword = 2131231865;
			
			// aapt resource value: 0x7f08047a
			public const int frag_user_config_tfDMSUserId = 2131231866;
			
			// aapt resource value: 0x7f08047b
			public const int frag_user_config_tfId = 2131231867;
			
			// aapt resource value: 0x7f08047c
			public const int frag_user_config_tfName = 2131231868;
			
			// aapt resource value: 0x7f08047d
			public const int frag_user_config_tfPassword = 2131231869;
			
			// aapt resource value: 0x7f08047e
			public const int frag_user_config_tfPhoneNumber = 2131231870;
			
			// aapt resource value: 0x7f08047f
			public const int frag_user_config_tvCommenceDate = 2131231871;
			
			// aapt resource value: 0x7f080480
			public const int frag_user_config_tvConfirmPassword = 2131231872;
			
			// aapt resource value: 0x7f080481
			public const int frag_user_config_tvDMSUserId = 2131231873;
			
			// aapt resource value: 0x7f080482
			public const int frag_user_config_tvId = 2131231874;
			
			// aapt resource value: 0x7f080483
			public const int frag_user_config_tvLocation = 2131231875;
			
			// aapt resource value: 0x7f080484
			public const int frag_user_config_tvName = 2131231876;
			
			// aapt resource value: 0x7f080485
			public const int frag_user_config_tvPassword = 2131231877;
			
			// aapt resource value: 0x7f080486
			public const int frag_user_config_tvPhoneNumber = 2131231878;
			
			// aapt resource value: 0x7f080487
			public const int frag_user_config_tvPickerTDError = 2131231879;
			
			// aapt resource value: 0x7f080488
			public const int frag_user_config_tvRoles = 2131231880;
			
			// aapt resource value: 0x7f080489
			public const int frag_user_config_tvRolesError = 2131231881;
			
			// aapt resource value: 0x7f08048a
			public const int frag_user_config_tvTerminationDate = 2131231882;
			
			// aapt resource value: 0x7f08048b
			public const int fragment_content = 2131231883;
			
			// aapt resource value: 0x7f08048c
			public const int fragment_left_drawer = 2131231884;
			
			// aapt resource value: 0x7f08048d
			public const int glassguide_body = 2131231885;
			
			// aapt resource value: 0x7f08048e
			public const int glassguide_body_field = 2131231886;
			
			// aapt resource value: 0x7f08048f
			public const int glassguide_engine = 2131231887;
			
			// aapt resource value: 0x7f080490
			public const int glassguide_engine_field = 2131231888;
			
			// aapt resource value: 0x7f080491
			public const int glassguide_family = 2131231889;
			
			// aapt resource value: 0x7f080492
			public const int glassguide_family_field = 2131231890;
			
			// aapt resource value: 0x7f080493
			public const int glassguide_linear_container = 2131231891;
			
			// aapt resource value: 0x7f080494
			public const int glassguide_make = 2131231892;
			
			// aapt resource value: 0x7f080495
			public const int glassguide_make_field = 2131231893;
			
			// aapt resource value: 0x7f080496
			public const int glassguide_nestedscrollview = 2131231894;
			
			// aapt resource value: 0x7f080497
			public const int glassguide_relative_container = 2131231895;
			
			// aapt resource value: 0x7f080498
			public const int glassguide_search_title = 2131231896;
			
			// aapt resource value: 0x7f080499
			public const int glassguide_series = 2131231897;
			
			// aapt resource value: 0x7f08049a
			public const int glassguide_series_field = 2131231898;
			
			// aapt resource value: 0x7f08049b
			public const int glassguide_transmission = 2131231899;
			
			// aapt resource value: 0x7f08049c
			public const int glassguide_transmission_field = 2131231900;
			
			// aapt resource value: 0x7f08049d
			public const int glassguide_variant = 2131231901;
			
			// aapt resource value: 0x7f08049e
			public const int glassguide_variant_field = 2131231902;
			
			// aapt resource value: 0x7f08049f
			public const int glassguide_year = 2131231903;
			
			// aapt resource value: 0x7f0804a0
			public const int glassguide_year_field = 2131231904;
			
			// aapt resource value: 0x7f0804a1
			public const int hr_switch_inactive_user = 2131231905;
			
			// aapt resource value: 0x7f0804a2
			public const int hzScrollViewRedbook = 2131231906;
			
			// aapt resource value: 0x7f0804a3
			public const int ib_dealer_setting = 2131231907;
			
			// aapt resource value: 0x7f0804a5
			public const int ibtnClose = 2131231909;
			
			// aapt resource value: 0x7f0804a7
			public const int ImageButton_Check = 2131231911;
			
			// aapt resource value: 0x7f0804a8
			public const int ImageList = 2131231912;
			
			// aapt resource value: 0x7f0804a9
			public const int ImageView_Avatar = 2131231913;
			
			// aapt resource value: 0x7f0804aa
			public const int img_avatar = 2131231914;
			
			// aapt resource value: 0x7f0804ad
			public const int imgSlot = 2131231917;
			
			// aapt resource value: 0x7f0804ae
			public const int input_text_field = 2131231918;
			
			// aapt resource value: 0x7f0804b0
			public const int iv_button_right_text_field = 2131231920;
			
			// aapt resource value: 0x7f0804b1
			public const int iv_close = 2131231921;
			
			// aapt resource value: 0x7f0804b2
			public const int iv_condition_image = 2131231922;
			
			// aapt resource value: 0x7f0804b3
			public const int iv_drop_down_icon = 2131231923;
			
			// aapt resource value: 0x7f0804b4
			public const int iv_image = 2131231924;
			
			// aapt resource value: 0x7f0804b5
			public const int iv_interactive_image = 2131231925;
			
			// aapt resource value: 0x7f0804b6
			public const int iv_object_icon_left = 2131231926;
			
			// aapt resource value: 0x7f0804b7
			public const int iv_object_icon_right = 2131231927;
			
			// aapt resource value: 0x7f0804b9
			public const int labelCustomerName = 2131231929;
			
			// aapt resource value: 0x7f0804ba
			public const int labelFamily = 2131231930;
			
			// aapt resource value: 0x7f0804bb
			public const int labelMake = 2131231931;
			
			// aapt resource value: 0x7f0804bc
			public const int labelRego = 2131231932;
			
			// aapt resource value: 0x7f0804bd
			public const int labelYear = 2131231933;
			
			// aapt resource value: 0x7f0804be
			public const int layout = 2131231934;
			
			// aapt resource value: 0x7f0804bf
			public const int layout_interactive_panel = 2131231935;
			
			// aapt resource value: 0x7f0804c0
			public const int layout_item = 2131231936;
			
			// aapt resource value: 0x7f0804c1
			public const int layout_object_left = 2131231937;
			
			// aapt resource value: 0x7f0804c2
			public const int layout_object_right = 2131231938;
			
			// aapt resource value: 0x7f0804c3
			public const int layout_text_field = 2131231939;
			
			// aapt resource value: 0x7f0804c4
			public const int layoutAppraiser = 2131231940;
			
			// aapt resource value: 0x7f0804c5
			public const int layoutFade = 2131231941;
			
			// aapt resource value: 0x7f0804c6
			public const int layoutPPSRPassword = 2131231942;
			
			// aapt resource value: 0x7f0804c7
			public const int layoutPPSRUserName = 2131231943;
			
			// aapt resource value: 0x7f0804c8
			public const int layoutSupplier = 2131231944;
			
			// aapt resource value: 0x7f0804c9
			public const int layoutValuer = 2131231945;
			
			// aapt resource value: 0x7f0804ca
			public const int lbl_description = 2131231946;
			
			// aapt resource value: 0x7f0804cb
			public const int lbl_errorMsg = 2131231947;
			
			// aapt resource value: 0x7f0804cc
			public const int lbl_name = 2131231948;
			
			// aapt resource value: 0x7f0804cd
			public const int lbl_note = 2131231949;
			
			// aapt resource value: 0x7f0804ce
			public const int lbl_price = 2131231950;
			
			// aapt resource value: 0x7f0804cf
			public const int lbl_searchResults = 2131231951;
			
			// aapt resource value: 0x7f0804d0
			public const int lbl_searchText = 2131231952;
			
			// aapt resource value: 0x7f0804d1
			public const int lbl_status = 2131231953;
			
			// aapt resource value: 0x7f0804d2
			public const int lblComplianceId = 2131231954;
			
			// aapt resource value: 0x7f0804d3
			public const int lblDesc = 2131231955;
			
			// aapt resource value: 0x7f0804d4
			public const int lblEngine2 = 2131231956;
			
			// aapt resource value: 0x7f0804d5
			public const int lblEngineCapacity = 2131231957;
			
			// aapt resource value: 0x7f0804d6
			public const int lblExterior = 2131231958;
			
			// aapt resource value: 0x7f0804d7
			public const int lblExteriorColour = 2131231959;
			
			// aapt resource value: 0x7f0804d8
			public const int lblFirstName = 2131231960;
			
			// aapt resource value: 0x7f0804d9
			public const int lblGlassGuidePricing = 2131231961;
			
			// aapt resource value: 0x7f0804da
			public const int lblHeadline = 2131231962;
			
			// aapt resource value: 0x7f0804db
			public const int lblInsightAOPrice = 2131231963;
			
			// aapt resource value: 0x7f0804dc
			public const int lblInsightAppraisal = 2131231964;
			
			// aapt resource value: 0x7f0804dd
			public const int lblInsightEOPrice = 2131231965;
			
			// aapt resource value: 0x7f08064f
			public const int lblInsightText1 = 2131232335;
			
			// aapt resource value: 0x7f080650
			public const int lblInsightText2 = 2131232336;
			
			// aapt resource value: 0x7f0804de
			public const int lblInterior = 2131231966;
			
			// aapt resource value: 0x7f0804df
			public const int lblInteriorColour = 2131231967;
			
			// aapt resource value: 0x7f0804e0
			public const int lblItemFirstLineContent = 2131231968;
			
			// aapt resource value: 0x7f0804e1
			public const int lblItemFirstLineTitle = 2131231969;
			
			// aapt resource value: 0x7f0804e2
			public const int lblItemSecondLineContent = 2131231970;
			
			// aapt resource value: 0x7f0804e3
			public const int lblItemSecondLineTitle = 2131231971;
			
			// aapt resource value: 0x7f0804e4
			public const int lblMechanical = 2131231972;
			
			// aapt resource value: 0x7f0804e5
			public const int lblMessage = 2131231973;
			
			// aapt resource value: 0x7f0804e6
			public const int lblMobile = 2131231974;
			
			// aapt resource value: 0x7f0804e7
			public const int lblModelYear = 2131231975;
			
			// aapt resource value: 0x7f0804e8
			public const int lblMonthlyRepayment = 2131231976;
			
			// aapt resource value: 0x7f0804e9
			public const int lblNotify = 2131231977;
			
			// aapt resource value: 0x7f0804ea
			public const int lblOrganisation = 2131231978;
			
			// aapt resource value: 0x7f0804eb
			public const int lblReConditioning = 2131231979;
			
			// aapt resource value: 0x7f0804ec
			public const int lblRedbookPricing = 2131231980;
			
			// aapt resource value: 0x7f0804ed
			public const int lblRegistrationNumber = 2131231981;
			
			// aapt resource value: 0x7f0804ee
			public const int lblRegoExpiryDate = 2131231982;
			
			// aapt resource value: 0x7f0804ef
			public const int lblSeats = 2131231983;
			
			// aapt resource value: 0x7f0804f0
			public const int lblStar = 2131231984;
			
			// aapt resource value: 0x7f0804f1
			public const int lblVehicleEngine = 2131231985;
			
			// aapt resource value: 0x7f080651
			public const int lblVS = 2131232337;
			
			// aapt resource value: 0x7f0804f2
			public const int lblVehicleType = 2131231986;
			
			// aapt resource value: 0x7f0804f3
			public const int lblVin = 2131231987;
			
			// aapt resource value: 0x7f0804f5
			public const int lostChart = 2131231989;
			
			// aapt resource value: 0x7f0804f6
			public const int nav_step = 2131231990;
			
			// aapt resource value: 0x7f0804f7
			public const int nsvRedbookFormContainer = 2131231991;
			
			// aapt resource value: 0x7f0804f8
			public const int number_options = 2131231992;
			
			// aapt resource value: 0x7f0804f9
			public const int page_recent_empty_label = 2131231993;
			
			// aapt resource value: 0x7f0804fa
			public const int page_recent_row_header_tablet_dropdown = 2131231994;
			
			// aapt resource value: 0x7f0804fb
			public const int page_recent_row_header_tablet_text = 2131231995;
			
			// aapt resource value: 0x7f0804fc
			public const int page_recent_title = 2131231996;
			
			// aapt resource value: 0x7f0804fd
			public const int pager = 2131231997;
			
			// aapt resource value: 0x7f0804fe
			public const int pb_loading = 2131231998;
			
			// aapt resource value: 0x7f0804ff
			public const int pendingChart = 2131231999;
			
			// aapt resource value: 0x7f080500
			public const int RadioButton_Checked = 2131232000;
			
			// aapt resource value: 0x7f080501
			public const int RadioButtonCustomerName = 2131232001;
			
			// aapt resource value: 0x7f080502
			public const int radioButtonFloorMatsConditionFair = 2131232002;
			
			// aapt resource value: 0x7f080503
			public const int radioButtonFloorMatsConditionPoor = 2131232003;
			
			// aapt resource value: 0x7f080504
			public const int RadioButtonIncludeLost = 2131232004;
			
			// aapt resource value: 0x7f080505
			public const int RadioButtonIncludeWon = 2131232005;
			
			// aapt resource value: 0x7f080506
			public const int radioButtonOverallConditionFair = 2131232006;
			
			// aapt resource value: 0x7f080507
			public const int radioButtonOverallConditionPoor = 2131232007;
			
			// aapt resource value: 0x7f080508
			public const int radioButtonParcelShelfConditionFair = 2131232008;
			
			// aapt resource value: 0x7f080509
			public const int radioButtonParcelShelfConditionPoor = 2131232009;
			
			// aapt resource value: 0x7f08050a
			public const int RadioButtonRegistration = 2131232010;
			
			// aapt resource value: 0x7f08050b
			public const int radioButtonUpholsteryTypeLo = 2131232011;
			
			// aapt resource value: 0x7f08050c
			public const int RadioButtonVin = 2131232012;
			
			// aapt resource value: 0x7f08050d
			public const int rbVehicleConditionIntact = 2131232013;
			
			// aapt resource value: 0x7f08050e
			public const int rbWeatherConditionClear = 2131232014;
			
			// aapt resource value: 0x7f08050f
			public const int rbWeatherConditionCloudy = 2131232015;
			
			// aapt resource value: 0x7f080510
			public const int rbWeatherConditionOther = 2131232016;
			
			// aapt resource value: 0x7f080511
			public const int rd_btn_mortoweb = 2131232017;
			
			// aapt resource value: 0x7f080512
			public const int rd_btn_redbook = 2131232018;
			
			// aapt resource value: 0x7f080513
			public const int rdLost = 2131232019;
			
			// aapt resource value: 0x7f080514
			public const int rdWon = 2131232020;
			
			// aapt resource value: 0x7f080515
			public const int recycler_view = 2131232021;
			
			// aapt resource value: 0x7f080516
			public const int recyclerOptionCondition = 2131232022;
			
			// aapt resource value: 0x7f080517
			public const int recyclerView = 2131232023;
			
			// aapt resource value: 0x7f080518
			public const int recyclerview_appraisal_histories = 2131232024;
			
			// aapt resource value: 0x7f080519
			public const int recyclerViewConditionItem = 2131232025;
			
			// aapt resource value: 0x7f08051a
			public const int recyclerViewResult = 2131232026;
			
			// aapt resource value: 0x7f08051b
			public const int rego_number = 2131232027;
			
			// aapt resource value: 0x7f08051c
			public const int rego_search_linear_container = 2131232028;
			
			// aapt resource value: 0x7f08051d
			public const int rego_search_relative_container = 2131232029;
			
			// aapt resource value: 0x7f08051e
			public const int regoNumber = 2131232030;
			
			// aapt resource value: 0x7f08051f
			public const int rg_rego_search_option = 2131232031;
			
			// aapt resource value: 0x7f080520
			public const int rgAppraisalStatus = 2131232032;
			
			// aapt resource value: 0x7f080521
			public const int row_appraisal_created_date_text = 2131232033;
			
			// aapt resource value: 0x7f080522
			public const int row_customer_name_text = 2131232034;
			
			// aapt resource value: 0x7f080523
			public const int row_highlight_bar = 2131232035;
			
			// aapt resource value: 0x7f080524
			public const int row_icon_image = 2131232036;
			
			// aapt resource value: 0x7f080525
			public const int row_img_file = 2131232037;
			
			// aapt resource value: 0x7f080526
			public const int row_search_recent_description = 2131232038;
			
			// aapt resource value: 0x7f080527
			public const int row_search_recent_vehicle = 2131232039;
			
			// aapt resource value: 0x7f080528
			public const int row_vehicle_details_text = 2131232040;
			
			// aapt resource value: 0x7f080529
			public const int rv_additem = 2131232041;
			
			// aapt resource value: 0x7f08052a
			public const int rv_damage = 2131232042;
			
			// aapt resource value: 0x7f08052b
			public const int rv_exclude = 2131232043;
			
			// aapt resource value: 0x7f08052c
			public const int rv_glass_guide = 2131232044;
			
			// aapt resource value: 0x7f08052d
			public const int rv_option = 2131232045;
			
			// aapt resource value: 0x7f08052e
			public const int rv_option_detail = 2131232046;
			
			// aapt resource value: 0x7f08052f
			public const int rv_red_book = 2131232047;
			
			// aapt resource value: 0x7f080530
			public const int rv_redbook = 2131232048;
			
			// aapt resource value: 0x7f080531
			public const int rv_settings = 2131232049;
			
			// aapt resource value: 0x7f080532
			public const int rv_softlock = 2131232050;
			
			// aapt resource value: 0x7f080533
			public const int rvAppraisal = 2131232051;
			
			// aapt resource value: 0x7f080534
			public const int rvAppraisers = 2131232052;
			
			// aapt resource value: 0x7f080535
			public const int rvExteriorImage = 2131232053;
			
			// aapt resource value: 0x7f080536
			public const int rvFilteredData = 2131232054;
			
			// aapt resource value: 0x7f080537
			public const int rvInclusions = 2131232055;
			
			// aapt resource value: 0x7f080538
			public const int rvInteriorImage = 2131232056;
			
			// aapt resource value: 0x7f080539
			public const int rvOptionList = 2131232057;
			
			// aapt resource value: 0x7f08053a
			public const int rvRedbookPriceGrid = 2131232058;
			
			// aapt resource value: 0x7f08053b
			public const int rvSearchResult = 2131232059;
			
			// aapt resource value: 0x7f08053c
			public const int rvSuppliers = 2131232060;
			
			// aapt resource value: 0x7f08053d
			public const int rvValuers = 2131232061;
			
			// aapt resource value: 0x7f08053e
			public const int scroll_content = 2131232062;
			
			// aapt resource value: 0x7f08053f
			public const int setting_external_lookup_switch_glass_guide = 2131232063;
			
			// aapt resource value: 0x7f080540
			public const int setting_external_lookup_switch_hpi = 2131232064;
			
			// aapt resource value: 0x7f080541
			public const int setting_external_lookup_switch_motorweb = 2131232065;
			
			// aapt resource value: 0x7f080542
			public const int setting_external_lookup_switch_redbook = 2131232066;
			
			// aapt resource value: 0x7f080543
			public const int setting_external_lookup_switch_redbook_direct = 2131232067;
			
			// aapt resource value: 0x7f080544
			public const int setting_external_lookup_switch_vin_link = 2131232068;
			
			// aapt resource value: 0x7f080545
			public const int setting_external_lookup_text_glass_guide = 2131232069;
			
			// aapt resource value: 0x7f080546
			public const int setting_external_lookup_text_hpi = 2131232070;
			
			// aapt resource value: 0x7f080547
			public const int setting_external_lookup_text_motorweb = 2131232071;
			
			// aapt resource value: 0x7f080548
			public const int setting_external_lookup_text_redbook = 2131232072;
			
			// aapt resource value: 0x7f080549
			public const int setting_external_lookup_text_redbook_direct = 2131232073;
			
			// aapt resource value: 0x7f08054a
			public const int setting_external_lookup_text_title = 2131232074;
			
			// aapt resource value: 0x7f08054b
			public const int setting_external_lookup_text_vin_link = 2131232075;
			
			// aapt resource value: 0x7f08054c
			public const int setting_option_add_button = 2131232076;
			
			// aapt resource value: 0x7f08054d
			public const int setting_option_item_checkbox = 2131232077;
			
			// aapt resource value: 0x7f08054e
			public const int setting_option_item_edit_button = 2131232078;
			
			// aapt resource value: 0x7f08054f
			public const int setting_option_item_list = 2131232079;
			
			// aapt resource value: 0x7f080550
			public const int setting_option_item_title = 2131232080;
			
			// aapt resource value: 0x7f080551
			public const int setting_option_list = 2131232081;
			
			// aapt resource value: 0x7f080552
			public const int setting_option_title = 2131232082;
			
			// aapt resource value: 0x7f080553
			public const int shadow = 2131232083;
			
			// aapt resource value: 0x7f080554
			public const int step_navigation_view = 2131232084;
			
			// aapt resource value: 0x7f080555
			public const int step_view = 2131232085;
			
			// aapt resource value: 0x7f080556
			public const int Steps = 2131232086;
			
			// aapt resource value: 0x7f080557
			public const int svRootLayout = 2131232087;
			
			// aapt resource value: 0x7f080558
			public const int sw_include_inactive_user = 2131232088;
			
			// aapt resource value: 0x7f080559
			public const int switch_status = 2131232089;
			
			// aapt resource value: 0x7f08055a
			public const int switch_transferable = 2131232090;
			
			// aapt resource value: 0x7f08055b
			public const int switchGlassG = 2131232091;
			
			// aapt resource value: 0x7f08055c
			public const int switchRedbookPricing = 2131232092;
			
			// aapt resource value: 0x7f08055d
			public const int switchStarValue = 2131232093;
			
			// aapt resource value: 0x7f08055e
			public const int t_control_dropdown_label = 2131232094;
			
			// aapt resource value: 0x7f08055f
			public const int tab = 2131232095;
			
			// aapt resource value: 0x7f080560
			public const int tab_layout = 2131232096;
			
			// aapt resource value: 0x7f080561
			public const int tab_review = 2131232097;
			
			// aapt resource value: 0x7f080562
			public const int tabs = 2131232098;
			
			// aapt resource value: 0x7f080563
			public const int text1 = 2131232099;
			
			// aapt resource value: 0x7f080564
			public const int text_address = 2131232100;
			
			// aapt resource value: 0x7f080565
			public const int text_customerId = 2131232101;
			
			// aapt resource value: 0x7f080566
			public const int text_customerName = 2131232102;
			
			// aapt resource value: 0x7f080567
			public const int textLabel = 2131232103;
			
			// aapt resource value: 0x7f080568
			public const int textview = 2131232104;
			
			// aapt resource value: 0x7f080569
			public const int TextView_CommenceDate = 2131232105;
			
			// aapt resource value: 0x7f08056a
			public const int TextView_Description = 2131232106;
			
			// aapt resource value: 0x7f08056b
			public const int TextView_EmptyRecord = 2131232107;
			
			// aapt resource value: 0x7f08056c
			public const int TextView_Family = 2131232108;
			
			// aapt resource value: 0x7f08056d
			public const int TextView_ID = 2131232109;
			
			// aapt resource value: 0x7f08056e
			public const int TextView_Label_CommenceDate = 2131232110;
			
			// aapt resource value: 0x7f08056f
			public const int TextView_Label_Description = 2131232111;
			
			// aapt resource value: 0x7f080570
			public const int TextView_Label_Family = 2131232112;
			
			// aapt resource value: 0x7f080571
			public const int TextView_Label_ID = 2131232113;
			
			// aapt resource value: 0x7f080572
			public const int TextView_Label_Name = 2131232114;
			
			// aapt resource value: 0x7f080573
			public const int TextView_Label_Notification = 2131232115;
			
			// aapt resource value: 0x7f080574
			public const int TextView_Label_PhoneNumber = 2131232116;
			
			// aapt resource value: 0x7f080575
			public const int TextView_Label_ReleasedDate = 2131232117;
			
			// aapt resource value: 0x7f080576
			public const int TextView_Label_TerminationDate = 2131232118;
			
			// aapt resource value: 0x7f080577
			public const int TextView_LocationName = 2131232119;
			
			// aapt resource value: 0x7f080578
			public const int TextView_Name = 2131232120;
			
			// aapt resource value: 0x7f080579
			public const int TextView_Notification = 2131232121;
			
			// aapt resource value: 0x7f08057a
			public const int TextView_PhoneNumber = 2131232122;
			
			// aapt resource value: 0x7f08057b
			public const int TextView_ReleaseDate = 2131232123;
			
			// aapt resource value: 0x7f08057c
			public const int TextView_SupplierConfig = 2131232124;
			
			// aapt resource value: 0x7f08057d
			public const int TextView_TerminationDate = 2131232125;
			
			// aapt resource value: 0x7f08057e
			public const int TextView_UserFullName = 2131232126;
			
			// aapt resource value: 0x7f08057f
			public const int textViewName = 2131232127;
			
			// aapt resource value: 0x7f080580
			public const int textViewTitleGlassGuide = 2131232128;
			
			// aapt resource value: 0x7f080581
			public const int textViewTitleRedbook = 2131232129;
			
			// aapt resource value: 0x7f080582
			public const int textViewTitleStarValue = 2131232130;
			
			// aapt resource value: 0x7f080583
			public const int textViewToolbarHeader = 2131232131;
			
			// aapt resource value: 0x7f080584
			public const int tf_category = 2131232132;
			
			// aapt resource value: 0x7f080585
			public const int tf_description = 2131232133;
			
			// aapt resource value: 0x7f080586
			public const int tf_inclusion = 2131232134;
			
			// aapt resource value: 0x7f080587
			public const int tf_option = 2131232135;
			
			// aapt resource value: 0x7f080588
			public const int tf_price = 2131232136;
			
			// aapt resource value: 0x7f080589
			public const int tfCommenceDate = 2131232137;
			
			// aapt resource value: 0x7f08058a
			public const int tfCurrencySymbol = 2131232138;
			
			// aapt resource value: 0x7f08058b
			public const int tfDamageCost = 2131232139;
			
			// aapt resource value: 0x7f08058c
			public const int TfDescription = 2131232140;
			
			// aapt resource value: 0x7f08058d
			public const int tfExteriorTotalPrice = 2131232141;
			
			// aapt resource value: 0x7f08058e
			public const int tfInclusionTotalPrice = 2131232142;
			
			// aapt resource value: 0x7f08058f
			public const int tfInteriorTotalPrice = 2131232143;
			
			// aapt resource value: 0x7f080590
			public const int tfOptionTotalPrice = 2131232144;
			
			// aapt resource value: 0x7f080591
			public const int tfOtherTotalPrice = 2131232145;
			
			// aapt resource value: 0x7f080592
			public const int TfPrice = 2131232146;
			
			// aapt resource value: 0x7f080593
			public const int tfTerminationDate = 2131232147;
			
			// aapt resource value: 0x7f080594
			public const int tfTotalTotalPrice = 2131232148;
			
			// aapt resource value: 0x7f080598
			public const int tv_captured = 2131232152;
			
			// aapt resource value: 0x7f080599
			public const int tv_category = 2131232153;
			
			// aapt resource value: 0x7f08059a
			public const int tv_customerName = 2131232154;
			
			// aapt resource value: 0x7f08059b
			public const int tv_description = 2131232155;
			
			// aapt resource value: 0x7f08059c
			public const int tv_description_label = 2131232156;
			
			// aapt resource value: 0x7f08059d
			public const int tv_dialog_rego_search = 2131232157;
			
			// aapt resource value: 0x7f08059e
			public const int tv_expiry_km_label = 2131232158;
			
			// aapt resource value: 0x7f08059f
			public const int tv_forgot_password = 2131232159;
			
			// aapt resource value: 0x7f0805a0
			public const int tv_inactive = 2131232160;
			
			// aapt resource value: 0x7f0805a1
			public const int tv_include_inactive_user = 2131232161;
			
			// aapt resource value: 0x7f0805a2
			public const int tv_inclusion = 2131232162;
			
			// aapt resource value: 0x7f0805a3
			public const int tv_interactive_count_left = 2131232163;
			
			// aapt resource value: 0x7f0805a4
			public const int tv_interactive_count_right = 2131232164;
			
			// aapt resource value: 0x7f0805a5
			public const int tv_label_customer_name = 2131232165;
			
			// aapt resource value: 0x7f0805a6
			public const int tv_label_empty = 2131232166;
			
			// aapt resource value: 0x7f0805a7
			public const int tv_label_rego = 2131232167;
			
			// aapt resource value: 0x7f0805a8
			public const int tv_name = 2131232168;
			
			// aapt resource value: 0x7f0805a9
			public const int tv_object_label_left = 2131232169;
			
			// aapt resource value: 0x7f0805aa
			public const int tv_object_label_right = 2131232170;
			
			// aapt resource value: 0x7f0805ab
			public const int tv_option = 2131232171;
			
			// aapt resource value: 0x7f0805ac
			public const int tv_option_type_category = 2131232172;
			
			// aapt resource value: 0x7f0805ad
			public const int tv_powered_by = 2131232173;
			
			// aapt resource value: 0x7f0805ae
			public const int tv_price = 2131232174;
			
			// aapt resource value: 0x7f0805af
			public const int tv_process = 2131232175;
			
			// aapt resource value: 0x7f0805b0
			public const int tv_red_book_rego = 2131232176;
			
			// aapt resource value: 0x7f0805b1
			public const int tv_red_book_state = 2131232177;
			
			// aapt resource value: 0x7f0805b2
			public const int tv_rego_search_error = 2131232178;
			
			// aapt resource value: 0x7f0805b3
			public const int tv_regoNumber = 2131232179;
			
			// aapt resource value: 0x7f0805b4
			public const int tv_status_label = 2131232180;
			
			// aapt resource value: 0x7f0805b5
			public const int tv_title = 2131232181;
			
			// aapt resource value: 0x7f0805b6
			public const int tv_total = 2131232182;
			
			// aapt resource value: 0x7f0805b7
			public const int tv_total_amount = 2131232183;
			
			// aapt resource value: 0x7f0805b8
			public const int tv_transferable_label = 2131232184;
			
			// aapt resource value: 0x7f0805b9
			public const int tv_user_allow_notification_label = 2131232185;
			
			// aapt resource value: 0x7f0805ba
			public const int tv_user_allow_notification_value = 2131232186;
			
			// aapt resource value: 0x7f0805bb
			public const int tv_user_commence_date_label = 2131232187;
			
			// aapt resource value: 0x7f0805bc
			public const int tv_user_commence_date_value = 2131232188;
			
			// aapt resource value: 0x7f0805bd
			public const int tv_user_default_location_label = 2131232189;
			
			// aapt resource value: 0x7f0805be
			public const int tv_user_default_location_value = 2131232190;
			
			// aapt resource value: 0x7f0805bf
			public const int tv_user_dms_user_id_label = 2131232191;
			
			// aapt resource value: 0x7f0805c0
			public const int tv_user_dms_user_id_value = 2131232192;
			
			// aapt resource value: 0x7f0805c1
			public const int tv_user_email_label = 2131232193;
			
			// aapt resource value: 0x7f0805c2
			public const int tv_user_email_value = 2131232194;
			
			// aapt resource value: 0x7f0805c3
			public const int tv_user_name_label = 2131232195;
			
			// aapt resource value: 0x7f0805c4
			public const int tv_user_name_value = 2131232196;
			
			// aapt resource value: 0x7f0805c5
			public const int tv_user_phone_number_label = 2131232197;
			
			// aapt resource value: 0x7f0805c6
			public const int tv_user_phone_number_value = 2131232198;
			
			// aapt resource value: 0x7f0805c7
			public const int tv_user_roles_label = 2131232199;
			
			// aapt resource value: 0x7f0805c8
			public const int tv_user_roles_value = 2131232200;
			
			// aapt resource value: 0x7f0805c9
			public const int tv_user_termination_date_label = 2131232201;
			
			// aapt resource value: 0x7f0805ca
			public const int tv_user_termination_date_value = 2131232202;
			
			// aapt resource value: 0x7f0805cb
			public const int tv_value = 2131232203;
			
			// aapt resource value: 0x7f0805cc
			public const int tv_warranty_code_label = 2131232204;
			
			// aapt resource value: 0x7f0805cd
			public const int tv_warranty_expiry_date_label = 2131232205;
			
			// aapt resource value: 0x7f0805ce
			public const int tvAllowCreateCustomerTitle = 2131232206;
			
			// aapt resource value: 0x7f0805cf
			public const int tvAppraisalExpiryDaysTitle = 2131232207;
			
			// aapt resource value: 0x7f0805d0
			public const int tvAppraisalNote = 2131232208;
			
			// aapt resource value: 0x7f0805d1
			public const int tvAppraisalRetentionDaysTitle = 2131232209;
			
			// aapt resource value: 0x7f0805d2
			public const int tvCarPresentTitle = 2131232210;
			
			// aapt resource value: 0x7f0805d3
			public const int tvConditionTotal = 2131232211;
			
			// aapt resource value: 0x7f0805d4
			public const int tvCountryTitle = 2131232212;
			
			// aapt resource value: 0x7f0805d5
			public const int tvCurrencySymbolTitle = 2131232213;
			
			// aapt resource value: 0x7f0805d6
			public const int tvCurrentPrice = 2131232214;
			
			// aapt resource value: 0x7f0805d7
			public const int tvDialogTitle = 2131232215;
			
			// aapt resource value: 0x7f0805d8
			public const int tvDMSIntegrationTitle = 2131232216;
			
			// aapt resource value: 0x7f0805d9
			public const int tvFloorMatsLabel = 2131232217;
			
			// aapt resource value: 0x7f0805da
			public const int tvHeader = 2131232218;
			
			// aapt resource value: 0x7f0805db
			public const int tvInput = 2131232219;
			
			// aapt resource value: 0x7f0805dc
			public const int tvInputPrice = 2131232220;
			
			// aapt resource value: 0x7f0805dd
			public const int tvInputTitle = 2131232221;
			
			// aapt resource value: 0x7f0805de
			public const int tvItemGlassGuidePriceGridAboveAvgPrice = 2131232222;
			
			// aapt resource value: 0x7f0805df
			public const int tvItemGlassGuidePriceGridBelowAvgPrice = 2131232223;
			
			// aapt resource value: 0x7f0805e0
			public const int tvItemGlassGuidePriceGridDate = 2131232224;
			
			// aapt resource value: 0x7f0805e1
			public const int tvItemRedbookPriceGridAvgPrice = 2131232225;
			
			// aapt resource value: 0x7f0805e2
			public const int tvItemRedbookPriceGridDescription = 2131232226;
			
			// aapt resource value: 0x7f0805e3
			public const int tvItemRedbookPriceGridFamily = 2131232227;
			
			// aapt resource value: 0x7f0805e4
			public const int tvItemRedbookPriceGridGoodPrice = 2131232228;
			
			// aapt resource value: 0x7f0805e5
			public const int tvItemRedbookPriceGridYear = 2131232229;
			
			// aapt resource value: 0x7f0805e6
			public const int tvListItemText = 2131232230;
			
			// aapt resource value: 0x7f0805e7
			public const int tvMechanicalCost = 2131232231;
			
			// aapt resource value: 0x7f0805e8
			public const int tvMechanicalNote = 2131232232;
			
			// aapt resource value: 0x7f0805e9
			public const int tvNoOfSeats = 2131232233;
			
			// aapt resource value: 0x7f0805ea
			public const int tvOdometerUnitTitle = 2131232234;
			
			// aapt resource value: 0x7f0805eb
			public const int tvOverallConditionLabel = 2131232235;
			
			// aapt resource value: 0x7f0805ec
			public const int tvParcelShelfLabel = 2131232236;
			
			// aapt resource value: 0x7f0805ed
			public const int tvPPSRIntegrationTitle = 2131232237;
			
			// aapt resource value: 0x7f0805ee
			public const int tvPPSRPasswordTitle = 2131232238;
			
			// aapt resource value: 0x7f0805ef
			public const int tvPPSRUsernameTitle = 2131232239;
			
			// aapt resource value: 0x7f0805f0
			public const int tvStart = 2131232240;
			
			// aapt resource value: 0x7f0805f1
			public const int tvStarValueEffectsTradeValueTitle = 2131232241;
			
			// aapt resource value: 0x7f0805f2
			public const int tvStateTitle = 2131232242;
			
			// aapt resource value: 0x7f0805f3
			public const int tvStatus = 2131232243;
			
			// aapt resource value: 0x7f0805f4
			public const int tvTerminationDateError = 2131232244;
			
			// aapt resource value: 0x7f0805f5
			public const int tvTestDriveNote = 2131232245;
			
			// aapt resource value: 0x7f0805f6
			public const int TvTitle = 2131232246;
			
			// aapt resource value: 0x7f0805f7
			public const int tvTitleExteriorTotalPrice = 2131232247;
			
			// aapt resource value: 0x7f0805f8
			public const int tvTitleInclusionTotalPrice = 2131232248;
			
			// aapt resource value: 0x7f0805f9
			public const int tvTitleInteriorTotalPrice = 2131232249;
			
			// aapt resource value: 0x7f0805fa
			public const int tvTitleOptionTotalPrice = 2131232250;
			
			// aapt resource value: 0x7f0805fb
			public const int tvTitleTotalPrice = 2131232251;
			
			// aapt resource value: 0x7f0805fc
			public const int tvTitleTotalPriceInfo = 2131232252;
			
			// aapt resource value: 0x7f0805fd
			public const int tvUpholsteryTypeLabel = 2131232253;
			
			// aapt resource value: 0x7f0805fe
			public const int tvVehicleConditionTitle = 2131232254;
			
			// aapt resource value: 0x7f0805ff
			public const int tvVehicleDriven = 2131232255;
			
			// aapt resource value: 0x7f080600
			public const int tvWeatherCondition = 2131232256;
			
			// aapt resource value: 0x7f080601
			public const int txt_description_value = 2131232257;
			
			// aapt resource value: 0x7f080602
			public const int txt_expiry_km_value = 2131232258;
			
			// aapt resource value: 0x7f080603
			public const int txt_note = 2131232259;
			
			// aapt resource value: 0x7f080604
			public const int txt_red_book_rego = 2131232260;
			
			// aapt resource value: 0x7f080605
			public const int txt_searchText = 2131232261;
			
			// aapt resource value: 0x7f080606
			public const int txt_title = 2131232262;
			
			// aapt resource value: 0x7f080607
			public const int txtAppraisalRegistration = 2131232263;
			
			// aapt resource value: 0x7f080608
			public const int txtAppraisalSalePersonName = 2131232264;
			
			// aapt resource value: 0x7f080609
			public const int txtAppraisalSalePersonPhone = 2131232265;
			
			// aapt resource value: 0x7f08060a
			public const int txtDateFrom = 2131232266;
			
			// aapt resource value: 0x7f08060b
			public const int txtDateTo = 2131232267;
			
			// aapt resource value: 0x7f08060c
			public const int txtDialogTitle = 2131232268;
			
			// aapt resource value: 0x7f08060d
			public const int txtDropDownAppraiserTitle = 2131232269;
			
			// aapt resource value: 0x7f08060e
			public const int txtDropDownSalespersonTitle = 2131232270;
			
			// aapt resource value: 0x7f08060f
			public const int txtDropDownValuerTitle = 2131232271;
			
			// aapt resource value: 0x7f080610
			public const int txtFilterSummary = 2131232272;
			
			// aapt resource value: 0x7f080611
			public const int txtOrganisationName = 2131232273;
			
			// aapt resource value: 0x7f080612
			public const int txtPrice = 2131232274;
			
			// aapt resource value: 0x7f080613
			public const int txtUserFullName = 2131232275;
			
			// aapt resource value: 0x7f080614
			public const int tyre1 = 2131232276;
			
			// aapt resource value: 0x7f080615
			public const int tyre2 = 2131232277;
			
			// aapt resource value: 0x7f080616
			public const int tyre3 = 2131232278;
			
			// aapt resource value: 0x7f080617
			public const int tyre4 = 2131232279;
			
			// aapt resource value: 0x7f080618
			public const int tyre5 = 2131232280;
			
			// aapt resource value: 0x7f080619
			public const int valuedChart = 2131232281;
			
			// aapt resource value: 0x7f08061a
			public const int vehicle_id_btn_barcode = 2131232282;
			
			// aapt resource value: 0x7f08061b
			public const int vehicle_id_btn_glass = 2131232283;
			
			// aapt resource value: 0x7f08061c
			public const int vehicle_id_btn_next = 2131232284;
			
			// aapt resource value: 0x7f08061d
			public const int vehicle_id_btn_redbook = 2131232285;
			
			// aapt resource value: 0x7f08061e
			public const int vehicle_id_btn_rego_search = 2131232286;
			
			// aapt resource value: 0x7f08061f
			public const int vehicle_id_btn_vinlink = 2131232287;
			
			// aapt resource value: 0x7f080620
			public const int vehicle_id_txt_body_style = 2131232288;
			
			// aapt resource value: 0x7f080621
			public const int vehicle_id_txt_build_date = 2131232289;
			
			// aapt resource value: 0x7f080622
			public const int vehicle_id_txt_compliance_date = 2131232290;
			
			// aapt resource value: 0x7f080623
			public const int vehicle_id_txt_compliance_no = 2131232291;
			
			// aapt resource value: 0x7f080624
			public const int vehicle_id_txt_description = 2131232292;
			
			// aapt resource value: 0x7f080625
			public const int vehicle_id_txt_engine = 2131232293;
			
			// aapt resource value: 0x7f080626
			public const int vehicle_id_txt_engine_capacity = 2131232294;
			
			// aapt resource value: 0x7f080627
			public const int vehicle_id_txt_engine_no = 2131232295;
			
			// aapt resource value: 0x7f080628
			public const int vehicle_id_txt_expiry_date = 2131232296;
			
			// aapt resource value: 0x7f080629
			public const int vehicle_id_txt_exterior_colour = 2131232297;
			
			// aapt resource value: 0x7f08062a
			public const int vehicle_id_txt_interior_colour = 2131232298;
			
			// aapt resource value: 0x7f08062b
			public const int vehicle_id_txt_make = 2131232299;
			
			// aapt resource value: 0x7f08062c
			public const int vehicle_id_txt_mileage = 2131232300;
			
			// aapt resource value: 0x7f08062d
			public const int vehicle_id_txt_model = 2131232301;
			
			// aapt resource value: 0x7f08062e
			public const int vehicle_id_txt_model_year = 2131232302;
			
			// aapt resource value: 0x7f08062f
			public const int vehicle_id_txt_registration_number = 2131232303;
			
			// aapt resource value: 0x7f080630
			public const int vehicle_id_txt_seats = 2131232304;
			
			// aapt resource value: 0x7f080631
			public const int vehicle_id_txt_transmission = 2131232305;
			
			// aapt resource value: 0x7f080632
			public const int vehicle_id_txt_vehicle_type = 2131232306;
			
			// aapt resource value: 0x7f080633
			public const int vehicle_id_txt_vin = 2131232307;
			
			// aapt resource value: 0x7f080634
			public const int vg_container = 2131232308;
			
			// aapt resource value: 0x7f080636
			public const int vgContentCondition = 2131232310;
			
			// aapt resource value: 0x7f080637
			public const int vgContentCustomer = 2131232311;
			
			// aapt resource value: 0x7f080638
			public const int vgContentGallery = 2131232312;
			
			// aapt resource value: 0x7f080639
			public const int vgContentInclusion = 2131232313;
			
			// aapt resource value: 0x7f08063a
			public const int vgContentOption = 2131232314;
			
			// aapt resource value: 0x7f08063b
			public const int vgContentVehicle = 2131232315;
			
			// aapt resource value: 0x7f08063c
			public const int vgSectionCondition = 2131232316;
			
			// aapt resource value: 0x7f08063d
			public const int vgSectionCustomer = 2131232317;
			
			// aapt resource value: 0x7f08063e
			public const int vgSectionGallery = 2131232318;
			
			// aapt resource value: 0x7f08063f
			public const int vgSectionInclusion = 2131232319;
			
			// aapt resource value: 0x7f080640
			public const int vgSectionOption = 2131232320;
			
			// aapt resource value: 0x7f080641
			public const int vgSectionVehicle = 2131232321;
			
			// aapt resource value: 0x7f080642
			public const int view_pager = 2131232322;
			
			// aapt resource value: 0x7f080643
			public const int viewClickableArea = 2131232323;
			
			// aapt resource value: 0x7f080644
			public const int viewContainerDateRange = 2131232324;
			
			// aapt resource value: 0x7f080645
			public const int viewpager = 2131232325;
			
			// aapt resource value: 0x7f080646
			public const int viewStepNavigation = 2131232326;
			
			// aapt resource value: 0x7f080647
			public const int vp_indicator = 2131232327;
			
			// aapt resource value: 0x7f080648
			public const int vp_pager = 2131232328;
			
			// aapt resource value: 0x7f08064a
			public const int vpg_review = 2131232330;
			
			// aapt resource value: 0x7f08064c
			public const int zxingFrame = 2131232332;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Integer
		{
			
			// aapt resource value: 0x7f080006
			public const int abc_config_activityDefaultDur = 2131296262;
			
			// aapt resource value: 0x7f080007
			public const int abc_config_activityShortDur = 2131296263;
			
			// aapt resource value: 0x7f080008
			public const int app_bar_elevation_anim_duration = 2131296264;
			
			// aapt resource value: 0x7f080009
			public const int bottom_sheet_slide_duration = 2131296265;
			
			// aapt resource value: 0x7f08000a
			public const int cancel_button_image_alpha = 2131296266;
			
			// aapt resource value: 0x7f08000b
			public const int config_tooltipAnimTime = 2131296267;
			
			// aapt resource value: 0x7f08000c
			public const int default_circle_indicator_orientation = 2131296268;
			
			// aapt resource value: 0x7f08000d
			public const int default_title_indicator_footer_indicator_style = 2131296269;
			
			// aapt resource value: 0x7f08000e
			public const int default_title_indicator_line_position = 2131296270;
			
			// aapt resource value: 0x7f08000f
			public const int default_underline_indicator_fade_delay = 2131296271;
			
			// aapt resource value: 0x7f080010
			public const int default_underline_indicator_fade_length = 2131296272;
			
			// aapt resource value: 0x7f080011
			public const int design_snackbar_text_max_lines = 2131296273;
			
			// aapt resource value: 0x7f080012
			public const int design_tab_indicator_anim_duration_ms = 2131296274;
			
			// aapt resource value: 0x7f080013
			public const int google_play_services_version = 2131296275;
			
			// aapt resource value: 0x7f080014
			public const int hide_password_duration = 2131296276;
			
			// aapt resource value: 0x7f080000
			public const int ImageListColumn = 2131296256;
			
			// aapt resource value: 0x7f080001
			public const int LandingMenuColumn = 2131296257;
			
			// aapt resource value: 0x7f080002
			public const int MinGridItem = 2131296258;
			
			// aapt resource value: 0x7f080003
			public const int MinTextAreaLines = 2131296259;
			
			// aapt resource value: 0x7f080015
			public const int mtrl_btn_anim_delay_ms = 2131296277;
			
			// aapt resource value: 0x7f080016
			public const int mtrl_btn_anim_duration_ms = 2131296278;
			
			// aapt resource value: 0x7f080017
			public const int mtrl_chip_anim_duration = 2131296279;
			
			// aapt resource value: 0x7f080018
			public const int mtrl_tab_indicator_anim_duration_ms = 2131296280;
			
			// aapt resource value: 0x7f080019
			public const int recycler_column = 2131296281;
			
			// aapt resource value: 0x7f080004
			public const int SettingMenuColumn = 2131296260;
			
			// aapt resource value: 0x7f08001a
			public const int show_password_duration = 2131296282;
			
			// aapt resource value: 0x7f08001b
			public const int status_bar_notification_info_maxnum = 2131296283;
			
			// aapt resource value: 0x7f080005
			public const int SupplierViewColumn = 2131296261;
			
			// aapt resource value: 0x7f09001c
			public const int grid_span_size = 2131296284;
			
			// aapt resource value: 0x7f09001d
			public const int menu_item_span_count = 2131296285;
			
			// aapt resource value: 0x7f09001e
			public const int menu_landing_span_count = 2131296286;
			
			// aapt resource value: 0x7f09001f
			public const int number_of_grid_columns = 2131296287;
			
			// aapt resource value: 0x7f090020
			public const int span_count = 2131296288;
			
			// aapt resource value: 0x7f090021
			public const int textAreaMinLines = 2131296289;
			
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer()
			{
			}
		}
		
		public class Interpolator
		{
			
			// aapt resource value: 0x7f090000
			public const int mtrl_fast_out_linear_in = 2131361792;
			
			// aapt resource value: 0x7f090001
			public const int mtrl_fast_out_slow_in = 2131361793;
			
			// aapt resource value: 0x7f090002
			public const int mtrl_linear = 2131361794;
			
			// aapt resource value: 0x7f090003
			public const int mtrl_linear_out_slow_in = 2131361795;
			
			static Interpolator()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator()
			{
			}
		}
		
		public class Layout
		{
			
			// aapt resource value: 0x7f0a0000
			public const int abc_action_bar_title_item = 2131427328;
			
			// aapt resource value: 0x7f0a0001
			public const int abc_action_bar_up_container = 2131427329;
			
			// aapt resource value: 0x7f0a0002
			public const int abc_action_menu_item_layout = 2131427330;
			
			// aapt resource value: 0x7f0a0003
			public const int abc_action_menu_layout = 2131427331;
			
			// aapt resource value: 0x7f0a0004
			public const int abc_action_mode_bar = 2131427332;
			
			// aapt resource value: 0x7f0a0005
			public const int abc_action_mode_close_item_material = 2131427333;
			
			// aapt resource value: 0x7f0a0006
			public const int abc_activity_chooser_view = 2131427334;
			
			// aapt resource value: 0x7f0a0007
			public const int abc_activity_chooser_view_list_item = 2131427335;
			
			// aapt resource value: 0x7f0a0008
			public const int abc_alert_dialog_button_bar_material = 2131427336;
			
			// aapt resource value: 0x7f0a0009
			public const int abc_alert_dialog_material = 2131427337;
			
			// aapt resource value: 0x7f0a000a
			public const int abc_alert_dialog_title_material = 2131427338;
			
			// aapt resource value: 0x7f0a000b
			public const int abc_cascading_menu_item_layout = 2131427339;
			
			// aapt resource value: 0x7f0a000c
			public const int abc_dialog_title_material = 2131427340;
			
			// aapt resource value: 0x7f0a000d
			public const int abc_expanded_menu_layout = 2131427341;
			
			// aapt resource value: 0x7f0a000e
			public const int abc_list_menu_item_checkbox = 2131427342;
			
			// aapt resource value: 0x7f0a000f
			public const int abc_list_menu_item_icon = 2131427343;
			
			// aapt resource value: 0x7f0a0010
			public const int abc_list_menu_item_layout = 2131427344;
			
			// aapt resource value: 0x7f0a0011
			public const int abc_list_menu_item_radio = 2131427345;
			
			// aapt resource value: 0x7f0a0012
			public const int abc_popup_menu_header_item_layout = 2131427346;
			
			// aapt resource value: 0x7f0a0013
			public const int abc_popup_menu_item_layout = 2131427347;
			
			// aapt resource value: 0x7f0a0014
			public const int abc_screen_content_include = 2131427348;
			
			// aapt resource value: 0x7f0a0015
			public const int abc_screen_simple = 2131427349;
			
			// aapt resource value: 0x7f0a0016
			public const int abc_screen_simple_overlay_action_mode = 2131427350;
			
			// aapt resource value: 0x7f0a0017
			public const int abc_screen_toolbar = 2131427351;
			
			// aapt resource value: 0x7f0a0018
			public const int abc_search_dropdown_item_icons_2line = 2131427352;
			
			// aapt resource value: 0x7f0a0019
			public const int abc_search_view = 2131427353;
			
			// aapt resource value: 0x7f0a001a
			public const int abc_select_dialog_material = 2131427354;
			
			// aapt resource value: 0x7f0a001b
			public const int abc_tooltip = 2131427355;
			
			// aapt resource value: 0x7f0a001c
			public const int activity_main = 2131427356;
			
			// aapt resource value: 0x7f0a001d
			public const int checkbox_item = 2131427357;
			
			// aapt resource value: 0x7f0a001e
			public const int default_tooltip_content = 2131427358;
			
			// aapt resource value: 0x7f0a001f
			public const int default_tooltip_ohlc_content = 2131427359;
			
			// aapt resource value: 0x7f0a0020
			public const int default_tooltip_scatter_bubble_content = 2131427360;
			
			// aapt resource value: 0x7f0a0021
			public const int default_tooltip_scatter_content = 2131427361;
			
			// aapt resource value: 0x7f0a0022
			public const int default_trackball_content = 2131427362;
			
			// aapt resource value: 0x7f0a0023
			public const int default_trackball_item_content = 2131427363;
			
			// aapt resource value: 0x7f0a0024
			public const int design_bottom_navigation_item = 2131427364;
			
			// aapt resource value: 0x7f0a0025
			public const int design_bottom_sheet_dialog = 2131427365;
			
			// aapt resource value: 0x7f0a0026
			public const int design_layout_snackbar = 2131427366;
			
			// aapt resource value: 0x7f0a0027
			public const int design_layout_snackbar_include = 2131427367;
			
			// aapt resource value: 0x7f0a0028
			public const int design_layout_tab_icon = 2131427368;
			
			// aapt resource value: 0x7f0a0029
			public const int design_layout_tab_text = 2131427369;
			
			// aapt resource value: 0x7f0a002a
			public const int design_menu_item_action_area = 2131427370;
			
			// aapt resource value: 0x7f0a002b
			public const int design_navigation_item = 2131427371;
			
			// aapt resource value: 0x7f0a002c
			public const int design_navigation_item_header = 2131427372;
			
			// aapt resource value: 0x7f0a002d
			public const int design_navigation_item_separator = 2131427373;
			
			// aapt resource value: 0x7f0a002e
			public const int design_navigation_item_subheader = 2131427374;
			
			// aapt resource value: 0x7f0a002f
			public const int design_navigation_menu = 2131427375;
			
			// aapt resource value: 0x7f0a0030
			public const int design_navigation_menu_item = 2131427376;
			
			// aapt resource value: 0x7f0a0031
			public const int design_text_input_password_icon = 2131427377;
			
			// aapt resource value: 0x7f0a0032
			public const int dialog_alert = 2131427378;
			
			// aapt resource value: 0x7f0a0033
			public const int dialog_appraisal_history = 2131427379;
			
			// aapt resource value: 0x7f0a0034
			public const int dialog_damage_summary = 2131427380;
			
			// aapt resource value: 0x7f0a0035
			public const int dialog_default = 2131427381;
			
			// aapt resource value: 0x7f0a0036
			public const int dialog_error = 2131427382;
			
			// aapt resource value: 0x7f0a0037
			public const int dialog_glass_guide_form = 2131427383;
			
			// aapt resource value: 0x7f0a0038
			public const int dialog_glass_guide_grid = 2131427384;
			
			// aapt resource value: 0x7f0a0039
			public const int dialog_glass_guide_price_grid = 2131427385;
			
			// aapt resource value: 0x7f0a003a
			public const int dialog_inclusion = 2131427386;
			
			// aapt resource value: 0x7f0a003b
			public const int dialog_inclusion_summary = 2131427387;
			
			// aapt resource value: 0x7f0a003c
			public const int dialog_mechanical_note = 2131427388;
			
			// aapt resource value: 0x7f0a003d
			public const int dialog_option = 2131427389;
			
			// aapt resource value: 0x7f0a003e
			public const int dialog_option_location = 2131427390;
			
			// aapt resource value: 0x7f0a003f
			public const int dialog_option_summary = 2131427391;
			
			// aapt resource value: 0x7f0a0040
			public const int dialog_progress = 2131427392;
			
			// aapt resource value: 0x7f0a0045
			public const int dialog_redbook_price_grid = 2131427397;
			
			// aapt resource value: 0x7f0a0041
			public const int dialog_red_book_direct = 2131427393;
			
			// aapt resource value: 0x7f0a0042
			public const int dialog_red_book_direct_grid = 2131427394;
			
			// aapt resource value: 0x7f0a0043
			public const int dialog_red_book_form = 2131427395;
			
			// aapt resource value: 0x7f0a0044
			public const int dialog_red_book_grid = 2131427396;
			
			// aapt resource value: 0x7f0a0046
			public const int dialog_search_appraisal = 2131427398;
			
			// aapt resource value: 0x7f0a0047
			public const int dialog_search_customer = 2131427399;
			
			// aapt resource value: 0x7f0a0048
			public const int dialog_search_customer_grid = 2131427400;
			
			// aapt resource value: 0x7f0a0049
			public const int dialog_search_organisation = 2131427401;
			
			// aapt resource value: 0x7f0a004a
			public const int dialog_service_history = 2131427402;
			
			// aapt resource value: 0x7f0a004b
			public const int dialog_setting_inclusion = 2131427403;
			
			// aapt resource value: 0x7f0a004c
			public const int dialog_setting_option = 2131427404;
			
			// aapt resource value: 0x7f0a004d
			public const int dialog_street_address = 2131427405;
			
			// aapt resource value: 0x7f0a004e
			public const int dialog_supplier_config = 2131427406;
			
			// aapt resource value: 0x7f0a004f
			public const int dialog_supplier_offer = 2131427407;
			
			// aapt resource value: 0x7f0a0050
			public const int dialog_total_price_info = 2131427408;
			
			// aapt resource value: 0x7f0a0051
			public const int dialog_user_config = 2131427409;
			
			// aapt resource value: 0x7f0a0052
			public const int dialog_vehicle_warranty = 2131427410;
			
			// aapt resource value: 0x7f0a0053
			public const int dialog_vin_link = 2131427411;
			
			// aapt resource value: 0x7f0a0054
			public const int dialog_vin_link_grid = 2131427412;
			
			// aapt resource value: 0x7f0a0055
			public const int drawer_blur_fade_layer = 2131427413;
			
			// aapt resource value: 0x7f0a0056
			public const int drop_down_item = 2131427414;
			
			// aapt resource value: 0x7f0a0057
			public const int fragment_all_appraisal = 2131427415;
			
			// aapt resource value: 0x7f0a0058
			public const int fragment_change_password = 2131427416;
			
			// aapt resource value: 0x7f0a0059
			public const int fragment_completion_page = 2131427417;
			
			// aapt resource value: 0x7f0a005a
			public const int fragment_condition_description = 2131427418;
			
			// aapt resource value: 0x7f0a005b
			public const int fragment_customer_detail_page = 2131427419;
			
			// aapt resource value: 0x7f0a005c
			public const int fragment_dealer_configuration = 2131427420;
			
			// aapt resource value: 0x7f0a005d
			public const int fragment_empty = 2131427421;
			
			// aapt resource value: 0x7f0a005e
			public const int fragment_exterior_condition = 2131427422;
			
			// aapt resource value: 0x7f0a005f
			public const int fragment_exterior_page = 2131427423;
			
			// aapt resource value: 0x7f0a0060
			public const int fragment_exterior_sub = 2131427424;
			
			// aapt resource value: 0x7f0a0061
			public const int fragment_following_appraisal = 2131427425;
			
			// aapt resource value: 0x7f0a0062
			public const int fragment_forgot_password = 2131427426;
			
			// aapt resource value: 0x7f0a0064
			public const int fragment_images_page = 2131427428;
			
			// aapt resource value: 0x7f0a0063
			public const int fragment_image_detail_page = 2131427427;
			
			// aapt resource value: 0x7f0a0065
			public const int fragment_inclusion_option = 2131427429;
			
			// aapt resource value: 0x7f0a0066
			public const int fragment_inclusion_page = 2131427430;
			
			// aapt resource value: 0x7f0a0067
			public const int fragment_insights = 2131427431;
			
			// aapt resource value: 0x7f0a0068
			public const int fragment_interior_condition = 2131427432;
			
			// aapt resource value: 0x7f0a0069
			public const int fragment_interior_page = 2131427433;
			
			// aapt resource value: 0x7f0a006a
			public const int fragment_interior_sub = 2131427434;
			
			// aapt resource value: 0x7f0a006b
			public const int fragment_landing = 2131427435;
			
			// aapt resource value: 0x7f0a006c
			public const int fragment_login = 2131427436;
			
			// aapt resource value: 0x7f0a006d
			public const int fragment_mechanical_cost = 2131427437;
			
			// aapt resource value: 0x7f0a006e
			public const int fragment_menu = 2131427438;
			
			// aapt resource value: 0x7f0a006f
			public const int fragment_new_appraisal_customer = 2131427439;
			
			// aapt resource value: 0x7f0a0070
			public const int fragment_new_appraisal_encumbrance = 2131427440;
			
			// aapt resource value: 0x7f0a0071
			public const int fragment_new_appraisal_vehicle = 2131427441;
			
			// aapt resource value: 0x7f0a0072
			public const int fragment_new_appraisal_warranty = 2131427442;
			
			// aapt resource value: 0x7f0a0073
			public const int fragment_notification_setup = 2131427443;
			
			// aapt resource value: 0x7f0a0074
			public const int fragment_option_detail_sub_page = 2131427444;
			
			// aapt resource value: 0x7f0a0075
			public const int fragment_option_page = 2131427445;
			
			// aapt resource value: 0x7f0a0076
			public const int fragment_option_type_category_page = 2131427446;
			
			// aapt resource value: 0x7f0a0077
			public const int fragment_overview_page = 2131427447;
			
			// aapt resource value: 0x7f0a0078
			public const int fragment_pdf_viewer = 2131427448;
			
			// aapt resource value: 0x7f0a0079
			public const int fragment_photo_viewer = 2131427449;
			
			// aapt resource value: 0x7f0a007a
			public const int fragment_price = 2131427450;
			
			// aapt resource value: 0x7f0a007b
			public const int fragment_quick_go = 2131427451;
			
			// aapt resource value: 0x7f0a007c
			public const int fragment_quick_go_ocr = 2131427452;
			
			// aapt resource value: 0x7f0a007d
			public const int fragment_report_schedule = 2131427453;
			
			// aapt resource value: 0x7f0a007e
			public const int fragment_report_schedule_details = 2131427454;
			
			// aapt resource value: 0x7f0a007f
			public const int fragment_retrieve = 2131427455;
			
			// aapt resource value: 0x7f0a0080
			public const int fragment_retrieve_pending_page = 2131427456;
			
			// aapt resource value: 0x7f0a0081
			public const int fragment_retrieve_recent_page = 2131427457;
			
			// aapt resource value: 0x7f0a0082
			public const int fragment_retrieve_search_page = 2131427458;
			
			// aapt resource value: 0x7f0a0083
			public const int fragment_review = 2131427459;
			
			// aapt resource value: 0x7f0a0084
			public const int fragment_setting = 2131427460;
			
			// aapt resource value: 0x7f0a0085
			public const int fragment_setting_condition = 2131427461;
			
			// aapt resource value: 0x7f0a0086
			public const int fragment_setting_external = 2131427462;
			
			// aapt resource value: 0x7f0a0087
			public const int fragment_setting_general = 2131427463;
			
			// aapt resource value: 0x7f0a0088
			public const int fragment_setting_images = 2131427464;
			
			// aapt resource value: 0x7f0a0089
			public const int fragment_setting_inclusion = 2131427465;
			
			// aapt resource value: 0x7f0a008a
			public const int fragment_setting_notification_on_users = 2131427466;
			
			// aapt resource value: 0x7f0a008b
			public const int fragment_setting_option = 2131427467;
			
			// aapt resource value: 0x7f0a008c
			public const int fragment_setting_pricing = 2131427468;
			
			// aapt resource value: 0x7f0a008d
			public const int fragment_setting_report_schedule_on_users = 2131427469;
			
			// aapt resource value: 0x7f0a008e
			public const int fragment_setting_soft_lock = 2131427470;
			
			// aapt resource value: 0x7f0a008f
			public const int fragment_setting_supplier_config = 2131427471;
			
			// aapt resource value: 0x7f0a0090
			public const int fragment_setting_supplier_details = 2131427472;
			
			// aapt resource value: 0x7f0a0091
			public const int fragment_setting_user_config = 2131427473;
			
			// aapt resource value: 0x7f0a0092
			public const int fragment_setting_user_details = 2131427474;
			
			// aapt resource value: 0x7f0a0093
			public const int fragment_splash = 2131427475;
			
			// aapt resource value: 0x7f0a0094
			public const int fragment_supplier = 2131427476;
			
			// aapt resource value: 0x7f0a0095
			public const int fragment_supplier_details = 2131427477;
			
			// aapt resource value: 0x7f0a0096
			public const int fragment_test = 2131427478;
			
			// aapt resource value: 0x7f0a0097
			public const int fragment_valuation_page = 2131427479;
			
			// aapt resource value: 0x7f0a0098
			public const int fragment_vehicle_condition = 2131427480;
			
			// aapt resource value: 0x7f0a0099
			public const int fragment_vehicle_identification = 2131427481;
			
			// aapt resource value: 0x7f0a009a
			public const int hockeyapp_activity_expiry_info = 2131427482;
			
			// aapt resource value: 0x7f0a009b
			public const int hockeyapp_activity_feedback = 2131427483;
			
			// aapt resource value: 0x7f0a009c
			public const int hockeyapp_activity_login = 2131427484;
			
			// aapt resource value: 0x7f0a009d
			public const int hockeyapp_activity_update = 2131427485;
			
			// aapt resource value: 0x7f0a009e
			public const int hockeyapp_fragment_update = 2131427486;
			
			// aapt resource value: 0x7f0a009f
			public const int hockeyapp_view_feedback_message = 2131427487;
			
			// aapt resource value: 0x7f0a00a0
			public const int layout_autocomplete_small_textfield = 2131427488;
			
			// aapt resource value: 0x7f0a00a1
			public const int layout_autocomplete_textfield = 2131427489;
			
			// aapt resource value: 0x7f0a00a2
			public const int layout_date_picker_field = 2131427490;
			
			// aapt resource value: 0x7f0a00a3
			public const int layout_drop_down_field = 2131427491;
			
			// aapt resource value: 0x7f0a00a4
			public const int layout_image = 2131427492;
			
			// aapt resource value: 0x7f0a00a5
			public const int layout_image_textfield = 2131427493;
			
			// aapt resource value: 0x7f0a00a6
			public const int layout_interactive_view = 2131427494;
			
			// aapt resource value: 0x7f0a00a7
			public const int layout_number_selection_view = 2131427495;
			
			// aapt resource value: 0x7f0a00a8
			public const int layout_search_textfield = 2131427496;
			
			// aapt resource value: 0x7f0a00a9
			public const int layout_small_text_field = 2131427497;
			
			// aapt resource value: 0x7f0a00aa
			public const int layout_step_navigation = 2131427498;
			
			// aapt resource value: 0x7f0a00ab
			public const int layout_textfield = 2131427499;
			
			// aapt resource value: 0x7f0a00ac
			public const int layout_toolbar = 2131427500;
			
			// aapt resource value: 0x7f0a00ad
			public const int legend_item_view = 2131427501;
			
			// aapt resource value: 0x7f0a00ae
			public const int mtrl_layout_snackbar = 2131427502;
			
			// aapt resource value: 0x7f0a00af
			public const int mtrl_layout_snackbar_include = 2131427503;
			
			// aapt resource value: 0x7f0a00b0
			public const int navigation_drawer_content = 2131427504;
			
			// aapt resource value: 0x7f0a00b1
			public const int navigation_item_view = 2131427505;
			
			// aapt resource value: 0x7f0a00b2
			public const int notification_action = 2131427506;
			
			// aapt resource value: 0x7f0a00b3
			public const int notification_action_tombstone = 2131427507;
			
			// aapt resource value: 0x7f0a00b4
			public const int notification_media_action = 2131427508;
			
			// aapt resource value: 0x7f0a00b5
			public const int notification_media_cancel_action = 2131427509;
			
			// aapt resource value: 0x7f0a00b6
			public const int notification_template_big_media = 2131427510;
			
			// aapt resource value: 0x7f0a00b7
			public const int notification_template_big_media_custom = 2131427511;
			
			// aapt resource value: 0x7f0a00b8
			public const int notification_template_big_media_narrow = 2131427512;
			
			// aapt resource value: 0x7f0a00b9
			public const int notification_template_big_media_narrow_custom = 2131427513;
			
			// aapt resource value: 0x7f0a00ba
			public const int notification_template_custom_big = 2131427514;
			
			// aapt resource value: 0x7f0a00bb
			public const int notification_template_icon_group = 2131427515;
			
			// aapt resource value: 0x7f0a00bc
			public const int notification_template_lines_media = 2131427516;
			
			// aapt resource value: 0x7f0a00bd
			public const int notification_template_media = 2131427517;
			
			// aapt resource value: 0x7f0a00be
			public const int notification_template_media_custom = 2131427518;
			
			// aapt resource value: 0x7f0a00bf
			public const int notification_template_part_chronometer = 2131427519;
			
			// aapt resource value: 0x7f0a00c0
			public const int notification_template_part_time = 2131427520;
			
			// aapt resource value: 0x7f0a00c1
			public const int ohlc_trackball_item_content = 2131427521;
			
			// aapt resource value: 0x7f0a00c2
			public const int pager_image = 2131427522;
			
			// aapt resource value: 0x7f0a00c3
			public const int radchartbase = 2131427523;
			
			// aapt resource value: 0x7f0a00c4
			public const int radlegendcontrol = 2131427524;
			
			// aapt resource value: 0x7f0a00c5
			public const int range_trackball_item_content = 2131427525;
			
			// aapt resource value: 0x7f0a00c6
			public const int recycler_appraisal_item = 2131427526;
			
			// aapt resource value: 0x7f0a00c7
			public const int recycler_bid_price_item = 2131427527;
			
			// aapt resource value: 0x7f0a00c8
			public const int recycler_customer_empty = 2131427528;
			
			// aapt resource value: 0x7f0a00c9
			public const int recycler_customer_footer = 2131427529;
			
			// aapt resource value: 0x7f0a00ca
			public const int recycler_customer_header = 2131427530;
			
			// aapt resource value: 0x7f0a00cb
			public const int recycler_customer_item = 2131427531;
			
			// aapt resource value: 0x7f0a00cc
			public const int recycler_damage_summary_footer = 2131427532;
			
			// aapt resource value: 0x7f0a00cd
			public const int recycler_damage_summary_header = 2131427533;
			
			// aapt resource value: 0x7f0a00ce
			public const int recycler_damage_summary_item = 2131427534;
			
			// aapt resource value: 0x7f0a00cf
			public const int recycler_glass_guide_empty = 2131427535;
			
			// aapt resource value: 0x7f0a00d0
			public const int recycler_glass_guide_footer = 2131427536;
			
			// aapt resource value: 0x7f0a00d1
			public const int recycler_glass_guide_header = 2131427537;
			
			// aapt resource value: 0x7f0a00d2
			public const int recycler_glass_guide_item = 2131427538;
			
			// aapt resource value: 0x7f0a00d3
			public const int recycler_glass_guide_price_empty = 2131427539;
			
			// aapt resource value: 0x7f0a00d4
			public const int recycler_glass_guide_price_footer = 2131427540;
			
			// aapt resource value: 0x7f0a00d5
			public const int recycler_glass_guide_price_header = 2131427541;
			
			// aapt resource value: 0x7f0a00d6
			public const int recycler_glass_guide_price_item = 2131427542;
			
			// aapt resource value: 0x7f0a00d7
			public const int recycler_images_item = 2131427543;
			
			// aapt resource value: 0x7f0a00d8
			public const int recycler_inclusion_item = 2131427544;
			
			// aapt resource value: 0x7f0a00d9
			public const int recycler_inclusion_summary_footer = 2131427545;
			
			// aapt resource value: 0x7f0a00da
			public const int recycler_inclusion_summary_header = 2131427546;
			
			// aapt resource value: 0x7f0a00db
			public const int recycler_inclusion_summary_item = 2131427547;
			
			// aapt resource value: 0x7f0a00dc
			public const int recycler_insight = 2131427548;
			
			// aapt resource value: 0x7f0a00dd
			public const int recycler_insight_footer = 2131427549;
			
			// aapt resource value: 0x7f0a00de
			public const int recycler_insight_header = 2131427550;
			
			// aapt resource value: 0x7f0a00df
			public const int recycler_insight_report_footer = 2131427551;
			
			// aapt resource value: 0x7f0a00e0
			public const int recycler_insight_report_header = 2131427552;
			
			// aapt resource value: 0x7f0a00e1
			public const int recycler_insight_report_item = 2131427553;
			
			// aapt resource value: 0x7f0a00e2
			public const int recycler_landing_menu_item = 2131427554;
			
			// aapt resource value: 0x7f0a00e3
			public const int recycler_menu_item = 2131427555;
			
			// aapt resource value: 0x7f0a00e4
			public const int recycler_option_detail_footer = 2131427556;
			
			// aapt resource value: 0x7f0a00e5
			public const int recycler_option_detail_item = 2131427557;
			
			// aapt resource value: 0x7f0a00e6
			public const int recycler_option_detail_list = 2131427558;
			
			// aapt resource value: 0x7f0a00e7
			public const int recycler_option_item = 2131427559;
			
			// aapt resource value: 0x7f0a00e8
			public const int recycler_option_summary_footer = 2131427560;
			
			// aapt resource value: 0x7f0a00e9
			public const int recycler_option_summary_header = 2131427561;
			
			// aapt resource value: 0x7f0a00ea
			public const int recycler_option_summary_item = 2131427562;
			
			// aapt resource value: 0x7f0a00eb
			public const int recycler_option_type_category_item = 2131427563;
			
			// aapt resource value: 0x7f0a00f3
			public const int recycler_redbook_price_empty = 2131427571;
			
			// aapt resource value: 0x7f0a00f4
			public const int recycler_redbook_price_footer = 2131427572;
			
			// aapt resource value: 0x7f0a00f5
			public const int recycler_redbook_price_header = 2131427573;
			
			// aapt resource value: 0x7f0a00f6
			public const int recycler_redbook_price_item = 2131427574;
			
			// aapt resource value: 0x7f0a00ec
			public const int recycler_red_book_direct_footer = 2131427564;
			
			// aapt resource value: 0x7f0a00ed
			public const int recycler_red_book_direct_header = 2131427565;
			
			// aapt resource value: 0x7f0a00ee
			public const int recycler_red_book_direct_item = 2131427566;
			
			// aapt resource value: 0x7f0a00ef
			public const int recycler_red_book_empty = 2131427567;
			
			// aapt resource value: 0x7f0a00f0
			public const int recycler_red_book_footer = 2131427568;
			
			// aapt resource value: 0x7f0a00f1
			public const int recycler_red_book_header = 2131427569;
			
			// aapt resource value: 0x7f0a00f2
			public const int recycler_red_book_item = 2131427570;
			
			// aapt resource value: 0x7f0a00f7
			public const int recycler_report_schedule_summary = 2131427575;
			
			// aapt resource value: 0x7f0a00f8
			public const int recycler_retrieve_pending_item = 2131427576;
			
			// aapt resource value: 0x7f0a00f9
			public const int recycler_retrieve_recent_item = 2131427577;
			
			// aapt resource value: 0x7f0a00fa
			public const int recycler_retrieve_search_item = 2131427578;
			
			// aapt resource value: 0x7f0a00fb
			public const int recycler_service_history_empty = 2131427579;
			
			// aapt resource value: 0x7f0a00fc
			public const int recycler_service_history_footer = 2131427580;
			
			// aapt resource value: 0x7f0a00fd
			public const int recycler_service_history_header = 2131427581;
			
			// aapt resource value: 0x7f0a00fe
			public const int recycler_service_history_item = 2131427582;
			
			// aapt resource value: 0x7f0a00ff
			public const int recycler_setting_condition_item = 2131427583;
			
			// aapt resource value: 0x7f0a0100
			public const int recycler_setting_condition_subitem = 2131427584;
			
			// aapt resource value: 0x7f0a0101
			public const int recycler_setting_external_item = 2131427585;
			
			// aapt resource value: 0x7f0a0102
			public const int recycler_setting_image_item = 2131427586;
			
			// aapt resource value: 0x7f0a0103
			public const int recycler_setting_inclusion_item = 2131427587;
			
			// aapt resource value: 0x7f0a0104
			public const int recycler_setting_item = 2131427588;
			
			// aapt resource value: 0x7f0a0105
			public const int recycler_setting_lock_manager_item = 2131427589;
			
			// aapt resource value: 0x7f0a0106
			public const int recycler_setting_option_item = 2131427590;
			
			// aapt resource value: 0x7f0a0107
			public const int recycler_setting_option_subitem = 2131427591;
			
			// aapt resource value: 0x7f0a0108
			public const int recycler_setting_user_item = 2131427592;
			
			// aapt resource value: 0x7f0a0109
			public const int recycler_step_item = 2131427593;
			
			// aapt resource value: 0x7f0a010a
			public const int recycler_supplier_appraisal_item = 2131427594;
			
			// aapt resource value: 0x7f0a010b
			public const int recycler_supplier_condition_item = 2131427595;
			
			// aapt resource value: 0x7f0a010c
			public const int recycler_supplier_image_item = 2131427596;
			
			// aapt resource value: 0x7f0a010d
			public const int recycler_supplier_inclusion_item = 2131427597;
			
			// aapt resource value: 0x7f0a010e
			public const int recycler_supplier_offer_item = 2131427598;
			
			// aapt resource value: 0x7f0a010f
			public const int recycler_supplier_option_item = 2131427599;
			
			// aapt resource value: 0x7f0a0110
			public const int recycler_user_item = 2131427600;
			
			// aapt resource value: 0x7f0a0111
			public const int recycler_vin_link_footer = 2131427601;
			
			// aapt resource value: 0x7f0a0112
			public const int recycler_vin_link_header = 2131427602;
			
			// aapt resource value: 0x7f0a0113
			public const int recycler_vin_link_item = 2131427603;
			
			// aapt resource value: 0x7f0a0114
			public const int recycler_warranty_item = 2131427604;
			
			// aapt resource value: 0x7f0a0115
			public const int scrollview_scrollbars = 2131427605;
			
			// aapt resource value: 0x7f0a0116
			public const int select_dialog_item_material = 2131427606;
			
			// aapt resource value: 0x7f0a0117
			public const int select_dialog_multichoice_material = 2131427607;
			
			// aapt resource value: 0x7f0a0118
			public const int select_dialog_singlechoice_material = 2131427608;
			
			// aapt resource value: 0x7f0a0119
			public const int signature_pad_layout = 2131427609;
			
			// aapt resource value: 0x7f0a011a
			public const int support_simple_spinner_dropdown_item = 2131427610;
			
			// aapt resource value: 0x7f0a011b
			public const int tab_item_view = 2131427611;
			
			// aapt resource value: 0x7f0a011c
			public const int tooltip_container = 2131427612;
			
			// aapt resource value: 0x7f0a011d
			public const int trackball_container = 2131427613;
			
			// aapt resource value: 0x7f0a011e
			public const int trial_message = 2131427614;
			
			// aapt resource value: 0x7f0a011f
			public const int zxingscanneractivitylayout = 2131427615;
			
			// aapt resource value: 0x7f0a0120
			public const int zxingscannerfragmentlayout = 2131427616;
			
			// aapt resource value: 0x7f0b0121
			public const int adapter_insights_logged_in = 2131427617;
			
			// aapt resource value: 0x7f0b0122
			public const int appraisal_search_item = 2131427618;
			
			// aapt resource value: 0x7f0b0123
			public const int autocomplete_small_text_field = 2131427619;
			
			// aapt resource value: 0x7f0b0124
			public const int car_image_item = 2131427620;
			
			// aapt resource value: 0x7f0b0125
			public const int Cell_Appraiser_Settings = 2131427621;
			
			// aapt resource value: 0x7f0b0126
			public const int cell_insight_empty = 2131427622;
			
			// aapt resource value: 0x7f0b0127
			public const int completion_page_fragment = 2131427623;
			
			// aapt resource value: 0x7f0b0128
			public const int component_dropdown_field = 2131427624;
			
			// aapt resource value: 0x7f0b0129
			public const int content_hero_image = 2131427625;
			
			// aapt resource value: 0x7f0b012a
			public const int content_insight_report_footer = 2131427626;
			
			// aapt resource value: 0x7f0b012b
			public const int content_insight_report_header = 2131427627;
			
			// aapt resource value: 0x7f0b012c
			public const int content_supplier = 2131427628;
			
			// aapt resource value: 0x7f0b012d
			public const int control_autocomplete_text_field_view = 2131427629;
			
			// aapt resource value: 0x7f0b012e
			public const int custom_glassguide_price_footer = 2131427630;
			
			// aapt resource value: 0x7f0b012f
			public const int custom_glassguide_price_header = 2131427631;
			
			// aapt resource value: 0x7f0b0130
			public const int custom_image_text_field = 2131427632;
			
			// aapt resource value: 0x7f0b0131
			public const int custom_number_selection = 2131427633;
			
			// aapt resource value: 0x7f0b0132
			public const int custom_redbook_price_footer = 2131427634;
			
			// aapt resource value: 0x7f0b0133
			public const int custom_redbook_price_grid = 2131427635;
			
			// aapt resource value: 0x7f0b0134
			public const int custom_redbook_price_header = 2131427636;
			
			// aapt resource value: 0x7f0b0135
			public const int custom_total_price_info = 2131427637;
			
			// aapt resource value: 0x7f0b0136
			public const int customer_page_layout = 2131427638;
			
			// aapt resource value: 0x7f0b0137
			public const int CustomerHeaderView = 2131427639;
			
			// aapt resource value: 0x7f0b0138
			public const int dialog_button_one = 2131427640;
			
			// aapt resource value: 0x7f0b0139
			public const int dialog_red_book = 2131427641;
			
			// aapt resource value: 0x7f0b013a
			public const int dialog_vehicle_warranty_info = 2131427642;
			
			// aapt resource value: 0x7f0b013b
			public const int dialog_vinlink_grid = 2131427643;
			
			// aapt resource value: 0x7f0b013c
			public const int dropdown_search_redbook_footer = 2131427644;
			
			// aapt resource value: 0x7f0b013d
			public const int dropdown_search_redbook_header = 2131427645;
			
			// aapt resource value: 0x7f0b013e
			public const int empty_view = 2131427646;
			
			// aapt resource value: 0x7f0b013f
			public const int Encumbrance_Page_Screen = 2131427647;
			
			// aapt resource value: 0x7f0b0140
			public const int fragment_customer = 2131427648;
			
			// aapt resource value: 0x7f0b0141
			public const int Fragment_Notification_Setup = 2131427649;
			
			// aapt resource value: 0x7f0b0142
			public const int fragment_option_detail_list = 2131427650;
			
			// aapt resource value: 0x7f0b0143
			public const int fragment_page_recent = 2131427651;
			
			// aapt resource value: 0x7f0b0144
			public const int fragment_pending_page = 2131427652;
			
			// aapt resource value: 0x7f0b0145
			public const int fragment_setting_external_lookup = 2131427653;
			
			// aapt resource value: 0x7f0b0146
			public const int fragment_setting_inclusions = 2131427654;
			
			// aapt resource value: 0x7f0b0147
			public const int fragment_setting_softlock = 2131427655;
			
			// aapt resource value: 0x7f0b0148
			public const int fragment_settings_damage_cost = 2131427656;
			
			// aapt resource value: 0x7f0b0149
			public const int fragment_settings_pricing = 2131427657;
			
			// aapt resource value: 0x7f0b014a
			public const int fragment_user_config = 2131427658;
			
			// aapt resource value: 0x7f0b014b
			public const int FragmentCondition = 2131427659;
			
			// aapt resource value: 0x7f0b014c
			public const int FragmentSettingSupplierConfig = 2131427660;
			
			// aapt resource value: 0x7f0b014d
			public const int FragmentSettingUserConfig = 2131427661;
			
			// aapt resource value: 0x7f0b014e
			public const int FragmentSettingUserDetail = 2131427662;
			
			// aapt resource value: 0x7f0b014f
			public const int GeneralPage = 2131427663;
			
			// aapt resource value: 0x7f0b0150
			public const int glassguide_empty_view = 2131427664;
			
			// aapt resource value: 0x7f0b0151
			public const int grid_vinlink = 2131427665;
			
			// aapt resource value: 0x7f0b0152
			public const int guiAppraisalInclusionSummaryDialog = 2131427666;
			
			// aapt resource value: 0x7f0b0153
			public const int guiAppraisalOptionSummaryDialog = 2131427667;
			
			// aapt resource value: 0x7f0b0154
			public const int guiclaim_dialog_location = 2131427668;
			
			// aapt resource value: 0x7f0b0155
			public const int guiclaim_item_category_option = 2131427669;
			
			// aapt resource value: 0x7f0b0156
			public const int guiclaim_item_damages_summary = 2131427670;
			
			// aapt resource value: 0x7f0b0157
			public const int guiclaim_item_inclusion_summary = 2131427671;
			
			// aapt resource value: 0x7f0b0158
			public const int guiclaim_item_option_summary = 2131427672;
			
			// aapt resource value: 0x7f0b0159
			public const int guiclaim_item_red_book = 2131427673;
			
			// aapt resource value: 0x7f0b015a
			public const int guiDamageSummaryDialog = 2131427674;
			
			// aapt resource value: 0x7f0b015b
			public const int guiRedBookDirectGridDialog = 2131427675;
			
			// aapt resource value: 0x7f0b015c
			public const int image_slot = 2131427676;
			
			// aapt resource value: 0x7f0b015d
			public const int image_view_pager_layout = 2131427677;
			
			// aapt resource value: 0x7f0b015e
			public const int images_page_fragment = 2131427678;
			
			// aapt resource value: 0x7f0b015f
			public const int inclusion_page_layout = 2131427679;
			
			// aapt resource value: 0x7f0b0160
			public const int inspections_warranties_layout = 2131427680;
			
			// aapt resource value: 0x7f0b0161
			public const int interactive_view = 2131427681;
			
			// aapt resource value: 0x7f0b0162
			public const int item_appraisal_result = 2131427682;
			
			// aapt resource value: 0x7f0b0163
			public const int item_appraisal_search_result = 2131427683;
			
			// aapt resource value: 0x7f0b0164
			public const int item_available_user = 2131427684;
			
			// aapt resource value: 0x7f0b0165
			public const int item_hero_image = 2131427685;
			
			// aapt resource value: 0x7f0b0166
			public const int item_insight_appraisal_placeholder = 2131427686;
			
			// aapt resource value: 0x7f0b0167
			public const int item_landing_menu = 2131427687;
			
			// aapt resource value: 0x7f0b0168
			public const int item_menu = 2131427688;
			
			// aapt resource value: 0x7f0b0169
			public const int item_menu_setting = 2131427689;
			
			// aapt resource value: 0x7f0b016a
			public const int item_my_appraisal = 2131427690;
			
			// aapt resource value: 0x7f0b016b
			public const int item_option_detail = 2131427691;
			
			// aapt resource value: 0x7f0b016c
			public const int item_option_type_category = 2131427692;
			
			// aapt resource value: 0x7f0b016d
			public const int item_price_bid = 2131427693;
			
			// aapt resource value: 0x7f0b016e
			public const int item_report_schedule = 2131427694;
			
			// aapt resource value: 0x7f0b016f
			public const int item_softlock = 2131427695;
			
			// aapt resource value: 0x7f0b0170
			public const int landing_fragment = 2131427696;
			
			// aapt resource value: 0x7f0b0171
			public const int layout_condition_image_description = 2131427697;
			
			// aapt resource value: 0x7f0b0172
			public const int layout_damage_summary_footer = 2131427698;
			
			// aapt resource value: 0x7f0b0173
			public const int layout_damage_summary_header = 2131427699;
			
			// aapt resource value: 0x7f0b0174
			public const int layout_dialog_glass_guide = 2131427700;
			
			// aapt resource value: 0x7f0b0175
			public const int layout_dialog_inclusion = 2131427701;
			
			// aapt resource value: 0x7f0b0176
			public const int layout_dialog_option = 2131427702;
			
			// aapt resource value: 0x7f0b0177
			public const int layout_dialog_redbook = 2131427703;
			
			// aapt resource value: 0x7f0b0178
			public const int layout_item_glass_guide_float = 2131427704;
			
			// aapt resource value: 0x7f0b0179
			public const int layout_item_redbook_float = 2131427705;
			
			// aapt resource value: 0x7f0b017a
			public const int layout_option_summary_footer = 2131427706;
			
			// aapt resource value: 0x7f0b017b
			public const int layout_option_summary_header = 2131427707;
			
			// aapt resource value: 0x7f0b017c
			public const int layout_report_content_item = 2131427708;
			
			// aapt resource value: 0x7f0b017d
			public const int layout_row_condition_sub_item = 2131427709;
			
			// aapt resource value: 0x7f0b017e
			public const int layout_row_condition_type = 2131427710;
			
			// aapt resource value: 0x7f0b017f
			public const int layout_sales_summary_footer = 2131427711;
			
			// aapt resource value: 0x7f0b0180
			public const int layout_sales_summary_header = 2131427712;
			
			// aapt resource value: 0x7f0b0181
			public const int LayoutPageVehicleIdentification = 2131427713;
			
			// aapt resource value: 0x7f0b0182
			public const int list_item_redbook_price = 2131427714;
			
			// aapt resource value: 0x7f0b0183
			public const int ListItemApprover = 2131427715;
			
			// aapt resource value: 0x7f0b0184
			public const int listview_general_item = 2131427716;
			
			// aapt resource value: 0x7f0b0185
			public const int menu_fragment = 2131427717;
			
			// aapt resource value: 0x7f0b0186
			public const int mOS_FragmentExterior = 2131427718;
			
			// aapt resource value: 0x7f0b0187
			public const int mOS_FragmentExteriorPage = 2131427719;
			
			// aapt resource value: 0x7f0b0188
			public const int mOS_FragmentExteriorSub = 2131427720;
			
			// aapt resource value: 0x7f0b0189
			public const int option_dialog = 2131427721;
			
			// aapt resource value: 0x7f0b018a
			public const int overview_page_layout = 2131427722;
			
			// aapt resource value: 0x7f0b018b
			public const int pager_supplier_all_appraisal = 2131427723;
			
			// aapt resource value: 0x7f0b018c
			public const int pager_supplier_following_appraisal = 2131427724;
			
			// aapt resource value: 0x7f0b018d
			public const int popup_glassguide_form = 2131427725;
			
			// aapt resource value: 0x7f0b018e
			public const int price = 2131427726;
			
			// aapt resource value: 0x7f0b018f
			public const int quick_go_page_layout = 2131427727;
			
			// aapt resource value: 0x7f0b0190
			public const int recyclerview_empty_view = 2131427728;
			
			// aapt resource value: 0x7f0b0191
			public const int recyclerview_optiondetail = 2131427729;
			
			// aapt resource value: 0x7f0b0192
			public const int redbook_empty_row = 2131427730;
			
			// aapt resource value: 0x7f0b0193
			public const int report_schedule_details = 2131427731;
			
			// aapt resource value: 0x7f0b0194
			public const int reset_password_fragment = 2131427732;
			
			// aapt resource value: 0x7f0b0195
			public const int RetrieveLayout = 2131427733;
			
			// aapt resource value: 0x7f0b0196
			public const int review_fragment = 2131427734;
			
			// aapt resource value: 0x7f0b0197
			public const int review_valuation_condition_page_layout = 2131427735;
			
			// aapt resource value: 0x7f0b0198
			public const int row_appraisal_supplier_offer = 2131427736;
			
			// aapt resource value: 0x7f0b0199
			public const int row_search_recent_item = 2131427737;
			
			// aapt resource value: 0x7f0b019a
			public const int row_setting_image_grid = 2131427738;
			
			// aapt resource value: 0x7f0b019b
			public const int row_setting_inclusion_grid = 2131427739;
			
			// aapt resource value: 0x7f0b019c
			public const int row_supplier_condition = 2131427740;
			
			// aapt resource value: 0x7f0b019d
			public const int row_supplier_image = 2131427741;
			
			// aapt resource value: 0x7f0b019e
			public const int row_supplier_inclusion = 2131427742;
			
			// aapt resource value: 0x7f0b019f
			public const int row_supplier_option = 2131427743;
			
			// aapt resource value: 0x7f0b01a0
			public const int screen_fragment_interior = 2131427744;
			
			// aapt resource value: 0x7f0b01a1
			public const int screen_supplier_details = 2131427745;
			
			// aapt resource value: 0x7f0b01a2
			public const int search_textfield = 2131427746;
			
			// aapt resource value: 0x7f0b01a3
			public const int SearchPageFragment = 2131427747;
			
			// aapt resource value: 0x7f0b01a4
			public const int SearchResultItem = 2131427748;
			
			// aapt resource value: 0x7f0b01a5
			public const int settings_option_item = 2131427749;
			
			// aapt resource value: 0x7f0b01a6
			public const int settings_option_item_apperance = 2131427750;
			
			// aapt resource value: 0x7f0b01a7
			public const int settings_option_list = 2131427751;
			
			// aapt resource value: 0x7f0b01a8
			public const int SettingSupplierDetails = 2131427752;
			
			// aapt resource value: 0x7f0b01a9
			public const int simple_dropdown_item_androids = 2131427753;
			
			// aapt resource value: 0x7f0b01aa
			public const int simple_list_item_single_choice = 2131427754;
			
			// aapt resource value: 0x7f0b01ab
			public const int simple_spinner_dropdown_item = 2131427755;
			
			// aapt resource value: 0x7f0b01ac
			public const int small_text_field = 2131427756;
			
			// aapt resource value: 0x7f0b01ad
			public const int task_empty_state = 2131427757;
			
			// aapt resource value: 0x7f0b01ae
			public const int text_field = 2131427758;
			
			// aapt resource value: 0x7f0b01af
			public const int User_Item_Screen = 2131427759;
			
			// aapt resource value: 0x7f0b01b0
			public const int valuer_page_item = 2131427760;
			
			// aapt resource value: 0x7f0b01b1
			public const int vehicle_image_page_layout = 2131427761;
			
			// aapt resource value: 0x7f0b01b2
			public const int view_interior_condition = 2131427762;
			
			// aapt resource value: 0x7f0b01b3
			public const int view_main_submenu_item = 2131427763;
			
			// aapt resource value: 0x7f0b01b4
			public const int view_main_toolbar = 2131427764;
			
			// aapt resource value: 0x7f0b01b5
			public const int VinLinkEmptyView = 2131427765;
			
			// aapt resource value: 0x7f0b01b6
			public const int VinLinkFooter = 2131427766;
			
			// aapt resource value: 0x7f0b01b7
			public const int VinLinkHeader = 2131427767;
			
			// aapt resource value: 0x7f0b01b8
			public const int warranty_item_layout = 2131427768;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public class Mipmap
		{
			
			// aapt resource value: 0x7f0d0000
			public const int ic_arrow_down_black = 2131558400;
			
			// aapt resource value: 0x7f0d0001
			public const int ic_arrow_up_black = 2131558401;
			
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Mipmap()
			{
			}
		}
		
		public class String
		{
			
			// aapt resource value: 0x7f0b0000
			public const int abc_action_bar_home_description = 2131492864;
			
			// aapt resource value: 0x7f0b0001
			public const int abc_action_bar_up_description = 2131492865;
			
			// aapt resource value: 0x7f0b0002
			public const int abc_action_menu_overflow_description = 2131492866;
			
			// aapt resource value: 0x7f0b0003
			public const int abc_action_mode_done = 2131492867;
			
			// aapt resource value: 0x7f0b0005
			public const int abc_activitychooserview_choose_application = 2131492869;
			
			// aapt resource value: 0x7f0b0004
			public const int abc_activity_chooser_view_see_all = 2131492868;
			
			// aapt resource value: 0x7f0b0006
			public const int abc_capital_off = 2131492870;
			
			// aapt resource value: 0x7f0b0007
			public const int abc_capital_on = 2131492871;
			
			// aapt resource value: 0x7f0b0008
			public const int abc_font_family_body_1_material = 2131492872;
			
			// aapt resource value: 0x7f0b0009
			public const int abc_font_family_body_2_material = 2131492873;
			
			// aapt resource value: 0x7f0b000a
			public const int abc_font_family_button_material = 2131492874;
			
			// aapt resource value: 0x7f0b000b
			public const int abc_font_family_caption_material = 2131492875;
			
			// aapt resource value: 0x7f0b000c
			public const int abc_font_family_display_1_material = 2131492876;
			
			// aapt resource value: 0x7f0b000d
			public const int abc_font_family_display_2_material = 2131492877;
			
			// aapt resource value: 0x7f0b000e
			public const int abc_font_family_display_3_material = 2131492878;
			
			// aapt resource value: 0x7f0b000f
			public const int abc_font_family_display_4_material = 2131492879;
			
			// aapt resource value: 0x7f0b0010
			public const int abc_font_family_headline_material = 2131492880;
			
			// aapt resource value: 0x7f0b0011
			public const int abc_font_family_menu_material = 2131492881;
			
			// aapt resource value: 0x7f0b0012
			public const int abc_font_family_subhead_material = 2131492882;
			
			// aapt resource value: 0x7f0b0013
			public const int abc_font_family_title_material = 2131492883;
			
			// aapt resource value: 0x7f0b0014
			public const int abc_menu_alt_shortcut_label = 2131492884;
			
			// aapt resource value: 0x7f0b0015
			public const int abc_menu_ctrl_shortcut_label = 2131492885;
			
			// aapt resource value: 0x7f0b0016
			public const int abc_menu_delete_shortcut_label = 2131492886;
			
			// aapt resource value: 0x7f0b0017
			public const int abc_menu_enter_shortcut_label = 2131492887;
			
			// aapt resource value: 0x7f0b0018
			public const int abc_menu_function_shortcut_label = 2131492888;
			
			// aapt resource value: 0x7f0b0019
			public const int abc_menu_meta_shortcut_label = 2131492889;
			
			// aapt resource value: 0x7f0b001a
			public const int abc_menu_shift_shortcut_label = 2131492890;
			
			// aapt resource value: 0x7f0b001b
			public const int abc_menu_space_shortcut_label = 2131492891;
			
			// aapt resource value: 0x7f0b001c
			public const int abc_menu_sym_shortcut_label = 2131492892;
			
			// aapt resource value: 0x7f0b001d
			public const int abc_prepend_shortcut_label = 2131492893;
			
			// aapt resource value: 0x7f0b001f
			public const int abc_searchview_description_clear = 2131492895;
			
			// aapt resource value: 0x7f0b0020
			public const int abc_searchview_description_query = 2131492896;
			
			// aapt resource value: 0x7f0b0021
			public const int abc_searchview_description_search = 2131492897;
			
			// aapt resource value: 0x7f0b0022
			public const int abc_searchview_description_submit = 2131492898;
			
			// aapt resource value: 0x7f0b0023
			public const int abc_searchview_description_voice = 2131492899;
			
			// aapt resource value: 0x7f0b001e
			public const int abc_search_hint = 2131492894;
			
			// aapt resource value: 0x7f0b0024
			public const int abc_shareactionprovider_share_with = 2131492900;
			
			// aapt resource value: 0x7f0b0025
			public const int abc_shareactionprovider_share_with_application = 2131492901;
			
			// aapt resource value: 0x7f0b0026
			public const int abc_toolbar_collapse_description = 2131492902;
			
			// aapt resource value: 0x7f0b0027
			public const int all = 2131492903;
			
			// aapt resource value: 0x7f0b0029
			public const int appbar_scrolling_view_behavior = 2131492905;
			
			// aapt resource value: 0x7f0b0028
			public const int app_name = 2131492904;
			
			// aapt resource value: 0x7f0b002a
			public const int bottom_sheet_behavior = 2131492906;
			
			// aapt resource value: 0x7f0b002b
			public const int btn_back_to_login = 2131492907;
			
			// aapt resource value: 0x7f0b002c
			public const int btn_send_password = 2131492908;
			
			// aapt resource value: 0x7f0b002d
			public const int character_counter_content_description = 2131492909;
			
			// aapt resource value: 0x7f0b002e
			public const int character_counter_pattern = 2131492910;
			
			// aapt resource value: 0x7f0b002f
			public const int common_google_play_services_enable_button = 2131492911;
			
			// aapt resource value: 0x7f0b0030
			public const int common_google_play_services_enable_text = 2131492912;
			
			// aapt resource value: 0x7f0b0031
			public const int common_google_play_services_enable_title = 2131492913;
			
			// aapt resource value: 0x7f0b0032
			public const int common_google_play_services_install_button = 2131492914;
			
			// aapt resource value: 0x7f0b0033
			public const int common_google_play_services_install_text = 2131492915;
			
			// aapt resource value: 0x7f0b0034
			public const int common_google_play_services_install_title = 2131492916;
			
			// aapt resource value: 0x7f0b0035
			public const int common_google_play_services_notification_channel_name = 2131492917;
			
			// aapt resource value: 0x7f0b0036
			public const int common_google_play_services_notification_ticker = 2131492918;
			
			// aapt resource value: 0x7f0b0037
			public const int common_google_play_services_unknown_issue = 2131492919;
			
			// aapt resource value: 0x7f0b0038
			public const int common_google_play_services_unsupported_text = 2131492920;
			
			// aapt resource value: 0x7f0b0039
			public const int common_google_play_services_update_button = 2131492921;
			
			// aapt resource value: 0x7f0b003a
			public const int common_google_play_services_update_text = 2131492922;
			
			// aapt resource value: 0x7f0b003b
			public const int common_google_play_services_update_title = 2131492923;
			
			// aapt resource value: 0x7f0b003c
			public const int common_google_play_services_updating_text = 2131492924;
			
			// aapt resource value: 0x7f0b003d
			public const int common_google_play_services_wear_update_text = 2131492925;
			
			// aapt resource value: 0x7f0b003e
			public const int common_open_on_phone = 2131492926;
			
			// aapt resource value: 0x7f0b003f
			public const int common_signin_button_text = 2131492927;
			
			// aapt resource value: 0x7f0b0040
			public const int common_signin_button_text_long = 2131492928;
			
			// aapt resource value: 0x7f0b0041
			public const int default_web_client_id = 2131492929;
			
			// aapt resource value: 0x7f0b0042
			public const int fab_transformation_scrim_behavior = 2131492930;
			
			// aapt resource value: 0x7f0b0043
			public const int fab_transformation_sheet_behavior = 2131492931;
			
			// aapt resource value: 0x7f0b0044
			public const int fcm_fallback_notification_channel_label = 2131492932;
			
			// aapt resource value: 0x7f0b0045
			public const int firebase_database_url = 2131492933;
			
			// aapt resource value: 0x7f0b0046
			public const int forgot_password = 2131492934;
			
			// aapt resource value: 0x7f0b0047
			public const int gcm_defaultSenderId = 2131492935;
			
			// aapt resource value: 0x7f0b0048
			public const int google_api_key = 2131492936;
			
			// aapt resource value: 0x7f0b0049
			public const int google_app_id = 2131492937;
			
			// aapt resource value: 0x7f0b004a
			public const int google_crash_reporting_api_key = 2131492938;
			
			// aapt resource value: 0x7f0b004b
			public const int google_storage_bucket = 2131492939;
			
			// aapt resource value: 0x7f0b004c
			public const int hello = 2131492940;
			
			// aapt resource value: 0x7f0b004d
			public const int hide_bottom_view_on_scroll_behavior = 2131492941;
			
			// aapt resource value: 0x7f0b004e
			public const int hockeyapp_crash_dialog_app_name_fallback = 2131492942;
			
			// aapt resource value: 0x7f0b004f
			public const int hockeyapp_crash_dialog_message = 2131492943;
			
			// aapt resource value: 0x7f0b0050
			public const int hockeyapp_crash_dialog_negative_button = 2131492944;
			
			// aapt resource value: 0x7f0b0051
			public const int hockeyapp_crash_dialog_neutral_button = 2131492945;
			
			// aapt resource value: 0x7f0b0052
			public const int hockeyapp_crash_dialog_positive_button = 2131492946;
			
			// aapt resource value: 0x7f0b0053
			public const int hockeyapp_crash_dialog_title = 2131492947;
			
			// aapt resource value: 0x7f0b0054
			public const int hockeyapp_dialog_error_message = 2131492948;
			
			// aapt resource value: 0x7f0b0055
			public const int hockeyapp_dialog_error_title = 2131492949;
			
			// aapt resource value: 0x7f0b0056
			public const int hockeyapp_dialog_negative_button = 2131492950;
			
			// aapt resource value: 0x7f0b0057
			public const int hockeyapp_dialog_positive_button = 2131492951;
			
			// aapt resource value: 0x7f0b0058
			public const int hockeyapp_download_failed_dialog_message = 2131492952;
			
			// aapt resource value: 0x7f0b0059
			public const int hockeyapp_download_failed_dialog_negative_button = 2131492953;
			
			// aapt resource value: 0x7f0b005a
			public const int hockeyapp_download_failed_dialog_positive_button = 2131492954;
			
			// aapt resource value: 0x7f0b005b
			public const int hockeyapp_download_failed_dialog_title = 2131492955;
			
			// aapt resource value: 0x7f0b005c
			public const int hockeyapp_error_no_network_message = 2131492956;
			
			// aapt resource value: 0x7f0b005d
			public const int hockeyapp_expiry_info_text = 2131492957;
			
			// aapt resource value: 0x7f0b005e
			public const int hockeyapp_expiry_info_title = 2131492958;
			
			// aapt resource value: 0x7f0b0061
			public const int hockeyapp_feedback_attachment_button_text = 2131492961;
			
			// aapt resource value: 0x7f0b0062
			public const int hockeyapp_feedback_attachment_error = 2131492962;
			
			// aapt resource value: 0x7f0b0063
			public const int hockeyapp_feedback_attachment_loading = 2131492963;
			
			// aapt resource value: 0x7f0b005f
			public const int hockeyapp_feedback_attach_file = 2131492959;
			
			// aapt resource value: 0x7f0b0060
			public const int hockeyapp_feedback_attach_picture = 2131492960;
			
			// aapt resource value: 0x7f0b0064
			public const int hockeyapp_feedback_email_hint = 2131492964;
			
			// aapt resource value: 0x7f0b0065
			public const int hockeyapp_feedback_failed_text = 2131492965;
			
			// aapt resource value: 0x7f0b0066
			public const int hockeyapp_feedback_failed_title = 2131492966;
			
			// aapt resource value: 0x7f0b0067
			public const int hockeyapp_feedback_fetching_feedback_text = 2131492967;
			
			// aapt resource value: 0x7f0b0068
			public const int hockeyapp_feedback_generic_error = 2131492968;
			
			// aapt resource value: 0x7f0b0069
			public const int hockeyapp_feedback_last_updated_text = 2131492969;
			
			// aapt resource value: 0x7f0b006a
			public const int hockeyapp_feedback_max_attachments_allowed = 2131492970;
			
			// aapt resource value: 0x7f0b006b
			public const int hockeyapp_feedback_message_hint = 2131492971;
			
			// aapt resource value: 0x7f0b006c
			public const int hockeyapp_feedback_name_hint = 2131492972;
			
			// aapt resource value: 0x7f0b006d
			public const int hockeyapp_feedback_refresh_button_text = 2131492973;
			
			// aapt resource value: 0x7f0b006e
			public const int hockeyapp_feedback_response_button_text = 2131492974;
			
			// aapt resource value: 0x7f0b006f
			public const int hockeyapp_feedback_select_file = 2131492975;
			
			// aapt resource value: 0x7f0b0070
			public const int hockeyapp_feedback_select_picture = 2131492976;
			
			// aapt resource value: 0x7f0b0071
			public const int hockeyapp_feedback_send_button_text = 2131492977;
			
			// aapt resource value: 0x7f0b0072
			public const int hockeyapp_feedback_send_generic_error = 2131492978;
			
			// aapt resource value: 0x7f0b0073
			public const int hockeyapp_feedback_send_network_error = 2131492979;
			
			// aapt resource value: 0x7f0b0074
			public const int hockeyapp_feedback_sending_feedback_text = 2131492980;
			
			// aapt resource value: 0x7f0b0075
			public const int hockeyapp_feedback_subject_hint = 2131492981;
			
			// aapt resource value: 0x7f0b0076
			public const int hockeyapp_feedback_title = 2131492982;
			
			// aapt resource value: 0x7f0b0077
			public const int hockeyapp_feedback_validate_email_empty = 2131492983;
			
			// aapt resource value: 0x7f0b0078
			public const int hockeyapp_feedback_validate_email_error = 2131492984;
			
			// aapt resource value: 0x7f0b0079
			public const int hockeyapp_feedback_validate_name_error = 2131492985;
			
			// aapt resource value: 0x7f0b007a
			public const int hockeyapp_feedback_validate_subject_error = 2131492986;
			
			// aapt resource value: 0x7f0b007b
			public const int hockeyapp_feedback_validate_text_error = 2131492987;
			
			// aapt resource value: 0x7f0b007c
			public const int hockeyapp_login_email_hint = 2131492988;
			
			// aapt resource value: 0x7f0b007d
			public const int hockeyapp_login_headline_text = 2131492989;
			
			// aapt resource value: 0x7f0b007e
			public const int hockeyapp_login_headline_text_email_only = 2131492990;
			
			// aapt resource value: 0x7f0b007f
			public const int hockeyapp_login_login_button_text = 2131492991;
			
			// aapt resource value: 0x7f0b0080
			public const int hockeyapp_login_missing_credentials_toast = 2131492992;
			
			// aapt resource value: 0x7f0b0081
			public const int hockeyapp_login_password_hint = 2131492993;
			
			// aapt resource value: 0x7f0b0082
			public const int hockeyapp_paint_dialog_message = 2131492994;
			
			// aapt resource value: 0x7f0b0083
			public const int hockeyapp_paint_dialog_negative_button = 2131492995;
			
			// aapt resource value: 0x7f0b0084
			public const int hockeyapp_paint_dialog_neutral_button = 2131492996;
			
			// aapt resource value: 0x7f0b0085
			public const int hockeyapp_paint_dialog_positive_button = 2131492997;
			
			// aapt resource value: 0x7f0b0086
			public const int hockeyapp_paint_indicator_toast = 2131492998;
			
			// aapt resource value: 0x7f0b0087
			public const int hockeyapp_paint_menu_clear = 2131492999;
			
			// aapt resource value: 0x7f0b0088
			public const int hockeyapp_paint_menu_save = 2131493000;
			
			// aapt resource value: 0x7f0b0089
			public const int hockeyapp_paint_menu_undo = 2131493001;
			
			// aapt resource value: 0x7f0b008a
			public const int hockeyapp_permission_dialog_negative_button = 2131493002;
			
			// aapt resource value: 0x7f0b008b
			public const int hockeyapp_permission_dialog_positive_button = 2131493003;
			
			// aapt resource value: 0x7f0b008c
			public const int hockeyapp_permission_update_message = 2131493004;
			
			// aapt resource value: 0x7f0b008d
			public const int hockeyapp_permission_update_title = 2131493005;
			
			// aapt resource value: 0x7f0b008e
			public const int hockeyapp_update_button = 2131493006;
			
			// aapt resource value: 0x7f0b008f
			public const int hockeyapp_update_dialog_message = 2131493007;
			
			// aapt resource value: 0x7f0b0090
			public const int hockeyapp_update_dialog_negative_button = 2131493008;
			
			// aapt resource value: 0x7f0b0091
			public const int hockeyapp_update_dialog_positive_button = 2131493009;
			
			// aapt resource value: 0x7f0b0092
			public const int hockeyapp_update_dialog_title = 2131493010;
			
			// aapt resource value: 0x7f0b0093
			public const int hockeyapp_update_mandatory_toast = 2131493011;
			
			// aapt resource value: 0x7f0b0094
			public const int hockeyapp_update_version_details_label = 2131493012;
			
			// aapt resource value: 0x7f0b0095
			public const int lbl_forgot_password = 2131493013;
			
			// aapt resource value: 0x7f0b0096
			public const int library_name = 2131493014;
			
			// aapt resource value: 0x7f0b0097
			public const int login = 2131493015;
			
			// aapt resource value: 0x7f0b0098
			public const int mtrl_chip_close_icon_content_description = 2131493016;
			
			// aapt resource value: 0x7f0b0099
			public const int password_toggle_content_description = 2131493017;
			
			// aapt resource value: 0x7f0b009a
			public const int path_password_eye = 2131493018;
			
			// aapt resource value: 0x7f0b009b
			public const int path_password_eye_mask_strike_through = 2131493019;
			
			// aapt resource value: 0x7f0b009c
			public const int path_password_eye_mask_visible = 2131493020;
			
			// aapt resource value: 0x7f0b009d
			public const int path_password_strike_through = 2131493021;
			
			// aapt resource value: 0x7f0b009e
			public const int project_id = 2131493022;
			
			// aapt resource value: 0x7f0b009f
			public const int s_login_button = 2131493023;
			
			// aapt resource value: 0x7f0b00a0
			public const int s_login_forgot = 2131493024;
			
			// aapt resource value: 0x7f0b00a1
			public const int s_login_password_hint = 2131493025;
			
			// aapt resource value: 0x7f0b00a2
			public const int s_login_title = 2131493026;
			
			// aapt resource value: 0x7f0b00a3
			public const int s_login_username_hint = 2131493027;
			
			// aapt resource value: 0x7f0b00a4
			public const int s_spash_start_button = 2131493028;
			
			// aapt resource value: 0x7f0b00a5
			public const int s_spash_subtitle = 2131493029;
			
			// aapt resource value: 0x7f0b00a6
			public const int s_spash_title = 2131493030;
			
			// aapt resource value: 0x7f0b00a7
			public const int search_menu_title = 2131493031;
			
			// aapt resource value: 0x7f0b00a8
			public const int signature_pad_caption_text = 2131493032;
			
			// aapt resource value: 0x7f0b00a9
			public const int signature_pad_clear_label_text = 2131493033;
			
			// aapt resource value: 0x7f0b00aa
			public const int signature_pad_prompt_text = 2131493034;
			
			// aapt resource value: 0x7f0b00ab
			public const int start = 2131493035;
			
			// aapt resource value: 0x7f0b00ac
			public const int status_bar_notification_info_overflow = 2131493036;
			
			// aapt resource value: 0x7f0b00ad
			public const int trial_message = 2131493037;
			
			// aapt resource value: 0x7f0b00ae
			public const int trial_message_caption = 2131493038;
			
			// aapt resource value: 0x7f0b00af
			public const int user_id = 2131493039;
			
			// aapt resource value: 0x7f0b00b0
			public const int user_login = 2131493040;
			
			// aapt resource value: 0x7f0b00b1
			public const int user_password = 2131493041;
			
			// aapt resource value: 0x7f0c00b2
			public const int item_category_all = 2131493042;
			
			// aapt resource value: 0x7f0c00b3
			public const int kDropDownOptionAll = 2131493043;
			
			// aapt resource value: 0x7f0c00b4
			public const int label_all = 2131493044;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public class Style
		{
			
			// aapt resource value: 0x7f0e0000
			public const int AlertDialogStyle = 2131623936;
			
			// aapt resource value: 0x7f0e0001
			public const int DialogStyle = 2131623937;
			
			// aapt resource value: 0x7f0e0002
			public const int FullScreenDialog = 2131623938;
			
			// aapt resource value: 0x7f0e0003
			public const int Theme_Appraisal_Dialog = 2131623939;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
	}
}
#pragma warning restore 1591
