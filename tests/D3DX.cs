/*
 * Wraps the D3DX creation functions and calls COM methods by vtable slot number. With these, tests
 * can make real devices, meshes, textures, skin info and controllers, and check their reference
 * counts.
 */
using System.Runtime.InteropServices;

// The stand-in's creators, and COM calls through the vtable, for building the tests' models.
internal static unsafe class D3DX
{
    [DllImport("d3dx9_43.dll")]
    public static extern int D3DXCreateAnimationController(uint maxMatrices, uint maxSets, uint maxTracks, uint maxEvents, void** controller);

    [DllImport("d3dx9_43.dll")]
    public static extern int D3DXCreateSkinInfoFVF(uint vertices, uint fvf, uint bones, void** skinInfo);

    [DllImport("d3dx9_43.dll")]
    public static extern int D3DXCreateMeshFVF(uint faces, uint vertices, uint options, uint fvf, void* device, void** mesh);

    [DllImport("d3dx9_43.dll")]
    public static extern int D3DXCreateTexture(void* device, uint width, uint height, uint levels, uint usage, int format, int pool, void** texture);

    /// <summary>
    /// Reads the vtable pointer stored at the object's start and returns the function pointer in
    /// that slot. In every COM interface, slots 1 and 2 are AddRef and Release.
    /// </summary>
    public static void* Slot(void* unknown, int slot) => (*(void***)unknown)[slot];

    /// <summary>
    /// Returns its argument, so a reference can be added inline wherever the pointer is stored.
    /// </summary>
    public static void* AddRef(void* unknown)
    {
        ((delegate* unmanaged[Stdcall]<void*, uint>)Slot(unknown, 1))(unknown);
        return unknown;
    }

    public static uint Release(void* unknown) => ((delegate* unmanaged[Stdcall]<void*, uint>)Slot(unknown, 2))(unknown);

    // The reference count, read as what an AddRef and Release pair leaves.
    public static uint Refs(void* unknown) => Release(AddRef(unknown));

    public static void* Device()
    {
        // Slot 16 of IDirect3D9 is CreateDevice, called here on adapter 0 with device type 1. The
        // Direct3D object is released afterwards, and the device keeps its own reference to it.
        void* d3d = Module.Direct3DCreate9(32u), device;
        ((delegate* unmanaged[Stdcall]<void*, uint, int, void*, uint, void*, void**, int>)Slot(d3d, 16))(d3d, 0u, 1, null, 0u, null, &device);
        Release(d3d);
        return device;
    }

    public static void* Mesh(void* device)
    {
        void* mesh;
        // One face and three vertices, a single triangle.
        D3DXCreateMeshFVF(1u, 3u, 0u, 2u, device, &mesh);
        return mesh;
    }

    public static void* Texture(void* device)
    {
        void* texture;
        // A 1x1 texture with one mip level.
        D3DXCreateTexture(device, 1u, 1u, 1u, 0u, 21, 1, &texture);
        return texture;
    }
}
