/*
 * Integer grid coordinate on the x/z plane, with value arithmetic, componentwise equality and text
 * output.
 */
using System;
using UnityEngine;

[Serializable]
public struct IntVector2
{
	public int x, z;

	public IntVector2(int x, int z) {
		this.x = x;
		this.z = z;
	}

	/// <summary>
	/// Parameter a is a copy, so changing it returns the sum and leaves the caller's value
	/// untouched.
	/// </summary>
	public static IntVector2 operator +(IntVector2 a, IntVector2 b) {
		a.x += b.x;
		a.z += b.z;
		return a;
	}

	public static IntVector2 operator -(IntVector2 a, IntVector2 b) {
		IntVector2 r;
		r.x = a.x - b.x;
		r.z = a.z - b.z;
		return r;
	}
	
	public static IntVector2 operator *(IntVector2 a, int b) {
		a.x *= b;
		a.z *= b;
		return a;
	}

	public static bool operator !=(IntVector2 a, IntVector2 b) {
		return a.x != b.x || a.z != b.z;
	}
	
	/// <summary>
	/// Both components must match; Equals and GetHashCode keep their default struct behavior.
	/// </summary>
	public static bool operator ==(IntVector2 a, IntVector2 b) {
		return a.x == b.x && a.z == b.z;
	}

	/// <summary>
	/// For example, (3, -2) prints as "3, -2".
	/// </summary>
	public override string ToString() {
		return x + ", " + z;
	}
}
