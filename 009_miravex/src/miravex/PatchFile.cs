using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using miravex.Proxy;
using Microsoft.Extensions.Logging;

namespace miravex
{
	/// <summary>
	/// Downloads a file as NumberOfParts parallel ranged GET requests into temp part files, then
	/// concatenates them in index order. The server must report Content-Length on HEAD and answer
	/// each range with 206.
	/// </summary>
	internal class PatchFile
	{
		private const int NumberOfParts = 16;
		private const int CopyBufferSize = 262_144; // 256 KB
		internal const string PartFilePrefix = "miravex_part_";
		internal const string PatchFilePrefix = "miravex_patch_";

		/// <summary>
		/// Splits the file download into multiple parallel HTTP range requests
		/// and merges the parts into a single temp file.
		/// </summary>
		/// <param name="downloadUrl">URL of the file to download.</param>
		/// <returns>Path to the merged output file.</returns>
		internal static async Task<string> DownloadFileInParallel(string downloadUrl)
		{
			string tempFolder = Path.GetTempPath();
			Directory.CreateDirectory(tempFolder);
			// Query and fragment are dropped before taking the extension, e.g.
			// ".../setup.msi?sig=x" keeps ".msi". The random name keeps separate downloads apart.
			string fileName = Path.Combine(tempFolder, PatchFilePrefix + Path.GetRandomFileName() + Path.GetExtension(downloadUrl.Split('?', '#')[0]));
			using (var client = ProxyHelper.CreateRequest(TimeSpan.FromMinutes(60)))
			{
				// Get total file size first
				string partNamePrefix = PartFilePrefix + Path.GetFileNameWithoutExtension(fileName);
				long totalSize = await GetFileSizeAsync(client, downloadUrl);
				// Integer division; the last part absorbs the remainder. For 1,000 bytes, parts
				// 0-14 are 62 bytes each (0-929) and part 15 is 930-999, 70 bytes.
				long partSize = totalSize / NumberOfParts;

				var tempFiles = new List<string>(NumberOfParts);

				// Download all parts in parallel
				var downloadTasks = new List<Task>(NumberOfParts);
				for (int i = 0; i < NumberOfParts; i++)
				{ 
					long start = i * partSize;
					// Last part gets any remaining bytes
					long end = (i == NumberOfParts - 1) ? totalSize - 1 : start + partSize - 1;
					// Part names start with PartFilePrefix and end in .tmp, so startup cleanup
					// removes parts left behind by an interrupted run.
					string partPath = Path.Combine(tempFolder, $"{partNamePrefix}_part_{i}.tmp");
					// tempFiles is filled in part order, and MergeFilesAsync relies on that order
					// to rebuild the file.
					tempFiles.Add(partPath);
					downloadTasks.Add(DownloadPartAsync(client, downloadUrl, partPath, start, end, i, NumberOfParts));
				}

				try
				{
					await Task.WhenAll(downloadTasks);
					// Merge all parts into one file
					await MergeFilesAsync(tempFiles, fileName, totalSize);
					return fileName;
				}
				catch
				{
					// Clean up the merged output file on error
					try { if (File.Exists(fileName)) { File.Delete(fileName); } } catch { /* best-effort */ }
					// Deleting the merged file is best-effort; the original exception is always
					// rethrown.
					throw;
				}
				finally
				{
					// Always clean up part files
					foreach (string tempFile in tempFiles)
					{
						// Runs on success and on failure, so part files are never kept.
						try { File.Delete(tempFile); } catch { /* best-effort */ }
					}
				}
			}
		}

		private static async Task<long> GetFileSizeAsync(HttpClient client, string url)
		{
			var request = new HttpRequestMessage(HttpMethod.Head, url);
			var response = await client.SendAsync(request);
			response.EnsureSuccessStatusCode();
			return response.Content.Headers.ContentLength
				?? throw new InvalidOperationException("Server did not return Content-Length. Cannot perform ranged download.");
		}

		/// <summary>
		/// Downloads a byte range of the file using an HTTP range request.
		/// </summary>
		private static async Task DownloadPartAsync(HttpClient client, string url,
			string outputPath, long start, long end, int partIndex, int totalParts)
		{
			long partBytes = end - start + 1;
			Program.Logger.LogDebug($"Part {partIndex + 1}/{totalParts}: Download started (bytes {start}-{end}, {partBytes} bytes total).");

			var request = new HttpRequestMessage(HttpMethod.Get, url);
			request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(start, end);

			using (var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead))
			using (var networkStream = await response.Content.ReadAsStreamAsync())
			using (var fs = new FileStream(outputPath, FileMode.Create, FileAccess.Write,
				FileShare.None, bufferSize: CopyBufferSize, useAsync: true))
			{
				// A server that ignores Range answers 200 with the whole body. Rejecting anything
				// but 206 keeps a part from holding the wrong bytes.
				if (response.StatusCode != System.Net.HttpStatusCode.PartialContent)
					throw new HttpRequestException($"Part {partIndex + 1}/{totalParts}: Expected partial content but received status {(int)response.StatusCode}.");
				await CopyWithProgressAsync(networkStream, fs, partIndex + 1, totalParts, partBytes);
			}
			Program.Logger.LogDebug($"Part {partIndex + 1}/{totalParts}: Download complete ({partBytes} bytes).");
		}

		/// <summary>
		/// Copies stream to destination with less frequency progress logging.
		/// </summary>
		private static async Task CopyWithProgressAsync(
			Stream source, Stream destination,
			int partNumber, int totalParts,
			long totalBytes)
		{
			var buffer = new byte[CopyBufferSize];
			long bytesRead = 0;
			var lastProgressLog = DateTime.UtcNow;
			int read;
			while ((read = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
			{
				await destination.WriteAsync(buffer, 0, read);
				bytesRead += read;

				// Log progress every 1-minute
				DateTime now = DateTime.UtcNow;
				// Logs at most once a minute per part, so long downloads do not flood the log.
				if ((now - lastProgressLog).TotalSeconds >= 60)
				{
					Program.Logger.LogDebug(
						$"Part {partNumber}/{totalParts}: Progress — {bytesRead}/{totalBytes} bytes downloaded.");
					lastProgressLog = now;
				}
			}
		}

		/// <summary>
		/// Merges part files in order into a single output file.
		/// </summary>
		private static async Task MergeFilesAsync(List<string> partFiles, string outputPath, long totalSize)
		{
			using var output = new FileStream(outputPath, FileMode.Create, FileAccess.Write, FileShare.None,
				bufferSize: CopyBufferSize, useAsync: true);
			// The file is sized to totalSize before copying. The seek back to 0 makes the parts
			// land contiguously from the start.
			output.SetLength(totalSize);             // 🔒 reserve space first
			output.Seek(0, SeekOrigin.Begin);        // then write parts in order

			foreach (string path in partFiles)
			{
				using var input = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.None,
					bufferSize: CopyBufferSize, options: FileOptions.Asynchronous | FileOptions.SequentialScan);
				await input.CopyToAsync(output, CopyBufferSize);
			}
		}
	}
}
