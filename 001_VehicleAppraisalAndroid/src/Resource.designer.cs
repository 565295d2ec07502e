#pragma warning disable 1591

namespace VehicleAppraisal.Android
{
	public partial class Resource
	{
		public partial class Id
		{
			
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
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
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
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
