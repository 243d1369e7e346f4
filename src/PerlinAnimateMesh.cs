/*
 * Animates the vertex heights of this object's mesh every frame with scrolling Perlin noise, which
 * gives a wavy surface such as water.
 */
using UnityEngine;

public class PerlinAnimateMesh : MonoBehaviour
{

    private Mesh mesh;

    public float perlinScale = 4.56f,
                 waveSpeed = 1f,
                 waveHeight = 2f;

    void Update()
    {
        AnimateMesh();
    }


    void AnimateMesh()
    {
        if (!mesh)
        {
            // MeshFilter.mesh gives this renderer its own mesh instance, so other objects that
            // share the asset are not changed.
            mesh = GetComponent<MeshFilter>().mesh;
        }

        Vector3[] vertices = mesh.vertices;

        for (int i = 0; i < vertices.Length; i++)
        {


            float noiseX = vertices[i].x * perlinScale + Time.timeSinceLevelLoad * waveSpeed;
            float noiseZ = vertices[i].z * perlinScale + Time.timeSinceLevelLoad * waveSpeed;

            // PerlinNoise returns roughly 0..1. Subtracting 0.5 centres it on zero, so with
            // waveHeight 2 the heights span about -1 to 1.
            vertices[i].y = (Mathf.PerlinNoise(noiseX, noiseZ) - 0.5f) * waveHeight;
        }

        mesh.vertices = vertices;
    }
}
