/*
 * Tests standalone module routines: vector and matrix arithmetic, aligned allocation, the object
 * check, and how frames and mesh containers free what they hold. Text copies a managed string into
 * module-allocated, zero-terminated ASCII memory so module code can keep the pointer, and Read
 * turns a native string back into a managed one. Buffers come from stackalloc or module new, and
 * fields are reached by byte offset.
 */
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

public unsafe class ModuleTests
{
    internal static sbyte* Text(string text)
    {
        // The zero is appended before encoding, so the copy ends as a C string.
        byte[] bytes = Encoding.ASCII.GetBytes(text + "\0");
        sbyte* copy = (sbyte*)Module.@new((uint)bytes.Length);
        Marshal.Copy(bytes, 0, (nint)copy, bytes.Length);
        return copy;
    }

    internal static string Read(void* text) => Marshal.PtrToStringAnsi((nint)text);

    [Fact]
    public void VectorAndMatrixArithmetic()
    {
        float* v = stackalloc float[12];
        D3DXVECTOR3* a = (D3DXVECTOR3*)v, b = (D3DXVECTOR3*)(v + 3), r = (D3DXVECTOR3*)(v + 6);
        Module.ConstructVector3(a, 1f, 2f, 3f);
        Module.ConstructVector3(b, 4f, 5f, 6f);
        // The arguments are left operand, result, right operand: r = a + b = (5,7,9).
        Module.AddVector3(a, r, b);
        Assert.Equal(new[] { 5f, 7f, 9f }, new[] { v[6], v[7], v[8] });
        Module.SubtractVector3(b, r, a);
        Assert.Equal(new[] { 3f, 3f, 3f }, new[] { v[6], v[7], v[8] });
        Module.DivideVector3(b, r, 2f);
        Assert.Equal(new[] { 2f, 2.5f, 3f }, new[] { v[6], v[7], v[8] });
        // (2,2.5,3) doubled is (4,5,6). Subtracting a gives (3,3,3), and adding r to itself gives
        // (6,6,6).
        Module.ScaleAssignVector3(r, 2f);
        Module.SubtractAssignVector3(r, a);
        Module.AddAssignVector3(r, r);
        Assert.Equal(new[] { 6f, 6f, 6f }, new[] { v[6], v[7], v[8] });
        // 1*4 + 2*5 + 3*6 = 32.
        Assert.Equal(32f, Module.D3DXVec3Dot(a, b));
        Assert.Equal(1, Module.EqualsVector3(a, a));
        Assert.Equal(0, Module.EqualsVector3(a, b));
        Module.ConstructVector3(r, 3f, 4f, 0f);
        Assert.Equal(5f, Module.D3DXVec3Length(r));
        // Reads only the first two floats, 3 and 4.
        Assert.Equal(5f, Module.D3DXVec2Length((D3DXVECTOR2*)r));
        Assert.True(float.IsNaN(Module.sqrtf(-1f)));
        Assert.Equal(0f, Module.acos(1f));

        float* m = stackalloc float[48];
        Module.D3DXMatrixIdentity((D3DXMATRIX*)m);
        for (int i = 0; i < 16; i++)
        {
            m[16 + i] = i;
        }
        // Identity plus 0..15 adds 1 on the diagonal. So m[37], element 5, is 1 + 5 = 6, and m[47]
        // is 1 + 15 = 16.
        Module.AddMatrix((D3DXMATRIX*)m, (D3DXMATRIX*)(m + 32), (D3DXMATRIX*)(m + 16));
        Assert.Equal(new[] { 1f, 1f, 2f, 3f, 4f, 6f }, new[] { m[32], m[33], m[34], m[35], m[36], m[37] });
        Assert.Equal(16f, m[47]);
        // Row-major product: row 0 of (m+32) times the columns of (m+16).
        Module.D3DXMatrixMultiply((D3DXMATRIX*)(m + 32), (D3DXMATRIX*)(m + 32), (D3DXMATRIX*)(m + 16));
        // Result and left operand share one buffer, so the product must not overwrite inputs it
        // still needs. Row 0 (1,1,2,3) times column 0 (0,4,8,12) gives 56.
        Assert.Equal(1f * 0 + 1f * 4 + 2f * 8 + 3f * 12, m[32]);
        Assert.Equal(1f * 3 + 1f * 7 + 2f * 11 + 3f * 15, m[35]);
    }

