/*
 * Tests the model code on frames, mesh containers and objects built by hand in module-allocated
 * memory at the layout's byte offsets. Each test runs one of the module's routines on them: frame
 * update, drawing, bone setup, motion selection or teardown. Drawing results are read back from a
 * real Direct3D device through its vtable: the world transform, material and stage-0 texture left
 * by the last draw. Reference counts on D3DX objects confirm that teardown releases exactly the
 * references it was handed.
 */
using System.Linq;
using Xunit;

public unsafe class ModelTests
{
    /// <summary>
    /// Builds a named frame and links its sibling at 72 and first child at 76. The expected
    /// matrices in the tests rely on the local matrix starting as identity after construction.
    /// </summary>
    static CD3DXFrame* Frame(string name, CD3DXFrame* sibling = null, CD3DXFrame* child = null)
    {
        CD3DXFrame* frame = Module.ConstructD3DXFrame((CD3DXFrame*)Module.@new(144u));
        Module.SetFrameName(frame, ModuleTests.Text(name));
        *(CD3DXFrame**)((nint)frame + 72) = sibling;
        *(CD3DXFrame**)((nint)frame + 76) = child;
        return frame;
    }

    // A container put at the head of the frame's list, as the loader does: ConstructD3DXMesh leaves
    // pNextMeshContainer (32) to it. Every float of material i is tag + i.
    static CD3DXMesh* Container(CD3DXFrame* frame, void* mesh, uint materials, float tag, void** textures)
    {
        CD3DXMesh* container = Module.ConstructD3DXMesh((CD3DXMesh*)Module.@new(64u));
        // Each material takes 72 bytes, 18 floats. The extra 4 bytes keep the block non-empty when
        // materials is 0.
        float* material = (float*)Module.@new(72u * materials + 4u);
        for (int i = 0; i < materials * 18; i++)
        {
            // Integer division gives the material index. With tag 10, floats 0 to 17 hold 10 and
            // floats 18 to 35 hold 11.
            material[i] = tag + i / 18;
        }
        *(void**)((nint)container + 8) = mesh;
        *(float**)((nint)container + 12) = material;
        *(uint*)((nint)container + 20) = materials;
        *(void***)((nint)container + 36) = textures;
        *(void**)((nint)container + 32) = *(void**)((nint)frame + 68);
        *(void**)((nint)frame + 68) = container;
        return container;
    }

    static CD3DXObject* Object(CD3DXFrame* root)
    {
        CD3DXObject* obj = Module.ConstructD3DXObject((CD3DXObject*)Module.@new(88u));
        *(CD3DXFrame**)((nint)obj + 8) = root;
        return obj;
    }

    /// <summary>
    /// The local matrix is at 4 and the combined matrix at 80, 16 floats each.
    /// </summary>
    static float* Local(CD3DXFrame* frame) => (float*)((nint)frame + 4);

    static float* Combined(CD3DXFrame* frame) => (float*)((nint)frame + 80);

    static float[] Matrix(float* m) => Enumerable.Range(0, 16).Select(i => m[i]).ToArray();

    /// <summary>
    /// Uniform scale s, with the translation (x, y, z) in the last row.
    /// </summary>
    static float[] Scaled(float s, float x, float y, float z) => new[] { s, 0, 0, 0, 0, s, 0, 0, 0, 0, s, 0, x, y, z, 1 };

    [Fact]
    public void UpdateFrameMatricesPlacesChildrenUnderTheirParent()
    {
        CD3DXFrame* sibling = Frame("sibling"), child = Frame("child", sibling), root = Frame("root", null, child);
        Local(root)[12] = 1f;
        Local(root)[13] = 2f;
        Local(root)[14] = 3f;
        Local(child)[0] = Local(child)[5] = Local(child)[10] = 2f;
        Local(sibling)[13] = 5f;
        // With a null parent matrix, the root's combined matrix comes out equal to its local one.
        Module.UpdateFrameMatrices(Object(root), (_D3DXFRAME*)root, null);
        Assert.Equal(Scaled(1f, 1f, 2f, 3f), Matrix(Combined(root)));
        // Local times parent: the child's scale does not reach its parent's translation.
        Assert.Equal(Scaled(2f, 1f, 2f, 3f), Matrix(Combined(child)));
        // The sibling takes the root's matrix, not the child's: (0,5,0) moved by (1,2,3) gives
        // (1,7,3).
        Assert.Equal(Scaled(1f, 1f, 7f, 3f), Matrix(Combined(sibling)));
    }

