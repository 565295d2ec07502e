// Stand-in for the Google.Cloud.Vision.V1 client library, which no registry serves here (its
// dependencies Google.Protobuf, Grpc.Core, Grpc.Auth and Google.Apis.Auth are the real packages).
// Text detection reads the image with the tesseract-ocr program (Debian package tesseract-ocr)
// instead of the cloud service: the first annotation holds the whole text, then one per word, as the
// service answers. The channel given to Create is kept but no call goes through it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Google.Protobuf;
using Google.Protobuf.Collections;
using Grpc.Core;

namespace Google.Api.Gax.Grpc
{
	public sealed class ServiceEndpoint
	{
		public ServiceEndpoint(string host, int port)
		{
			Host = host;
			Port = port;
		}

		public string Host { get; }
		public int Port { get; }

		public override string ToString() => Host + ":" + Port;
	}
}

namespace Google.Cloud.Vision.V1
{
	public sealed class Image
	{
		public ByteString Content { get; set; } = ByteString.Empty;

		public static Image FromBytes(byte[] bytes) => new Image { Content = ByteString.CopyFrom(bytes) };
	}

	public sealed class ImageContext
	{
		/// <summary>BCP-47 codes ("en", "de") of the languages expected in the image.</summary>
		public RepeatedField<string> LanguageHints { get; } = new RepeatedField<string>();
	}

	public sealed class EntityAnnotation
	{
		public string Locale { get; set; } = string.Empty;
		public string Description { get; set; } = string.Empty;
	}

	public abstract class ImageAnnotatorClient
	{
		const string TesseractProgram = "tesseract";

		public static Google.Api.Gax.Grpc.ServiceEndpoint DefaultEndpoint { get; } = new Google.Api.Gax.Grpc.ServiceEndpoint("vision.googleapis.com", 443);

		public static ImageAnnotatorClient Create(Channel channel) => new ImageAnnotatorClientImpl(channel);

		public abstract Task<IReadOnlyList<EntityAnnotation>> DetectTextAsync(Image image, ImageContext context = null);

		sealed class ImageAnnotatorClientImpl : ImageAnnotatorClient
		{
			static Task<HashSet<string>> _installedLanguages;

			public ImageAnnotatorClientImpl(Channel channel)
			{
				Channel = channel ?? throw new ArgumentNullException(nameof(channel));
			}

			public Channel Channel { get; }

			public override async Task<IReadOnlyList<EntityAnnotation>> DetectTextAsync(Image image, ImageContext context = null)
			{
				if (image == null)
					throw new ArgumentNullException(nameof(image));
				if (image.Content.IsEmpty)
					throw new RpcException(new Status(StatusCode.InvalidArgument, "image.content is empty"));

				var languages = await TesseractLanguagesAsync(context?.LanguageHints);
				string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "vision-" + Guid.NewGuid().ToString("N") + ".img");
				try
				{
					File.WriteAllBytes(file, image.Content.ToByteArray());
					var arguments = new List<string> { file, "stdout" };
					if (languages.Count > 0)
					{
						arguments.Add("-l");
						arguments.Add(string.Join("+", languages));
					}
					var (exitCode, output, error) = await RunTesseractAsync(arguments);
					if (exitCode != 0)
						throw new RpcException(new Status(StatusCode.InvalidArgument, "Bad image data: " + error.Trim().Split('\n')[0]));
					return ToAnnotations(output, context?.LanguageHints.FirstOrDefault());
				}
				finally
				{
					File.Delete(file);
				}
			}

			static IReadOnlyList<EntityAnnotation> ToAnnotations(string text, string locale)
			{
				var lines = text.Replace("\r", string.Empty).Split('\n')
					.Select(line => line.Trim())
					.Where(line => line.Length > 0)
					.ToList();
				var annotations = new List<EntityAnnotation>();
				if (lines.Count == 0)
					return annotations;
				annotations.Add(new EntityAnnotation { Locale = locale ?? "en", Description = string.Join("\n", lines) + "\n" });
				foreach (var word in lines.SelectMany(line => line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)))
					annotations.Add(new EntityAnnotation { Description = word });
				return annotations;
			}

			/// <summary>The hints as tesseract's language names ("en" is "eng"), those it has data for.</summary>
			static async Task<List<string>> TesseractLanguagesAsync(IEnumerable<string> hints)
			{
				var result = new List<string>();
				if (hints == null)
					return result;
				var installed = await (_installedLanguages ?? (_installedLanguages = ListInstalledLanguagesAsync()));
				foreach (var hint in hints)
				{
					string name;
					try
					{
						name = CultureInfo.GetCultureInfo(hint.Trim()).ThreeLetterISOLanguageName;
					}
					catch (CultureNotFoundException)
					{
						continue;
					}
					if (installed.Contains(name) && !result.Contains(name))
						result.Add(name);
				}
				return result;
			}

			static async Task<HashSet<string>> ListInstalledLanguagesAsync()
			{
				var (exitCode, output, error) = await RunTesseractAsync(new[] { "--list-langs" });
				// The list goes to stdout in current versions, to stderr in older ones; its first line is a heading.
				return new HashSet<string>((output + "\n" + error).Split('\n').Skip(1).Select(line => line.Trim()).Where(line => line.Length > 0 && !line.Contains(' ')));
			}

			static async Task<(int, string, string)> RunTesseractAsync(IEnumerable<string> arguments)
			{
				var start = new ProcessStartInfo(TesseractProgram)
				{
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false
				};
				foreach (var argument in arguments)
					start.ArgumentList.Add(argument);
				// One thread: tesseract's parallel recognition slows a small picture down badly on a busy machine.
				start.Environment["OMP_THREAD_LIMIT"] = "1";

				Process process;
				try
				{
					process = Process.Start(start);
				}
				catch (Win32Exception e)
				{
					throw new RpcException(new Status(StatusCode.Unavailable, "Text detection needs the tesseract-ocr program: " + e.Message));
				}
				using (process)
				{
					var output = process.StandardOutput.ReadToEndAsync();
					var error = process.StandardError.ReadToEndAsync();
					await process.WaitForExitAsync();
					return (process.ExitCode, await output, await error);
				}
			}
		}
	}
}
