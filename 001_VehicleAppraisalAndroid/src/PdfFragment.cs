using System;
using System.IO;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using VehicleAppraisal.Share;
using VehicleAppraisal.Share.Localization;

using Uri = Android.Net.Uri;

namespace VehicleAppraisal.Android
{
    /// <summary>
    /// Shows a PDF report: the appraisal print-out or a vehicle history report. Report data that
    /// came with the response is saved as a file on the device, which the toolbar's extra button
    /// opens in a PDF app; the sub-menu has the server email the report. The report url, when
    /// there is one, is shown in the page itself.
    /// </summary>
    public class PdfFragment : BaseFragment, View.IOnClickListener, IFragmentBackHandler
    {
        private const string KeyUrl = "KeyUrl";
        private const string KeyFileName = "KeyFileName";
        private const string KeyReturnScreen = "KeyReturnScreen";
        private const string PdfMimeType = "application/pdf";

        private WebView _pdfWebView;
        private ProgressBar _pbLoading;

        private string _url;
        private string _fileName;
        private ScreenType? _returnScreen;
        /// <summary>
        /// Held by the fragment rather than put in the arguments, since a report can be too large
        /// for a Bundle.
        /// </summary>
        private byte[] _reportData;
        private Java.IO.File _pdfFile;

        protected override int FragmentLayoutResId => Resource.Layout.fragment_pdf_viewer;

        /// <summary>
        /// Either url or reportData may be null. returnScreen names the screen that Back opens;
        /// without it Back returns to the previous screen.
        /// </summary>
        public static PdfFragment InitFragment(string url, string fileName, byte[] reportData, ScreenType? returnScreen = null)
        {
            var bundle = new Bundle();
            bundle.PutString(KeyUrl, url);
            bundle.PutString(KeyFileName, fileName);
            if (returnScreen.HasValue)
            {
                bundle.PutInt(KeyReturnScreen, (int)returnScreen.Value);
            }

            return new PdfFragment { Arguments = bundle, _reportData = reportData };
        }

        protected override void BindControls(View rootView)
        {
            _pdfWebView = rootView.FindViewById<WebView>(Resource.Id.pdfWebView);
            _pbLoading = rootView.FindViewById<ProgressBar>(Resource.Id.pbLoading);

            _pdfWebView.Settings.JavaScriptEnabled = true;
            _pdfWebView.Settings.BuiltInZoomControls = true;
            _pdfWebView.SetWebViewClient(new PdfWebViewClient(this));
        }

        protected override void InitializeFragment()
        {
            base.InitializeFragment();

            Toolbar.ReloadToolbar(ScreenType.PdfReport);

            if (Arguments != null)
            {
                _url = Arguments.GetString(KeyUrl, null);
                _fileName = Arguments.GetString(KeyFileName, null);
                if (Arguments.ContainsKey(KeyReturnScreen))
                {
                    _returnScreen = (ScreenType)Arguments.GetInt(KeyReturnScreen);
                }
            }

            if (_reportData != null && _reportData.Length > 0 && _pdfFile == null)
            {
                _pdfFile = SaveReport(_reportData, _fileName);
            }

            LoadReport();
        }

        public override void OnResume()
        {
            base.OnResume();
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, this);
            Toolbar.SetButtonClickListener(Resource.Id.btn_extra_action, this);
        }

        public override void OnPause()
        {
            base.OnPause();
            Toolbar.SetButtonClickListener(Resource.Id.btn_back, null);
            Toolbar.SetButtonClickListener(Resource.Id.btn_extra_action, null);
        }

        public void OnClick(View v)
        {
            switch (v.Id)
            {
                case Resource.Id.btn_back:
                    OnBackPressed();
                    break;

                case Resource.Id.btn_extra_action:
                    OpenReport();
                    break;
            }
        }

        /// <summary>
        /// Opens the return screen as the new root when one was given and this app builds a screen
        /// for it; otherwise goes back one screen.
        /// </summary>
        public void OnBackPressed()
        {
            var screen = _returnScreen.HasValue ? InitScreen(_returnScreen.Value) : null;
            if (screen != null)
            {
                Navigator.NavigateAsRoot(screen);
            }
            else
            {
                Navigator.NavigateBack();
            }
        }

