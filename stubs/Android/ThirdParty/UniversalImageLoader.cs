// Stand-in for Universal Image Loader (Com.Nostra13.Universalimageloader), which no registry serves here.
// Images are fetched on a worker thread through the configured downloader (the app's own, so its
// headers go out with each request), decoded into the stand-in Bitmap and set on the view on the main
// loop; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;

using Com.Nostra13.Universalimageloader.Core.Assist;
using Com.Nostra13.Universalimageloader.Core.Download;

namespace Com.Nostra13.Universalimageloader.Core.Assist
{
	/// <summary>Why an image could not be shown.</summary>
	public class FailReason : Java.Lang.Object
	{
		public enum FailType
		{
			IoError,
			DecodingError,
			OutOfMemory,
			Unknown
		}

		public FailReason(FailType type, Exception cause)
		{
			Type = type;
			Cause = cause;
		}

		public FailType Type { get; }
		public Exception Cause { get; }
	}
}

namespace Com.Nostra13.Universalimageloader.Core.Download
{
	public interface IImageDownloader
	{
		Stream GetStream(string imageUri, Java.Lang.Object extra);
	}

	public class BaseImageDownloader : Java.Lang.Object, IImageDownloader
	{
		public const int DefaultHttpConnectTimeout = 5 * 1000;
		public const int DefaultHttpReadTimeout = 20 * 1000;

		protected readonly Context context;
		protected readonly int connectTimeout;
		protected readonly int readTimeout;

		public BaseImageDownloader(Context context) : this(context, DefaultHttpConnectTimeout, DefaultHttpReadTimeout)
		{
		}

		public BaseImageDownloader(Context context, int connectTimeout, int readTimeout)
		{
			this.context = context?.ApplicationContext ?? context;
			this.connectTimeout = connectTimeout;
			this.readTimeout = readTimeout;
		}

		public virtual Stream GetStream(string imageUri, Java.Lang.Object extra)
		{
			var uri = new Uri(imageUri, UriKind.RelativeOrAbsolute);
			if (!uri.IsAbsoluteUri)
				throw new NotSupportedException("No downloader for the address " + imageUri);
			// Only http, https and file addresses are served here; content, assets and drawable
			// addresses, which the library's BaseImageDownloader also reads, throw
			// NotSupportedException in this stub.
			switch (uri.Scheme)
			{
				case "http":
				case "https":
					return GetStreamFromNetwork(imageUri, extra);
				case "file":
					return GetStreamFromFile(imageUri, extra);
				default:
					throw new NotSupportedException("No downloader for the address " + imageUri);
			}
		}

		protected virtual Stream GetStreamFromNetwork(string imageUri, Java.Lang.Object extra)
		{
			// The connection follows redirects itself.
			var connection = CreateConnection(imageUri, extra);
			if (connection.ResponseCode != Java.Net.HttpURLConnection.HttpOk)
				throw new Java.IO.IOException("Image request failed with response code " + connection.ResponseCode);
			return connection.InputStream;
		}

		protected virtual Stream GetStreamFromFile(string imageUri, Java.Lang.Object extra)
		{
			return File.OpenRead(new Uri(imageUri).LocalPath);
		}

		protected virtual Java.Net.HttpURLConnection CreateConnection(string url, Java.Lang.Object extra)
		{
			var connection = (Java.Net.HttpURLConnection)new Java.Net.URL(url).OpenConnection();
			connection.ConnectTimeout = connectTimeout;
			connection.ReadTimeout = readTimeout;
			return connection;
		}
	}
}

namespace Com.Nostra13.Universalimageloader.Core
{
	public sealed class DisplayImageOptions : Java.Lang.Object
	{
		DisplayImageOptions(Builder builder)
		{
			IsCacheInMemory = builder.CacheInMemoryValue;
			IsCacheOnDisk = builder.CacheOnDiskValue;
		}

		public bool IsCacheInMemory { get; }

		/// <summary>Kept as asked; only the memory cache is kept here.</summary>
		public bool IsCacheOnDisk { get; }

		public static DisplayImageOptions CreateSimple() => new Builder().Build();

		public class Builder : Java.Lang.Object
		{
			internal bool CacheInMemoryValue;
			internal bool CacheOnDiskValue;

			public Builder CacheInMemory(bool cacheInMemory)
			{
				CacheInMemoryValue = cacheInMemory;
				return this;
			}

			public Builder CacheOnDisk(bool cacheOnDisk)
			{
				CacheOnDiskValue = cacheOnDisk;
				return this;
			}

			public DisplayImageOptions Build() => new DisplayImageOptions(this);
		}
	}

	public sealed class ImageLoaderConfiguration : Java.Lang.Object
	{
		ImageLoaderConfiguration(Builder builder)
		{
			Context = builder.ContextValue;
			DefaultDisplayImageOptions = builder.DefaultDisplayImageOptionsValue ?? DisplayImageOptions.CreateSimple();
			Downloader = builder.ImageDownloaderValue ?? new BaseImageDownloader(builder.ContextValue);
		}

		internal Context Context { get; }
		internal DisplayImageOptions DefaultDisplayImageOptions { get; }
		internal IImageDownloader Downloader { get; }

		public class Builder : Java.Lang.Object
		{
			internal Context ContextValue;
			internal DisplayImageOptions DefaultDisplayImageOptionsValue;
			internal IImageDownloader ImageDownloaderValue;

