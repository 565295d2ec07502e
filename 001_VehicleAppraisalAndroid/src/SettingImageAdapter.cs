/*
 * Provides a recycler adapter that binds shaded outline style items to SettingImageItemViewHolder.
 * It also provides an image downloader that adds authorization headers to each HTTP connection its
 * base class creates. The adapter adds nothing beyond its constructor. The downloader keeps a key
 * and dealer id from construction and applies them to every connection.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Com.Nostra13.Universalimageloader.Core.Download;
using VehicleAppraisal.Share;

namespace VehicleAppraisal.Android
{
    public class SettingImageAdapter : BaseRecyclerAdapter<SettingImageItemViewHolder, VehicleShadedOutlineStyle>
    {
        #region Constructor
        public SettingImageAdapter(List<VehicleShadedOutlineStyle> dataSource, int itemLayoutResId)
            : base(dataSource, itemLayoutResId)
        {
        }
        #endregion    
    }

    public class AuthenticatedDownloader : BaseImageDownloader
    {
        private string _key;
        private string _dealerId;

        public AuthenticatedDownloader(global::Android.Content.Context context, string key, string dealerId)
            : base(context)
        {
            _key = key;
            _dealerId = dealerId;
        }

        protected override Java.Net.HttpURLConnection CreateConnection(string p0, Java.Lang.Object p1)
        {
            Java.Net.HttpURLConnection connection = base.CreateConnection(p0, p1);

            // Headers are added only when the key is non-empty; with a null or empty key the
            // connection is returned unchanged and the dealer id is not sent either.
            if (!string.IsNullOrEmpty(_key))
            {
                connection.SetRequestProperty("Authorization", string.Format("Bearer {0}", _key));
                connection.SetRequestProperty("DealerID", _dealerId);
            }

            return connection;
        }
    }
}
