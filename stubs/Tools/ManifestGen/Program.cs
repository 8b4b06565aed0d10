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
/// extension. It also writes the two manifest bundles the content server holds beside its asset bundles (BUNDLES-FOLDER/OS/VERSION/,
/// the files AssetManager.InternalInitialize downloads): "OS", the dependency manifest listing each bundle of the folder
/// with the MD5 of its file as its hash, and "assetBundleManifest", holding assetBundleManifest.bytes, the location
/// manifest of every asset of those bundles (key and path its name in the bundle, location "VERSION/BUNDLE"); the
/// build ships the same two in the Resources folder (androidBootstrapDependencyManifest.bytes and
/// Manifest/androidAssetBundleManifest.bytes), which AssetManager reads on a start from the offline cache, before login.
/// Usage: dotnet run --project stubs/Tools/ManifestGen [RESOURCES-FOLDER [BUNDLES-FOLDER]] (default src/Resources and
/// stubs/GameServer/Bundles).
/// </summary>
static class Program
{
	const string kResourceLoader = "Resources";
	const string kManifestFolder = "Manifest";
	const string kBootstrapManifest = "androidBootstrapDependencyManifest";
	const string kLocationManifest = "assetBundleManifest";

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

		string bundles = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine("stubs", "GameServer", "Bundles"));
		foreach (string versionFolder in Directory.Exists(bundles) ? Directory.GetDirectories(bundles).SelectMany(Directory.GetDirectories) : new string[0])
		{
			WriteBundleManifests(versionFolder, root);
		}
		return 0;
	}

	/// <summary>Writes the dependency and location manifest bundles of the asset bundles in OS/VERSION.</summary>
	static void WriteBundleManifests(string versionFolder, string root)
	{
		string os = Path.GetFileName(Path.GetDirectoryName(versionFolder));
		string version = Path.GetFileName(versionFolder);
		var dependencies = new List<string> { "# The dependency manifest of the bundles in this folder (written by stubs/Tools/ManifestGen).", "assetbundle", "manifest" };
		var locations = new Dictionary<string, AssetMetaInfo>();
		foreach (string file in Directory.GetFiles(versionFolder).OrderBy(f => f, StringComparer.Ordinal))
		{
			string bundle = Path.GetFileName(file);
			if (bundle == os || bundle == kLocationManifest || bundle.StartsWith(".")) continue;
			dependencies.Add("bundle " + bundle + " " + Convert.ToHexString(MD5.HashData(File.ReadAllBytes(file))).ToLowerInvariant());
			foreach (string[] words in File.ReadAllLines(file).Select(l => l.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
			{
				if (words.Length != 3 || words[0] != "text") continue;
				locations[words[1]] = new AssetMetaInfo(words[1], words[1], bundle, version + "/" + bundle, MD5.HashData(Convert.FromBase64String(words[2])));
			}
		}
		File.WriteAllLines(Path.Combine(versionFolder, os), dependencies);
		File.WriteAllLines(Path.Combine(root, kBootstrapManifest + ".bytes"), new[] { "# The dependency manifest of the game's asset bundles, as the build ships it (written by stubs/Tools/ManifestGen)." }.Concat(dependencies.Skip(1)));
		Write(Path.Combine(root, kManifestFolder, "androidAssetBundleManifest.bytes"), locations);
		using (var stream = new MemoryStream())
		{
			new BinaryFormatter().Serialize(stream, locations);
			File.WriteAllLines(Path.Combine(versionFolder, kLocationManifest), new[] {
				"# The location manifest of the bundles in this folder (written by stubs/Tools/ManifestGen).",
				"assetbundle",
				"text " + kLocationManifest + ".bytes " + Convert.ToBase64String(stream.ToArray()) });
		}
		Console.WriteLine("Wrote the manifest bundles of " + locations.Count + " bundle assets to " + versionFolder);
	}

	static void Write(string path, Dictionary<string, AssetMetaInfo> manifest)
	{
		using (var stream = File.Create(path))
		{
			new BinaryFormatter().Serialize(stream, manifest);
		}
	}
}
