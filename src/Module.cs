/*
 * Supplies the native layer of a Direct3D 9 program: imports from Win32, winmm, the C runtime and
 * D3DX; in-place constructors and vector and matrix helpers that work through raw pointers at
 * fixed byte offsets of a 32-bit layout; the window and message loop that Main starts; a RIFF/WAVE
 * reader; and code that updates, draws and frees a D3DX frame tree. Blocks from @new go back
 * through delete, and COM objects are released through vtable slot 2. A CWaveSoundRead is opened,
 * then read or reset, then closed. Static fields keep alive the callbacks handed to native code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal unsafe partial class Module
{
    /// <summary>
    /// The imports take and return native structures as raw pointers and hand back native status
    /// codes unchanged. SuppressUnmanagedCodeSecurity drops the runtime's per-call permission check
    /// for each of them.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int DefWindowProcA(HWND__* p0, uint p1, uint p2, int p3);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern void PostQuitMessage(int p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int UnregisterClassA(sbyte* p0, HINSTANCE__* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint timeEndPeriod(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int DispatchMessageA(tagMSG* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int TranslateMessage(tagMSG* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int PeekMessageA(tagMSG* p0, HWND__* p1, uint p2, uint p3, uint p4);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint timeBeginPeriod(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int UpdateWindow(HWND__* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int ShowWindow(HWND__* p0, int p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern void* memset(void* p0, int p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int DirectSoundCreate8(_GUID* p0, IDirectSound8** p1, IUnknown* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int DirectInput8Create(HINSTANCE__* p0, uint p1, _GUID* p2, void** p3, IUnknown* p4);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern HWND__* GetDesktopWindow();

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern HWND__* CreateWindowExA(uint p0, sbyte* p1, sbyte* p2, uint p3, int p4, int p5, int p6, int p7, HWND__* p8, HMENU__* p9, HINSTANCE__* p10, void* p11);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("user32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern ushort RegisterClassExA(tagWNDCLASSEXA* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("kernel32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern HINSTANCE__* GetModuleHandleA(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXVECTOR3* D3DXVec3Normalize(D3DXVECTOR3* p0, D3DXVECTOR3* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern double acos(double p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXIntersect(ID3DXBaseMesh* p0, D3DXVECTOR3* p1, D3DXVECTOR3* p2, int* p3, uint* p4, float* p5, float* p6, float* p7, ID3DXBuffer** p8, uint* p9);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXVECTOR3* D3DXVec3TransformCoord(D3DXVECTOR3* p0, D3DXVECTOR3* p1, D3DXMATRIX* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixInverse(D3DXMATRIX* p0, float* p1, D3DXMATRIX* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixRotationY(D3DXMATRIX* p0, float p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixTranslation(D3DXMATRIX* p0, float p1, float p2, float p3);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("d3dx9_43.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixMultiply(D3DXMATRIX* p0, D3DXMATRIX* p1, D3DXMATRIX* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixScaling(D3DXMATRIX* p0, float p1, float p2, float p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixRotationZ(D3DXMATRIX* p0, float p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixRotationYawPitchRoll(D3DXMATRIX* p0, float p1, float p2, float p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int rand();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern short GetAsyncKeyState(int p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern double sin(double p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern double cos(double p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXCreateFontA(IDirect3DDevice9* p0, int p1, uint p2, uint p3, uint p4, int p5, uint p6, uint p7, uint p8, uint p9, sbyte* p10, ID3DXFont** p11);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXCreateSprite(IDirect3DDevice9* p0, ID3DXSprite** p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int MessageBoxA(HWND__* p0, sbyte* p1, sbyte* p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("d3d9.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern IDirect3D9* Direct3DCreate9(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint mmioAscend(HMMIO__* p0, _MMCKINFO* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern void delete(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern void* memcpy(void* p0, void* p1, uint p2);

    /// <summary>
    /// This is malloc under another name, and it can return null. ReadMMIO, AllocateAligned and
    /// SetupBoneMatrixPointers test for that.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern void* @new(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int mmioRead(HMMIO__* p0, sbyte* p1, int p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint mmioDescend(HMMIO__* p0, _MMCKINFO* p1, _MMCKINFO* p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint mmioClose(HMMIO__* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern HMMIO__* mmioOpenA(sbyte* p0, _MMIOINFO* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int mmioSeek(HMMIO__* p0, int p1, int p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint mmioSetInfo(HMMIO__* p0, _MMIOINFO* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint mmioAdvance(HMMIO__* p0, _MMIOINFO* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("winmm.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint mmioGetInfo(HMMIO__* p0, _MMIOINFO* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXCreateTextureFromFileA(IDirect3DDevice9* p0, sbyte* p1, IDirect3DTexture9** p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXComputeNormals(ID3DXBaseMesh* p0, uint* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("kernel32.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int lstrlenA(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXLoadMeshHierarchyFromXA(sbyte* p0, uint p1, IDirect3DDevice9* p2, ID3DXAllocateHierarchy* p3, ID3DXLoadUserData* p4, _D3DXFRAME** p5, ID3DXAnimationController** p6);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("d3dx9_43.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXFrameDestroy(_D3DXFRAME* p0, ID3DXAllocateHierarchy* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("d3dx9_43.dll")]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern _D3DXFRAME* D3DXFrameFind(_D3DXFRAME* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int strcmp(sbyte* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern double sqrt(double p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixPerspectiveFovLH(D3DXMATRIX* p0, float p1, float p2, float p3, float p4);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixLookAtLH(D3DXMATRIX* p0, D3DXVECTOR3* p1, D3DXVECTOR3* p2, D3DXVECTOR3* p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern double tan(double p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXLoadMeshFromXA(sbyte* p0, uint p1, IDirect3DDevice9* p2, ID3DXBuffer** p3, ID3DXBuffer** p4, ID3DXBuffer** p5, uint* p6, ID3DXMesh** p7);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXCreateTextureFromFileExA(IDirect3DDevice9* p0, sbyte* p1, uint p2, uint p3, uint p4, uint p5, int p6, int p7, uint p8, uint p9, uint p10, _D3DXIMAGE_INFO* p11, tagPALETTEENTRY* p12, IDirect3DTexture9** p13);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint D3DXGetFVFVertexSize(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int D3DXComputeBoundingSphere(D3DXVECTOR3* p0, uint p1, uint p2, D3DXVECTOR3* p3, float* p4);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint timeGetTime();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int fclose(_iobuf* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern double atof(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int atoi(sbyte* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern sbyte* fgets(sbyte* p0, int p1, _iobuf* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern _iobuf* fopen(sbyte* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int time(int* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern void srand(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern double atan2(double p0, double p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern D3DXMATRIX* D3DXMatrixRotationX(D3DXMATRIX* p0, float p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern int ShowCursor(int p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern sbyte* strcat(sbyte* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint _WinMainCRTStartup();

    /// <summary>
    /// Computes in double through the C runtime's acos and narrows the result to float. Inputs
    /// outside [-1, 1] give NaN, as in the C function.
    /// </summary>
    public static float acosf(float _X) => (float)acos((double)_X);
    /// <summary>
    /// The float overload forwards to acosf. There the cast to double selects the imported double
    /// version, so the call does not recurse.
    /// </summary>
    public static float acos(float _X) => acosf(_X);

    /// <summary>
    /// Writes nothing. A vector built this way keeps whatever bytes its memory already held, so
    /// callers that need zeros must set them.
    /// </summary>
    [SpecialName]
    public static D3DXVECTOR3* ConstructVector3(D3DXVECTOR3* self) => self;

    /// <summary>
    /// Like the vector overload, this leaves the 64 bytes untouched. D3DXMatrixIdentity or the
    /// 16-argument overload is what fills a matrix.
    /// </summary>
    [SpecialName]
    public static D3DXMATRIX* ConstructMatrix(D3DXMATRIX* self) => self;

    /// <summary>
    /// Copies the two-byte half-precision value as raw bits, with no conversion.
    /// </summary>
    [SpecialName]
    public static D3DXFLOAT16* AssignFloat16(D3DXFLOAT16* self, D3DXFLOAT16* other)
    {
        *((ushort*)self + 0) = *(ushort*)((nint)other + 0);
        return self;
    }

    /// <summary>
    /// Fills x, y and z at offsets 0, 4 and 8, the packed float layout that every vector helper
    /// here shares.
    /// </summary>
    [SpecialName]
    public static D3DXVECTOR3* ConstructVector3(D3DXVECTOR3* self, float x, float y, float z)
    {
        *((float*)((nint)self + 0)) = x;
        *((float*)((nint)self + 4)) = y;
        *((float*)((nint)self + 8)) = z;
        return self;
    }

    /// <summary>
    /// Subtracts in place, component by component, and returns self so calls can be chained.
    /// Passing the same vector as both arguments leaves zeros.
    /// </summary>
    public static D3DXVECTOR3* SubtractAssignVector3(D3DXVECTOR3* self, D3DXVECTOR3* other)
    {
        *((float*)((nint)self + 0)) = *(float*)((nint)self + 0) - *(float*)((nint)other + 0);
        *((float*)((nint)self + 4)) = *(float*)((nint)self + 4) - *(float*)((nint)other + 4);
        *((float*)((nint)self + 8)) = *(float*)((nint)self + 8) - *(float*)((nint)other + 8);
        return self;
    }

    /// <summary>
    /// Writes self + other into result and returns it. All three sums are evaluated as arguments
    /// before ConstructVector3 stores any of them, so result may alias either input.
    /// </summary>
    public static D3DXVECTOR3* AddVector3(D3DXVECTOR3* self, D3DXVECTOR3* result, D3DXVECTOR3* other)
    {
        ConstructVector3(result, *(float*)((nint)self + 0) + *(float*)((nint)other + 0), *(float*)((nint)self + 4) + *(float*)((nint)other + 4), *(float*)((nint)self + 8) + *(float*)((nint)other + 8));
        return result;
    }

    /// <summary>
    /// A plain three-term dot product: (1, 2, 3) and (4, 5, 6) give 4 + 10 + 18 = 32.
    /// </summary>
    public static float D3DXVec3Dot(D3DXVECTOR3* pV1, D3DXVECTOR3* pV2) => *(float*)((nint)pV1 + 0) * *(float*)((nint)pV2 + 0) + *(float*)((nint)pV1 + 4) * *(float*)((nint)pV2 + 4) + *(float*)((nint)pV1 + 8) * *(float*)((nint)pV2 + 8);

    /// <summary>
    /// Writes pV1 - pV2 into pOut. Each component is read just before its own store, so pOut may
    /// alias either input.
    /// </summary>
    public static D3DXVECTOR3* D3DXVec3Subtract(D3DXVECTOR3* pOut, D3DXVECTOR3* pV1, D3DXVECTOR3* pV2)
    {
        *((float*)((nint)pOut + 0)) = *(float*)((nint)pV1 + 0) - *(float*)((nint)pV2 + 0);
        *((float*)((nint)pOut + 4)) = *(float*)((nint)pV1 + 4) - *(float*)((nint)pV2 + 4);
        *((float*)((nint)pOut + 8)) = *(float*)((nint)pV1 + 8) - *(float*)((nint)pV2 + 8);
        return pOut;
    }

    /// <summary>
    /// Zeroes only the first four bytes of the structure.
    /// </summary>
    [SpecialName]
    public static XFILE* ConstructXFile(XFILE* self)
    {
        *(int*)((nint)self + 0) = 0;
        return self;
    }

    /// <summary>
    /// Forwards to the no-argument vector and matrix constructors at offsets 0 and 12, which write
    /// nothing, so a camera built here keeps its previous bytes. The same holds for the sphere, AI,
    /// smoke, parts, throw, rock and damage constructors below.
    /// </summary>
    [SpecialName]
    public static _CAMERA* ConstructCamera(_CAMERA* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 0));
        ConstructMatrix((D3DXMATRIX*)((nint)self + 12));
        return self;
    }

    [SpecialName]
    public static _SPHERE* ConstructSphere(_SPHERE* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 0));
        ConstructVector3((D3DXVECTOR3*)((nint)self + 12));
        return self;
    }

    [SpecialName]
    public static _AI* ConstructAi(_AI* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 16));
        return self;
    }

    [SpecialName]
    public static _SMOKE* ConstructSmoke(_SMOKE* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 12));
        ConstructMatrix((D3DXMATRIX*)((nint)self + 24));
        ConstructVector3((D3DXVECTOR3*)((nint)self + 100));
        return self;
    }

    [SpecialName]
    public static _PARTS* ConstructParts(_PARTS* self)
    {
        ConstructMatrix((D3DXMATRIX*)((nint)self + 0));
        ConstructMatrix((D3DXMATRIX*)((nint)self + 64));
        ConstructVector3((D3DXVECTOR3*)((nint)self + 128));
        ConstructSphere((_SPHERE*)((nint)self + 140));
        ConstructVector3((D3DXVECTOR3*)((nint)self + 188));
        ConstructThrow((_THROW*)((nint)self + 228));
        return self;
    }

    [SpecialName]
    public static _THROW* ConstructThrow(_THROW* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 8));
        ConstructMatrix((D3DXMATRIX*)((nint)self + 20));
        return self;
    }

    /// <summary>
    /// The skill's object starts four bytes in, and those leading four bytes are left as they were.
    /// </summary>
    [SpecialName]
    public static _SKILL* ConstructSkill(_SKILL* self)
    {
        ConstructObject((_OBJECT*)((nint)self + 4));
        return self;
    }

    /// <summary>
    /// The object's constructor: its 256 parts sit 328 bytes apart from offset 0.
    /// </summary>
    [SpecialName]
    public static _OBJECT* ConstructObject(_OBJECT* self)
    {
        // 256 parts of 328 bytes fill offsets 0 to 83967. JudgeObject reads a count at 83968,
        // right after the last part.
        for (int i = 0; i < 256; i++)
        {
            ConstructParts((_PARTS*)((nint)self + i * 328));
        }
        return self;
    }

    [SpecialName]
    public static _DAMAGE* ConstructDamage(_DAMAGE* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 24));
        ConstructVector3((D3DXVECTOR3*)((nint)self + 36));
        return self;
    }

    [SpecialName]
    public static _ROCK* ConstructRock(_ROCK* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 0));
        ConstructVector3((D3DXVECTOR3*)((nint)self + 12));
        return self;
    }

    /// <summary>
    /// Window procedure for the class registered in WinMain. It runs inside DispatchMessageA, on
    /// the thread that pumps the loop.
    /// </summary>
    public static int MsgProc(HWND__* hWnd, uint msg, uint wParam, int lParam)
    {
        switch (msg)
        {
            // Codes 2 and 16 both post a quit message with exit code 0, which ends WinMain's loop.
            // Both return 0 without default processing.
            case 2u:
            {
                PostQuitMessage(0);
                return 0;
            }
            case 16u:
            {
                PostQuitMessage(0);
                return 0;
            }
            // Code 256 is answered with 0 and is not passed to DefWindowProcA.
            case 256u:
            {
                return 0;
            }
        }
        // Every other message gets the system's default handling.
        return DefWindowProcA(hWnd, msg, wParam, lParam);
    }

    /// <summary>
    /// StdCall matches the convention native code uses when it calls a window procedure.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int WndProc(HWND__* hWnd, uint msg, uint wParam, int lParam);

    // Kept alive here because the window class holds a pointer into it.
    private static readonly WndProc msgProc = MsgProc;

    /// <summary>
    /// Registers the window class, opens the window and runs the message loop until WM_QUIT, whose
    /// wParam is returned.
    /// </summary>
    public static int WinMain(HINSTANCE__* hInst, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
    {
        // The pinned ASCII bytes, with their terminating zero, serve as both the class name and
        // the window title. They must stay pinned until UnregisterClassA, which is why the whole
        // body sits inside the fixed block.
        fixed (byte* name = System.Text.Encoding.ASCII.GetBytes("Game\0"))
        {
            // cbSize 0, lpfnWndProc 8, hInstance 20, lpszClassName 40.
            tagWNDCLASSEXA wc = default;
            *(int*)((nint)(&wc) + 0) = 48;
            *(nint*)((nint)(&wc) + 8) = Marshal.GetFunctionPointerForDelegate(msgProc);
            *(HINSTANCE__**)((nint)(&wc) + 20) = hInst;
            *(sbyte**)((nint)(&wc) + 40) = (sbyte*)name;
            // Every field not set above stays zero from default.
            RegisterClassExA(&wc);
            // WS_OVERLAPPEDWINDOW.
            HWND__* hWnd = CreateWindowExA(0u, (sbyte*)name, (sbyte*)name, 0xCF0000u, 0, 0, 640, 480, GetDesktopWindow(), null, hInst, null);
            // Shows the window in the state Main passes, then asks for an immediate repaint.
            ShowWindow(hWnd, nCmdShow);
            UpdateWindow(hWnd);
            // tagMSG: message at 4, wParam at 8. WM_QUIT is 18; PM_REMOVE is 1.
            tagMSG msg = default;
            // msg starts zeroed, so its message field is 0 and the loop is entered. It ends only
            // after PeekMessageA has removed a quit message into msg.
            while (*(uint*)((nint)(&msg) + 4) != 18u)
            {
                // PeekMessageA returns at once when the queue is empty, so the loop polls without
                // waiting. The null window handle takes messages for every window of this thread,
                // and the two zero bounds take every message code.
                if (PeekMessageA(&msg, null, 0u, 0u, 1u) != 0)
                {
                    TranslateMessage(&msg);
                    DispatchMessageA(&msg);
                }
            }
            // The class is removed by the same pinned name and instance it was registered with.
            UnregisterClassA((sbyte*)name, hInst);
            // Returns the quit message's wParam, which is the exit code PostQuitMessage was given;
            // MsgProc passes 0.
            return *(int*)((nint)(&msg) + 8);
        }
    }

    // SW_SHOWDEFAULT is 10.
    public static int Main() => WinMain(GetModuleHandleA(null), null, null, 10);

    /// <summary>
    /// Leaves both floats as they were, like the other no-argument constructors.
    /// </summary>
    [SpecialName]
    public static D3DXVECTOR2* ConstructVector2(D3DXVECTOR2* self) => self;

    /// <summary>
    /// Stores x at offset 0 and y at offset 4.
    /// </summary>
    [SpecialName]
    public static D3DXVECTOR2* ConstructVector2(D3DXVECTOR2* self, float x, float y)
    {
        *((float*)((nint)self + 0)) = x;
        *((float*)((nint)self + 4)) = y;
        return self;
    }

    /// <summary>
    /// Stores the sixteen values row by row: row r, column c lands at byte 16·(r−1) + 4·(c−1). So
    /// _23 lands at 16 + 8 = 24.
    /// </summary>
    [SpecialName]
    public static D3DXMATRIX* ConstructMatrix(D3DXMATRIX* self, float _11, float _12, float _13, float _14, float _21, float _22, float _23, float _24, float _31, float _32, float _33, float _34, float _41, float _42, float _43, float _44)
    {
        *((float*)((nint)self + 0)) = _11;
        *((float*)((nint)self + 4)) = _12;
        *((float*)((nint)self + 8)) = _13;
        *((float*)((nint)self + 12)) = _14;
        *((float*)((nint)self + 16)) = _21;
        *((float*)((nint)self + 20)) = _22;
        *((float*)((nint)self + 24)) = _23;
        *((float*)((nint)self + 28)) = _24;
        *((float*)((nint)self + 32)) = _31;
        *((float*)((nint)self + 36)) = _32;
        *((float*)((nint)self + 40)) = _33;
        *((float*)((nint)self + 44)) = _34;
        *((float*)((nint)self + 48)) = _41;
        *((float*)((nint)self + 52)) = _42;
        *((float*)((nint)self + 56)) = _43;
        *((float*)((nint)self + 60)) = _44;
        return self;
    }

    /// <summary>
    /// Element-wise sum of all sixteen floats into result, returned for chaining. Every sum is
    /// evaluated before ConstructMatrix writes, so result may alias an input.
    /// </summary>
    public static D3DXMATRIX* AddMatrix(D3DXMATRIX* self, D3DXMATRIX* result, D3DXMATRIX* other)
    {
        ConstructMatrix(result, *(float*)((nint)self + 0) + *(float*)((nint)other + 0), *(float*)((nint)self + 4) + *(float*)((nint)other + 4), *(float*)((nint)self + 8) + *(float*)((nint)other + 8), *(float*)((nint)self + 12) + *(float*)((nint)other + 12), *(float*)((nint)self + 16) + *(float*)((nint)other + 16), *(float*)((nint)self + 20) + *(float*)((nint)other + 20), *(float*)((nint)self + 24) + *(float*)((nint)other + 24), *(float*)((nint)self + 28) + *(float*)((nint)other + 28), *(float*)((nint)self + 32) + *(float*)((nint)other + 32), *(float*)((nint)self + 36) + *(float*)((nint)other + 36), *(float*)((nint)self + 40) + *(float*)((nint)other + 40), *(float*)((nint)self + 44) + *(float*)((nint)other + 44), *(float*)((nint)self + 48) + *(float*)((nint)other + 48), *(float*)((nint)self + 52) + *(float*)((nint)other + 52), *(float*)((nint)self + 56) + *(float*)((nint)other + 56), *(float*)((nint)self + 60) + *(float*)((nint)other + 60));
        return result;
    }

    /// <summary>
    /// Clears the twelve off-diagonal floats and sets the diagonal at offsets 0, 20, 40 and 60 to
    /// 1, so nothing left in pOut survives.
    /// </summary>
    public static D3DXMATRIX* D3DXMatrixIdentity(D3DXMATRIX* pOut)
    {
        *((float*)((nint)pOut + 56)) = 0.0f;
        *((float*)((nint)pOut + 52)) = 0.0f;
        *((float*)((nint)pOut + 48)) = 0.0f;
        *((float*)((nint)pOut + 44)) = 0.0f;
        *((float*)((nint)pOut + 36)) = 0.0f;
        *((float*)((nint)pOut + 32)) = 0.0f;
        *((float*)((nint)pOut + 28)) = 0.0f;
        *((float*)((nint)pOut + 24)) = 0.0f;
        *((float*)((nint)pOut + 16)) = 0.0f;
        *((float*)((nint)pOut + 12)) = 0.0f;
        *((float*)((nint)pOut + 8)) = 0.0f;
        *((float*)((nint)pOut + 4)) = 0.0f;
        *((float*)((nint)pOut + 60)) = 1.0f;
        *((float*)((nint)pOut + 40)) = 1.0f;
        *((float*)((nint)pOut + 20)) = 1.0f;
        *((float*)((nint)pOut + 0)) = 1.0f;
        return pOut;
    }

    /// <summary>
    /// A vector at 0 and a two-float vector at 16. Both sub-constructors write nothing.
    /// </summary>
    [SpecialName]
    public static _TLVERTEX* ConstructTlVertex(_TLVERTEX* self)
    {
        ConstructVector3((D3DXVECTOR3*)((nint)self + 0));
        ConstructVector2((D3DXVECTOR2*)((nint)self + 16));
        return self;
    }

    public static void DrawVolt(_CHARA TmpChara)
    {
    }

    public static void DrawResult()
    {
    }

    public static void DrawInformation()
    {
    }

    /// <summary>
    /// Adds in place and returns self for chaining. Adding a vector to itself doubles it.
    /// </summary>
    public static D3DXVECTOR3* AddAssignVector3(D3DXVECTOR3* self, D3DXVECTOR3* other)
    {
        *((float*)((nint)self + 0)) = *(float*)((nint)self + 0) + *(float*)((nint)other + 0);
        *((float*)((nint)self + 4)) = *(float*)((nint)self + 4) + *(float*)((nint)other + 4);
        *((float*)((nint)self + 8)) = *(float*)((nint)self + 8) + *(float*)((nint)other + 8);
        return self;
    }

    /// <summary>
    /// Writes self / divisor into result and returns it, leaving self unchanged.
    /// </summary>
    public static D3DXVECTOR3* DivideVector3(D3DXVECTOR3* self, D3DXVECTOR3* result, float divisor)
    {
        // Multiplies by the reciprocal instead of dividing three times. A divisor of 4 gives a
        // factor of 0.25, so (8, 4, 2) becomes (2, 1, 0.5). A zero divisor gives an infinite
        // factor, which makes nonzero components infinite and zero components NaN.
        float inverse = 1.0F / divisor;
        ConstructVector3(result, *(float*)((nint)self + 0) * inverse, *(float*)((nint)self + 4) * inverse, *(float*)((nint)self + 8) * inverse);
        return result;
    }

    /// <summary>
    /// Zeroes the five leading int-sized fields, the first 20 bytes.
    /// </summary>
    [SpecialName]
    public static CDirectX9* ConstructDirectX9(CDirectX9* self)
    {
        *(int*)((nint)self + 0) = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        *(int*)((nint)self + 16) = 0;
        return self;
    }

    /// <summary>
    /// Opens the file with mmio and reads its format header. On success *phmmioIn gets the open
    /// handle. On any failure the file is closed again and *phmmioIn is left as it was.
    /// </summary>
    public static int WaveOpenFile(sbyte* strFileName, HMMIO__** phmmioIn, tWAVEFORMATEX** ppwfxInfo, _MMCKINFO* pckInRIFF)
    {
        HMMIO__* hmmio = mmioOpenA(strFileName, null, 0x10000u);
        if (hmmio == null)
        {
            // A negative failure code, the same one every failure path of the wave code returns.
            // OpenWaveSoundRead tests only for hr < 0.
            return -2147467259;
        }
        // ReadMMIO allocates *ppwfxInfo and leaves that pointer null whenever it fails, so nothing
        // needs freeing here.
        int hr = ReadMMIO(hmmio, pckInRIFF, ppwfxInfo);
        if (hr < 0)
        {
            mmioClose(hmmio, 0u);
            return hr;
        }
        *phmmioIn = hmmio;
        return 0;
    }

    /// <summary>
    /// Reads the RIFF/WAVE header and the 'fmt ' chunk into a new format block. On failure the block
    /// is freed and *ppwfxInfo stays null.
    /// </summary>
    public static int ReadMMIO(HMMIO__* hmmioIn, _MMCKINFO* pckInRIFF, tWAVEFORMATEX** ppwfxInfo)
    {
        // ckIn starts zeroed, and only its id is set before the chunk search below.
        _MMCKINFO ckIn = default;
        // Room for exactly the 16-byte PCMWAVEFORMAT part. Any extra bytes are read straight into
        // the heap block later.
        byte* pcmWaveFormat = stackalloc byte[16];
        // Stays 0 for PCM, where no count is read, so the block is then 18 bytes.
        ushort cbExtraBytes = 0;
        *ppwfxInfo = null;
        // 'RIFF' with the form type 'WAVE' at offset 8, as little-endian FOURCCs.
        if (0 != mmioDescend(hmmioIn, pckInRIFF, null, 0u) || *(int*)pckInRIFF != 1179011410 || *(int*)((nint)pckInRIFF + 8) != 1163280727)
        {
            // Either the descent failed or the outer chunk is not a RIFF/WAVE file.
            return -2147467259;
        }
        // 'fmt ', found inside the RIFF chunk; it holds at least a PCMWAVEFORMAT.
        *(int*)&ckIn = 544501094;
        // Fails when the chunk is missing, when its size at offset 4 of ckIn is under 16 bytes, or
        // when the read returns fewer than 16 bytes.
        if (0 != mmioDescend(hmmioIn, &ckIn, pckInRIFF, 0x10u) || *(uint*)((nint)(&ckIn) + 4) < 16u || mmioRead(hmmioIn, (sbyte*)pcmWaveFormat, 16) != 16)
        {
            return -2147467259;
        }
        // Tag 1 is PCM, which has no extra bytes; any other tag is followed by their count.
        if (*(ushort*)pcmWaveFormat != 1 && mmioRead(hmmioIn, (sbyte*)&cbExtraBytes, 2) != 2)
        {
            return -2147467259;
        }
        *ppwfxInfo = (tWAVEFORMATEX*)@new(18u + cbExtraBytes);
        // Allocation failed; *ppwfxInfo is already null, so nothing is held.
        if (*ppwfxInfo == null)
        {
            return -2147467259;
        }
        // The 16 stack bytes become the head of the block, followed by cbSize at 16 and the extra
        // bytes at 18. For a non-PCM tag with a count of 22, the block is 16 + 2 + 22 = 40 bytes.
        memcpy(*ppwfxInfo, pcmWaveFormat, 16u);
        *(ushort*)((nint)(*ppwfxInfo) + 16) = cbExtraBytes;
        // A count of 0 asks mmioRead for nothing and passes when it reports 0 bytes read.
        // mmioAscend then leaves the format chunk, putting the file position back in the RIFF
        // chunk.
        if (mmioRead(hmmioIn, (sbyte*)((nint)(*ppwfxInfo) + 18), cbExtraBytes) != cbExtraBytes || 0 != mmioAscend(hmmioIn, &ckIn, 0u))
        {
            // Only this path holds a block. It is freed and nulled, so the caller never sees a
            // half-filled format.
            delete(*ppwfxInfo);
            *ppwfxInfo = null;
            return -2147467259;
        }
        return 0;
    }

    /// <summary>
    /// Positions the file at the first sub-chunk after the RIFF form type, then descends to the
    /// chunk whose id is set below and fills *pckIn with its size. Calling it again rewinds.
    /// </summary>
    public static int WaveStartDataRead(HMMIO__** phmmioIn, _MMCKINFO* pckIn, _MMCKINFO* pckInRIFF)
    {
        // Offset 12 of the RIFF chunk info is where that chunk's data begins, and adding 4 skips
        // the form type. Origin 0 counts from the start of the file, and -1 is mmioSeek's failure
        // result.
        if (-1 == mmioSeek(*phmmioIn, 4 + *((int*)pckInRIFF + 3), 0))
        {
            return -2147467259;
        }
        *(int*)pckIn = 1635017060;
        // The search stays within the RIFF chunk. On success, the chunk size at offset 4 of *pckIn
        // is what WaveReadFile later counts down.
        if (0 != mmioDescend(*phmmioIn, pckIn, pckInRIFF, 0x10u))
        {
            return -2147467259;
        }
        return 0;
    }

    /// <summary>
    /// Nulls the format pointer at 0 and the file handle at 4, so the first OpenWaveSoundRead finds
    /// no format block to free.
    /// </summary>
    [SpecialName]
    public static CWaveSoundRead* ConstructWaveSoundRead(CWaveSoundRead* self)
    {
        *(int*)((nint)self + 0) = 0;
        *(int*)((nint)self + 4) = 0;
        return self;
    }

    /// <summary>
    /// Closes the file, then frees the format block and nulls its pointer. A second call finds the
    /// pointer null and frees nothing.
    /// </summary>
    public static void DestroyWaveSoundRead(CWaveSoundRead* self)
    {
        CloseWaveSoundRead(self);
        if (*(int*)((nint)self + 0) != 0)
        {
            delete(*(void**)((nint)self + 0));
            *(int*)((nint)self + 0) = 0;
        }
    }

    public static int OpenWaveSoundRead(CWaveSoundRead* self, sbyte* strFilename)
    {
        // A file and format block from an earlier open are closed and freed first, so a
        // CWaveSoundRead object can be reopened without leaking them.
        DestroyWaveSoundRead(self);
        // Field layout: format block at 0, handle at 4, data chunk info at 8, RIFF chunk info at
        // 28. The RIFF info filled here is what ResetWaveSoundRead needs to find the data again.
        int hr = WaveOpenFile(strFilename, (HMMIO__**)((nint)self + 4), (tWAVEFORMATEX**)((nint)self + 0), (_MMCKINFO*)((nint)self + 28));
        if (hr < 0)
        {
            return hr;
        }
        // Leaves the object at the start of the chunk's data, ready for ReadWaveSoundRead.
        return ResetWaveSoundRead(self);
    }

    /// <summary>
    /// Rewinds to the start of the data chunk and restores its full remaining size, because the
    /// descent refills the chunk info at 8.
    /// </summary>
    public static int ResetWaveSoundRead(CWaveSoundRead* self)
    {
        return WaveStartDataRead((HMMIO__**)((nint)self + 4), (_MMCKINFO*)((nint)self + 8), (_MMCKINFO*)((nint)self + 28));
    }

    /// <summary>
    /// Each read lowers the remaining size kept in the chunk info at 8, so reads stop at the
    /// chunk's end until ResetWaveSoundRead is called.
    /// </summary>
    public static int ReadWaveSoundRead(CWaveSoundRead* self, uint nSizeToRead, byte* pbData, uint* pnSizeRead)
    {
        return WaveReadFile(*(HMMIO__**)((nint)self + 4), nSizeToRead, pbData, (_MMCKINFO*)((nint)self + 8), pnSizeRead);
    }

    /// <summary>
    /// Copies up to cbRead bytes of the chunk through the mmio buffer and lowers the chunk's
    /// remaining size by what it takes.
    /// </summary>
    public static int WaveReadFile(HMMIO__* hmmioIn, uint cbRead, byte* pbDest, _MMCKINFO* pckIn, uint* cbActualRead)
    {
        // mmioGetInfo copies the handle's buffer state into this local. Bytes are then taken
        // straight from that buffer, and mmioSetInfo writes the advanced position back.
        _MMIOINFO mmioinfoIn = default;
        *cbActualRead = 0u;
        if (0 != mmioGetInfo(hmmioIn, &mmioinfoIn, 0u))
        {
            return -2147467259;
        }
        // Clamps the request to what is left of the chunk. With 1000 bytes left and 4096 asked
        // for, 1000 are copied and the remaining size becomes 0. The next call then copies nothing
        // and reports 0 read.
        uint cbDataIn = cbRead;
        if (cbDataIn > *(uint*)((nint)pckIn + 4))
        {
            cbDataIn = *(uint*)((nint)pckIn + 4);
        }
        *(uint*)((nint)pckIn + 4) -= cbDataIn;
        for (uint cT = 0u; cT < cbDataIn; cT++)
        {
            // pchNext at 28 and pchEndRead at 32; an empty buffer is refilled with MMIO_READ (0).
            if (*(uint*)((nint)(&mmioinfoIn) + 28) >= *(uint*)((nint)(&mmioinfoIn) + 32))
            {
                // mmioAdvance refills the buffer from the file. If it fails or still leaves no
                // bytes, the read stops with the failure code and *cbActualRead stays 0.
                if (0 != mmioAdvance(hmmioIn, &mmioinfoIn, 0u) || *(uint*)((nint)(&mmioinfoIn) + 28) >= *(uint*)((nint)(&mmioinfoIn) + 32))
                {
                    return -2147467259;
                }
            }
            // Copies one byte and advances pchNext in the local buffer state.
            pbDest[cT] = *(*(byte**)((nint)(&mmioinfoIn) + 28))++;
        }
        // Writes the advanced pchNext back to the handle, so the next read continues where this
        // one stopped.
        if (0 != mmioSetInfo(hmmioIn, &mmioinfoIn, 0u))
        {
            return -2147467259;
        }
        *cbActualRead = cbDataIn;
        return 0;
    }

    /// <summary>
    /// Closes and nulls the handle but keeps the format block, which DestroyWaveSoundRead frees as
    /// well. The result is always 0.
    /// </summary>
    public static int CloseWaveSoundRead(CWaveSoundRead* self)
    {
        mmioClose(*(HMMIO__**)((nint)self + 4), 0u);
        *(int*)((nint)self + 4) = 0;
        return 0;
    }

    /// <summary>
    /// Writes nothing; the overload below sets the vtable pointer.
    /// </summary>
    [SpecialName]
    public static ID3DXAllocateHierarchy* ConstructAllocateHierarchy(ID3DXAllocateHierarchy* self) => self;

    /// <summary>
    /// StdCall with the object pointer first matches how native code calls a method through a
    /// vtable slot.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int DestroyFrameProc(CAllocateHierarchy* self, _D3DXFRAME* pFrameToFree);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int DestroyMeshContainerProc(CAllocateHierarchy* self, _D3DXMESHCONTAINER* pMeshContainerBase);

    // Kept alive here because the vtable holds pointers into them.
    private static readonly DestroyFrameProc destroyFrameProc = DestroyFrame;
    private static readonly DestroyMeshContainerProc destroyMeshContainerProc = DestroyMeshContainer;
    /// <summary>
    /// Built on first use and never freed, so every CAllocateHierarchy shares the same 16-byte
    /// table.
    /// </summary>
    private static void** allocateHierarchyVtable;

    /// <summary>
    /// Offset 0 gets the vtable of ID3DXAllocateHierarchy's four slots, 4 the owning object. Nothing
    /// here loads X files, so CreateFrame (0) and CreateMeshContainer (1) stay null.
    /// </summary>
    [SpecialName]
    public static CAllocateHierarchy* ConstructAllocateHierarchy(CAllocateHierarchy* self, CD3DXObject* pObject)
    {
        ConstructAllocateHierarchy((ID3DXAllocateHierarchy*)self);
        // The table is filled completely before the static field is set.
        if (allocateHierarchyVtable == null)
        {
            // Four pointer slots of 4 bytes each. Zeroing first keeps slots 0 and 1 null.
            void** vtable = (void**)@new(16u);
            memset(vtable, 0, 16u);
            vtable[2] = (void*)Marshal.GetFunctionPointerForDelegate(destroyFrameProc);
            vtable[3] = (void*)Marshal.GetFunctionPointerForDelegate(destroyMeshContainerProc);
            allocateHierarchyVtable = vtable;
        }
        *(void***)((nint)self + 0) = allocateHierarchyVtable;
        *(CD3DXObject**)((nint)self + 4) = pObject;
        return self;
    }

    /// <summary>
    /// Frees a frame that D3DXFrameDestroy hands back during ReleaseModel, and returns 0 for
    /// success. A null frame is ignored.
    /// </summary>
    public static int DestroyFrame(CAllocateHierarchy* self, _D3DXFRAME* pFrameToFree)
    {
        if (pFrameToFree != null)
        {
            DeleteD3DXFrame((CD3DXFrame*)pFrameToFree, 1u);
        }
        return 0;
    }

    /// <summary>
    /// Runs the frame's destructor and, when bit 0 of flags is set, frees the memory too. It
    /// returns self either way, which no longer points to valid memory once freed.
    /// </summary>
    public static void* DeleteD3DXFrame(CD3DXFrame* self, uint flags)
    {
        DestructD3DXFrame(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    /// <summary>
    /// Counterpart of DestroyFrame for mesh containers, with the same null check and 0 result.
    /// </summary>
    public static int DestroyMeshContainer(CAllocateHierarchy* self, _D3DXMESHCONTAINER* pMeshContainerBase)
    {
        if (pMeshContainerBase != null)
        {
            DeleteD3DXMesh((CD3DXMesh*)pMeshContainerBase, 1u);
        }
        return 0;
    }

    /// <summary>
    /// Same shape as DeleteD3DXFrame: destruct, then free only when bit 0 of flags is set.
    /// </summary>
    public static void* DeleteD3DXMesh(CD3DXMesh* self, uint flags)
    {
        DestructD3DXMesh(self);
        if ((flags & 1) != 0)
        {
            delete(self);
        }
        return self;
    }

    /// <summary>
    /// Frees and zeroes what the container owns; pNextMeshContainer (32) is not owned.
    /// </summary>
    public static void DestructD3DXMesh(CD3DXMesh* self)
    {
        // The offsets that are freed with delete, and those that hold a COM object to Release.
        foreach (int offset in new[] { 0, 12, 16, 24, 44, 56, 60 })
        {
            // A pointer is freed only when set and is then zeroed, so a second run frees nothing.
            if (*(int*)((nint)self + offset) != 0)
            {
                delete(*(void**)((nint)self + offset));
                *(int*)((nint)self + offset) = 0;
            }
        }
        // The texture array at 36 is sized by the material count at 20, so that count must still
        // be valid at this point.
        if (*(int*)((nint)self + 36) != 0)
        {
            // One texture per material (NumMaterials at 20), each may be null.
            for (uint i = 0u; i < *(uint*)((nint)self + 20); i++)
            {
                void* texture = (*(void***)((nint)self + 36))[i];
                if (texture != null)
                {
                    ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)texture)[2])(texture);
                }
            }
            // The array itself came from @new and is freed after its entries.
            delete(*(void**)((nint)self + 36));
            *(int*)((nint)self + 36) = 0;
        }
        // Each COM pointer, among them the mesh at 8 and the skin info at 28, is released once
        // through slot 2 and then nulled.
        foreach (int offset in new[] { 8, 28, 40, 52 })
        {
            void* unknown = *(void**)((nint)self + offset);
            if (unknown != null)
            {
                ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)unknown)[2])(unknown);
                *(int*)((nint)self + offset) = 0;
            }
        }
    }

    /// <summary>
    /// Only forwards to the no-argument matrix constructor, so nothing is written.
    /// </summary>
    [SpecialName]
    public static _D3DXMATRIXA16* ConstructMatrixA16(_D3DXMATRIXA16* self)
    {
        ConstructMatrix((D3DXMATRIX*)((nint)self + 0));
        return self;
    }

    /// <summary>
    /// Leaves the name null, both matrices identity, and the links at 68, 72 and 76 null. The
    /// sub-constructor calls before these lines write nothing.
    /// </summary>
    [SpecialName]
    public static CD3DXFrame* ConstructD3DXFrame(CD3DXFrame* self)
    {
        ConstructFrame((_D3DXFRAME*)self);
        ConstructMatrixA16((_D3DXMATRIXA16*)((nint)self + 80));
        *(int*)((nint)self + 0) = 0;
        D3DXMatrixIdentity((D3DXMATRIX*)((nint)self + 4));
        *(int*)((nint)self + 68) = 0;
        *(int*)((nint)self + 72) = 0;
        *(int*)((nint)self + 76) = 0;
        D3DXMatrixIdentity((D3DXMATRIX*)((nint)self + 80));
        return self;
    }

    [SpecialName]
    public static _D3DXFRAME* ConstructFrame(_D3DXFRAME* self)
    {
        ConstructMatrix((D3DXMATRIX*)((nint)self + 4));
        return self;
    }

    /// <summary>
    /// Frees only the name. The frame's containers and linked frames are not touched here.
    /// </summary>
    public static void DestructD3DXFrame(CD3DXFrame* self)
    {
        if (*(int*)((nint)self + 0) != 0)
        {
            delete(*(void**)((nint)self + 0));
            *(int*)((nint)self + 0) = 0;
        }
    }

    /// <summary>
    /// Replaces the frame's name with a heap copy. A null Name leaves the old name in place.
    /// </summary>
    public static void SetFrameName(CD3DXFrame* self, sbyte* Name)
    {
        if (Name == null)
        {
            return;
        }
        // Counts the terminating zero, so a five-character name takes 6 bytes.
        uint length = (uint)(lstrlenA(Name) + 1);
        // The old copy is freed first, so renaming does not leak it.
        if (*(int*)((nint)self + 0) != 0)
        {
            delete(*(void**)((nint)self + 0));
            *(int*)((nint)self + 0) = 0;
        }
        *(int*)((nint)self + 0) = (int)@new(length);
        // Copies the terminator too, so the stored name is a complete C string.
        memcpy(*(void**)((nint)self + 0), Name, length);
    }

    /// <summary>
    /// Zeroes every field except the pNextMeshContainer link at 32. The memset clears the 8 bytes
    /// at 4 to 11 in one step.
    /// </summary>
    [SpecialName]
    public static CD3DXMesh* ConstructD3DXMesh(CD3DXMesh* self)
    {
        *(int*)((nint)self + 0) = 0;
        memset((void*)((nint)self + 4), 0, 8u);
        *(int*)((nint)self + 12) = 0;
        *(int*)((nint)self + 16) = 0;
        *(int*)((nint)self + 20) = 0;
        *(int*)((nint)self + 24) = 0;
        *(int*)((nint)self + 28) = 0;
        *(int*)((nint)self + 36) = 0;
        *(int*)((nint)self + 40) = 0;
        *(int*)((nint)self + 44) = 0;
        *(int*)((nint)self + 48) = 0;
        *(int*)((nint)self + 52) = 0;
        *(int*)((nint)self + 56) = 0;
        *(int*)((nint)self + 60) = 0;
        return self;
    }

    /// <summary>
    /// Same rules as SetFrameName, applied to the container's name at offset 0.
    /// </summary>
    public static void SetMeshName(CD3DXMesh* self, sbyte* Name)
    {
        if (Name == null)
        {
            return;
        }
        uint length = (uint)(lstrlenA(Name) + 1);
        if (*(int*)((nint)self + 0) != 0)
        {
            delete(*(void**)((nint)self + 0));
            *(int*)((nint)self + 0) = 0;
        }
        *(int*)((nint)self + 0) = (int)@new(length);
        memcpy(*(void**)((nint)self + 0), Name, length);
    }

    /// <summary>
    /// Returns a 16-byte-aligned block carved from a larger malloc block. The byte just before the
    /// returned address records how far it was moved, and FreeAligned reads it back, so only
    /// FreeAligned may free the block.
    /// </summary>
    public static void* AllocateAligned(uint size)
    {
        // The 16 spare bytes cover the largest possible shift, which is 16.
        byte* memory = (byte*)@new(size + 16u);
        if (memory != null)
        {
            // A malloc address of 0x1004 gives a shift of 12, so the result is 0x1010 and byte
            // 0x100F holds 12. An address that is already aligned moves a full 16, so there is
            // always a byte before the result to hold the shift.
            byte offset = (byte)(16 - ((nint)memory & 0xF));
            memory += offset;
            *(memory - 1) = offset;
        }
        // Null when malloc fails, because the shift is applied only to a real block.
        return memory;
    }

    /// <summary>
    /// Null is ignored. ReleaseModel relies on this, since it calls here whether or not bone
    /// matrices were allocated.
    /// </summary>
    public static void FreeAligned(void* block)
    {
        if (block != null)
        {
            byte* memory = (byte*)block;
            // Steps back by the stored shift to the address malloc returned, so the C runtime
            // frees the whole block.
            memory -= *(memory - 1);
            delete(memory);
        }
    }

    /// <summary>
    /// A raw 64-byte copy of all sixteen floats.
    /// </summary>
    public static _D3DXMATRIXA16* AssignMatrixA16(_D3DXMATRIXA16* self, D3DXMATRIX* source)
    {
        memcpy(self, source, 64u);
        return self;
    }

    /// <summary>
    /// Zeroes the four pointer fields at 0 to 12, sets the world matrix at 16 to identity and
    /// clears the double at 80.
    /// </summary>
    [SpecialName]
    public static CD3DXObject* ConstructD3DXObject(CD3DXObject* self)
    {
        ConstructMatrix((D3DXMATRIX*)((nint)self + 16));
        *(int*)((nint)self + 0) = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 0;
        D3DXMatrixIdentity((D3DXMATRIX*)((nint)self + 16));
        *(double*)((nint)self + 80) = 0.0;
        return self;
    }

    /// <summary>
    /// Destruction is exactly ReleaseModel, which nulls everything it frees, so destructing an
    /// already released object frees nothing twice.
    /// </summary>
    public static void DestructD3DXObject(CD3DXObject* self)
    {
        ReleaseModel(self);
    }

    /// <summary>
    /// Releases the model: the frame tree through a CAllocateHierarchy, the bone matrices and the
    /// animation controller.
    /// </summary>
    public static void ReleaseModel(CD3DXObject* self)
    {
        // A stack-only allocator. D3DXFrameDestroy calls back through its slots 2 and 3, which
        // free each frame and container with delete.
        CAllocateHierarchy Alloc;
        ConstructAllocateHierarchy(&Alloc, self);
        if (*(int*)((nint)self + 8) != 0)
        {
            D3DXFrameDestroy(*(_D3DXFRAME**)((nint)self + 8), (ID3DXAllocateHierarchy*)&Alloc);
            *(int*)((nint)self + 8) = 0;
        }
        // The block at 4 is freed through FreeAligned, so it has to come from AllocateAligned.
        FreeAligned(*(void**)((nint)self + 4));
        *(int*)((nint)self + 4) = 0;
        // The animation controller at 12 is released once and nulled.
        void* controller = *(void**)((nint)self + 12);
        if (controller != null)
        {
            ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)controller)[2])(controller);
            *(int*)((nint)self + 12) = 0;
        }
    }

    /// <summary>
    /// Draws every mesh container in the tree, depth first: this frame's containers in list order,
    /// then the sibling chain, then the children.
    /// </summary>
    public static void VisitFrame(CD3DXObject* self, _D3DXFRAME* pD3DXFrame)
    {
        // Containers are chained through the link at 32 until that link is null.
        for (_D3DXMESHCONTAINER* container = *(_D3DXMESHCONTAINER**)((nint)pD3DXFrame + 68); container != null; container = *(_D3DXMESHCONTAINER**)((nint)container + 32))
        {
            DrawMeshContainer(self, container, pD3DXFrame);
        }
        if (*(int*)((nint)pD3DXFrame + 72) != 0)
        {
            VisitFrame(self, *(_D3DXFRAME**)((nint)pD3DXFrame + 72));
        }
        if (*(int*)((nint)pD3DXFrame + 76) != 0)
        {
            VisitFrame(self, *(_D3DXFRAME**)((nint)pD3DXFrame + 76));
        }
    }

    /// <summary>
    /// Draws one mesh container at its frame's combined matrix, a subset per material.
    /// </summary>
    public static void DrawMeshContainer(CD3DXObject* self, _D3DXMESHCONTAINER* pMeshContainerBase, _D3DXFRAME* pFrameBase)
    {
        // A container without a mesh at 8 draws nothing.
        void* mesh = *(void**)((nint)pMeshContainerBase + 8);
        if (mesh == null)
        {
            return;
        }
        // The device comes from the mesh itself and is released at the end through the call at
        // slot 2.
        void* device = null;
        ((delegate* unmanaged[Stdcall]<void*, void**, int>)(*(void***)mesh)[10])(mesh, &device);
        // D3DTS_WORLD is 256.
        ((delegate* unmanaged[Stdcall]<void*, int, D3DXMATRIX*, int>)(*(void***)device)[44])(device, 256, (D3DXMATRIX*)((nint)pFrameBase + 80));
        // Textures are optional both as a whole and per material. A null array or a null entry
        // binds no texture at stage 0.
        void** textures = *(void***)((nint)pMeshContainerBase + 36);
        // For each material i, the code sets that material, binds texture i at stage 0 and draws
        // subset i, so subset numbers must follow material order. Material 2 starts at byte 144 of
        // the array, and three materials mean three draw calls.
        for (uint i = 0u; i < *(uint*)((nint)pMeshContainerBase + 20); i++)
        {
            // Each D3DXMATERIAL is 72 bytes and starts with its D3DMATERIAL9.
            ((delegate* unmanaged[Stdcall]<void*, void*, int>)(*(void***)device)[49])(device, (void*)(*(nint*)((nint)pMeshContainerBase + 12) + i * 72));
            ((delegate* unmanaged[Stdcall]<void*, uint, void*, int>)(*(void***)device)[65])(device, 0u, (textures == null) ? null : textures[i]);
            ((delegate* unmanaged[Stdcall]<void*, uint, int>)(*(void***)mesh)[3])(mesh, i);
        }
        ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)device)[2])(device);
    }

    /// <summary>
    /// Walks the tree like VisitFrame, setting up bone pointers for the first mesh container of
    /// each frame. The &amp;&amp; operators short-circuit, so the walk stops at the first failure
    /// and returns false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool SetupFrame(CD3DXObject* self, _D3DXFRAME* pD3DXFrame)
    {
        return (*(int*)((nint)pD3DXFrame + 68) == 0 || SetupBoneMatrixPointers(self, *(_D3DXMESHCONTAINER**)((nint)pD3DXFrame + 68))) && (*(int*)((nint)pD3DXFrame + 72) == 0 || SetupFrame(self, *(_D3DXFRAME**)((nint)pD3DXFrame + 72))) && (*(int*)((nint)pD3DXFrame + 76) == 0 || SetupFrame(self, *(_D3DXFRAME**)((nint)pD3DXFrame + 76)));
    }

    /// <summary>
    /// Points each bone of a skinned container at the combined matrix of the frame of its name.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool SetupBoneMatrixPointers(CD3DXObject* self, _D3DXMESHCONTAINER* pMeshContainerBase)
    {
        // A container without skin info needs no bone pointers and counts as success.
        void* skinInfo = *(void**)((nint)pMeshContainerBase + 28);
        if (skinInfo == null)
        {
            return true;
        }
        // The bone count here, and each bone's name in the loop, come from the skin-info object's
        // slots 9 and 15.
        uint numBones = ((delegate* unmanaged[Stdcall]<void*, uint>)(*(void***)skinInfo)[9])(skinInfo);
        // Four bytes per pointer. The array is stored at 56 before it is filled, so if a lookup
        // below fails, DestructD3DXMesh still frees it.
        void** boneMatrixPtrs = (void**)@new(numBones * 4u);
        *(void***)((nint)pMeshContainerBase + 56) = boneMatrixPtrs;
        if (boneMatrixPtrs == null)
        {
            return false;
        }
        for (uint i = 0u; i < numBones; i++)
        {
            sbyte* boneName = ((delegate* unmanaged[Stdcall]<void*, uint, sbyte*>)(*(void***)skinInfo)[15])(skinInfo, i);
            // Each name is looked up from the root frame at offset 8 of the object, so the root
            // must be set before this runs.
            _D3DXFRAME* frame = D3DXFrameFind(*(_D3DXFRAME**)((nint)self + 8), boneName);
            if (frame == null)
            {
                return false;
            }
            // Points at the frame's combined matrix at 80. The entries stay current as
            // UpdateFrameMatrices rewrites those matrices, but they dangle once the frame tree is
            // destroyed.
            boneMatrixPtrs[i] = (void*)((nint)frame + 80);
        }
        return true;
    }

    /// <summary>
    /// Sets each frame's combined matrix at 80 to its own transform at 4 times the parent's
    /// combined matrix. For the root it is a plain copy of the transform.
    /// </summary>
    public static void UpdateFrameMatrices(CD3DXObject* self, _D3DXFRAME* pD3DXFrame, D3DXMATRIX* pParentMatrix)
    {
        if (pParentMatrix != null)
        {
            // Local first, parent second, in D3DX's row-vector order: a point is moved by the
            // frame's own transform before the parent's.
            D3DXMatrixMultiply((D3DXMATRIX*)((nint)pD3DXFrame + 80), (D3DXMATRIX*)((nint)pD3DXFrame + 4), pParentMatrix);
        }
        else
        {
            AssignMatrixA16((_D3DXMATRIXA16*)((nint)pD3DXFrame + 80), (D3DXMATRIX*)((nint)pD3DXFrame + 4));
        }
        // The sibling shares this frame's parent, so it gets the same parent matrix.
        if (*(int*)((nint)pD3DXFrame + 72) != 0)
        {
            UpdateFrameMatrices(self, *(_D3DXFRAME**)((nint)pD3DXFrame + 72), pParentMatrix);
        }
        if (*(int*)((nint)pD3DXFrame + 76) != 0)
        {
            // The first child is at offset 76 and the others hang off its sibling link at 72; they
            // are passed this frame's combined matrix, so each one is placed relative to this frame.
            UpdateFrameMatrices(self, *(_D3DXFRAME**)((nint)pD3DXFrame + 76), (D3DXMATRIX*)((nint)pD3DXFrame + 80));
        }
    }

    /// <summary>
    /// Returns a pointer into the object, not a copy, so writes through it change the world matrix.
    /// </summary>
    public static D3DXMATRIX* GetWorldMatrix(CD3DXObject* self) => (D3DXMATRIX*)((nint)self + 16);

    /// <summary>
    /// self is not used; only TmpObject's controller changes. With MotionNo 2 and MotionNum 4,
    /// track 2 is enabled and tracks 0, 1 and 3 are disabled.
    /// </summary>
    public static void SelectMotion(CD3DXObject* self, CD3DXObject* TmpObject, uint MotionNo, uint MotionNum)
    {
        // Results are ignored, so without a controller nothing changes and nothing is reported.
        SetTrackEnable(TmpObject, MotionNo, 1);
        uint motion = 0u;
        // A MotionNo at or above MotionNum is still enabled, and every track below MotionNum is
        // disabled.
        while (motion < MotionNum)
        {
            if (motion != MotionNo)
            {
                SetTrackEnable(TmpObject, motion, 0);
            }
            motion++;
        }
    }

    /// <summary>
    /// Enables or disables one track of the animation controller; false without a controller.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool SetTrackEnable(CD3DXObject* self, uint track, int enable)
    {
        void* controller = *(void**)((nint)self + 12);
        if (controller == null)
        {
            return false;
        }
        // Maps the controller call's result to a bool, where any non-negative code counts as
        // success.
        return ((delegate* unmanaged[Stdcall]<void*, uint, int, int>)(*(void***)controller)[22])(controller, track, enable) >= 0;
    }

    /// <summary>
    /// Computes through the double sqrt and narrows the result; negative input gives NaN.
    /// </summary>
    public static float sqrtf(float _X) => (float)sqrt(_X);

    /// <summary>
    /// Scales in place and returns self. A scale of 0 zeroes the vector.
    /// </summary>
    public static D3DXVECTOR3* ScaleAssignVector3(D3DXVECTOR3* self, float scale)
    {
        *((float*)((nint)self + 0)) = *(float*)((nint)self + 0) * scale;
        *((float*)((nint)self + 4)) = *(float*)((nint)self + 4) * scale;
        *((float*)((nint)self + 8)) = *(float*)((nint)self + 8) * scale;
        return self;
    }

    /// <summary>
    /// Writes self − other into result, evaluating all three differences before any store.
    /// </summary>
    public static D3DXVECTOR3* SubtractVector3(D3DXVECTOR3* self, D3DXVECTOR3* result, D3DXVECTOR3* other)
    {
        ConstructVector3(result, *(float*)((nint)self + 0) - *(float*)((nint)other + 0), *(float*)((nint)self + 4) - *(float*)((nint)other + 4), *(float*)((nint)self + 8) - *(float*)((nint)other + 8));
        return result;
    }

    /// <summary>
    /// (3, 4, 0) gives sqrt(9 + 16 + 0) = 5.
    /// </summary>
    public static float D3DXVec3Length(D3DXVECTOR3* pV) => sqrtf(*(float*)((nint)pV + 0) * *(float*)((nint)pV + 0) + *(float*)((nint)pV + 4) * *(float*)((nint)pV + 4) + *(float*)((nint)pV + 8) * *(float*)((nint)pV + 8));

    /// <summary>
    /// Exact float comparison that returns 1 or 0. 0 and −0 compare equal, and any NaN component
    /// makes the result 0.
    /// </summary>
    public static int EqualsVector3(D3DXVECTOR3* self, D3DXVECTOR3* other)
    {
        return (*(float*)((nint)self + 0) == *(float*)((nint)other + 0) && *(float*)((nint)self + 4) == *(float*)((nint)other + 4) && *(float*)((nint)self + 8) == *(float*)((nint)other + 8)) ? 1 : 0;
    }

    /// <summary>
    /// (3, 4) gives sqrt(9 + 16) = 5.
    /// </summary>
    public static float D3DXVec2Length(D3DXVECTOR2* pV) => sqrtf(*(float*)((nint)pV + 0) * *(float*)((nint)pV + 0) + *(float*)((nint)pV + 4) * *(float*)((nint)pV + 4));

    /// <summary>
    /// True only when every counted entry's flag byte equals 1. A count of zero or less gives true.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    public static bool JudgeObject(_OBJECT* TmpObject)
    {
        bool result = true;
        // The count sits at 83968, right after the 256 parts. The entries start at 84056, 8 bytes
        // apart.
        for (int i = 0; i < *(int*)((nint)TmpObject + 83968); i++)
        {
            // Tests the byte at offset 4 of each entry. The loop keeps going after a mismatch, but
            // the result stays false.
            if (*(byte*)((nint)TmpObject + 84056 + i * 8 + 4) != 1)
            {
                result = false;
            }
        }
        return result;
    }
}
