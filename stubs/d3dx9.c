/* Stand-in for d3dx9_43.dll and d3d9.dll off Windows. It is no renderer: it does the D3DX frame
 * work that Module calls (D3DXMatrixMultiply, D3DXFrameFind, D3DXFrameDestroy) and offers, under
 * their D3DX names, reference-counted COM objects that keep what they are given, in place of those
 * that D3DX's loader and Direct3D would hand the model: an animation controller, skin info, a mesh,
 * a texture, and an IDirect3D9 whose device keeps its transforms, material and textures. Only the
 * vtable slots that are called are filled. run.sh builds it 32-bit as libd3dx9.so beside Game.exe,
 * and Game.exe.config maps both DLLs to it. */
#include <stdlib.h>
#include <string.h>

#define WINAPI __attribute__((stdcall))
#define D3DERR_INVALIDCALL ((int)0x8876086C)
#define TRANSFORM_STATES 512
#define TEXTURE_STAGES 16

typedef struct Object Object;
struct Object { void **vtbl; unsigned refs; void (*destroy)(Object *); };
typedef struct { float m[4][4]; } MATRIX;
typedef struct { float f[17]; } MATERIAL; /* D3DMATERIAL9, 68 bytes */
/* D3DXTRACK_DESC in MSVC layout: the double sits at 16 and the record is 32 bytes. */
typedef struct { int Priority; float Weight, Speed; int pad0; double Position; int Enable, pad1; } TRACK_DESC;
typedef struct { Object base; unsigned max_tracks; TRACK_DESC *tracks; } Controller;
typedef struct { Object base; unsigned bones; char **names; } SkinInfo;
typedef struct { Object base; MATRIX transforms[TRANSFORM_STATES]; MATERIAL material; Object *textures[TEXTURE_STAGES]; } Device;
typedef struct { Object base; Object *device; } Mesh;
typedef struct Frame { char *Name; MATRIX TransformationMatrix; void *pMeshContainer; struct Frame *pFrameSibling, *pFrameFirstChild; } Frame;
typedef struct MeshContainer { char *Name; int MeshData[2]; void *pMaterials, *pEffects; unsigned NumMaterials; void *pAdjacency, *pSkinInfo; struct MeshContainer *pNextMeshContainer; } MeshContainer;
typedef int (WINAPI *DestroyFrameProc)(void *self, Frame *frame);
typedef int (WINAPI *DestroyMeshContainerProc)(void *self, MeshContainer *container);

static unsigned WINAPI AddRef(Object *o) { return ++o->refs; }

static unsigned WINAPI Release(Object *o)
{
    unsigned refs = --o->refs;
    if (refs == 0) {
        if (o->destroy)
            o->destroy(o);
        free(o);
    }
    return refs;
}

static void *create(size_t size, void **vtbl, void (*destroy)(Object *))
{
    Object *o = calloc(1, size);
    if (o) {
        o->vtbl = vtbl;
        o->refs = 1;
        o->destroy = destroy;
        vtbl[1] = (void *)AddRef;
        vtbl[2] = (void *)Release;
    }
    return o;
}

MATRIX *WINAPI D3DXMatrixMultiply(MATRIX *out, const MATRIX *a, const MATRIX *b)
{
    MATRIX r;
    for (int i = 0; i < 4; i++)
        for (int j = 0; j < 4; j++)
            r.m[i][j] = a->m[i][0] * b->m[0][j] + a->m[i][1] * b->m[1][j] + a->m[i][2] * b->m[2][j] + a->m[i][3] * b->m[3][j];
    *out = r;
    return out;
}

Frame *WINAPI D3DXFrameFind(const Frame *root, const char *name)
{
    if (!root)
        return NULL;
    if (root->Name && name && strcmp(root->Name, name) == 0)
        return (Frame *)root;
    Frame *found = D3DXFrameFind(root->pFrameFirstChild, name);
    return found ? found : D3DXFrameFind(root->pFrameSibling, name);
}

