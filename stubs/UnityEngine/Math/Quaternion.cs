// Unity engine stand-in: Quaternion.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rotation. Euler angles are in degrees and follow Unity's order: z first, then x, then y,
	/// about the fixed axes.
	/// </summary>
	public struct Quaternion
	{
		private const double kDegToRad = Math.PI / 180.0;
		private const double kRadToDeg = 180.0 / Math.PI;

		public float x;
		public float y;
		public float z;
		public float w;

		private Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		/// <summary>
		/// Angles in degrees, each in [0, 360).
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				double qx = x, qy = y, qz = z, qw = w;
				// Elements of the rotation matrix Ry * Rx * Rz (row, column).
				double m12 = 2.0 * (qy * qz - qw * qx);
				double m10 = 2.0 * (qx * qy + qw * qz);
				double m11 = 1.0 - 2.0 * (qx * qx + qz * qz);
				// m10 and m11 are cos(x) times sin(z) and cos(z).
				double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
				double angleX = Math.Atan2(-m12, cosX);
				double angleY;
				double angleZ;
				if (cosX > 1e-6)
				{
					double m02 = 2.0 * (qx * qz + qw * qy);
					double m22 = 1.0 - 2.0 * (qx * qx + qy * qy);
					angleY = Math.Atan2(m02, m22);
					angleZ = Math.Atan2(m10, m11);
				}
				else
				{
					// Looking straight up or down: y and z turn about the same axis, so all of it
					// goes to y.
					double m00 = 1.0 - 2.0 * (qy * qy + qz * qz);
					double m20 = 2.0 * (qx * qz - qw * qy);
					angleY = Math.Atan2(-m20, m00);
					angleZ = 0.0;
				}
				return new Vector3(WrapDegrees(angleX * kRadToDeg), WrapDegrees(angleY * kRadToDeg), WrapDegrees(angleZ * kRadToDeg));
			}
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			double hx = x * kDegToRad * 0.5;
			double hy = y * kDegToRad * 0.5;
			double hz = z * kDegToRad * 0.5;
			double cx = Math.Cos(hx), sx = Math.Sin(hx);
			double cy = Math.Cos(hy), sy = Math.Sin(hy);
			double cz = Math.Cos(hz), sz = Math.Sin(hz);
			// Qy * Qx * Qz
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>
		/// The rotation whose forward (z) axis points along forward and whose up axis is as close
		/// to world up as it can be. A zero forward gives identity.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			double fx = forward.x, fy = forward.y, fz = forward.z;
			double fLength = Math.Sqrt(fx * fx + fy * fy + fz * fz);
			if (fLength < 1e-6)
			{
				return identity;
			}
			fx /= fLength; fy /= fLength; fz /= fLength;

			// right = up x forward, with up = (0, 1, 0).
			double rx = fz, ry = 0.0, rz = -fx;
			double rLength = Math.Sqrt(rx * rx + rz * rz);
			if (rLength < 1e-6)
			{
				// Forward is straight up or down: any right axis works; keep world right.
				rx = 1.0; rz = 0.0; rLength = 1.0;
			}
			rx /= rLength; rz /= rLength;

			// up = forward x right
			double ux = fy * rz - fz * ry;
			double uy = fz * rx - fx * rz;
			double uz = fx * ry - fy * rx;

			return FromBasis(rx, ry, rz, ux, uy, uz, fx, fy, fz);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float norm = rotation.x * rotation.x + rotation.y * rotation.y + rotation.z * rotation.z + rotation.w * rotation.w;
			if (norm < float.Epsilon)
			{
				return rotation;
			}
			return new Quaternion(-rotation.x / norm, -rotation.y / norm, -rotation.z / norm, rotation.w / norm);
		}

		/// <summary>
		/// Applies rhs first, then lhs.
		/// </summary>
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		/// <summary>
		/// Rotates point.
		/// </summary>
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			// v' = v + 2w (q x v) + 2 q x (q x v), with q the vector part.
			float tx = 2f * (rotation.y * point.z - rotation.z * point.y);
			float ty = 2f * (rotation.z * point.x - rotation.x * point.z);
			float tz = 2f * (rotation.x * point.y - rotation.y * point.x);
			return new Vector3(
				point.x + rotation.w * tx + (rotation.y * tz - rotation.z * ty),
				point.y + rotation.w * ty + (rotation.z * tx - rotation.x * tz),
				point.z + rotation.w * tz + (rotation.x * ty - rotation.y * tx));
		}

		/// <summary>
		/// The rotation whose matrix has the columns right (r), up (u) and forward (f).
		/// </summary>
		private static Quaternion FromBasis(double m00, double m10, double m20, double m01, double m11, double m21, double m02, double m12, double m22)
		{
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
		}

		private static float WrapDegrees(double degrees)
		{
			double wrapped = degrees % 360.0;
			if (wrapped < 0.0)
			{
				wrapped += 360.0;
			}
			// Also turns -0 into 0.
			float result = (float)wrapped + 0f;
			// A tiny negative angle wraps to a value that rounds to 360 in float.
			return result >= 360f ? 0f : result;
		}
	}
}
