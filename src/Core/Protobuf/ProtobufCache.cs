using System;
using System.IO;
using ProtoBuf.Meta;

namespace Belsavel.Core.Protobuf
{
	/// <summary>
	/// Keeps one message of type T in one file. The path is given whole by the caller (the callers
	/// place it under Application.persistentDataPath), so a cache can be used off the main thread.
	/// </summary>
	public class ProtobufCache<T> where T : ProtobufMessage
	{
		#region Members
		private readonly string _path;
		#endregion

		#region Constructors
		public ProtobufCache(string path)
		{
			_path = path;
		}
		#endregion

		#region Methods
		/// <summary>
		/// Reads the cached message. A missing, unreadable or unparsable file throws
		/// ProtobufCacheException.
		/// </summary>
		public T ReadFromCache()
		{
			byte[] bytes;
			try
			{
				bytes = File.ReadAllBytes(_path);
			}
			catch (Exception ex)
			{
				throw new ProtobufCacheException("Could not read cache file " + _path, ex);
			}
			try
			{
				using (MemoryStream stream = new MemoryStream(bytes))
				{
					return (T)RuntimeTypeModel.Default.Deserialize(stream, null, typeof(T));
				}
			}
			catch (Exception ex)
			{
				throw new ProtobufCacheException("Could not parse cache file " + _path + " as " + typeof(T).FullName, ex);
			}
		}

		/// <summary>
		/// Replaces the file with the serialized message, creating its folder if needed. Any
		/// failure throws ProtobufCacheException.
		/// </summary>
		public void WriteToCache(T message)
		{
			try
			{
				byte[] bytes = message.Serialize();
				string directory = Path.GetDirectoryName(_path);
				if (!string.IsNullOrEmpty(directory))
				{
					Directory.CreateDirectory(directory);
				}
				File.WriteAllBytes(_path, bytes);
			}
			catch (Exception ex)
			{
				throw new ProtobufCacheException("Could not write cache file " + _path, ex);
			}
		}

		public bool CacheExists()
		{
			return File.Exists(_path);
		}

		public void DeleteCache()
		{
			if (File.Exists(_path))
			{
				File.Delete(_path);
			}
		}
		#endregion
	}
}
