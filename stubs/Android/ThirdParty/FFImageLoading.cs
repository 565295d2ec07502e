// Stand-in for the FFImageLoading library (Xamarin.FFImageLoading), which no registry serves here.
// Images are fetched through the configured HttpClient (the app's own), decoded into the stand-in
// Bitmap and set on the view on the thread that asked (the main loop); nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Views;
using FFImageLoading.Work;

namespace FFImageLoading.Config
{
	public class Configuration
	{
		/// <summary>Client every URL load goes through; a plain HttpClient when none is given.</summary>
		public HttpClient HttpClient { get; set; }

		/// <summary>Seconds allowed for reading a response body.</summary>
		public int HttpReadTimeout { get; set; } = 15;

		/// <summary>Seconds allowed until the response headers arrive.</summary>
		public int HttpHeadersTimeout { get; set; } = 15;

		public bool ClearMemoryCacheOnOutOfMemory { get; set; } = true;
	}
}

namespace FFImageLoading.Cache
{
	public enum CacheType
	{
		Memory,
		All
	}
}

namespace FFImageLoading.Transformations
{
	/// <summary>Crops the image to the centred square of its shorter side (the circle's bounds); no pixels are kept to clip.</summary>
	public class CircleTransformation : ITransformation
	{
		public string Key => "CircleTransformation";

		public Bitmap Transform(Bitmap source)
		{
			int size = Math.Min(source.Width, source.Height);
			return Bitmap.CreateBitmap(source, (source.Width - size) / 2, (source.Height - size) / 2, size, size);
		}
	}
}

namespace FFImageLoading.Views
{
	public class ImageViewAsync : ImageView
	{
		public ImageViewAsync(Context context) : base(context)
		{
		}

		public ImageViewAsync(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public ImageViewAsync(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
		}

		public ImageViewAsync(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}
	}
}

namespace FFImageLoading.Work
{
	public enum ImageSource
	{
		Filepath,
		Url,
		CompiledResource
	}

	public interface ITransformation
	{
		string Key { get; }
		Bitmap Transform(Bitmap source);
	}

	public interface IScheduledWork
	{
	}

	/// <summary>What to load and how; built fluently from ImageService.LoadUrl and run by Into/IntoAsync.</summary>
	public class TaskParameter
	{
		internal TaskParameter(ImageService service, ImageSource source, string path)
		{
			Service = service;
			Source = source;
			Path = path;
		}

		internal ImageService Service { get; }
		public ImageSource Source { get; }
		public string Path { get; }

		public string LoadingPlaceholderPath { get; private set; }
		public ImageSource LoadingPlaceholderSource { get; private set; }
		public string ErrorPlaceholderPath { get; private set; }
		public ImageSource ErrorPlaceholderSource { get; private set; }
		public bool? FadeAnimationEnabled { get; private set; }
		public int DownSampleWidth { get; private set; }
		public int DownSampleHeight { get; private set; }
		public bool AllowUpscale { get; private set; }
		public int RetryCount { get; private set; }
		public int RetryDelayInMs { get; private set; }

		public TaskParameter LoadingPlaceholder(string path, ImageSource source = ImageSource.Filepath)
		{
			LoadingPlaceholderPath = path;
			LoadingPlaceholderSource = source;
			return this;
		}

		public TaskParameter ErrorPlaceholder(string path, ImageSource source = ImageSource.Filepath)
		{
			ErrorPlaceholderPath = path;
			ErrorPlaceholderSource = source;
			return this;
		}

		/// <summary>Kept for the caller's sake; nothing is animated without drawing.</summary>
		public TaskParameter FadeAnimation(bool enabled, bool? enabledOnCachedImages = null, int? duration = null)
		{
			FadeAnimationEnabled = enabled;
			return this;
		}

		public TaskParameter DownSample(int width = 0, int height = 0, bool? allowUpscale = null)
		{
			DownSampleWidth = Math.Max(0, width);
			DownSampleHeight = Math.Max(0, height);
			AllowUpscale = allowUpscale ?? false;
			return this;
		}

		public TaskParameter Retry(int retryCount = 0, int millisecondDelay = 0)
		{
			RetryCount = Math.Max(0, retryCount);
			RetryDelayInMs = Math.Max(0, millisecondDelay);
			return this;
		}

		public List<ITransformation> Transformations { get; } = new List<ITransformation>();

		internal string CacheKey => Path + ";" + DownSampleWidth + "x" + DownSampleHeight + string.Concat(Transformations.Select(t => ";" + t.Key));
	}

	sealed class ScheduledWork : IScheduledWork
	{
		public bool IsCancelled { get; private set; }
		public bool IsCompleted { get; set; }
		public void Cancel() => IsCancelled = true;
	}
}

namespace FFImageLoading
{
	public sealed class ImageService
	{
		static readonly Lazy<ImageService> _instance = new Lazy<ImageService>(() => new ImageService());

