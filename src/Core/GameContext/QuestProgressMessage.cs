/*
 * Serializable progress record for one quest: parallel arrays of task ids and progress values,
 * skipped task indexes, custom targets per task, start time, and complete and expired flags.
 * Protobuf writes the arrays, while reads and writes go through dictionaries built lazily from
 * them on first access. After every progress write, the task arrays are rebuilt from the
 * dictionary so the serialized form stays in step.
 */
using Belsavel.Core.GameContext;
using System;
using System.Collections.Generic;
using ProtoBuf;
using Belsavel.Core.Protobuf;

namespace Belsavel.Core.GameContext
{
	[Serializable]
	[ProtoContract]
	public class QuestProgressMessage : ProtobufMessage
	{
		[ProtoMember(1)]
		int [] taskIds;
		[ProtoMember(2)]
		float [] taskProgress;
		[ProtoMember(3)]
		public List<int> skippedTaskIds;
		[ProtoMember(4)]
		int [] customTargetTaskIds;
		[ProtoMember(5)]
		int [] customTargetTaskValues;
		[ProtoMember(6)]
		public long startTime;	
		
		[ProtoMember(7)]
		public bool isComplete;
		[ProtoMember(8)]
		public bool isExpired;
		
		/// <summary>
		/// Writes from SetProgressForTaskIndex go into this dictionary, and the taskIds and
		/// taskProgress arrays are rebuilt from it.
		/// </summary>
		Dictionary<int, float> _progressDictionary;
		Dictionary<int, float> _customTargetsDictionary;
		
		public void SetProgressForTaskIndex(int taskIndex, float progress)
		{
			SetupProgressDictionaryIfNeeded();
			_progressDictionary[taskIndex] = progress;
			// Both arrays are reallocated at full size on each write; Keys and Values of an
			// unchanged Dictionary enumerate in matching order, so taskIds[i] pairs with
			// taskProgress[i].
			taskIds = new int[_progressDictionary.Count];
			taskProgress = new float[_progressDictionary.Count];
			_progressDictionary.Keys.CopyTo(taskIds, 0);
			_progressDictionary.Values.CopyTo(taskProgress, 0);
		}
		
		public float GetProgressForTaskIndex(int taskIndex)
		{
			SetupProgressDictionaryIfNeeded();
			if (_progressDictionary.ContainsKey(taskIndex)) {
				return _progressDictionary[taskIndex];
			}
			// A task with no recorded progress reads as 0.
			return 0;
		}
		
		void SetupProgressDictionaryIfNeeded()
		{
			if (_progressDictionary == null) {
				_progressDictionary = new Dictionary<int, float>();
				if (taskIds != null) {
					for (int i=0; i<taskIds.Length; i++) {
						// Index i of taskIds pairs with index i of taskProgress; if an id appears
						// twice, the later value wins.
						_progressDictionary[taskIds[i]] = taskProgress[i];
					}
				}
			}
		}
		
		public float GetCustomTargetForTaskIndex(int taskIndex)
		{
			SetupCustomTargetDictionaryIfNeeded();
			if (_customTargetsDictionary.ContainsKey(taskIndex)) {
				return _customTargetsDictionary[taskIndex];
			}
			return 0;
		}
		
		void SetupCustomTargetDictionaryIfNeeded()
		{
			if (_customTargetsDictionary == null) {
				_customTargetsDictionary = new Dictionary<int, float>();
				if (customTargetTaskIds != null) {
					for (int i=0; i<customTargetTaskIds.Length; i++) {
						// Int target values are stored as floats; a task with no entry reads as 0
						// in GetCustomTargetForTaskIndex.
						_customTargetsDictionary[customTargetTaskIds[i]] = customTargetTaskValues[i];
					}
				}
			}
		}
	}
}
