/*
 * Declares native-interop types: a cdecl callback taking a level and message, distortion
 * capability flags, eye indices and a packed raw distortion mesh.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Ovr {

/// \cond INTERNAL

// API declaration

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void CAPICallback(int level, string message);

/// <summary>
/// Each value is a single bit, so capabilities combine with bitwise OR; 0x04 is unused.
/// </summary>
public enum DistortionCaps
{
	Chromatic = 0x01,
	TimeWarp = 0x02,
	Vignette = 0x08,
	NoRestore = 0x10,
	FlipInput = 0x20,
	SRGB = 0x40,
	Overdrive = 0x80,
	HqDistortion = 0x100,
	LinuxDevFullscreen = 0x200,
	ComputeShader = 0x400,
	ProfileNoTimewarpSpinWaits = 0x10000,
}

public enum Eye
{
	Left			= 0,
	Right,
	Count,
};

/// <summary>
/// Sequential with Pack=1 keeps field order and removes padding between fields.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=1)]
internal struct DistortionMesh_Raw
{
	public System.IntPtr pVertexData; // DistortionVertex[VertexCount]
	public System.IntPtr pIndexData;  // UInt16[IndexCount]
	public System.UInt32 VertexCount;
	public System.UInt32 IndexCount;
};

/// \endcond

}