		readonly object _lock = new object();
		readonly Dictionary<string, Bitmap> _memoryCache = new Dictionary<string, Bitmap>();
		readonly ConditionalWeakTable<ImageView, ScheduledWork> _workByView = new ConditionalWeakTable<ImageView, ScheduledWork>();
		HttpClient _defaultClient;

		ImageService()
		{
		}

		public static ImageService Instance => _instance.Value;

		public Configuration Config { get; private set; } = new Configuration();

		public bool IsInitialized { get; private set; }

		/// <summary>Takes a new configuration; later loads use its client and time-outs.</summary>
		public void Initialize(Configuration configuration)
		{
			Config = configuration ?? new Configuration();
			IsInitialized = true;
		}

		public TaskParameter LoadUrl(string url)
		{
			return new TaskParameter(this, ImageSource.Url, url);
		}

		public TaskParameter LoadFile(string filepath)
		{
			return new TaskParameter(this, ImageSource.Filepath, filepath);
		}

		public void InvalidateMemoryCache()
		{
			lock (_lock)
				_memoryCache.Clear();
		}

		/// <summary>Only a memory cache is kept; there is no disk cache to clear.</summary>
		public Task InvalidateCacheAsync(CacheType cacheType)
		{
			if (cacheType == CacheType.Memory || cacheType == CacheType.All)
				InvalidateMemoryCache();
			return Task.CompletedTask;
		}

		internal IScheduledWork Schedule(TaskParameter parameters, ImageView imageView, out Task task)
		{
			var work = new ScheduledWork();
			lock (_lock)
			{
				// A view shows one image: a newer load into the same view cancels the older one.
				if (_workByView.TryGetValue(imageView, out var previous))
					previous.Cancel();
				_workByView.AddOrUpdate(imageView, work);
			}
			task = RunAsync(parameters, imageView, work);
			return work;
		}

		async Task RunAsync(TaskParameter parameters, ImageView imageView, ScheduledWork work)
		{
			try
			{
				if (parameters.LoadingPlaceholderPath != null)
					ShowPlaceholder(imageView, parameters.LoadingPlaceholderPath, parameters.LoadingPlaceholderSource);

				Bitmap bitmap = await LoadBitmapAsync(parameters, work);
				if (work.IsCancelled)
					return;
				imageView.SetImageBitmap(bitmap);
			}
			catch (OutOfMemoryException)
			{
				if (Config.ClearMemoryCacheOnOutOfMemory)
					InvalidateMemoryCache();
				ShowError(parameters, imageView, work);
				throw;
			}
			catch (Exception e)
			{
				Android.Util.Log.Error("FFImageLoading", "Image loading failed: " + parameters.Path + ": " + e.Message);
				ShowError(parameters, imageView, work);
				throw;
			}
			finally
			{
				work.IsCompleted = true;
			}
		}

		/// <summary>The cached or fetched, downsampled and transformed bitmap; null once the work is cancelled.</summary>
		internal async Task<Bitmap> LoadBitmapAsync(TaskParameter parameters, ScheduledWork work)
		{
			Bitmap bitmap;
			lock (_lock)
				_memoryCache.TryGetValue(parameters.CacheKey, out bitmap);

			if (bitmap == null)
			{
				byte[] data = await FetchWithRetryAsync(parameters, work);
				if (work.IsCancelled)
					return null;
				bitmap = BitmapFactory.DecodeByteArray(data, 0, data.Length);
				if (bitmap == null)
					throw new InvalidDataException("Image could not be decoded: " + parameters.Path);
				bitmap = DownSample(bitmap, parameters);
				foreach (var transformation in parameters.Transformations)
					bitmap = transformation.Transform(bitmap);
				lock (_lock)
					_memoryCache[parameters.CacheKey] = bitmap;
			}
			return bitmap;
		}

		void ShowError(TaskParameter parameters, ImageView imageView, ScheduledWork work)
		{
			if (!work.IsCancelled && parameters.ErrorPlaceholderPath != null)
				ShowPlaceholder(imageView, parameters.ErrorPlaceholderPath, parameters.ErrorPlaceholderSource);
		}

		async Task<byte[]> FetchWithRetryAsync(TaskParameter parameters, ScheduledWork work)
		{
			for (int attempt = 0; ; attempt++)
			{
				try
				{
					return await FetchAsync(parameters);
				}
				catch (Exception) when (attempt < parameters.RetryCount && !work.IsCancelled)
				{
					if (parameters.RetryDelayInMs > 0)
						await Task.Delay(parameters.RetryDelayInMs);
				}
			}
		}