static int destroy_frames(Frame *frame, void *alloc)
{
    void **vtbl = *(void ***)alloc;
    int hr = 0;
    while (frame && hr >= 0) {
        Frame *sibling = frame->pFrameSibling, *child = frame->pFrameFirstChild;
        for (MeshContainer *c = frame->pMeshContainer, *next; c && hr >= 0; c = next) {
            next = c->pNextMeshContainer;
            hr = ((DestroyMeshContainerProc)vtbl[3])(alloc, c);
        }
        if (hr >= 0)
            hr = ((DestroyFrameProc)vtbl[2])(alloc, frame);
        if (hr >= 0)
            hr = destroy_frames(child, alloc);
        frame = sibling;
    }
    return hr;
}

int WINAPI D3DXFrameDestroy(Frame *root, void *alloc)
{
    return root && alloc ? destroy_frames(root, alloc) : D3DERR_INVALIDCALL;
}

/* ID3DXAnimationController */
static int WINAPI SetTrackEnable(Controller *c, unsigned track, int enable)
{
    if (track >= c->max_tracks)
        return D3DERR_INVALIDCALL;
    c->tracks[track].Enable = enable;
    return 0;
}

static int WINAPI GetTrackDesc(Controller *c, unsigned track, TRACK_DESC *desc)
{
    if (track >= c->max_tracks || !desc)
        return D3DERR_INVALIDCALL;
    *desc = c->tracks[track];
    return 0;
}

static void destroy_controller(Object *o) { free(((Controller *)o)->tracks); }
static void *controller_vtbl[25] = { [22] = (void *)SetTrackEnable, [24] = (void *)GetTrackDesc };

int WINAPI D3DXCreateAnimationController(unsigned maxMatrices, unsigned maxSets, unsigned maxTracks, unsigned maxEvents, Controller **out)
{
    (void)maxMatrices; (void)maxSets; (void)maxEvents;
    Controller *c = out ? create(sizeof *c, controller_vtbl, destroy_controller) : NULL;
    if (!c)
        return D3DERR_INVALIDCALL;
    c->max_tracks = maxTracks;
    c->tracks = calloc(maxTracks ? maxTracks : 1, sizeof *c->tracks);
    for (unsigned i = 0; i < maxTracks; i++)
        c->tracks[i].Weight = c->tracks[i].Speed = 1.0f;
    *out = c;
    return 0;
}

/* ID3DXSkinInfo */
static unsigned WINAPI GetNumBones(SkinInfo *s) { return s->bones; }

static int WINAPI SetBoneName(SkinInfo *s, unsigned bone, const char *name)
{
    if (bone >= s->bones || !name)
        return D3DERR_INVALIDCALL;
    free(s->names[bone]);
    s->names[bone] = strdup(name);
    return 0;
}

static const char *WINAPI GetBoneName(SkinInfo *s, unsigned bone) { return bone < s->bones ? s->names[bone] : NULL; }

static void destroy_skin_info(Object *o)
{
    SkinInfo *s = (SkinInfo *)o;
    for (unsigned i = 0; i < s->bones; i++)
        free(s->names[i]);
    free(s->names);
}

static void *skin_info_vtbl[16] = { [9] = (void *)GetNumBones, [14] = (void *)SetBoneName, [15] = (void *)GetBoneName };

int WINAPI D3DXCreateSkinInfoFVF(unsigned vertices, unsigned fvf, unsigned bones, SkinInfo **out)
{
    (void)vertices; (void)fvf;
    SkinInfo *s = out ? create(sizeof *s, skin_info_vtbl, destroy_skin_info) : NULL;
    if (!s)
        return D3DERR_INVALIDCALL;
    s->bones = bones;
    s->names = calloc(bones ? bones : 1, sizeof *s->names);
    *out = s;
    return 0;
}

