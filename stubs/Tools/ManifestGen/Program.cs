// Stands in for the editor's build step that writes the asset manifests AssetManager reads (src/Resources/Manifest/*.bytes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using Belsavel.Core;

/// <summary>
/// Writes, in the BinaryFormatter form AssetManager.DeserializeManifest reads, a Dictionary of asset key to
/// AssetMetaInfo: Manifest/resourceManifest.bytes lists every file of the Resources folder (the Manifest folder and
/// the bootstrap bundle manifest aside) under its file name, served by the "Resources" loader from its path without
/// extension; Manifest/androidAssetBundleManifest.bytes, the assets held in asset bundles, is empty (no bundles yet).
/// Usage: dotnet run --project stubs/Tools/ManifestGen [RESOURCES-FOLDER] (default src/Resources).
/// </summary>
static class Program
{
	const string kResourceLoader = "Resources";
	const string kManifestFolder = "Manifest";
	const string kBootstrapManifest = "androidBootstrapDependencyManifest";

	static int Main(string[] args)
	{
		string root = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine("src", "Resources"));
		if (!Directory.Exists(root))
		{
			Console.Error.WriteLine("No Resources folder at " + root + " (run from the project root or name the folder)");
			return 1;
		}

		var resources = new Dictionary<string, AssetMetaInfo>();
		IEnumerable<string> files = Directory.GetFiles(root, "*", SearchOption.AllDirectories)
			.Select(f => Path.GetRelativePath(root, f).Replace('\\', '/'))
			.Where(f => !f.StartsWith(kManifestFolder + "/") && Path.GetFileNameWithoutExtension(f) != kBootstrapManifest && !Path.GetFileName(f).StartsWith("."))
			.OrderBy(f => f, StringComparer.Ordinal);
		foreach (string file in files)
		{
			string key = Path.GetFileName(file);
			if (resources.ContainsKey(key))
			{
				Console.Error.WriteLine("Two resources have the key " + key + ": " + resources[key].assetPath + " and " + file);
				return 1;
			}
			string path = file.Substring(0, file.Length - Path.GetExtension(file).Length);
			byte[] md5 = MD5.HashData(File.ReadAllBytes(Path.Combine(root, file)));
			resources[key] = new AssetMetaInfo(key, path, kResourceLoader, null, md5);
		}

		Directory.CreateDirectory(Path.Combine(root, kManifestFolder));
		Write(Path.Combine(root, kManifestFolder, "resourceManifest.bytes"), resources);
		Write(Path.Combine(root, kManifestFolder, "androidAssetBundleManifest.bytes"), new Dictionary<string, AssetMetaInfo>());
		Console.WriteLine("Wrote " + resources.Count + " resource keys to " + Path.Combine(root, kManifestFolder));
		return 0;
	}

	static void Write(string path, Dictionary<string, AssetMetaInfo> manifest)
	{
		using (var stream = File.Create(path))
		{
			new BinaryFormatter().Serialize(stream, manifest);
		}
	}
}
