/*
 * Exercises engine pieces below the game screens, each inside a bare Engine with no game session:
 * protobuf serialization and its on-disk cache, coroutine-driven delays, and scene loading that
 * keeps objects marked DontDestroyOnLoad.
 */
using System.Collections.Generic;
using Belsavel.Core;
using Belsavel.Core.Protobuf;
using Belsavel.UI;

namespace Game.Tests
{
	[Collection("Engine")]
	public class FoundationTests
	{
		[Fact]
		public void ProtobufMessageRoundTripsThroughBytesAndTheSelfDescribingWrapperAndTheCache()
		{
			using (new Engine())
			{
				// The game registers its protobuf templates in SharedInit's static constructor.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Belsavel.Core.Initialization.SharedInit).TypeHandle);
				var original = new IntToIntDictionaryMessage(new Dictionary<int, int> { { 1, 10 }, { 7, 70 } });

				// Round trip through bytes: the copy holds the same pairs as the original, so key
				// 7 maps to 70.
				var copy = ProtobufMessage.Deserialize<IntToIntDictionaryMessage>(original.Serialize());
				Assert.Equal(70, copy.data[7]);

				// The self-describing wrapper carries its contained message across serialization.
				// The message comes back by casting to the original type.
				var wrapped = ProtobufMessage.Deserialize<SelfDescribingProtobufMessage>(new SelfDescribingProtobufMessage(original).Serialize());
				Assert.Equal(10, ((IntToIntDictionaryMessage)wrapped.GetContainedMessage()).data[1]);

				var cache = new ProtobufCache<IntToIntDictionaryMessage>(System.IO.Path.Combine(Application.persistentDataPath, "dict.pb"));
				// Reading before anything has been written throws ProtobufCacheException rather
				// than returning an empty message.
				Assert.Throws<ProtobufCacheException>(() => cache.ReadFromCache());
				cache.WriteToCache(original);
				// Both pairs come back from the file written just before.
				Assert.Equal(2, cache.ReadFromCache().data.Count);
				cache.DeleteCache();
				Assert.False(cache.CacheExists());
			}
		}

		[Fact]
		public void CoroutinesWaitForTheEndOfFrameAndForScaledSeconds()
		{
			using (var engine = new Engine())
			{
				var view = new GameObject("View");
				view.AddComponent<DelayedDeactivate>();
				engine.Frames(1);
				// After one frame DelayedDeactivate has switched its object off and removed
				// itself.
				Assert.False(view.activeSelf);
				Assert.Null(view.GetComponent<DelayedDeactivate>());

				int runs = 0;
				var host = new GameObject("Host").AddComponent<DontDestroyOnLoad>();
				// Holds a one-second delay before the counter increments.
				var action = new DelayedAction(() => runs++, 1f);
				host.StartCoroutine(action.ProcessAfterDelay());
				engine.Frames(10);
				// Ten frames are not yet enough for the one-second delay, but twenty-one frames in
				// all are.
				Assert.Equal(0, runs);
				engine.Frames(11);
				Assert.Equal(1, runs);
			}
		}

		[Fact]
		public void ALoadedSceneReplacesAllButTheObjectsKeptAcrossLoads()
		{
			using (var engine = new Engine())
			{
				EngineLoop.RegisterScene("Loading", () => new GameObject("Spinner"));
				var kept = new GameObject("Kept");
				kept.AddComponent<DontDestroyOnLoad>();
				var loader = new GameObject("Loader").AddComponent<SceneLoader>();
				loader.loadingScene = "Loading";

				SceneLoader.Instance.ShowLoadingScene();
				engine.Frames(1);

				// Assert.True with == is used because Unity's overloaded equality reports a
				// destroyed object as null even while the C# reference is still set.
				Assert.True(loader == null);
				Assert.True(kept != null);
				Assert.NotNull(GameObject.Find("Spinner"));
				// The SceneLoader instance went away with the old scene, so Instance is null
				// afterwards.
				Assert.Null(SceneLoader.Instance);
			}
		}
	}
}