    [Fact]
    public void VisitFrameDrawsEachContainerAtItsFrame()
    {
        void* device = D3DX.Device();
        void** textures = (void**)Module.@new(8u);
        textures[0] = D3DX.Texture(device);
        textures[1] = D3DX.Texture(device);
        CD3DXFrame* child = Frame("child"), root = Frame("root");
        Local(root)[12] = 4f;
        Local(child)[13] = 6f;
        // Two materials tagged 10 and 11, with one texture each. The last subset drawn leaves
        // material 11 and textures[1] set on the device.
        Container(root, D3DX.Mesh(device), 2u, 10f, textures);
        // Each container is linked ahead of the old head, so the child's list runs mesh 20 first,
        // then the meshless 30.
        Container(child, null, 1u, 30f, null);
        Container(child, D3DX.Mesh(device), 1u, 20f, null);
        CD3DXObject* obj = Object(root);
        Module.UpdateFrameMatrices(obj, (_D3DXFRAME*)root, null);
        Module.VisitFrame(obj, (_D3DXFRAME*)root);
        // The root has no child linked yet, so only its container is drawn, at translation
        // (4,0,0).
        Assert.Equal(Scaled(1f, 4f, 0f, 0f), Transform(device));
        Assert.Equal(11f, Material(device));
        Assert.True(Texture(device) == textures[1]);

        *(CD3DXFrame**)((nint)root + 76) = child;
        // With the child linked at 76, the walk reaches it. Its combined matrix is (0,6,0) moved
        // by (4,0,0).
        Module.UpdateFrameMatrices(obj, (_D3DXFRAME*)root, null);
        Module.VisitFrame(obj, (_D3DXFRAME*)root);
        // The child's last container has no mesh and is skipped.
        Assert.Equal(Scaled(1f, 4f, 6f, 0f), Transform(device));
        Assert.Equal(20f, Material(device));
        // The child's container has no texture array, and the test expects stage 0 to end up empty
        // rather than keeping textures[1].
        Assert.True(Texture(device) == null);
    }

    static float[] Transform(void* device)
    {
        // Slot 45 is GetTransform, and 256 selects the world matrix.
        float* m = stackalloc float[16];
        ((delegate* unmanaged[Stdcall]<void*, int, float*, int>)D3DX.Slot(device, 45))(device, 256, m);
        return Matrix(m);
    }

    static float Material(void* device)
    {
        float* material = stackalloc float[17];
        ((delegate* unmanaged[Stdcall]<void*, float*, int>)D3DX.Slot(device, 50))(device, material);
        Assert.Equal(material[0], material[16]);
        return material[0];
    }

    static void* Texture(void* device)
    {
        // Slot 64 is GetTexture, which adds a reference to what it returns. The release puts the
        // count back, and only the address is compared.
        void* texture;
        ((delegate* unmanaged[Stdcall]<void*, uint, void**, int>)D3DX.Slot(device, 64))(device, 0u, &texture);
        if (texture != null)
        {
            D3DX.Release(texture);
        }
        return texture;
    }

    [Fact]
    public void SetupFrameBindsBonesToTheFramesOfTheirNames()
    {
        void* skinInfo;
        // Three vertices, FVF 2 and two bones. The bones are named through slot 14, SetBoneName.
        D3DX.D3DXCreateSkinInfoFVF(3u, 2u, 2u, &skinInfo);
        SetBoneName(skinInfo, 0u, "root");
        SetBoneName(skinInfo, 1u, "hand");
        CD3DXFrame* hand = Frame("hand"), root = Frame("root", null, hand);
        CD3DXMesh* container = Container(hand, null, 0u, 0f, null);
        *(void**)((nint)container + 28) = skinInfo;
        CD3DXObject* obj = Object(root);
        // SetupFrame fills the array at 56 of the container with one entry per bone: the address
        // of the matching frame's combined matrix.
        Assert.True(Module.SetupFrame(obj, (_D3DXFRAME*)root));
        void** bones = *(void***)((nint)container + 56);
        Assert.True(bones[0] == Combined(root) && bones[1] == Combined(hand));

        SetBoneName(skinInfo, 1u, "foot");
        // No frame is named foot, so SetupFrame returns false.
        Assert.False(Module.SetupFrame(obj, (_D3DXFRAME*)root));
    }

