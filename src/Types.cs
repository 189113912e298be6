/*
 * Declares each native type as an empty struct that only fixes a 32-bit byte size, so code can
 * hold pointers to it, step through memory by hand, and get the native byte count from sizeof.
 * None of them has fields. The tests reach members through raw byte offsets, such as a frame's
 * sibling at 72 or a wave reader's format pointer at 0. Handles and COM interfaces are 4 bytes,
 * one pointer each. The other records carry the byte sizes of their native layouts.
 */
using System.Runtime.InteropServices;

// Handles (32-bit)
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HWND__ { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HINSTANCE__ { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HMENU__ { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct HMMIO__ { }

// COM interfaces: a vtable pointer
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IUnknown { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IDirectSound8 { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IDirect3D9 { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IDirect3DDevice9 { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct IDirect3DTexture9 { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXFont { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXSprite { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXBuffer { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXBaseMesh { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXMesh { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXLoadUserData { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXAnimationController { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ID3DXAllocateHierarchy { }

// Windows records
[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct tagMSG { }

[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct tagWNDCLASSEXA { }

[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct _GUID { }

[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct _MMCKINFO { }

[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct _MMIOINFO { }

/// <summary>
/// The 18 bytes have no padding: tag, channels, sample rate, average bytes per second, block align,
/// bits per sample, and the extra-byte count cbSize at 16. Any extra format bytes follow at 18.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 18)]
internal struct tWAVEFORMATEX { }

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct _iobuf { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct tagPALETTEENTRY { }

[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct _D3DXIMAGE_INFO { }

// D3DX records
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct D3DXVECTOR2 { }

/// <summary>
/// Three floats. The tests also read the first two of them as a D3DXVECTOR2.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct D3DXVECTOR3 { }

/// <summary>
/// Sixteen floats in row-major order, with the translation in elements 12 to 14.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct D3DXMATRIX { }

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct _D3DXMATRIXA16 { }

[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct D3DXFLOAT16 { }

/// <summary>
/// The name pointer is at 0, the local matrix at 4, the first mesh container at 68, the sibling at
/// 72 and the first child at 76. CD3DXFrame keeps these offsets and adds its combined matrix at 80,
/// which makes 144 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 80)]
internal struct _D3DXFRAME { }

/// <summary>
/// Name at 0, mesh data, materials at 12, effects, material count at 20, adjacency, skin info at 28
/// and the next container at 32. CD3DXMesh adds a texture array at 36 and further pointers up to
/// 64.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct _D3DXMESHCONTAINER { }

// The game's classes
[StructLayout(LayoutKind.Sequential, Size = 144)]
internal struct CD3DXFrame { }

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct CD3DXMesh { }

/// <summary>
/// As the tests fill it: an int at 0, an aligned block at 4, the root frame at 8 and the animation
/// controller at 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 88)]
internal struct CD3DXObject { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct CAllocateHierarchy { }

/// <summary>
/// Holds the format block pointer at 0 and the data chunk's byte count at 12.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct CWaveSoundRead { }

[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CDirectX9 { }

// Game records
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct XFILE { }

[StructLayout(LayoutKind.Sequential, Size = 76)]
internal struct _CAMERA { }

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _SPHERE { }

[StructLayout(LayoutKind.Sequential, Size = 28)]
internal struct _AI { }

[StructLayout(LayoutKind.Sequential, Size = 112)]
internal struct _SMOKE { }

[StructLayout(LayoutKind.Sequential, Size = 100)]
internal struct _THROW { }

[StructLayout(LayoutKind.Sequential, Size = 328)]
internal struct _PARTS { }

[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct _DAMAGE { }

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _ROCK { }

[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _TLVERTEX { }

/// <summary>
/// The tests use a count at 83968 and 8-byte entries from 84056, each with its flag byte at +4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 86104)]
internal struct _OBJECT { }

[StructLayout(LayoutKind.Sequential, Size = 86108)]
internal struct _SKILL { }

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct _CHARA { }