/* IDirect3DDevice9 */
static int WINAPI SetTransform(Device *d, unsigned state, const MATRIX *m)
{
    if (state >= TRANSFORM_STATES || !m)
        return D3DERR_INVALIDCALL;
    d->transforms[state] = *m;
    return 0;
}

static int WINAPI GetTransform(Device *d, unsigned state, MATRIX *m)
{
    if (state >= TRANSFORM_STATES || !m)
        return D3DERR_INVALIDCALL;
    *m = d->transforms[state];
    return 0;
}

static int WINAPI SetMaterial(Device *d, const MATERIAL *m)
{
    if (!m)
        return D3DERR_INVALIDCALL;
    d->material = *m;
    return 0;
}

static int WINAPI GetMaterial(Device *d, MATERIAL *m)
{
    if (!m)
        return D3DERR_INVALIDCALL;
    *m = d->material;
    return 0;
}

static int WINAPI GetTexture(Device *d, unsigned stage, Object **texture)
{
    if (stage >= TEXTURE_STAGES || !texture)
        return D3DERR_INVALIDCALL;
    if ((*texture = d->textures[stage]))
        AddRef(*texture);
    return 0;
}

static int WINAPI SetTexture(Device *d, unsigned stage, Object *texture)
{
    if (stage >= TEXTURE_STAGES)
        return D3DERR_INVALIDCALL;
    d->textures[stage] = texture;
    return 0;
}

static void *device_vtbl[66] = { [44] = (void *)SetTransform, [45] = (void *)GetTransform, [49] = (void *)SetMaterial,
                                 [50] = (void *)GetMaterial, [64] = (void *)GetTexture, [65] = (void *)SetTexture };

/* IDirect3D9 */
static int WINAPI CreateDevice(Object *d3d, unsigned adapter, int type, void *window, unsigned flags, void *params, Device **out)
{
    (void)d3d; (void)adapter; (void)type; (void)window; (void)flags; (void)params;
    Device *d = out ? create(sizeof *d, device_vtbl, NULL) : NULL;
    if (!d)
        return D3DERR_INVALIDCALL;
    *out = d;
    return 0;
}

static void *d3d9_vtbl[17] = { [16] = (void *)CreateDevice };

Object *WINAPI Direct3DCreate9(unsigned sdkVersion)
{
    (void)sdkVersion;
    return create(sizeof(Object), d3d9_vtbl, NULL);
}

/* ID3DXMesh, which holds a reference to its device */
static int WINAPI DrawSubset(Mesh *m, unsigned attribute) { (void)m; (void)attribute; return 0; }

static int WINAPI GetDevice(Mesh *m, Object **device)
{
    if (!device)
        return D3DERR_INVALIDCALL;
    AddRef(*device = m->device);
    return 0;
}

static void destroy_mesh(Object *o) { Release(((Mesh *)o)->device); }
static void *mesh_vtbl[11] = { [3] = (void *)DrawSubset, [10] = (void *)GetDevice };

int WINAPI D3DXCreateMeshFVF(unsigned faces, unsigned vertices, unsigned options, unsigned fvf, Object *device, Mesh **out)
{
    (void)faces; (void)vertices; (void)options; (void)fvf;
    Mesh *m = device && out ? create(sizeof *m, mesh_vtbl, destroy_mesh) : NULL;
    if (!m)
        return D3DERR_INVALIDCALL;
    AddRef(m->device = device);
    *out = m;
    return 0;
}

/* IDirect3DTexture9: only its reference count is kept. */
static void *texture_vtbl[3];

int WINAPI D3DXCreateTexture(Object *device, unsigned width, unsigned height, unsigned levels, unsigned usage, int format, int pool, Object **out)
{
    (void)width; (void)height; (void)levels; (void)usage; (void)format; (void)pool;
    Object *t = device && out ? create(sizeof *t, texture_vtbl, NULL) : NULL;
    if (!t)
        return D3DERR_INVALIDCALL;
    *out = t;
    return 0;
}