    static void SetBoneName(void* skinInfo, uint bone, string name) =>
        ((delegate* unmanaged[Stdcall]<void*, uint, sbyte*, int>)D3DX.Slot(skinInfo, 14))(skinInfo, bone, ModuleTests.Text(name));

    [Fact]
    public void SelectMotionEnablesOnlyTheChosenTrack()
    {
        void* controller;
        // Room for 3 animation sets and 3 tracks. The controller is stored at offset 12 of the
        // object.
        D3DX.D3DXCreateAnimationController(1u, 3u, 3u, 0u, &controller);
        CD3DXObject* obj = Object(null);
        *(void**)((nint)obj + 12) = controller;
        Module.SelectMotion(obj, obj, 0u, 3u);
        Module.SelectMotion(obj, obj, 2u, 3u);
        // Selecting 2 after 0 leaves only track 2 enabled.
        Assert.Equal(new[] { 0, 0, 1 }, Tracks(controller));
        // A motion the controller has no track for is refused, and the others are still disabled.
        Assert.False(Module.SetTrackEnable(obj, 3u, 1));
        Module.SelectMotion(obj, obj, 3u, 3u);
        Assert.Equal(new[] { 0, 0, 0 }, Tracks(controller));

        CD3DXObject* bare = Object(null);
        // SelectMotion must cope with an object whose controller at 12 is null, and SetTrackEnable
        // then reports false.
        Module.SelectMotion(bare, bare, 1u, 3u);
        Assert.False(Module.SetTrackEnable(bare, 1u, 1));
    }

    // Each track's Enable, from its D3DXTRACK_DESC.
    static int[] Tracks(void* controller)
    {
        byte* desc = stackalloc byte[32];
        int[] enabled = new int[3];
        for (uint track = 0u; track < 3u; track++)
        {
            Assert.Equal(0, ((delegate* unmanaged[Stdcall]<void*, uint, byte*, int>)D3DX.Slot(controller, 24))(controller, track, desc));
            // Enable sits at byte 24 of the 32-byte desc, after Priority, Weight, Speed and the
            // double Position at 16.
            enabled[track] = *(int*)(desc + 24);
        }
        return enabled;
    }

    [Fact]
    public void DestructD3DXObjectReleasesTheModel()
    {
        void* device = D3DX.Device();
        void* mesh = D3DX.Mesh(device), childMesh = D3DX.Mesh(device), texture = D3DX.Texture(device), controller;
        D3DX.D3DXCreateAnimationController(1u, 1u, 1u, 0u, &controller);
        void** textures = (void**)Module.@new(4u);
        textures[0] = D3DX.AddRef(texture);
        CD3DXFrame* child = Frame("child"), root = Frame("root", null, child);
        Container(root, D3DX.AddRef(mesh), 1u, 0f, textures);
        Container(child, D3DX.AddRef(childMesh), 0u, 0f, null);
        CD3DXObject* obj = Object(root);
        *(int*)obj = 2;
        *(void**)((nint)obj + 4) = Module.AllocateAligned(128u);
        *(void**)((nint)obj + 12) = D3DX.AddRef(controller);
        // The int at 0 is set to 2 and offset 4 holds an AllocateAligned block, so teardown
        // handles those fields as well as the frames and controller.
        Module.DestructD3DXObject(obj);
        Assert.Equal(new[] { 0, 0, 0 }, new[] { *(int*)((nint)obj + 4), *(int*)((nint)obj + 8), *(int*)((nint)obj + 12) });
        // Each object ends at count 1, the test's own reference, so teardown released exactly the
        // one reference it was given on each.
        Assert.Equal(new[] { 1u, 1u, 1u, 1u }, new[] { D3DX.Refs(mesh), D3DX.Refs(childMesh), D3DX.Refs(texture), D3DX.Refs(controller) });
    }
}
