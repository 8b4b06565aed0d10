using System.Text;
using System.Security.Cryptography;
using UnityEngine;

namespace Belsavel.Core
{
	public class MathUtils
	{
		/// <summary>
		/// Adds max at most once after the modulo. For example, Wrap(-1, 0, 4) gives 3 and Wrap(5,
		/// 0, 4) gives 1.
		/// </summary>
		public static int Wrap(int value, int min, int max)
		{
			int ret = value % max;
			if (ret < min)
			{
				ret += max;
			}
			return ret;
		}

		//Checks if testVector is on the left side of fixedVector using x and z values only
		public static bool IsVectorLeftSideWithFixedY(Vector3 fixedVector, Vector3 testVector)
		{
			return IsVectorLeftSide(new Vector2(fixedVector.x, fixedVector.z), new Vector2(testVector.x, testVector.z));
		}

		//Checks if vector testVector is on the left side of fixedVector
		public static bool IsVectorLeftSide(Vector2 fixedVector, Vector2 testVector)
		{
			// This is the negated 2D cross product. With fixedVector = (1,0) and testVector = (0,1) it
			// gives -1, so the method returns true.
			float crossProduct = (fixedVector.x * -testVector.y + fixedVector.y * testVector.x);
			return crossProduct < 0;
		}

		/// <summary>
		/// Return the closest point in bounds for a given box collider and a target position
		/// Box collider needs to have rotation zero
		/// </summary>
		public static Vector3 OutOfBoundsWithFixedY(GameObject colliderGameObject, Vector3 testPos)
		{
			
			BoxCollider collider = colliderGameObject.GetComponent<BoxCollider>();
			// Without a BoxCollider the position is returned unchanged.
			if (collider == null)
				return testPos;
			
			// World-space corners of the box's bottom face, in order around it: p1 (+x,+z), p2
			// (-x,+z), p3 (-x,-z), p4 (+x,-z).
			Vector3 p1 = colliderGameObject.transform.TransformPoint(collider.center + new Vector3(collider.size.x, -collider.size.y, collider.size.z) * 0.5f);
			Vector3 p2 = colliderGameObject.transform.TransformPoint(collider.center + new Vector3(-collider.size.x, -collider.size.y, collider.size.z) * 0.5f);
			Vector3 p3 = colliderGameObject.transform.TransformPoint(collider.center + new Vector3(-collider.size.x, -collider.size.y, -collider.size.z) * 0.5f);
			Vector3 p4 = colliderGameObject.transform.TransformPoint(collider.center + new Vector3(collider.size.x, -collider.size.y, -collider.size.z) * 0.5f);
			Vector3 clampedPos = testPos;
			// For each edge in turn, a point on the outer side is projected onto that edge's line.
			// Each check uses the result of the previous one.
			if (IsVectorLeftSideWithFixedY(p2 - p3, clampedPos - p3))
			{
				clampedPos = Vector3.Project(clampedPos - p3, p2 - p3) + p3;
			}
			if (IsVectorLeftSideWithFixedY(p3 - p4, clampedPos - p4))
			{
				clampedPos = Vector3.Project(clampedPos - p4, p3 - p4) + p4;
			}
			if (IsVectorLeftSideWithFixedY(p4 - p1, clampedPos - p1))
			{
				clampedPos = Vector3.Project(clampedPos - p1, p4 - p1) + p1;
			}
			if (IsVectorLeftSideWithFixedY(p1 - p2, clampedPos - p2))
			{
				clampedPos = Vector3.Project(clampedPos - p2, p1 - p2) + p2;
			}
			return clampedPos;
		}

		/// <summary>
		/// Circular Modulus: (-1) % 4 == -1 while CircularMod(-1, 4) == 3
		/// </summary>
		public static int CircularMod(int num, int mod)
		{
			// A mod of 0 throws DivideByZeroException.
			var r = num % mod;
			return (r + mod) % mod;
		}
		
		/// <summary>
		/// Computes a simple hash value using HMAC SHA256 keyed with a seed.
		/// </summary>
		/// <param name="data">
		/// The data (value) of the hash
		/// </param>
		/// <param name="seed">
		/// The seed of the hash
		/// </param>
		public static int ComputeHash(string data, int seed)
		{
			// The key is the seed's decimal text, e.g. seed 42 keys with the bytes of "42".
			byte[] key = Encoding.UTF8.GetBytes(seed.ToString());
			HMACSHA256 hmac = new HMACSHA256(key);

			byte[] dataToHash = Encoding.UTF8.GetBytes(data);
			// Null data throws. The result is stable for the same data and seed, and never
			// negative because the top bit is masked off.
			byte[] hash = hmac.ComputeHash(dataToHash);

			// only 4 bytes of the hash are used
			return ((hash[7] & 0x7f) << 24) + (hash[5] << 16) + (hash[3] << 8) + hash[2];
		}
	}
}
