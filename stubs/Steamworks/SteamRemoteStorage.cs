// Stand-in for Steamworks.NET's SteamRemoteStorage: files kept in a folder under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace Steamworks
{
	public static class SteamRemoteStorage
	{
		/// <summary>
		/// Fixed at 104,857,600 bytes (100 MiB). On Steam the quota is the one set for the app.
		/// </summary>
		const int TotalBytes = 100 * 1024 * 1024;

		static string Folder
		{
			get { return Path.Combine(Application.persistentDataPath, "SteamRemoteStorage"); }
		}

		static string PathOf(string file)
		{
			if (string.IsNullOrEmpty(file) || file != Path.GetFileName(file))
			{
				return null;
			}
			return Path.Combine(Folder, file);
		}

		static int UsedBytes(string except)
		{
			long used = 0;
			if (Directory.Exists(Folder))
			{
				foreach (string path in Directory.GetFiles(Folder))
				{
					if (path != except)
					{
						used += new FileInfo(path).Length;
					}
				}
			}
			return (int)Math.Min(used, TotalBytes);
		}

		public static bool GetQuota(out int pnTotalBytes, out int puAvailableBytes)
		{
			pnTotalBytes = TotalBytes;
			puAvailableBytes = TotalBytes - UsedBytes(null);
			return true;
		}

		public static bool FileWrite(string pchFile, byte[] pvData, int cubData)
		{
			string path = PathOf(pchFile);
			if (path == null || pvData == null || cubData < 0 || cubData > pvData.Length || UsedBytes(path) + (long)cubData > TotalBytes)
			{
				return false;
			}
			try
			{
				Directory.CreateDirectory(Folder);
				byte[] data = new byte[cubData];
				Array.Copy(pvData, data, cubData);
				File.WriteAllBytes(path, data);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		public static bool FileExists(string pchFile)
		{
			string path = PathOf(pchFile);
			return path != null && File.Exists(path);
		}

		public static int GetFileSize(string pchFile)
		{
			return FileExists(pchFile) ? (int)new FileInfo(PathOf(pchFile)).Length : 0;
		}

		public static int FileRead(string pchFile, byte[] pvData, int cubDataToRead)
		{
			if (!FileExists(pchFile) || pvData == null)
			{
				return 0;
			}
			byte[] data = File.ReadAllBytes(PathOf(pchFile));
			int count = Math.Min(data.Length, Math.Min(cubDataToRead, pvData.Length));
			Array.Copy(data, pvData, count);
			return count;
		}
	}
}