		async Task<byte[]> FetchAsync(TaskParameter parameters)
		{
			if (string.IsNullOrWhiteSpace(parameters.Path))
				throw new ArgumentException("No image path given");

			if (parameters.Source != ImageSource.Url)
				return File.ReadAllBytes(parameters.Path);

			var uri = new Uri(parameters.Path, UriKind.RelativeOrAbsolute);
			if (uri.IsAbsoluteUri && uri.IsFile)
				return File.ReadAllBytes(uri.LocalPath);

			var config = Config;
			var client = config.HttpClient ?? (_defaultClient ?? (_defaultClient = new HttpClient()));
			using (var headersTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(config.HttpHeadersTimeout)))
			using (var response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, headersTimeout.Token))
			{
				response.EnsureSuccessStatusCode();
				using (var readTimeout = new CancellationTokenSource(TimeSpan.FromSeconds(config.HttpReadTimeout)))
					return await response.Content.ReadAsByteArrayAsync(readTimeout.Token);
			}
		}

		/// <summary>Halves the size while both sides stay at or above the requested ones, as Android's sampling does.</summary>
		static Bitmap DownSample(Bitmap bitmap, TaskParameter parameters)
		{
			int requestedWidth = parameters.DownSampleWidth;
			int requestedHeight = parameters.DownSampleHeight;
			if (requestedWidth <= 0 && requestedHeight <= 0)
				return bitmap;
			if (requestedWidth <= 0)
				requestedWidth = (int)((long)bitmap.Width * requestedHeight / Math.Max(1, bitmap.Height));
			if (requestedHeight <= 0)
				requestedHeight = (int)((long)bitmap.Height * requestedWidth / Math.Max(1, bitmap.Width));

			if (bitmap.Width < requestedWidth && bitmap.Height < requestedHeight)
			{
				if (!parameters.AllowUpscale)
					return bitmap;
				double scale = Math.Min((double)requestedWidth / bitmap.Width, (double)requestedHeight / bitmap.Height);
				return Bitmap.CreateScaledBitmap(bitmap, (int)(bitmap.Width * scale), (int)(bitmap.Height * scale), true);
			}

			int sampleSize = 1;
			while (bitmap.Width / (sampleSize * 2) >= requestedWidth && bitmap.Height / (sampleSize * 2) >= requestedHeight)
				sampleSize *= 2;
			if (sampleSize == 1)
				return bitmap;
			return Bitmap.CreateScaledBitmap(bitmap, bitmap.Width / sampleSize, bitmap.Height / sampleSize, true);
		}

		/// <summary>A placeholder that cannot be shown is logged and skipped; the load itself goes on.</summary>
		static void ShowPlaceholder(ImageView imageView, string path, ImageSource source)
		{
			try
			{
				SetPlaceholder(imageView, path, source);
			}
			catch (Exception e)
			{
				Android.Util.Log.Warn("FFImageLoading", "Placeholder " + path + ": " + e.Message);
			}
		}

		/// <summary>A compiled resource is a drawable of the app named like the file, without its extension.</summary>
		static void SetPlaceholder(ImageView imageView, string path, ImageSource source)
		{
			if (source == ImageSource.CompiledResource)
			{
				string name = System.IO.Path.GetFileNameWithoutExtension(path).ToLowerInvariant();
				int id = Android.Content.Res.ResourceTable.GetId("Drawable", name);
				if (id == 0)
					throw new FileNotFoundException("No drawable resource named " + name);
				imageView.SetImageResource(id);
				return;
			}

			byte[] data = File.ReadAllBytes(path);
			imageView.SetImageBitmap(BitmapFactory.DecodeByteArray(data, 0, data.Length));
		}
	}

	public static class TaskParameterExtensions
	{
		/// <summary>Starts the load; a failure shows the error placeholder and goes no further.</summary>
		public static IScheduledWork Into(this TaskParameter parameters, ImageViewAsync imageView)
		{
			var work = parameters.Service.Schedule(parameters, imageView, out var task);
			task.ContinueWith(t => { _ = t.Exception; }, TaskContinuationOptions.OnlyOnFaulted);
			return work;
		}

		/// <summary>Loads the image into a drawable of its own, set on no view; throws when the load fails.</summary>
		public static async Task<BitmapDrawable> AsBitmapDrawableAsync(this TaskParameter parameters)
		{
			return new BitmapDrawable(await parameters.Service.LoadBitmapAsync(parameters, new ScheduledWork()));
		}

		/// <summary>Completes once the image is set on the view; throws when the load fails.</summary>
		public static Task IntoAsync(this TaskParameter parameters, ImageViewAsync imageView)
		{
			parameters.Service.Schedule(parameters, imageView, out var task);
			return task;
		}
	}
}
