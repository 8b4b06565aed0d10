/*
 * Protobuf-serializable message describing an app coin package: a base coin package, a prefab name
 * and a reward multiplier, each exposed read-only. LoadById looks a message up by item id through
 * the AppCoinPackageList instance.
 */
using System;
using ProtoBuf;
using Belsavel.Core.Protobuf;
using Belsavel.Shop;
using UnityEngine;

namespace Belsavel.Game
{
    [Serializable]
    [ProtoContract]
    public class AppCoinPackageMessage : ProtobufMessage, ICoinPackageMessage
    {
	    #region public static methods
        public static AppCoinPackageMessage LoadById(int itemId)
	    {
		    return AppCoinPackageList.Instance.LoadById(itemId);
	    }
        #endregion

        #region public properties

        public CoinPackageMessage BaseCoinPackage { 
		    get { return _basePackage; }
	    }

	    public string PrefabName { 
		    get { return _prefabName; }
	    }

        /// <summary>
        /// Read by AppCoinPackage.RewardAmount as the last factor of the coin reward.
        /// </summary>
        public double Multiplier { 
		    get { return _multiplier; }
	    }

	    #endregion

	    #region private fields

	    /// <summary>
	    /// Proto field numbers 1 to 3 fix the wire format, so renumbering them stops previously
	    /// serialized data from reading back correctly. SerializeField also lets Unity serialize
	    /// these private fields.
	    /// </summary>
	    [ProtoMember(1, Name="basePackage")][SerializeField]
	    CoinPackageMessage _basePackage;

        [ProtoMember(2, Name = "prefabName")]
        [SerializeField]
        private string _prefabName;

        [ProtoMember(3, Name = "multiplier")]
        [SerializeField]
        private double _multiplier;

	    #endregion
    }
}