			public Builder(Context context)
			{
				ContextValue = context?.ApplicationContext ?? context;
			}

			public Builder DefaultDisplayImageOptions(DisplayImageOptions defaultDisplayImageOptions)
			{
				DefaultDisplayImageOptionsValue = defaultDisplayImageOptions;
				return this;
			}

			public Builder ImageDownloader(IImageDownloader imageDownloader)
			{
				ImageDownloaderValue = imageDownloader;
				return this;
			}

			public ImageLoaderConfiguration Build() => new ImageLoaderConfiguration(this);
		}
	}

	public class ImageLoader : Java.Lang.Object
	{
		const string ErrorNotInit = "ImageLoader must be init with configuration before using";

		static readonly Lazy<ImageLoader> _instance = new Lazy<ImageLoader>(() => new ImageLoader());

		readonly object _lock = new object();
		/// <summary>
		/// Unlike the library's size-limited LRU memory cache, this dictionary never evicts, so it
		/// grows until Destroy clears it.
		/// </summary>
		readonly Dictionary<string, Bitmap> _memoryCache = new Dictionary<string, Bitmap>();
		readonly Dictionary<ImageView, string> _uriByView = new Dictionary<ImageView, string>();
		ImageLoaderConfiguration _configuration;
		Handler _handler;

		protected ImageLoader()
		{
		}

		public static ImageLoader Instance => _instance.Value;

		public bool IsInited => _configuration != null;

		/// <summary>An already initialised loader keeps its configuration: Destroy first to take a new one.</summary>
		public void Init(ImageLoaderConfiguration configuration)
		{
			if (configuration == null)
				throw new Java.Lang.IllegalArgumentException("ImageLoader configuration can not be initialized with null");
			lock (_lock)
			{
				if (_configuration != null)
				{
					Android.Util.Log.Warn("ImageLoader", "Try to initialize ImageLoader which had already been initialized before. To re-init ImageLoader with new configuration call ImageLoader.destroy() at first.");
					return;
				}
				_configuration = configuration;
				_handler = new Handler(Looper.MainLooper);
			}
		}

		public void Destroy()
		{
			lock (_lock)
			{
				_configuration = null;
				_memoryCache.Clear();
				_uriByView.Clear();
			}
		}

		public void DisplayImage(string uri, ImageView imageView)
		{
			DisplayImage(uri, imageView, null);
		}

		/// <summary>
		/// Loads on a worker thread and sets the image on the main loop; a view shows the last uri asked for
		/// it, so an older load that finishes later is dropped. An empty uri clears the view; a failed load leaves it as it was.
		/// </summary>
		public void DisplayImage(string uri, ImageView imageView, DisplayImageOptions options)
		{
			ImageLoaderConfiguration configuration;
			Handler handler;
			lock (_lock)
			{
				configuration = _configuration;
				handler = _handler;
			}
			if (configuration == null)
				throw new Java.Lang.IllegalStateException(ErrorNotInit);
			if (imageView == null)
				throw new Java.Lang.IllegalArgumentException("Wrong arguments were passed to displayImage() method (ImageView reference must not be null)");
			options = options ?? configuration.DefaultDisplayImageOptions;

			lock (_lock)
				_uriByView[imageView] = uri;

			if (string.IsNullOrEmpty(uri))
			{
				imageView.SetImageDrawable(null);
				return;
			}

			Bitmap cached = null;
			// The cache key is the address alone, whereas the library keys it by address and
			// target size, so here one decoded bitmap serves views of every size.
			if (options.IsCacheInMemory)
				lock (_lock)
					_memoryCache.TryGetValue(uri, out cached);
			if (cached != null)
			{
				imageView.SetImageBitmap(cached);
				return;
			}

			Task.Run(() =>
			{
				Bitmap bitmap = null;
				FailReason failReason = null;
				try
				{
					using (var stream = configuration.Downloader.GetStream(uri, null))
					using (var buffer = new MemoryStream())
					{
						stream.CopyTo(buffer);
						byte[] data = buffer.ToArray();
						// The image is decoded at full size; the library instead samples it down
						// to the view's size before decoding.
						bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
					}
					if (bitmap == null)
						failReason = new FailReason(FailReason.FailType.DecodingError, null);
				}
				catch (OutOfMemoryException e)
				{
					failReason = new FailReason(FailReason.FailType.OutOfMemory, e);
				}
				catch (Exception e) when (e is IOException || e is System.Net.Http.HttpRequestException || e is NotSupportedException)
				{
					failReason = new FailReason(FailReason.FailType.IoError, e);
				}
				catch (Exception e)
				{
					failReason = new FailReason(FailReason.FailType.Unknown, e);
				}
				if (failReason != null)
					Android.Util.Log.Error("ImageLoader", uri + ": " + failReason.Type + " " + failReason.Cause?.Message);

				if (bitmap != null && options.IsCacheInMemory)
					lock (_lock)
						_memoryCache[uri] = bitmap;

				handler.Post(() =>
				{
					lock (_lock)
					{
						if (!_uriByView.TryGetValue(imageView, out var current) || current != uri)
							return;
						_uriByView.Remove(imageView);
					}
					if (bitmap != null)
						imageView.SetImageBitmap(bitmap);
				});
			});
		}
	}
}
