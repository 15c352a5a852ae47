using UnityEngine;

/// <summary>
/// Stand-ins for the scene's art: meshes, clips, sprites and materials by name.
/// </summary>
public static class Placeholders
{
    // A unit cube around the origin: 8 corners, 12 triangles.
    public static Mesh UnitCube(string name)
    {
        Mesh mesh = new Mesh();
        mesh.name = name;
        mesh.vertices = new Vector3[] {
            new Vector3(-0.5f, -0.5f, -0.5f), new Vector3(0.5f, -0.5f, -0.5f),
            new Vector3(0.5f, 0.5f, -0.5f), new Vector3(-0.5f, 0.5f, -0.5f),
            new Vector3(-0.5f, -0.5f, 0.5f), new Vector3(0.5f, -0.5f, 0.5f),
            new Vector3(0.5f, 0.5f, 0.5f), new Vector3(-0.5f, 0.5f, 0.5f)
        };
        mesh.triangles = new int[] {
            0, 2, 1, 0, 3, 2,   // front
            4, 5, 6, 4, 6, 7,   // back
            0, 7, 3, 0, 4, 7,   // left
            1, 2, 6, 1, 6, 5,   // right
            3, 7, 6, 3, 6, 2,   // top
            0, 1, 5, 0, 5, 4    // bottom
        };
        return mesh;
    }

    public static Mesh Empty(string name)
    {
        Mesh mesh = new Mesh();
        mesh.name = name;
        return mesh;
    }

    // A blank clip of that name, 0.3 s long.
    public static AudioClip Clip(string name)
    {
        return AudioClip.Create(name, 13230, 1, 44100, false);
    }

    public static Sprite Sprite(string name)
    {
        return UnityEngine.Sprite.Create(name);
    }

    public static Material Material(string name)
    {
        return new Material(name);
    }
}
