// Unity engine stand-in: Hash128, the 128-bit version hash of an asset bundle.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>A 128-bit hash, written in bundle files as 32 hex digits.</summary>
	public struct Hash128
	{
		readonly uint _u0, _u1, _u2, _u3;

		public Hash128(uint u32_0, uint u32_1, uint u32_2, uint u32_3)
		{
			_u0 = u32_0;
			_u1 = u32_1;
			_u2 = u32_2;
			_u3 = u32_3;
		}

		public override string ToString() { return _u0.ToString("x8") + _u1.ToString("x8") + _u2.ToString("x8") + _u3.ToString("x8"); }

		/// <summary>Reads the 32 hex digits that ToString writes.</summary>
		internal static Hash128 Parse(string hex)
		{
			if (hex.Length != 32) throw new FormatException("A Hash128 is 32 hex digits: " + hex);
			Func<int, uint> part = i => uint.Parse(hex.Substring(i * 8, 8), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
			return new Hash128(part(0), part(1), part(2), part(3));
		}
	}
}