        protected override async void ToolbarSubMenuClick(SubMenuItem subMenuItem)
        {
            if (subMenuItem.Id == SubMenu.SendEmail)
            {
                SelectedSubMenuItem = subMenuItem;
                await new ReviewShareBusiness(this).SendEmail();
                return;
            }

            base.ToolbarSubMenuClick(subMenuItem);
        }

        protected override void OnResponseSuccess(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            switch (e.Tag)
            {
                case ServiceConstants.ServiceAppraisalSendPdfTag:
                case ServiceConstants.ServiceSendCarHistoryReportTag:
                    DismissProgressDialog();
                    AppDialogFragment.InitDialogFragment("AlertDialog", StringResources.DialogMessageReportSent).Show(ChildFragmentManager, "AlertDialog");
                    break;
                default:
                    base.OnResponseSuccess(sender, e);
                    break;
            }
        }

        protected override void OnResponseFailed(object sender, ServiceResponseEventArgs<BaseResponseObject> e)
        {
            base.OnResponseFailed(sender, e);
            if (e.Tag == ServiceConstants.ServiceAppraisalSendPdfTag || e.Tag == ServiceConstants.ServiceSendCarHistoryReportTag)
            {
                DismissProgressDialog();
                ShowErrorResponse(e.ResponseObject as ErrorResponseObject);
            }
        }

        /// <summary>
        /// The page shows the report url when there is one; a report that only came as data is
        /// shown from its saved file.
        /// </summary>
        private void LoadReport()
        {
            string source = !string.IsNullOrEmpty(_url)
                ? _url
                : _pdfFile != null ? Uri.FromFile(_pdfFile).ToString() : null;

            if (string.IsNullOrEmpty(source))
            {
                _pbLoading.Visibility = ViewStates.Gone;
                ShowErrorDialog(StringResources.LabelEmptyRecord);
                return;
            }

            _pbLoading.Visibility = ViewStates.Visible;
            _pdfWebView.LoadUrl(source);
        }

        /// <summary>
        /// Saved in the app's documents folder under the report's file name, replacing an earlier
        /// copy. Returns null when the file cannot be written.
        /// </summary>
        private Java.IO.File SaveReport(byte[] reportData, string fileName)
        {
            try
            {
                var directory = Context.GetExternalFilesDir(global::Android.OS.Environment.DirectoryDocuments);
                if (!directory.Exists())
                {
                    directory.Mkdirs();
                }

                if (string.IsNullOrEmpty(fileName))
                {
                    fileName = $"Report_{Guid.NewGuid()}.pdf";
                }
                else if (!fileName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                {
                    fileName += ".pdf";
                }

                var file = new Java.IO.File(directory, Path.GetFileName(fileName));
                File.WriteAllBytes(file.AbsolutePath, reportData);
                return file;
            }
            catch (Exception ex)
            {
                Log(ex.Message, nameof(PdfFragment));
                return null;
            }
        }

        /// <summary>
        /// Only a saved report can be handed to another app.
        /// </summary>
        private Uri GetReportUri()
        {
            if (_pdfFile == null)
            {
                ShowErrorDialog(StringResources.LabelEmptyRecord);
                return null;
            }

            return FileProvider.GetUriForFile(Context, "com.quamerix.fileprovider", _pdfFile);
        }

        private void OpenReport()
        {
            var reportUri = GetReportUri();
            if (reportUri == null)
            {
                return;
            }

            var intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(reportUri, PdfMimeType);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            StartActivity(Intent.CreateChooser(intent, StringResources.PdfReport));
        }

        /// <summary>
        /// Hides the loading indicator once the page has loaded or failed.
        /// </summary>
        private class PdfWebViewClient : WebViewClient
        {
            private readonly PdfFragment _fragment;

            public PdfWebViewClient(PdfFragment fragment)
            {
                _fragment = fragment;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                _fragment._pbLoading.Visibility = ViewStates.Gone;
            }
        }
    }
}
