/*
 * A message that Unity and protobuf can both serialize, carrying the level schedule's experience
 * thresholds as field 1 "maxExp", exposed read-only through MaxExp.
 */
using System;
using ProtoBuf;
using UnityEngine;
using Belsavel.Core.Protobuf;

namespace Belsavel.Game
{
    [Serializable]
    [ProtoContract]
    public class LevelScheduleMessage : ProtobufMessage
    {
        [SerializeField]
        [ProtoMember(1, Name = "maxExp")]
        private int[] _maxExp;

        public int[] MaxExp
        {
            get
            {
                return _maxExp;
            }
        }
    }
}
