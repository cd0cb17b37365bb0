using UnityEngine;
using System;
using System.Text;

/// <summary>
/// Int vector3. Vector3 is composed of floats. I didn't feel like that was stable enough.
/// Plus, the places I want to use Vector3 are things that won't be effected by floats.
/// </summary>
namespace Norlanor.Math
{
	/// <summary>
	/// Integer 3D vector. Float input is rounded to the nearest int, so (1.4, 2.6, -0.6) becomes
	/// (1, 3, -1).
	/// </summary>
	[Serializable]
	public struct IntVector3
	{
		public int x,y,z;
		
		public IntVector3(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public IntVector3(IntVector3 ori)
		{
			this.x = ori.x;
			this.y = ori.y;
			this.z = ori.z;
		}

		public IntVector3(Vector3 vec)
		{
			this.x = Mathf.RoundToInt(vec.x);
			this.y = Mathf.RoundToInt(vec.y);
			this.z = Mathf.RoundToInt(vec.z);
		}

		public IntVector3(Transform trans)
		{
			// Uses the world position, not the local position.
			var pos = trans.position;
			this.x = Mathf.RoundToInt(pos.x);
			this.y = Mathf.RoundToInt(pos.y);
			this.z = Mathf.RoundToInt(pos.z);
		}
		
		// Converters
		public static Vector3 ToVector3(IntVector3 other) {
			return new Vector3 (other.x, other.y, other.z);
		}
		public Vector3 ToVector3() {
			return IntVector3.ToVector3(this);
		}
		
		public override bool Equals ( object obj ) {
			if (!(obj is IntVector3)) { return false; }
			
			IntVector3 other = (IntVector3)obj;
			return (other.x == this.x && other.y == this.y && other.z == this.z);
		}
		
		/// <summary>
		/// The hash uses x alone, which stays consistent with Equals. Vectors that differ only in y
		/// or z share a hash.
		/// </summary>
		public override int GetHashCode () {
			return x;
		}
		
		/**
		 * Overriding the ToString method to return a string
		 * of form {x, y, z}
		 */
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{").Append(x).Append(",")
						  .Append(y).Append(",")
						  .Append(z).Append("}");
            return sb.ToString();
		}
		
		// Math operators
		public static IntVector3 operator +(IntVector3 v1, IntVector3 v2) {
			return new IntVector3(v1.x + v2.x, v1.y + v2.y, v1.z + v2.z);
		}

		public static IntVector3 operator -(IntVector3 v1, IntVector3 v2) {
			return new IntVector3(v1.x - v2.x, v1.y - v2.y, v1.z - v2.z);
		}
		
		/// <summary>
		/// The float vector is rounded before adding, so (1,1,1) + (0.6, 0, 0) gives (2,1,1).
		/// </summary>
		public static IntVector3 operator +(IntVector3 v1, Vector3 fv2) {
			IntVector3 v2 = new IntVector3(fv2);
			return v1 + v2;
		}

		public static IntVector3 operator -(IntVector3 v1, Vector3 fv2) {
			IntVector3 v2 = new IntVector3(fv2);
			return v1 - v2;
		}
		
		// We'll use integer for multiplying and dividing, even though Vector3 uses floats,
		// because we can reduce/remove the floating point error this way.
		public static IntVector3 operator *(IntVector3 v1, int i) {
			// Integer arithmetic is unchecked by default, so large products wrap around silently.
			return new IntVector3(v1.x*i, v1.y*i, v1.z*i);
		}
		
		public static IntVector3 operator /(IntVector3 v1, int i) {
			// Integer division truncates toward zero, so (7,-7,3)/2 gives (3,-3,1). A divisor of 0
			// throws DivideByZeroException.
			return new IntVector3(v1.x/i, v1.y/i, v1.z/i);
		}
		
		public static IntVector3 operator *(IntVector3 v1, float i) {
			// The factor is rounded first, so multiplying by 1.6 multiplies by 2 and multiplying
			// by 0.4 gives the zero vector.
			return v1*Mathf.RoundToInt(i);
		}
		
		public static IntVector3 operator /(IntVector3 v1, float i) {
			// Any divisor that rounds to 0, such as 0.3, throws DivideByZeroException.
			return v1/Mathf.RoundToInt(i);
		}
	}
}