    [Fact]
    public void AllocateAlignedKeepsTheOffsetBeforeTheBlock()
    {
        // Sizes 1, 14, 27, 40, 53, 66 and 79.
        for (uint size = 1; size < 80; size += 13)
        {
            byte* block = (byte*)Module.AllocateAligned(size);
            Assert.Equal(0, (int)((nint)block & 0xF));
            // The byte just before the block is never 0. A raw block that is already aligned is
            // shifted by a full 16.
            Assert.InRange(block[-1], 1, 16);
            Module.memset(block, 0xAB, size);
            Module.FreeAligned(block);
        }
        // A null pointer must be accepted.
        Module.FreeAligned(null);
    }

    [Fact]
    public void JudgeObjectNeedsEveryCountedEntryFlagged()
    {
        byte* obj = (byte*)Module.@new(86104u);
        Module.memset(obj, 0, 86104u);
        Module.ConstructObject((_OBJECT*)obj);
        // A freshly constructed object passes.
        Assert.True(Module.JudgeObject((_OBJECT*)obj));
        *(int*)(obj + 83968) = 3;
        for (int i = 0; i < 3; i++)
        {
            // Entry i's flag byte is at 84056 + 8i + 4, so entry 2's is at 84076.
            obj[84056 + i * 8 + 4] = 1;
        }
        Assert.True(Module.JudgeObject((_OBJECT*)obj));
        // A flag of 2 fails even though it is nonzero, so the check is not a plain nonzero test.
        obj[84056 + 2 * 8 + 4] = 2;
        Assert.False(Module.JudgeObject((_OBJECT*)obj));
        Module.delete(obj);
    }

    [Fact]
    public void FrameAndMeshContainerFreeWhatTheyOwn()
    {
        CD3DXFrame* frame = Module.ConstructD3DXFrame((CD3DXFrame*)Module.@new(144u));
        Module.SetFrameName(frame, Text("first"));
        Module.SetFrameName(frame, Text("second"));
        // Renaming to null keeps the previous name.
        Module.SetFrameName(frame, null);
        Assert.Equal("second", Read(*(void**)frame));
        // With 0 as the second argument, the frame's memory stays valid, and the test reads the
        // cleared name pointer afterwards.
        Module.DeleteD3DXFrame(frame, 0u);
        Assert.Equal(0, *(int*)frame);
        // Destroying the emptied frame again returns 0.
        Assert.Equal(0, Module.DestroyFrame(null, (_D3DXFRAME*)frame));

        void* device = D3DX.Device();
        void* mesh = D3DX.Mesh(device), originalMesh = D3DX.Mesh(device), texture = D3DX.Texture(device), skinInfo, boneCombinations;
        D3DX.D3DXCreateSkinInfoFVF(1u, 0u, 1u, &skinInfo);
        // Any COM object serves to count references here, so a second skin info fills the
        // bone-combination slot at 52.
        D3DX.D3DXCreateSkinInfoFVF(1u, 0u, 1u, &boneCombinations);
        CD3DXMesh* container = Module.ConstructD3DXMesh((CD3DXMesh*)Module.@new(64u));
        Module.SetMeshName(container, Text("first"));
        Module.SetMeshName(container, Text("second"));
        Assert.Equal("second", Read(*(void**)container));
        int* field = (int*)container;
        // Offsets: 8 mesh, 20 material count, 28 skin info, 36 textures, 40 original mesh, 52 bone
        // combinations. Offsets 12, 16, 24, 44, 56 and 60 get plain allocations. The int casts
        // rely on 32-bit pointers.
        field[20 / 4] = 1;
        void** textures = (void**)Module.@new(4u);
        textures[0] = D3DX.AddRef(texture);
        field[36 / 4] = (int)textures;
        field[8 / 4] = (int)D3DX.AddRef(mesh);
        field[28 / 4] = (int)D3DX.AddRef(skinInfo);
        field[40 / 4] = (int)D3DX.AddRef(originalMesh);
        field[52 / 4] = (int)D3DX.AddRef(boneCombinations);
        foreach (int offset in new[] { 12, 16, 24, 44, 56, 60 })
        {
            field[offset / 4] = (int)Module.@new(8u);
        }
        Module.DeleteD3DXMesh(container, 0u);
        for (int offset = 0; offset < 64; offset += 4)
        {
            // Only the count at 20, the next link at 32 and the field at 48 may stay nonzero.
            Assert.True(offset == 20 || offset == 32 || offset == 48 || field[offset / 4] == 0, "offset " + offset);
        }
        foreach (void* unknown in new[] { mesh, originalMesh, texture, skinInfo, boneCombinations })
        {
            Assert.Equal(1u, D3DX.Refs(unknown));
        }
        Assert.Equal(0, Module.DestroyMeshContainer(null, (_D3DXMESHCONTAINER*)container));
    }
}
